-- dbo.Group (Group) and its procedures.
CREATE TABLE "Group" (
    "Id" serial,
    "AccountId" integer,
    "Description" varchar,
    "EnterpriseLicenceType" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "OrganizationUnitId" integer,
    "SessionExpiration" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Group_Get"("Id" integer) RETURNS SETOF "Group"
LANGUAGE sql AS $$
    SELECT * FROM "Group" t WHERE t."Id" = "Group_Get"."Id"
$$;

CREATE FUNCTION "Group_Insert"(INOUT "Id" integer, "AccountId" integer, "Description" varchar, "EnterpriseLicenceType" integer, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "OrganizationUnitId" integer, "SessionExpiration" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Group" ("AccountId", "Description", "EnterpriseLicenceType", "IsActive", "IsDeleted", "Name", "OrganizationUnitId", "SessionExpiration", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Group_Insert"."AccountId", "Group_Insert"."Description", "Group_Insert"."EnterpriseLicenceType", "Group_Insert"."IsActive", "Group_Insert"."IsDeleted", "Group_Insert"."Name", "Group_Insert"."OrganizationUnitId", "Group_Insert"."SessionExpiration", "Group_Insert"."CreatedBy", "Group_Insert"."CreatedOn", "Group_Insert"."ModifiedBy", "Group_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Group_Update"("Id" integer, "AccountId" integer, "Description" varchar, "EnterpriseLicenceType" integer, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "OrganizationUnitId" integer, "SessionExpiration" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Group" t SET "AccountId" = "Group_Update"."AccountId", "Description" = "Group_Update"."Description", "EnterpriseLicenceType" = "Group_Update"."EnterpriseLicenceType", "IsActive" = "Group_Update"."IsActive", "IsDeleted" = "Group_Update"."IsDeleted", "Name" = "Group_Update"."Name", "OrganizationUnitId" = "Group_Update"."OrganizationUnitId", "SessionExpiration" = "Group_Update"."SessionExpiration", "CreatedBy" = "Group_Update"."CreatedBy", "CreatedOn" = "Group_Update"."CreatedOn", "ModifiedBy" = "Group_Update"."ModifiedBy", "ModifiedOn" = "Group_Update"."ModifiedOn"
        WHERE t."Id" = "Group_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Group_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Group" t WHERE t."Id" = "Group_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
