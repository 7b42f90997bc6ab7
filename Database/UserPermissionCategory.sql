-- dbo.UserPermissionCategory (UserPermissionCategory) and its procedures.
CREATE TABLE "UserPermissionCategory" (
    "Id" serial,
    "CategoryId" integer NOT NULL,
    "DepartmentId" integer,
    "UserPermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserPermissionCategory_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "UserPermissionCategory_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "UserPermissionCategory_Insert"(INOUT "Id" integer, "CategoryId" integer, "DepartmentId" integer, "UserPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserPermissionCategory" ("CategoryId", "DepartmentId", "UserPermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("UserPermissionCategory_Insert"."CategoryId", "UserPermissionCategory_Insert"."DepartmentId", "UserPermissionCategory_Insert"."UserPermissionId", "UserPermissionCategory_Insert"."CreatedBy", "UserPermissionCategory_Insert"."CreatedOn", "UserPermissionCategory_Insert"."ModifiedBy", "UserPermissionCategory_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserPermissionCategory_Update"("Id" integer, "CategoryId" integer, "DepartmentId" integer, "UserPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserPermissionCategory" t SET "CategoryId" = "UserPermissionCategory_Update"."CategoryId", "DepartmentId" = "UserPermissionCategory_Update"."DepartmentId", "UserPermissionId" = "UserPermissionCategory_Update"."UserPermissionId", "CreatedBy" = "UserPermissionCategory_Update"."CreatedBy", "CreatedOn" = "UserPermissionCategory_Update"."CreatedOn", "ModifiedBy" = "UserPermissionCategory_Update"."ModifiedBy", "ModifiedOn" = "UserPermissionCategory_Update"."ModifiedOn"
        WHERE t."Id" = "UserPermissionCategory_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserPermissionCategory_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserPermissionCategory" t WHERE t."Id" = "UserPermissionCategory_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that UserPermissionCategory_Get and the lists below read their rows from.
CREATE FUNCTION "UserPermissionCategory_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, k."Code" AS "CategoryCode", k."Name" AS "CategoryName" FROM "UserPermissionCategory" t LEFT JOIN "Category" k ON k."Id" = t."CategoryId"'
$$;

-- The categories a user's permissions of specific reach (SpecificSubset) cover: all, a user's, one permission's.
CREATE FUNCTION "UserPermissionCategory_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionCategory_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermissionCategory_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionCategory_Select"() || ' WHERE t."UserPermissionId" IN (SELECT p."Id" FROM "UserPermission" p WHERE p."UserId" = ($1->>''UserId'')::integer)',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermissionCategory_GetByUserPermission"("UserPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionCategory_Select"() || ' WHERE t."UserPermissionId" = ($1->>''UserPermissionId'')::integer',
        jsonb_build_object('UserPermissionId', "UserPermissionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
