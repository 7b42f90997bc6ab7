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

CREATE FUNCTION "UserPermissionDepartment_Get"("Id" integer) RETURNS SETOF "UserPermissionDepartment"
LANGUAGE sql AS $$
    SELECT * FROM "UserPermissionDepartment" t WHERE t."Id" = "UserPermissionDepartment_Get"."Id"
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

-- The departments a user's permissions of specific reach (SpecificSubset) cover: all, a user's, one permission's.
CREATE FUNCTION "UserPermissionDepartment_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, d."Name" AS "DepartmentName", d."Code" AS "DepartmentCode", d."Location" AS "DepartmentLocation", m."Name" AS "MasterDepartment", c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "UserPermissionDepartment" t LEFT JOIN "Department" d ON d."Id" = t."DepartmentId" LEFT JOIN "Department" m ON m."Id" = d."ParentId" LEFT JOIN "Company" c ON c."Id" = d."CompanyId"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserPermissionDepartment_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, d."Name" AS "DepartmentName", d."Code" AS "DepartmentCode", d."Location" AS "DepartmentLocation", m."Name" AS "MasterDepartment", c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "UserPermissionDepartment" t LEFT JOIN "Department" d ON d."Id" = t."DepartmentId" LEFT JOIN "Department" m ON m."Id" = d."ParentId" LEFT JOIN "Company" c ON c."Id" = d."CompanyId" WHERE t."UserPermissionId" IN (SELECT p."Id" FROM "UserPermission" p WHERE p."UserId" = $1)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserPermissionDepartment_GetByUserPermission"("UserPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, d."Name" AS "DepartmentName", d."Code" AS "DepartmentCode", d."Location" AS "DepartmentLocation", m."Name" AS "MasterDepartment", c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "UserPermissionDepartment" t LEFT JOIN "Department" d ON d."Id" = t."DepartmentId" LEFT JOIN "Department" m ON m."Id" = d."ParentId" LEFT JOIN "Company" c ON c."Id" = d."CompanyId" WHERE t."UserPermissionId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserPermissionId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserPermissionId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
