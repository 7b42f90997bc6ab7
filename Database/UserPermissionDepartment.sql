-- dbo.UserPermissionDepartment (UserPermissionDepartment) and its procedures.
CREATE TABLE "UserPermissionDepartment" (
    "Id" serial,
    "DepartmentId" integer NOT NULL,
    "UserPermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserPermissionDepartment_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "UserPermissionDepartment_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "UserPermissionDepartment_Insert"(INOUT "Id" integer, "DepartmentId" integer, "UserPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserPermissionDepartment" ("DepartmentId", "UserPermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("UserPermissionDepartment_Insert"."DepartmentId", "UserPermissionDepartment_Insert"."UserPermissionId", "UserPermissionDepartment_Insert"."CreatedBy", "UserPermissionDepartment_Insert"."CreatedOn", "UserPermissionDepartment_Insert"."ModifiedBy", "UserPermissionDepartment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserPermissionDepartment_Update"("Id" integer, "DepartmentId" integer, "UserPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserPermissionDepartment" t SET "DepartmentId" = "UserPermissionDepartment_Update"."DepartmentId", "UserPermissionId" = "UserPermissionDepartment_Update"."UserPermissionId", "CreatedBy" = "UserPermissionDepartment_Update"."CreatedBy", "CreatedOn" = "UserPermissionDepartment_Update"."CreatedOn", "ModifiedBy" = "UserPermissionDepartment_Update"."ModifiedBy", "ModifiedOn" = "UserPermissionDepartment_Update"."ModifiedOn"
        WHERE t."Id" = "UserPermissionDepartment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserPermissionDepartment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserPermissionDepartment" t WHERE t."Id" = "UserPermissionDepartment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that UserPermissionDepartment_Get and the lists below read their rows from.
CREATE FUNCTION "UserPermissionDepartment_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, d."Name" AS "DepartmentName", d."Code" AS "DepartmentCode", d."Location" AS "DepartmentLocation", m."Name" AS "MasterDepartment", c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "UserPermissionDepartment" t LEFT JOIN "Department" d ON d."Id" = t."DepartmentId" LEFT JOIN "Department" m ON m."Id" = d."ParentId" LEFT JOIN "Company" c ON c."Id" = d."CompanyId"'
$$;

-- The departments a user's permissions of specific reach (SpecificSubset) cover: all, a user's, one permission's.
CREATE FUNCTION "UserPermissionDepartment_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionDepartment_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermissionDepartment_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionDepartment_Select"() || ' WHERE t."UserPermissionId" IN (SELECT p."Id" FROM "UserPermission" p WHERE p."UserId" = ($1->>''UserId'')::integer)',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermissionDepartment_GetByUserPermission"("UserPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionDepartment_Select"() || ' WHERE t."UserPermissionId" = ($1->>''UserPermissionId'')::integer',
        jsonb_build_object('UserPermissionId', "UserPermissionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
