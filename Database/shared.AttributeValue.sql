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

CREATE FUNCTION shared."AttributeValue_Get"("Id" integer) RETURNS SETOF shared."AttributeValue"
LANGUAGE sql AS $$
    SELECT * FROM shared."AttributeValue" t WHERE t."Id" = "AttributeValue_Get"."Id"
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
