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

CREATE FUNCTION "GroupPermissionCompany_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "GroupPermissionCompany_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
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

-- The query that GroupPermissionCompany_Get and the lists below read their rows from.
CREATE FUNCTION "GroupPermissionCompany_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "GroupPermissionCompany" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"'
$$;

-- The companies a group's permissions of specific reach cover: all, a group's, one permission's.
CREATE FUNCTION "GroupPermissionCompany_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("GroupPermissionCompany_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermissionCompany_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("GroupPermissionCompany_Select"() || ' WHERE t."GroupPermissionId" IN (SELECT p."Id" FROM "GroupPermission" p WHERE p."GroupId" = ($1->>''GroupId'')::integer)',
        jsonb_build_object('GroupId', "GroupId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermissionCompany_GetByGroupPermission"("GroupPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("GroupPermissionCompany_Select"() || ' WHERE t."GroupPermissionId" = ($1->>''GroupPermissionId'')::integer',
        jsonb_build_object('GroupPermissionId', "GroupPermissionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
