-- shared.AttributeValue (ShAttributeValue) and its procedures.
CREATE TABLE shared."AttributeValue" (
    "Id" serial,
    "AttributeDefinitionId" integer NOT NULL,
    "ContainerId" integer NOT NULL,
    "ContainerType" varchar,
    "Value" varchar,
    "DateValue" timestamp,
    "DisplayName" varchar,
    "Index" integer NOT NULL,
    "ExportValue" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- A value with its definition's DataType and ReferenceType, as the lists below give it.
CREATE FUNCTION shared."AttributeValue_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT v.*, d."DataType", d."ReferenceType" FROM shared."AttributeValue" v
            JOIN shared."AttributeDefinition" d ON d."Id" = v."AttributeDefinitionId" WHERE v."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION shared."AttributeValue_Insert"(INOUT "Id" integer, "AttributeDefinitionId" integer, "ContainerId" integer, "ContainerType" varchar, "Value" varchar, "DateValue" timestamp, "DisplayName" varchar, "Index" integer, "ExportValue" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."AttributeValue" ("AttributeDefinitionId", "ContainerId", "ContainerType", "Value", "DateValue", "DisplayName", "Index", "ExportValue", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("AttributeValue_Insert"."AttributeDefinitionId", "AttributeValue_Insert"."ContainerId", "AttributeValue_Insert"."ContainerType", "AttributeValue_Insert"."Value", "AttributeValue_Insert"."DateValue", "AttributeValue_Insert"."DisplayName", "AttributeValue_Insert"."Index", "AttributeValue_Insert"."ExportValue", "AttributeValue_Insert"."CreatedBy", "AttributeValue_Insert"."CreatedOn", "AttributeValue_Insert"."ModifiedBy", "AttributeValue_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."AttributeValue_Update"("Id" integer, "AttributeDefinitionId" integer, "ContainerId" integer, "ContainerType" varchar, "Value" varchar, "DateValue" timestamp, "DisplayName" varchar, "Index" integer, "ExportValue" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."AttributeValue" t SET "AttributeDefinitionId" = "AttributeValue_Update"."AttributeDefinitionId", "ContainerId" = "AttributeValue_Update"."ContainerId", "ContainerType" = "AttributeValue_Update"."ContainerType", "Value" = "AttributeValue_Update"."Value", "DateValue" = "AttributeValue_Update"."DateValue", "DisplayName" = "AttributeValue_Update"."DisplayName", "Index" = "AttributeValue_Update"."Index", "ExportValue" = "AttributeValue_Update"."ExportValue", "CreatedBy" = "AttributeValue_Update"."CreatedBy", "CreatedOn" = "AttributeValue_Update"."CreatedOn", "ModifiedBy" = "AttributeValue_Update"."ModifiedBy", "ModifiedOn" = "AttributeValue_Update"."ModifiedOn"
        WHERE t."Id" = "AttributeValue_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."AttributeValue_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."AttributeValue" t WHERE t."Id" = "AttributeValue_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ShAttributeValueCollection's filters: the values of a container (ByContainerTypeAndContainer), of one
-- definition on it (ByContainerTypeAndContainerAndDefinition) or of a definition anywhere
-- (ByAttributeDefinition). A null argument narrows nothing. Each row carries its definition's DataType
-- and ReferenceType; ordered by Index unless another order is given; paging as in shared.Schedule_GetAll.
CREATE FUNCTION shared."AttributeValue_GetByContainerTypeAndContainer"("ContainerType" varchar, "ContainerId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT v.*, d."DataType", d."ReferenceType" FROM shared."AttributeValue" v JOIN shared."AttributeDefinition" d ON d."Id" = v."AttributeDefinitionId"
            WHERE (($1->>''ContainerType'')::varchar IS NULL OR v."ContainerType" = ($1->>''ContainerType'')::varchar) AND (($1->>''ContainerId'')::integer IS NULL OR v."ContainerId" = ($1->>''ContainerId'')::integer)
            AND (($1->>''AttributeDefinitionId'')::integer IS NULL OR v."AttributeDefinitionId" = ($1->>''AttributeDefinitionId'')::integer)',
        jsonb_build_object('ContainerType', "ContainerType", 'ContainerId', "ContainerId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Index"')
$$;

CREATE FUNCTION shared."AttributeValue_GetByContainerTypeAndContainerAndDefinition"("ContainerType" varchar, "ContainerId" integer,
    "AttributeDefinitionId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT v.*, d."DataType", d."ReferenceType" FROM shared."AttributeValue" v JOIN shared."AttributeDefinition" d ON d."Id" = v."AttributeDefinitionId"
            WHERE (($1->>''ContainerType'')::varchar IS NULL OR v."ContainerType" = ($1->>''ContainerType'')::varchar) AND (($1->>''ContainerId'')::integer IS NULL OR v."ContainerId" = ($1->>''ContainerId'')::integer)
            AND (($1->>''AttributeDefinitionId'')::integer IS NULL OR v."AttributeDefinitionId" = ($1->>''AttributeDefinitionId'')::integer)',
        jsonb_build_object('ContainerType', "ContainerType", 'ContainerId', "ContainerId", 'AttributeDefinitionId', "AttributeDefinitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Index"')
$$;

CREATE FUNCTION shared."AttributeValue_GetByAttributeDefinition"("AttributeDefinitionId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT v.*, d."DataType", d."ReferenceType" FROM shared."AttributeValue" v JOIN shared."AttributeDefinition" d ON d."Id" = v."AttributeDefinitionId"
            WHERE (($1->>''ContainerType'')::varchar IS NULL OR v."ContainerType" = ($1->>''ContainerType'')::varchar) AND (($1->>''ContainerId'')::integer IS NULL OR v."ContainerId" = ($1->>''ContainerId'')::integer)
            AND (($1->>''AttributeDefinitionId'')::integer IS NULL OR v."AttributeDefinitionId" = ($1->>''AttributeDefinitionId'')::integer)',
        jsonb_build_object('AttributeDefinitionId', "AttributeDefinitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Index"')
$$;

-- ShAttributeValueCollection.All: every value, with its definition's DataType and ReferenceType.
CREATE FUNCTION shared."AttributeValue_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT v.*, d."DataType", d."ReferenceType" FROM shared."AttributeValue" v JOIN shared."AttributeDefinition" d ON d."Id" = v."AttributeDefinitionId"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
