-- shared.AttributeDefinition (ShAttributeDefinition) and its procedures.
CREATE TABLE shared."AttributeDefinition" (
    "Id" serial,
    "Name" varchar,
    "Description" varchar,
    "ContainerType" varchar,
    "ContainerSubType" integer,
    "ValueType" varchar,
    "ReferenceType" integer,
    "DataType" varchar,
    "Min" integer,
    "Max" integer,
    "IsRequired" boolean NOT NULL,
    "IsSearchable" boolean NOT NULL,
    "IsExportable" boolean NOT NULL,
    "IncludeInactiveAndArchived" boolean NOT NULL,
    "IsPrintable" boolean NOT NULL,
    "DefaultValue" varchar,
    "Tag" varchar,
    "Index" integer NOT NULL,
    "LocalizationKey" varchar,
    "ApplicationNames" varchar,
    "CompactModeFormat" varchar,
    "CustomTemplateEditor" varchar,
    "IncludeInInternalEmailsOnly" boolean NOT NULL,
    "Width" integer,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "ExportField" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."AttributeDefinition_Get"("Id" integer) RETURNS SETOF shared."AttributeDefinition"
LANGUAGE sql AS $$
    SELECT * FROM shared."AttributeDefinition" t WHERE t."Id" = "AttributeDefinition_Get"."Id"
$$;

CREATE FUNCTION shared."AttributeDefinition_Insert"(INOUT "Id" integer, "Name" varchar, "Description" varchar, "ContainerType" varchar, "ContainerSubType" integer, "ValueType" varchar, "ReferenceType" integer, "DataType" varchar, "Min" integer, "Max" integer, "IsRequired" boolean, "IsSearchable" boolean, "IsExportable" boolean, "IncludeInactiveAndArchived" boolean, "IsPrintable" boolean, "DefaultValue" varchar, "Tag" varchar, "Index" integer, "LocalizationKey" varchar, "ApplicationNames" varchar, "CompactModeFormat" varchar, "CustomTemplateEditor" varchar, "IncludeInInternalEmailsOnly" boolean, "Width" integer, "IsActive" boolean, "IsDeleted" boolean, "ExportField" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."AttributeDefinition" ("Name", "Description", "ContainerType", "ContainerSubType", "ValueType", "ReferenceType", "DataType", "Min", "Max", "IsRequired", "IsSearchable", "IsExportable", "IncludeInactiveAndArchived", "IsPrintable", "DefaultValue", "Tag", "Index", "LocalizationKey", "ApplicationNames", "CompactModeFormat", "CustomTemplateEditor", "IncludeInInternalEmailsOnly", "Width", "IsActive", "IsDeleted", "ExportField", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("AttributeDefinition_Insert"."Name", "AttributeDefinition_Insert"."Description", "AttributeDefinition_Insert"."ContainerType", "AttributeDefinition_Insert"."ContainerSubType", "AttributeDefinition_Insert"."ValueType", "AttributeDefinition_Insert"."ReferenceType", "AttributeDefinition_Insert"."DataType", "AttributeDefinition_Insert"."Min", "AttributeDefinition_Insert"."Max", "AttributeDefinition_Insert"."IsRequired", "AttributeDefinition_Insert"."IsSearchable", "AttributeDefinition_Insert"."IsExportable", "AttributeDefinition_Insert"."IncludeInactiveAndArchived", "AttributeDefinition_Insert"."IsPrintable", "AttributeDefinition_Insert"."DefaultValue", "AttributeDefinition_Insert"."Tag", "AttributeDefinition_Insert"."Index", "AttributeDefinition_Insert"."LocalizationKey", "AttributeDefinition_Insert"."ApplicationNames", "AttributeDefinition_Insert"."CompactModeFormat", "AttributeDefinition_Insert"."CustomTemplateEditor", "AttributeDefinition_Insert"."IncludeInInternalEmailsOnly", "AttributeDefinition_Insert"."Width", "AttributeDefinition_Insert"."IsActive", "AttributeDefinition_Insert"."IsDeleted", "AttributeDefinition_Insert"."ExportField", "AttributeDefinition_Insert"."CreatedBy", "AttributeDefinition_Insert"."CreatedOn", "AttributeDefinition_Insert"."ModifiedBy", "AttributeDefinition_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."AttributeDefinition_Update"("Id" integer, "Name" varchar, "Description" varchar, "ContainerType" varchar, "ContainerSubType" integer, "ValueType" varchar, "ReferenceType" integer, "DataType" varchar, "Min" integer, "Max" integer, "IsRequired" boolean, "IsSearchable" boolean, "IsExportable" boolean, "IncludeInactiveAndArchived" boolean, "IsPrintable" boolean, "DefaultValue" varchar, "Tag" varchar, "Index" integer, "LocalizationKey" varchar, "ApplicationNames" varchar, "CompactModeFormat" varchar, "CustomTemplateEditor" varchar, "IncludeInInternalEmailsOnly" boolean, "Width" integer, "IsActive" boolean, "IsDeleted" boolean, "ExportField" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."AttributeDefinition" t SET "Name" = "AttributeDefinition_Update"."Name", "Description" = "AttributeDefinition_Update"."Description", "ContainerType" = "AttributeDefinition_Update"."ContainerType", "ContainerSubType" = "AttributeDefinition_Update"."ContainerSubType", "ValueType" = "AttributeDefinition_Update"."ValueType", "ReferenceType" = "AttributeDefinition_Update"."ReferenceType", "DataType" = "AttributeDefinition_Update"."DataType", "Min" = "AttributeDefinition_Update"."Min", "Max" = "AttributeDefinition_Update"."Max", "IsRequired" = "AttributeDefinition_Update"."IsRequired", "IsSearchable" = "AttributeDefinition_Update"."IsSearchable", "IsExportable" = "AttributeDefinition_Update"."IsExportable", "IncludeInactiveAndArchived" = "AttributeDefinition_Update"."IncludeInactiveAndArchived", "IsPrintable" = "AttributeDefinition_Update"."IsPrintable", "DefaultValue" = "AttributeDefinition_Update"."DefaultValue", "Tag" = "AttributeDefinition_Update"."Tag", "Index" = "AttributeDefinition_Update"."Index", "LocalizationKey" = "AttributeDefinition_Update"."LocalizationKey", "ApplicationNames" = "AttributeDefinition_Update"."ApplicationNames", "CompactModeFormat" = "AttributeDefinition_Update"."CompactModeFormat", "CustomTemplateEditor" = "AttributeDefinition_Update"."CustomTemplateEditor", "IncludeInInternalEmailsOnly" = "AttributeDefinition_Update"."IncludeInInternalEmailsOnly", "Width" = "AttributeDefinition_Update"."Width", "IsActive" = "AttributeDefinition_Update"."IsActive", "IsDeleted" = "AttributeDefinition_Update"."IsDeleted", "ExportField" = "AttributeDefinition_Update"."ExportField", "CreatedBy" = "AttributeDefinition_Update"."CreatedBy", "CreatedOn" = "AttributeDefinition_Update"."CreatedOn", "ModifiedBy" = "AttributeDefinition_Update"."ModifiedBy", "ModifiedOn" = "AttributeDefinition_Update"."ModifiedOn"
        WHERE t."Id" = "AttributeDefinition_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."AttributeDefinition_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."AttributeDefinition" t WHERE t."Id" = "AttributeDefinition_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The definitions of one container type (ShAttributeDefinitionCollection.ByContainerTypeAndSubType,
-- the attribute cache's list): with a subtype, those of that subtype; without one, all of the type.
-- Paging as in shared.Schedule_GetAll; ordered by Index when no order is given.
CREATE FUNCTION shared."AttributeDefinition_GetByContainerTypeAndSubType"("ContainerType" varchar, "ContainerSubType" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeDefinition" d WHERE d."ContainerType" = ($1->>''ContainerType'')::varchar
            AND (($1->>''ContainerSubType'')::integer IS NULL OR d."ContainerSubType" = ($1->>''ContainerSubType'')::integer)',
        jsonb_build_object('ContainerType', "ContainerType", 'ContainerSubType', "ContainerSubType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Index"')
$$;
