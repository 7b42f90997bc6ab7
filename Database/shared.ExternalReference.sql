-- shared.ExternalReference (ExternalReference) and its procedures.
CREATE TABLE shared."ExternalReference" (
    "Id" serial,
    "Integration" integer NOT NULL,
    "Object" integer NOT NULL,
    "ObjectId" integer NOT NULL,
    "ExternalReference" varchar,
    "ForeignKey" varchar,
    "Operation" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."ExternalReference_Get"("Id" integer) RETURNS SETOF shared."ExternalReference"
LANGUAGE sql AS $$
    SELECT * FROM shared."ExternalReference" t WHERE t."Id" = "ExternalReference_Get"."Id"
$$;

CREATE FUNCTION shared."ExternalReference_Insert"(INOUT "Id" integer, "Integration" integer, "Object" integer, "ObjectId" integer, "ExternalReference" varchar, "ForeignKey" varchar, "Operation" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."ExternalReference" ("Integration", "Object", "ObjectId", "ExternalReference", "ForeignKey", "Operation", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ExternalReference_Insert"."Integration", "ExternalReference_Insert"."Object", "ExternalReference_Insert"."ObjectId", "ExternalReference_Insert"."ExternalReference", "ExternalReference_Insert"."ForeignKey", "ExternalReference_Insert"."Operation", "ExternalReference_Insert"."CreatedBy", "ExternalReference_Insert"."CreatedOn", "ExternalReference_Insert"."ModifiedBy", "ExternalReference_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."ExternalReference_Update"("Id" integer, "Integration" integer, "Object" integer, "ObjectId" integer, "ExternalReference" varchar, "ForeignKey" varchar, "Operation" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."ExternalReference" t SET "Integration" = "ExternalReference_Update"."Integration", "Object" = "ExternalReference_Update"."Object", "ObjectId" = "ExternalReference_Update"."ObjectId", "ExternalReference" = "ExternalReference_Update"."ExternalReference", "ForeignKey" = "ExternalReference_Update"."ForeignKey", "Operation" = "ExternalReference_Update"."Operation", "CreatedBy" = "ExternalReference_Update"."CreatedBy", "CreatedOn" = "ExternalReference_Update"."CreatedOn", "ModifiedBy" = "ExternalReference_Update"."ModifiedBy", "ModifiedOn" = "ExternalReference_Update"."ModifiedOn"
        WHERE t."Id" = "ExternalReference_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."ExternalReference_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."ExternalReference" t WHERE t."Id" = "ExternalReference_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
