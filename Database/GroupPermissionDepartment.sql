-- dbo.GroupPermissionDepartment (GroupPermissionDepartment) and its procedures.
CREATE TABLE "GroupPermissionDepartment" (
    "Id" serial,
    "DepartmentId" integer NOT NULL,
    "GroupPermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "GroupPermissionDepartment_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "GroupPermissionDepartment_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "GroupPermissionDepartment_Insert"(INOUT "Id" integer, "DepartmentId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "GroupPermissionDepartment" ("DepartmentId", "GroupPermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("GroupPermissionDepartment_Insert"."DepartmentId", "GroupPermissionDepartment_Insert"."GroupPermissionId", "GroupPermissionDepartment_Insert"."CreatedBy", "GroupPermissionDepartment_Insert"."CreatedOn", "GroupPermissionDepartment_Insert"."ModifiedBy", "GroupPermissionDepartment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "GroupPermissionDepartment_Update"("Id" integer, "DepartmentId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "GroupPermissionDepartment" t SET "DepartmentId" = "GroupPermissionDepartment_Update"."DepartmentId", "GroupPermissionId" = "GroupPermissionDepartment_Update"."GroupPermissionId", "CreatedBy" = "GroupPermissionDepartment_Update"."CreatedBy", "CreatedOn" = "GroupPermissionDepartment_Update"."CreatedOn", "ModifiedBy" = "GroupPermissionDepartment_Update"."ModifiedBy", "ModifiedOn" = "GroupPermissionDepartment_Update"."ModifiedOn"
        WHERE t."Id" = "GroupPermissionDepartment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "GroupPermissionDepartment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "GroupPermissionDepartment" t WHERE t."Id" = "GroupPermissionDepartment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that GroupPermissionDepartment_Get and the lists below read their rows from.
CREATE FUNCTION "GroupPermissionDepartment_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, d."Name" AS "DepartmentName", d."Code" AS "DepartmentCode", d."Location" AS "DepartmentLocation", m."Name" AS "MasterDepartment", c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "GroupPermissionDepartment" t LEFT JOIN "Department" d ON d."Id" = t."DepartmentId" LEFT JOIN "Department" m ON m."Id" = d."ParentId" LEFT JOIN "Company" c ON c."Id" = d."CompanyId"'
$$;

-- The departments a group's permissions of specific reach cover: all, a group's, one permission's.
CREATE FUNCTION "GroupPermissionDepartment_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("GroupPermissionDepartment_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermissionDepartment_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("GroupPermissionDepartment_Select"() || ' WHERE t."GroupPermissionId" IN (SELECT p."Id" FROM "GroupPermission" p WHERE p."GroupId" = ($1->>''GroupId'')::integer)',
        jsonb_build_object('GroupId', "GroupId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermissionDepartment_GetByGroupPermission"("GroupPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("GroupPermissionDepartment_Select"() || ' WHERE t."GroupPermissionId" = ($1->>''GroupPermissionId'')::integer',
        jsonb_build_object('GroupPermissionId', "GroupPermissionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
