-- dbo.GroupPermissionCompany (GroupPermissionCompany) and its procedures.
CREATE TABLE "GroupPermissionCompany" (
    "Id" serial,
    "CompanyId" integer NOT NULL,
    "GroupPermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "GroupPermissionCompany_Get"("Id" integer) RETURNS SETOF "GroupPermissionCompany"
LANGUAGE sql AS $$
    SELECT * FROM "GroupPermissionCompany" t WHERE t."Id" = "GroupPermissionCompany_Get"."Id"
$$;

CREATE FUNCTION "GroupPermissionCompany_Insert"(INOUT "Id" integer, "CompanyId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "GroupPermissionCompany" ("CompanyId", "GroupPermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("GroupPermissionCompany_Insert"."CompanyId", "GroupPermissionCompany_Insert"."GroupPermissionId", "GroupPermissionCompany_Insert"."CreatedBy", "GroupPermissionCompany_Insert"."CreatedOn", "GroupPermissionCompany_Insert"."ModifiedBy", "GroupPermissionCompany_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "GroupPermissionCompany_Update"("Id" integer, "CompanyId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "GroupPermissionCompany" t SET "CompanyId" = "GroupPermissionCompany_Update"."CompanyId", "GroupPermissionId" = "GroupPermissionCompany_Update"."GroupPermissionId", "CreatedBy" = "GroupPermissionCompany_Update"."CreatedBy", "CreatedOn" = "GroupPermissionCompany_Update"."CreatedOn", "ModifiedBy" = "GroupPermissionCompany_Update"."ModifiedBy", "ModifiedOn" = "GroupPermissionCompany_Update"."ModifiedOn"
        WHERE t."Id" = "GroupPermissionCompany_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "GroupPermissionCompany_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "GroupPermissionCompany" t WHERE t."Id" = "GroupPermissionCompany_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
