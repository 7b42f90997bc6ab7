-- dbo.UserPermissionCompany (UserPermissionCompany) and its procedures.
CREATE TABLE "UserPermissionCompany" (
    "Id" serial,
    "CompanyId" integer NOT NULL,
    "UserPermissionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserPermissionCompany_Get"("Id" integer) RETURNS SETOF "UserPermissionCompany"
LANGUAGE sql AS $$
    SELECT * FROM "UserPermissionCompany" t WHERE t."Id" = "UserPermissionCompany_Get"."Id"
$$;

CREATE FUNCTION "UserPermissionCompany_Insert"(INOUT "Id" integer, "CompanyId" integer, "UserPermissionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserPermissionCompany" ("CompanyId", "UserPermissionId")
        VALUES ("UserPermissionCompany_Insert"."CompanyId", "UserPermissionCompany_Insert"."UserPermissionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserPermissionCompany_Update"("Id" integer, "CompanyId" integer, "UserPermissionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserPermissionCompany" t SET "CompanyId" = "UserPermissionCompany_Update"."CompanyId", "UserPermissionId" = "UserPermissionCompany_Update"."UserPermissionId"
        WHERE t."Id" = "UserPermissionCompany_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserPermissionCompany_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserPermissionCompany" t WHERE t."Id" = "UserPermissionCompany_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
