-- dbo.UserPermissionCompany (UserPermissionCompany) and its procedures.
CREATE TABLE "UserPermissionCompany" (
    "Id" serial,
    "CompanyId" integer NOT NULL,
    "UserPermissionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserPermissionCompany_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "UserPermissionCompany_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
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

-- The query that UserPermissionCompany_Get and the lists below read their rows from.
CREATE FUNCTION "UserPermissionCompany_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "UserPermissionCompany" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"'
$$;

-- The companies a user's permissions of specific reach (SpecificSubset) cover: all, a user's, one permission's.
CREATE FUNCTION "UserPermissionCompany_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionCompany_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermissionCompany_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionCompany_Select"() || ' WHERE t."UserPermissionId" IN (SELECT p."Id" FROM "UserPermission" p WHERE p."UserId" = ($1->>''UserId'')::integer)',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermissionCompany_GetByUserPermission"("UserPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionCompany_Select"() || ' WHERE t."UserPermissionId" = ($1->>''UserPermissionId'')::integer',
        jsonb_build_object('UserPermissionId', "UserPermissionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
