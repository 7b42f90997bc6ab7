-- shared.AttributeListValue (ShAttributeListValue) and its procedures.
CREATE TABLE shared."AttributeListValue" (
    "Id" serial,
    "AttributeDefinitionId" integer NOT NULL,
    "Index" integer NOT NULL,
    "Value" varchar,
    "LocalizationKey" varchar,
    "IsEmptyValue" boolean NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."AttributeListValue_Get"("Id" integer) RETURNS SETOF shared."AttributeListValue"
LANGUAGE sql AS $$
    SELECT * FROM shared."AttributeListValue" t WHERE t."Id" = "AttributeListValue_Get"."Id"
$$;

CREATE FUNCTION shared."AttributeListValue_Insert"(INOUT "Id" integer, "AttributeDefinitionId" integer, "Index" integer, "Value" varchar, "LocalizationKey" varchar, "IsEmptyValue" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."AttributeListValue" ("AttributeDefinitionId", "Index", "Value", "LocalizationKey", "IsEmptyValue")
        VALUES ("AttributeListValue_Insert"."AttributeDefinitionId", "AttributeListValue_Insert"."Index", "AttributeListValue_Insert"."Value", "AttributeListValue_Insert"."LocalizationKey", "AttributeListValue_Insert"."IsEmptyValue")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."AttributeListValue_Update"("Id" integer, "AttributeDefinitionId" integer, "Index" integer, "Value" varchar, "LocalizationKey" varchar, "IsEmptyValue" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."AttributeListValue" t SET "AttributeDefinitionId" = "AttributeListValue_Update"."AttributeDefinitionId", "Index" = "AttributeListValue_Update"."Index", "Value" = "AttributeListValue_Update"."Value", "LocalizationKey" = "AttributeListValue_Update"."LocalizationKey", "IsEmptyValue" = "AttributeListValue_Update"."IsEmptyValue"
        WHERE t."Id" = "AttributeListValue_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."AttributeListValue_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."AttributeListValue" t WHERE t."Id" = "AttributeListValue_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- One definition's list values (ShAttributeListValueCollection.ByAttributeDefinition), in Index order
-- unless another is given; paging as in shared.Schedule_GetAll.
CREATE FUNCTION shared."AttributeListValue_GetByAttributeDefinition"("AttributeDefinitionId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeListValue" l WHERE l."AttributeDefinitionId" = ($1->>''AttributeDefinitionId'')::integer',
        jsonb_build_object('AttributeDefinitionId', "AttributeDefinitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Index"')
$$;

-- The list value of a definition that has this value (ShAttributeListValue.ByAttributeDefinitionAndValue).
CREATE FUNCTION shared."AttributeListValue_GetByAttributeDefinitionAndValue"("AttributeDefinitionId" integer, "Value" varchar)
    RETURNS SETOF shared."AttributeListValue"
LANGUAGE sql AS $$
    SELECT * FROM shared."AttributeListValue" l
    WHERE l."AttributeDefinitionId" = "AttributeListValue_GetByAttributeDefinitionAndValue"."AttributeDefinitionId"
        AND l."Value" = "AttributeListValue_GetByAttributeDefinitionAndValue"."Value"
    ORDER BY l."Index" LIMIT 1
$$;

-- ShAttributeListValueCollection.All: every list value; ByContainerType: the list values of the definitions
-- of that container type. Ordered by definition and Index unless another order is given; paging as in
-- shared.Schedule_GetAll.
CREATE FUNCTION shared."AttributeListValue_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeListValue" l', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"AttributeDefinitionId", "Index"')
$$;

CREATE FUNCTION shared."AttributeListValue_GetByContainerType"("ContainerType" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeListValue" l WHERE l."AttributeDefinitionId" IN
            (SELECT d."Id" FROM shared."AttributeDefinition" d WHERE d."ContainerType" = $1->>''ContainerType'')',
        jsonb_build_object('ContainerType', "ContainerType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"AttributeDefinitionId", "Index"')
$$;
