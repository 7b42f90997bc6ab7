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

-- Autocomplete: the valid departments whose name or code (ByCodeAutocompleteTerm: code) holds the term.
CREATE FUNCTION "Department_GetByAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."IsActive" AND NOT d."IsDeleted" AND concat_ws('' '', d."Name", d."Code") ILIKE ''%'' || coalesce(($1->>''Term'')::varchar, '''') || ''%''',
        jsonb_build_object('Term', "Term"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByCodeAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."IsActive" AND NOT d."IsDeleted" AND d."Code" ILIKE ''%'' || coalesce(($1->>''Term'')::varchar, '''') || ''%''',
        jsonb_build_object('Term', "Term"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Code"') p;
END
$$;

-- The departments at a location (ByCompanyAndLocation: of the company too), those a user created,
-- and those whose ids are in a comma-separated list.
CREATE FUNCTION "Department_GetByLocation"("LocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."LocationId" = ($1->>''LocationId'')::integer',
        jsonb_build_object('LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByCompanyAndLocation"("CompanyId" integer, "LocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."CompanyId" = ($1->>''CompanyId'')::integer AND d."LocationId" = ($1->>''LocationId'')::integer',
        jsonb_build_object('CompanyId', "CompanyId", 'LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByUserCreated"("CreatedById" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."CreatedBy" = ($1->>''CreatedById'')::integer',
        jsonb_build_object('CreatedById', "CreatedById"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE d."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The departments a search finds among those whose documents of a kind user UserId holds a right on
-- (any operation; Operation given: that one), as User.HasPermissionForRecord decides
-- (User_Master_HasPermissionByDepartment). OnlyValid leaves out the inactive and archived. Each
-- module's list below passes its document's permission object type.
CREATE FUNCTION "Department_GetByPermissionSearch"("ObjectType" integer, "Operation" integer, "SearchString" varchar, "OnlyValid" boolean, "UserId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE ((($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', d."Name", d."Code") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')) AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (d."IsActive" AND NOT d."IsDeleted")) AND "User_Master_HasPermissionByDepartment"(($1->>''UserId'')::integer, ($1->>''Operation'')::integer, ($1->>''ObjectType'')::integer, d."Id")',
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid", 'UserId', "UserId", 'ObjectType', "ObjectType", 'Operation', "Operation"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Department_GetByStockRequisitionSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Department_GetByPermissionSearch"(200, NULL, "SearchString", "OnlyValid", "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") $$;

CREATE FUNCTION "Department_GetByAssetItemSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Department_GetByPermissionSearch"(203, NULL, "SearchString", "OnlyValid", "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") $$;

CREATE FUNCTION "Department_GetByAssetAssignmentSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Department_GetByPermissionSearch"(204, NULL, "SearchString", "OnlyValid", "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") $$;

CREATE FUNCTION "Department_GetByFleetItemSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Department_GetByPermissionSearch"(205, NULL, "SearchString", "OnlyValid", "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") $$;

CREATE FUNCTION "Department_GetByFleetAssignmentSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Department_GetByPermissionSearch"(206, NULL, "SearchString", "OnlyValid", "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") $$;

CREATE FUNCTION "Department_GetByWorksOrderSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Department_GetByPermissionSearch"(300, NULL, "SearchString", "OnlyValid", "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") $$;

-- The departments a purchase order raised from a works order may be for: those the user may order
-- for (Add on purchase orders, User.CanOrderOnBehalfByDepartment).
CREATE FUNCTION "Department_GetForPOByWorksOrderSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Department_GetByPermissionSearch"(101, 1, "SearchString", "OnlyValid", "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") $$;

-- qvDepartmentExport: each department for export, with its company, parent (master) department,
-- who created and last changed it, and its current financial year's account: limit, monthly limits
-- and period (DepartmentAccount_Find). qvDepartmentExportToCsv is the same under the CSV's names.
CREATE FUNCTION "qvDepartmentExport_Query"() RETURNS text
LANGUAGE sql IMMUTABLE AS $q$
    SELECT $$SELECT d."Id" AS "Department_ID", d."Code" AS "Department_Code", d."Name" AS "Department_Name",
            c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Address" AS "Company_Address", c."Phone" AS "Company_Phone",
            c."Email" AS "Company_Email", c."StartOfFinancialYear", d."Location" AS "Department_Location", d."IsDeleted" AS "IsDelete",
            d."IsActive", d."CreatedBy", d."ModifiedBy", d."CreatedOn", d."ModifiedOn",
            nullif(concat_ws(' ', mb."User_FirstName", mb."User_LastName"), '') AS "ModifiedByName",
            nullif(concat_ws(' ', cb."User_FirstName", cb."User_LastName"), '') AS "CreatedByName",
            a."FinancialPeriodType" AS "CurrentFinancialPeriodType", a."Limit" AS "AccountLimit",
            a."MonthlyLimit01", a."MonthlyLimit02", a."MonthlyLimit03", a."MonthlyLimit04", a."MonthlyLimit05", a."MonthlyLimit06",
            a."MonthlyLimit07", a."MonthlyLimit08", a."MonthlyLimit09", a."MonthlyLimit10", a."MonthlyLimit11", a."MonthlyLimit12",
            p."Name" AS "MasterDepartmentName", p."Code" AS "MasterDepartmentCode", a."StartOfFinancialPeriod", a."EndOfFinancialPeriod"
        FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Department" p ON p."Id" = d."ParentId"
            LEFT JOIN "User_Master" cb ON cb."User_Id" = d."CreatedBy" LEFT JOIN "User_Master" mb ON mb."User_Id" = d."ModifiedBy"
            LEFT JOIN "Account" a ON a."Id" = "DepartmentAccount_Find"(d."Id", 0, (now() AT TIME ZONE 'UTC')::timestamp)$$
$q$;

CREATE FUNCTION "qvDepartmentExport_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvDepartmentExport_Query"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Department_Name"') p;
END
$$;

CREATE FUNCTION "qvDepartmentExport_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvDepartmentExport_Query"() || ' WHERE d."IsActive" AND NOT d."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Department_Name"') p;
END
$$;

CREATE FUNCTION "qvDepartmentExportToCsv_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT x."AccountLimit", x."Company_Code" AS "CompanyCode", x."Company_Name" AS "CompanyName",
            x."CreatedBy", x."CreatedByName", x."CreatedOn", x."CurrentFinancialPeriodType", x."Department_Code" AS "DepartmentCode",
            x."Department_Location" AS "DepartmentLocation", x."Department_Name" AS "DepartmentName", x."IsActive", x."IsDelete",
            x."MasterDepartmentCode", x."MasterDepartmentName", x."ModifiedBy", x."ModifiedByName", x."ModifiedOn",
            x."MonthlyLimit01", x."MonthlyLimit02", x."MonthlyLimit03", x."MonthlyLimit04", x."MonthlyLimit05", x."MonthlyLimit06",
            x."MonthlyLimit07", x."MonthlyLimit08", x."MonthlyLimit09", x."MonthlyLimit10", x."MonthlyLimit11", x."MonthlyLimit12"
        FROM (' || "qvDepartmentExport_Query"() || ') x',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"DepartmentName"') p;
END
$$;

-- qvDepartmentBudgetAuditTrailExport: each recorded budget of a department (DepartmentBudgetAuditTrail)
-- with the department, its company and parent (master), who recorded it and when.
CREATE FUNCTION "qvDepartmentBudgetAuditTrailExport_Query"() RETURNS text
LANGUAGE sql IMMUTABLE AS $q$
    SELECT 'SELECT c."Code" AS "CompanyCode", c."Name" AS "CompanyName",
            nullif(concat_ws('' '', cb."User_FirstName", cb."User_LastName"), '''') AS "CreatedByName", t."CreatedOn",
            t."FinancialPeriodType" AS "CurrentFinancialPeriodType", d."Location" AS "DepartmentAddress", d."Code" AS "DepartmentCode",
            d."Name" AS "DepartmentName", t."FinancialPeriodEndDate" AS "EndOfFinancialYear", m."Code" AS "MasterDepartmentCode",
            m."Name" AS "MasterDepartmentName", t."MonthlyLimit01", t."MonthlyLimit02", t."MonthlyLimit03", t."MonthlyLimit04",
            t."MonthlyLimit05", t."MonthlyLimit06", t."MonthlyLimit07", t."MonthlyLimit08", t."MonthlyLimit09", t."MonthlyLimit10",
            t."MonthlyLimit11", t."MonthlyLimit12", t."FinancialPeriodStartDate" AS "StartOfFinancialYear", t."TotalLimit", t."DepartmentId"
        FROM shared."DepartmentBudgetAuditTrail" t JOIN "Department" d ON d."Id" = t."DepartmentId" LEFT JOIN "Company" c ON c."Id" = d."CompanyId"
            LEFT JOIN "Department" m ON m."Id" = d."ParentId" LEFT JOIN "User_Master" cb ON cb."User_Id" = t."CreatedBy"'
$q$;

CREATE FUNCTION "qvDepartmentBudgetAuditTrailExport_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvDepartmentBudgetAuditTrailExport_Query"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("DepartmentName", "CreatedOn")') p;
END
$$;

-- The departments list's search (DepartmentCollection.BySearchParameters), over Department_Query's row
-- (q), reading the arguments from the jsonb $1; each given value narrows (a null one does not): code,
-- name, location and search string (name or code) match a part in any case; company and parent by id;
-- the current year's limit equal to AccountLimit, and from AccountLimitFrom to AccountLimitTo; Status 1
-- active, other inactive (as the department reports read it); the archived only with IncludeArchived.
-- Now and Offset (the current year is the one at the time of asking), Attributes and ImportedStatus are
-- not applied: nothing in the code gives the attributes' format, and a department row holds no import
-- status.
CREATE FUNCTION "Department_SearchCondition"() RETURNS text
LANGUAGE sql IMMUTABLE AS $q$
    SELECT $$($1->>'Code' IS NULL OR q."Code" ILIKE '%' || ($1->>'Code') || '%') AND ($1->>'Name' IS NULL OR q."Name" ILIKE '%' || ($1->>'Name') || '%')
        AND ($1->>'CompanyId' IS NULL OR q."CompanyId" = ($1->>'CompanyId')::integer) AND ($1->>'Location' IS NULL OR q."Location" ILIKE '%' || ($1->>'Location') || '%')
        AND ($1->>'AccountLimit' IS NULL OR q."CurrentAccountLimit" = ($1->>'AccountLimit')::numeric)
        AND ($1->>'AccountLimitFrom' IS NULL OR q."CurrentAccountLimit" >= ($1->>'AccountLimitFrom')::numeric)
        AND ($1->>'AccountLimitTo' IS NULL OR q."CurrentAccountLimit" <= ($1->>'AccountLimitTo')::numeric)
        AND ($1->>'Status' IS NULL OR q."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'ParentDepartmentId' IS NULL OR q."ParentId" = ($1->>'ParentDepartmentId')::integer)
        AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT q."IsDeleted")
        AND ($1->>'SearchString' IS NULL OR concat_ws(' ', q."Name", q."Code") ILIKE '%' || ($1->>'SearchString') || '%')$$
$q$;

CREATE FUNCTION "Department_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL,
    "Status" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "AccountLimitFrom" numeric DEFAULT NULL, "AccountLimitTo" numeric DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "Attributes" text DEFAULT NULL,
    "SearchString" varchar DEFAULT NULL, "ImportedStatus" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || "Department_Query"() || ') q WHERE ' || "Department_SearchCondition"(),
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status",
            'ParentDepartmentId', "ParentDepartmentId", 'AccountLimitFrom', "AccountLimitFrom", 'AccountLimitTo', "AccountLimitTo", 'IncludeArchived', "IncludeArchived",
            'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The exports of the departments (and of their recorded budgets) that search finds (no search string).
CREATE FUNCTION "qvDepartmentExport_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL,
    "Status" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "AccountLimitFrom" numeric DEFAULT NULL, "AccountLimitTo" numeric DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "Attributes" text DEFAULT NULL,
    "ImportedStatus" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || "qvDepartmentExport_Query"() || ') e WHERE e."Department_ID" IN (SELECT q."Id" FROM ('
            || "Department_Query"() || ') q WHERE ' || "Department_SearchCondition"() || ')',
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status",
            'ParentDepartmentId', "ParentDepartmentId", 'AccountLimitFrom', "AccountLimitFrom", 'AccountLimitTo', "AccountLimitTo", 'IncludeArchived', "IncludeArchived"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Department_Name"') p;
END
$$;

CREATE FUNCTION "qvDepartmentExportToCsv_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL,
    "Status" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "AccountLimitFrom" numeric DEFAULT NULL, "AccountLimitTo" numeric DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "Attributes" text DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT x."AccountLimit", x."Company_Code" AS "CompanyCode", x."Company_Name" AS "CompanyName",
            x."CreatedBy", x."CreatedByName", x."CreatedOn", x."CurrentFinancialPeriodType", x."Department_Code" AS "DepartmentCode",
            x."Department_Location" AS "DepartmentLocation", x."Department_Name" AS "DepartmentName", x."IsActive", x."IsDelete",
            x."MasterDepartmentCode", x."MasterDepartmentName", x."ModifiedBy", x."ModifiedByName", x."ModifiedOn",
            x."MonthlyLimit01", x."MonthlyLimit02", x."MonthlyLimit03", x."MonthlyLimit04", x."MonthlyLimit05", x."MonthlyLimit06",
            x."MonthlyLimit07", x."MonthlyLimit08", x."MonthlyLimit09", x."MonthlyLimit10", x."MonthlyLimit11", x."MonthlyLimit12"
        FROM (' || "qvDepartmentExport_Query"() || ') x WHERE x."Department_ID" IN (SELECT q."Id" FROM (' || "Department_Query"() || ') q WHERE ' || "Department_SearchCondition"() || ')',
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status",
            'ParentDepartmentId', "ParentDepartmentId", 'AccountLimitFrom', "AccountLimitFrom", 'AccountLimitTo', "AccountLimitTo", 'IncludeArchived', "IncludeArchived"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"DepartmentName"') p;
END
$$;

CREATE FUNCTION "qvDepartmentBudgetAuditTrailExport_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL,
    "Status" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "AccountLimitFrom" numeric DEFAULT NULL, "AccountLimitTo" numeric DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "Attributes" text DEFAULT NULL,
    "ImportedStatus" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || "qvDepartmentBudgetAuditTrailExport_Query"() || ') e WHERE e."DepartmentId" IN (SELECT q."Id" FROM ('
            || "Department_Query"() || ') q WHERE ' || "Department_SearchCondition"() || ')',
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status",
            'ParentDepartmentId', "ParentDepartmentId", 'AccountLimitFrom', "AccountLimitFrom", 'AccountLimitTo', "AccountLimitTo", 'IncludeArchived', "IncludeArchived"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("DepartmentName", "CreatedOn")') p;
END
$$;

-- The departments of the company of that code, not archived, that an integration run (its history's
-- details' objects) did not hold, as Supplier_GetIntegrationNotExisting has the suppliers.
CREATE FUNCTION "Department_GetIntegrationNotExisting"("IntegrationHistoryId" integer, "CompanyCode" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE NOT d."IsDeleted" AND (($1->>''CompanyCode'') IS NULL OR lower(c."Code") = lower($1->>''CompanyCode''))
            AND NOT EXISTS (SELECT FROM "IntegrationHistoryDetail" h WHERE h."IntegrationHistoryId" = ($1->>''IntegrationHistoryId'')::integer AND h."ObjectId" = d."Id")',
        jsonb_build_object('IntegrationHistoryId', "IntegrationHistoryId", 'CompanyCode', "CompanyCode"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The departments an order may be for (ByOrderSearchParameters), as DeliveryLocation_GetByOrderSearchParameters
-- has its locations: those of the company (all without one) a search finds, that UserId may order for
-- (Add on orders, User.CanOrderOnBehalfByDepartment); with a location given, those it delivers to
-- (DepartmentDeliveryLocation), or, with a stockable item on the order, those it stores for
-- (DepartmentStoreLocation). OnlyValid leaves out the inactive and archived.
CREATE FUNCTION "Department_GetByOrderSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "CompanyId" integer, "LocationId" integer,
    "StockableItemAddedToOrder" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Department_Query"() || ' WHERE ((($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', d."Name", d."Code") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%''))
            AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (d."IsActive" AND NOT d."IsDeleted")) AND (($1->>''CompanyId'')::integer IS NULL OR d."CompanyId" = ($1->>''CompanyId'')::integer)
            AND "User_Master_HasPermissionByDepartment"(($1->>''UserId'')::integer, 1, 101, d."Id")
            AND (($1->>''LocationId'')::integer IS NULL OR CASE WHEN coalesce(($1->>''StockableItemAddedToOrder'')::boolean, false)
                THEN EXISTS (SELECT FROM "DepartmentStoreLocation" l WHERE l."DepartmentId" = d."Id" AND l."DeliveryLocationId" = ($1->>''LocationId'')::integer)
                ELSE EXISTS (SELECT FROM "DepartmentDeliveryLocation" l WHERE l."DepartmentId" = d."Id" AND l."DeliveryLocationId" = ($1->>''LocationId'')::integer) END)',
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid", 'UserId', "UserId", 'CompanyId', "CompanyId", 'LocationId', "LocationId",
            'StockableItemAddedToOrder', "StockableItemAddedToOrder"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;
