-- dbo.Permission (Permission) and its procedures.
CREATE TABLE "Permission" (
    "Id" serial,
    "ObjectType" integer NOT NULL,
    "Operation" integer NOT NULL,
    "AccessType" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Permission_Get"("Id" integer) RETURNS SETOF "Permission"
LANGUAGE sql AS $$
    SELECT * FROM "Permission" t WHERE t."Id" = "Permission_Get"."Id"
$$;

CREATE FUNCTION "Permission_Insert"(INOUT "Id" integer, "ObjectType" integer, "Operation" integer, "AccessType" integer, "IsActive" boolean, "IsDeleted" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Permission" ("ObjectType", "Operation", "AccessType", "IsActive", "IsDeleted", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Permission_Insert"."ObjectType", "Permission_Insert"."Operation", "Permission_Insert"."AccessType", "Permission_Insert"."IsActive", "Permission_Insert"."IsDeleted", "Permission_Insert"."CreatedBy", "Permission_Insert"."CreatedOn", "Permission_Insert"."ModifiedBy", "Permission_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Permission_Update"("Id" integer, "ObjectType" integer, "Operation" integer, "AccessType" integer, "IsActive" boolean, "IsDeleted" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Permission" t SET "ObjectType" = "Permission_Update"."ObjectType", "Operation" = "Permission_Update"."Operation", "AccessType" = "Permission_Update"."AccessType", "IsActive" = "Permission_Update"."IsActive", "IsDeleted" = "Permission_Update"."IsDeleted", "CreatedBy" = "Permission_Update"."CreatedBy", "CreatedOn" = "Permission_Update"."CreatedOn", "ModifiedBy" = "Permission_Update"."ModifiedBy", "ModifiedOn" = "Permission_Update"."ModifiedOn"
        WHERE t."Id" = "Permission_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Permission_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Permission" t WHERE t."Id" = "Permission_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
