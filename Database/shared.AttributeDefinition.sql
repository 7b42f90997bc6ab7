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

-- ShAttributeDefinitionCollection's other filters; paging as in shared.Schedule_GetAll, ordered by container
-- type and Index unless another order is given. All: every definition.
CREATE FUNCTION shared."AttributeDefinition_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeDefinition" d', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"ContainerType", "Index"')
$$;

-- ByName: the definitions of that name (case aside) other than the one of Id (a null Id leaves none out),
-- as a check that a name is free.
CREATE FUNCTION shared."AttributeDefinition_GetByName"("Name" varchar, "Id" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeDefinition" d WHERE lower(d."Name") = lower($1->>''Name'')
            AND (($1->>''Id'')::integer IS NULL OR d."Id" <> ($1->>''Id'')::integer)',
        jsonb_build_object('Name', "Name", 'Id', "Id"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"ContainerType", "Index"')
$$;

-- ByOrderNumberAndObject: the definitions of the container type (Object) at that Index (OrderNumber),
-- of the subtype when one is given, other than the one of Id, as a check that a place is free.
CREATE FUNCTION shared."AttributeDefinition_GetByOrderNumberAndObject"("OrderNumber" integer, "Object" varchar, "Id" integer,
    "ContainerSubType" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeDefinition" d WHERE d."Index" = ($1->>''OrderNumber'')::integer
            AND d."ContainerType" = $1->>''Object'' AND (($1->>''Id'')::integer IS NULL OR d."Id" <> ($1->>''Id'')::integer)
            AND (($1->>''ContainerSubType'')::integer IS NULL OR d."ContainerSubType" = ($1->>''ContainerSubType'')::integer)',
        jsonb_build_object('OrderNumber', "OrderNumber", 'Object', "Object", 'Id', "Id", 'ContainerSubType', "ContainerSubType"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"ContainerType", "Index"')
$$;

-- SearchableByObject: the searchable, active, not deleted definitions of the container type (Object), of the
-- subtype when one is given.
CREATE FUNCTION shared."AttributeDefinition_GetSearchableByObject"("Object" varchar, "ContainerSubType" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeDefinition" d WHERE d."IsSearchable" AND d."IsActive" AND NOT d."IsDeleted"
            AND d."ContainerType" = $1->>''Object''
            AND (($1->>''ContainerSubType'')::integer IS NULL OR d."ContainerSubType" = ($1->>''ContainerSubType'')::integer)',
        jsonb_build_object('Object', "Object", 'ContainerSubType', "ContainerSubType"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"ContainerType", "Index"')
$$;

-- BySearchParameters: each argument that is not null narrows: Name, Description, LocalizationKey and Tag as
-- parts of the text; the container type; the four flags; SearchString as a part of the name, description,
-- localization key or tag; Status 1 the active, 0 the inactive ones. Deleted ones only with IncludeArchived.
CREATE FUNCTION shared."AttributeDefinition_GetBySearchParameters"("Name" varchar, "Description" varchar, "ContainerType" varchar,
    "LocalizationKey" varchar, "IsSearchable" boolean, "IsPrintable" boolean, "IsRequired" boolean, "IsExportable" boolean,
    "Tag" varchar, "SearchString" varchar, "Status" integer, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeDefinition" d WHERE
            ($1->>''Name'' IS NULL OR d."Name" ILIKE ''%'' || ($1->>''Name'') || ''%'')
            AND ($1->>''Description'' IS NULL OR d."Description" ILIKE ''%'' || ($1->>''Description'') || ''%'')
            AND ($1->>''ContainerType'' IS NULL OR d."ContainerType" = $1->>''ContainerType'')
            AND ($1->>''LocalizationKey'' IS NULL OR d."LocalizationKey" ILIKE ''%'' || ($1->>''LocalizationKey'') || ''%'')
            AND ($1->>''Tag'' IS NULL OR d."Tag" ILIKE ''%'' || ($1->>''Tag'') || ''%'')
            AND (($1->>''IsSearchable'')::boolean IS NULL OR d."IsSearchable" = ($1->>''IsSearchable'')::boolean)
            AND (($1->>''IsPrintable'')::boolean IS NULL OR d."IsPrintable" = ($1->>''IsPrintable'')::boolean)
            AND (($1->>''IsRequired'')::boolean IS NULL OR d."IsRequired" = ($1->>''IsRequired'')::boolean)
            AND (($1->>''IsExportable'')::boolean IS NULL OR d."IsExportable" = ($1->>''IsExportable'')::boolean)
            AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', d."Name", d."Description", d."LocalizationKey", d."Tag") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')
            AND (($1->>''Status'')::integer IS NULL OR ($1->>''Status'')::integer NOT IN (0, 1) OR d."IsActive" = (($1->>''Status'')::integer = 1))
            AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT d."IsDeleted")',
        jsonb_build_object('Name', "Name", 'Description', "Description", 'ContainerType', "ContainerType", 'LocalizationKey', "LocalizationKey",
            'IsSearchable', "IsSearchable", 'IsPrintable', "IsPrintable", 'IsRequired', "IsRequired", 'IsExportable', "IsExportable",
            'Tag', "Tag", 'SearchString', "SearchString", 'Status', "Status", 'IncludeArchived', "IncludeArchived"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"ContainerType", "Index"')
$$;
