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
