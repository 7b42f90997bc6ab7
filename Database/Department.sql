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

-- The department's row with what its virtual fields read: company, general ledger code, parent, place
-- in the hierarchy (Level 0 at a root; the names from the root down), the current year's budget and
-- what it has spent, in all and this month (Account_Spend). The loads and lists below select from it.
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
                WHERE a."Id" = "DepartmentAccount_Find"(d."Id", 0, (now() AT TIME ZONE 'UTC')::timestamp)) AS "CurrentAccountLimit",
            gl."Code" AS "GLCodeName", coalesce(s."TotalSpend", 0) AS "TotalExpenditure", coalesce(s."SpendThisPeriod", 0) AS "MonthlyTotalExpenditure"
        FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "GeneralLedger" gl ON gl."Id" = d."GeneralLedgerId"
            LEFT JOIN "Department" p ON p."Id" = d."ParentId" LEFT JOIN tree ON tree."Id" = d."Id"
            LEFT JOIN LATERAL "Account_Spend"("DepartmentAccount_Find"(d."Id", 0, (now() AT TIME ZONE 'UTC')::timestamp),
                (now() AT TIME ZONE 'UTC')::timestamp) s ON true$$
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
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."IsActive" AND NOT d."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The departments of a company (all companies without one) a search finds; UserId is who asks.
CREATE FUNCTION "Department_GetAllValidBySearchParameter"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE ((($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', d."Name", d."Code") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')) AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (d."IsActive" AND NOT d."IsDeleted")) AND (($1->>''CompanyId'')::integer IS NULL OR d."CompanyId" = ($1->>''CompanyId'')::integer)',
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid", 'CompanyId', "CompanyId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByCompany"("CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."CompanyId" = ($1->>''CompanyId'')::integer',
        jsonb_build_object('CompanyId', "CompanyId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByParentDepartment"("ParentDepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."ParentId" = ($1->>''ParentDepartmentId'')::integer',
        jsonb_build_object('ParentDepartmentId', "ParentDepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByAccount"("AccountID" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."Id" IN (SELECT da."DepartmentId" FROM "DepartmentAccount" da WHERE da."AccountId" = ($1->>''AccountID'')::integer)',
        jsonb_build_object('AccountID', "AccountID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The departments a department may be placed under: those of its company still in use, but not
-- itself or any below it (Id 0: a new department, any of them).
CREATE FUNCTION "Department_GetAllowedParentDepartments"("Id" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."IsActive" AND NOT d."IsDeleted" AND d."Id" <> ($1->>''Id'')::integer AND (($1->>''Id'')::integer = 0 OR d."CompanyId" = (SELECT y."CompanyId" FROM "Department" y WHERE y."Id" = ($1->>''Id'')::integer)) AND NOT EXISTS (WITH RECURSIVE below AS (SELECT ($1->>''Id'')::integer AS "Id" UNION SELECT x."Id" FROM "Department" x JOIN below ON x."ParentId" = below."Id") SELECT 1 FROM below WHERE below."Id" = d."Id")',
        jsonb_build_object('Id', "Id"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByCodeCompany"("CompanyId" integer, "Code" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."CompanyId" = ($1->>''CompanyId'')::integer AND lower(d."Code") = lower(($1->>''Code'')::varchar)',
        jsonb_build_object('CompanyId', "CompanyId", 'Code', "Code"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The departments of the company with the same code or the same name.
CREATE FUNCTION "Department_GetByCodeNameCompany"("Code" varchar, "CompanyId" integer, "Name" varchar, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."CompanyId" = ($1->>''CompanyId'')::integer AND (lower(d."Code") = lower(($1->>''Code'')::varchar) OR lower(d."Name") = lower(($1->>''Name'')::varchar)) AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT d."IsDeleted")',
        jsonb_build_object('CompanyId', "CompanyId", 'Code', "Code", 'Name', "Name", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The departments a search finds, for a user's (UserId's) permissions; nothing in the code says
-- how that user would narrow them, so UserId is not read.
CREATE FUNCTION "Department_GetForPermissions"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE ((($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', d."Name", d."Code") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')) AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (d."IsActive" AND NOT d."IsDeleted"))',
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;
