-- dbo.Department (Department) and its procedures.
CREATE TABLE "Department" (
    "Id" serial,
    "Name" varchar,
    "Code" varchar,
    "CompanyId" integer NOT NULL,
    "ParentId" integer,
    "LocationId" integer,
    "Location" varchar,
    "CustomLocation" varchar,
    "GeneralLedgerId" integer,
    "Type" integer NOT NULL,
    "FinancialPeriodType" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Guid" uuid NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Department_Insert"(INOUT "Id" integer, "Name" varchar, "Code" varchar, "CompanyId" integer, "ParentId" integer, "LocationId" integer, "Location" varchar, "CustomLocation" varchar, "GeneralLedgerId" integer, "Type" integer, "FinancialPeriodType" integer, "IsActive" boolean, "IsDeleted" boolean, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Department" ("Name", "Code", "CompanyId", "ParentId", "LocationId", "Location", "CustomLocation", "GeneralLedgerId", "Type", "FinancialPeriodType", "IsActive", "IsDeleted", "Guid", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Department_Insert"."Name", "Department_Insert"."Code", "Department_Insert"."CompanyId", "Department_Insert"."ParentId", "Department_Insert"."LocationId", "Department_Insert"."Location", "Department_Insert"."CustomLocation", "Department_Insert"."GeneralLedgerId", "Department_Insert"."Type", "Department_Insert"."FinancialPeriodType", "Department_Insert"."IsActive", "Department_Insert"."IsDeleted", "Department_Insert"."Guid", "Department_Insert"."CreatedBy", "Department_Insert"."CreatedOn", "Department_Insert"."ModifiedBy", "Department_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Department_Update"("Id" integer, "Name" varchar, "Code" varchar, "CompanyId" integer, "ParentId" integer, "LocationId" integer, "Location" varchar, "CustomLocation" varchar, "GeneralLedgerId" integer, "Type" integer, "FinancialPeriodType" integer, "IsActive" boolean, "IsDeleted" boolean, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Department" t SET "Name" = "Department_Update"."Name", "Code" = "Department_Update"."Code", "CompanyId" = "Department_Update"."CompanyId", "ParentId" = "Department_Update"."ParentId", "LocationId" = "Department_Update"."LocationId", "Location" = "Department_Update"."Location", "CustomLocation" = "Department_Update"."CustomLocation", "GeneralLedgerId" = "Department_Update"."GeneralLedgerId", "Type" = "Department_Update"."Type", "FinancialPeriodType" = "Department_Update"."FinancialPeriodType", "IsActive" = "Department_Update"."IsActive", "IsDeleted" = "Department_Update"."IsDeleted", "Guid" = "Department_Update"."Guid", "CreatedBy" = "Department_Update"."CreatedBy", "CreatedOn" = "Department_Update"."CreatedOn", "ModifiedBy" = "Department_Update"."ModifiedBy", "ModifiedOn" = "Department_Update"."ModifiedOn"
        WHERE t."Id" = "Department_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

-- Archiving keeps the row: the department is marked deleted and inactive (Department.Archive).
CREATE FUNCTION "Department_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH archived AS (UPDATE "Department" t SET "IsDeleted" = true, "IsActive" = false
            WHERE t."Id" = "Department_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM archived
$$;

-- The department's row with what its virtual fields read: company, parent, place in the hierarchy
-- (Level 0 at a root; the names from the root down) and the current year's budget. The loads and
-- lists below select from it.
CREATE FUNCTION "Department_Query"() RETURNS text
LANGUAGE sql IMMUTABLE AS $q$
    SELECT $$WITH RECURSIVE tree AS (
            SELECT x."Id", 0 AS "Level", x."Name"::text AS "DepartmentHierarchyPath" FROM "Department" x
                WHERE coalesce(x."ParentId", 0) = 0
            UNION ALL
            SELECT x."Id", tree."Level" + 1, tree."DepartmentHierarchyPath" || ' > ' || x."Name"
                FROM "Department" x JOIN tree ON x."ParentId" = tree."Id" WHERE tree."Level" < 100)
        SELECT d.*, c."Name" AS "CompanyName", c."Code" AS "CompanyCode", p."Name" AS "ParentDepartmentName",
            p."Code" AS "ParentDepartmentCode", tree."Level", tree."DepartmentHierarchyPath",
            (SELECT a."Limit" FROM "Account" a
                WHERE a."Id" = "DepartmentAccount_Find"(d."Id", 0, (now() AT TIME ZONE 'UTC')::timestamp)) AS "CurrentAccountLimit"
        FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId"
            LEFT JOIN "Department" p ON p."Id" = d."ParentId" LEFT JOIN tree ON tree."Id" = d."Id"$$
$q$;

CREATE FUNCTION "Department_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Department_Query"() || ' WHERE d."Id" = $1' USING "Id";
END
$$;

-- Lookups: by name in a company, by code, by guid (and its company's), and a department still in
-- use by an order or a user (ByValidPurchaseOrder, ByValidUser: the department when there is one).
CREATE FUNCTION "Department_GetByName"("Name" varchar, "CompanyId" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Department_Query"() || ' WHERE lower(d."Name") = lower($1) AND d."CompanyId" = $2' USING "Name", "CompanyId";
END
$$;

CREATE FUNCTION "Department_GetByCode"("Code" varchar, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Department_Query"() || ' WHERE lower(d."Code") = lower($1)' USING "Code";
END
$$;

CREATE FUNCTION "Department_GetByGuid"("Guid" uuid, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Department_Query"() || ' WHERE d."Guid" = $1' USING "Guid";
END
$$;

CREATE FUNCTION "Department_GetByGuidAndCompanyGuid"("Guid" uuid, "CompanyGuid" uuid, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Department_Query"() || ' WHERE d."Guid" = $1 AND c."Guid" = $2' USING "Guid", "CompanyGuid";
END
$$;

CREATE FUNCTION "Department_GetByValidPurchaseOrder"("DepartmentId" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Department_Query"() || ' WHERE d."Id" = $1 AND EXISTS (SELECT 1 FROM "Purchase_Request_Order" o
            WHERE o."Department_ID" = d."Id" AND NOT o."IsDeleted")' USING "DepartmentId";
END
$$;

CREATE FUNCTION "Department_GetByValidUser"("DepartmentId" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Department_Query"() || ' WHERE d."Id" = $1 AND EXISTS (SELECT 1 FROM "User_Master" u
            WHERE u."User_Dept" = d."Id" AND u."User_IsActive" AND NOT u."IsDeleted")' USING "DepartmentId";
END
$$;

-- Lists of departments. A search string matches the name and the code; OnlyValid (and, unless
-- IncludeArchived, the uniqueness check) leaves out the archived.
CREATE FUNCTION "Department_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"();
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "Department_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE d."IsActive" AND NOT d."IsDeleted"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

-- The departments of a company (all companies without one) a search finds; UserId is who asks.
CREATE FUNCTION "Department_GetAllValidBySearchParameter"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE (($1 IS NULL OR concat_ws('' '', d."Name", d."Code") ILIKE ''%'' || $1 || ''%'')) AND (NOT coalesce($2, false) OR (d."IsActive" AND NOT d."IsDeleted")) AND ($4 IS NULL OR d."CompanyId" = $4)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "SearchString", "OnlyValid", "UserId", "CompanyId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $5 OFFSET $6', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "SearchString", "OnlyValid", "UserId", "CompanyId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "Department_GetByCompany"("CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE d."CompanyId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "CompanyId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "CompanyId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "Department_GetByParentDepartment"("ParentDepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE d."ParentId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "ParentDepartmentId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "ParentDepartmentId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "Department_GetByAccount"("AccountID" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE d."Id" IN (SELECT da."DepartmentId" FROM "DepartmentAccount" da WHERE da."AccountId" = $1)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "AccountID";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "AccountID", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

-- The departments a department may be placed under: those of its company still in use, but not
-- itself or any below it (Id 0: a new department, any of them).
CREATE FUNCTION "Department_GetAllowedParentDepartments"("Id" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE d."IsActive" AND NOT d."IsDeleted" AND d."Id" <> $1 AND ($1 = 0 OR d."CompanyId" = (SELECT y."CompanyId" FROM "Department" y WHERE y."Id" = $1)) AND NOT EXISTS (WITH RECURSIVE below AS (SELECT $1 AS "Id" UNION SELECT x."Id" FROM "Department" x JOIN below ON x."ParentId" = below."Id") SELECT 1 FROM below WHERE below."Id" = d."Id")';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "Id";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "Id", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "Department_GetByCodeCompany"("CompanyId" integer, "Code" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE d."CompanyId" = $1 AND lower(d."Code") = lower($2)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "CompanyId", "Code";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $3 OFFSET $4', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "CompanyId", "Code", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

-- The departments of the company with the same code or the same name.
CREATE FUNCTION "Department_GetByCodeNameCompany"("Code" varchar, "CompanyId" integer, "Name" varchar, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE d."CompanyId" = $2 AND (lower(d."Code") = lower($1) OR lower(d."Name") = lower($3)) AND (coalesce($4, false) OR NOT d."IsDeleted")';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "Code", "CompanyId", "Name", "IncludeArchived";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $5 OFFSET $6', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "Code", "CompanyId", "Name", "IncludeArchived", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

-- The departments of a user's permissions (UserId), by search string.
CREATE FUNCTION "Department_GetForPermissions"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := "Department_Query"() || ' WHERE (($1 IS NULL OR concat_ws('' '', d."Name", d."Code") ILIKE ''%'' || $1 || ''%'')) AND (NOT coalesce($2, false) OR (d."IsActive" AND NOT d."IsDeleted"))';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "SearchString", "OnlyValid", "UserId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $4 OFFSET $5', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "SearchString", "OnlyValid", "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
