-- dbo.GroupPermissionCategory (GroupPermissionCategory) and its procedures.
CREATE TABLE "GroupPermissionCategory" (
    "Id" serial,
    "CategoryId" integer NOT NULL,
    "DepartmentId" integer,
    "GroupPermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "GroupPermissionCategory_Get"("Id" integer) RETURNS SETOF "GroupPermissionCategory"
LANGUAGE sql AS $$
    SELECT * FROM "GroupPermissionCategory" t WHERE t."Id" = "GroupPermissionCategory_Get"."Id"
$$;

CREATE FUNCTION "GroupPermissionCategory_Insert"(INOUT "Id" integer, "CategoryId" integer, "DepartmentId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "GroupPermissionCategory" ("CategoryId", "DepartmentId", "GroupPermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("GroupPermissionCategory_Insert"."CategoryId", "GroupPermissionCategory_Insert"."DepartmentId", "GroupPermissionCategory_Insert"."GroupPermissionId", "GroupPermissionCategory_Insert"."CreatedBy", "GroupPermissionCategory_Insert"."CreatedOn", "GroupPermissionCategory_Insert"."ModifiedBy", "GroupPermissionCategory_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "GroupPermissionCategory_Update"("Id" integer, "CategoryId" integer, "DepartmentId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "GroupPermissionCategory" t SET "CategoryId" = "GroupPermissionCategory_Update"."CategoryId", "DepartmentId" = "GroupPermissionCategory_Update"."DepartmentId", "GroupPermissionId" = "GroupPermissionCategory_Update"."GroupPermissionId", "CreatedBy" = "GroupPermissionCategory_Update"."CreatedBy", "CreatedOn" = "GroupPermissionCategory_Update"."CreatedOn", "ModifiedBy" = "GroupPermissionCategory_Update"."ModifiedBy", "ModifiedOn" = "GroupPermissionCategory_Update"."ModifiedOn"
        WHERE t."Id" = "GroupPermissionCategory_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "GroupPermissionCategory_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "GroupPermissionCategory" t WHERE t."Id" = "GroupPermissionCategory_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The categories a group's permissions of specific reach cover: all, a group's, one permission's.
CREATE FUNCTION "GroupPermissionCategory_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.* FROM "GroupPermissionCategory" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermissionCategory_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.* FROM "GroupPermissionCategory" t WHERE t."GroupPermissionId" IN (SELECT p."Id" FROM "GroupPermission" p WHERE p."GroupId" = ($1->>''GroupId'')::integer)',
        jsonb_build_object('GroupId', "GroupId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermissionCategory_GetByGroupPermission"("GroupPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.* FROM "GroupPermissionCategory" t WHERE t."GroupPermissionId" = ($1->>''GroupPermissionId'')::integer',
        jsonb_build_object('GroupPermissionId', "GroupPermissionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
