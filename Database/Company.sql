-- dbo.Company (001's Company): the companies of the organisation. The main company
-- (IsMainCompany) carries the settings that apply across the application, among them MaxUsers, the
-- number of active users the licence allows.
CREATE TABLE "Company" (
    "Id" serial PRIMARY KEY,
    "Name" varchar,
    "Code" varchar,
    "Address" varchar,
    "CustomAddress" varchar,
    "Phone" varchar,
    "Fax" varchar,
    "Email" varchar,
    "Url" varchar,
    "Logo" varchar,
    "PrintLogo" boolean NOT NULL,
    "TaxLabel" varchar,
    "TaxNumber" varchar,
    "TaxId" integer NOT NULL,
    "BaseCurrencyId" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "IsDepartment" boolean NOT NULL,
    "IsMainCompany" boolean NOT NULL,
    "AuthoriseOwnPO" boolean NOT NULL,
    "DisplayPurchaseRequisitionNumber" boolean NOT NULL,
    "EditPurchaseOrderEnabled" boolean NOT NULL,
    "InvoicingModuleEnabled" boolean NOT NULL,
    "OrderAuditModuleEnabled" boolean NOT NULL,
    "QuickBooksEnabled" boolean NOT NULL,
    "SageEnabled" boolean NOT NULL,
    "InvoiceTolerance" numeric NOT NULL,
    "InvoiceTolerancePercent" numeric NOT NULL,
    "OrdersInvoicableFrom" timestamp,
    "DocumentsFolderSizeLimit" bigint NOT NULL,
    "EmailSenderTypeForNotifications" integer NOT NULL,
    "EmailSenderTypeForSupplierMail" integer,
    "MaxUsers" integer,
    "MonthlyPricingPlan" integer NOT NULL,
    "Periodicity" varchar,
    "PurchaseOrderFooter" varchar,
    "StartOfFinancialYear" timestamp,
    "TimeZoneId" varchar,
    "TwinfieldFinancialPeriod" timestamp,
    "APAutomationPrefix" varchar,
    "Guid" uuid NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp
);

CREATE FUNCTION "Company_Insert"(
    INOUT "Id" integer, "Name" varchar, "Code" varchar, "Address" varchar, "CustomAddress" varchar,
    "Phone" varchar, "Fax" varchar, "Email" varchar, "Url" varchar, "Logo" varchar,
    "PrintLogo" boolean, "TaxLabel" varchar, "TaxNumber" varchar, "TaxId" integer,
    "BaseCurrencyId" integer, "IsActive" boolean, "IsDeleted" boolean, "IsDepartment" boolean,
    "IsMainCompany" boolean, "AuthoriseOwnPO" boolean, "DisplayPurchaseRequisitionNumber" boolean,
    "EditPurchaseOrderEnabled" boolean, "InvoicingModuleEnabled" boolean,
    "OrderAuditModuleEnabled" boolean, "QuickBooksEnabled" boolean, "SageEnabled" boolean,
    "InvoiceTolerance" numeric, "InvoiceTolerancePercent" numeric,
    "OrdersInvoicableFrom" timestamp, "DocumentsFolderSizeLimit" bigint,
    "EmailSenderTypeForNotifications" integer, "EmailSenderTypeForSupplierMail" integer,
    "MaxUsers" integer, "MonthlyPricingPlan" integer, "Periodicity" varchar,
    "PurchaseOrderFooter" varchar, "StartOfFinancialYear" timestamp, "TimeZoneId" varchar,
    "TwinfieldFinancialPeriod" timestamp, "APAutomationPrefix" varchar, "Guid" uuid,
    "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp,
    OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Company" (
            "Name", "Code", "Address", "CustomAddress", "Phone", "Fax", "Email", "Url", "Logo",
            "PrintLogo", "TaxLabel", "TaxNumber", "TaxId", "BaseCurrencyId", "IsActive",
            "IsDeleted", "IsDepartment", "IsMainCompany", "AuthoriseOwnPO",
            "DisplayPurchaseRequisitionNumber", "EditPurchaseOrderEnabled",
            "InvoicingModuleEnabled", "OrderAuditModuleEnabled", "QuickBooksEnabled",
            "SageEnabled", "InvoiceTolerance", "InvoiceTolerancePercent", "OrdersInvoicableFrom",
            "DocumentsFolderSizeLimit", "EmailSenderTypeForNotifications",
            "EmailSenderTypeForSupplierMail", "MaxUsers", "MonthlyPricingPlan", "Periodicity",
            "PurchaseOrderFooter", "StartOfFinancialYear", "TimeZoneId",
            "TwinfieldFinancialPeriod", "APAutomationPrefix", "Guid", "CreatedBy", "CreatedOn",
            "ModifiedBy", "ModifiedOn")
        VALUES (
            "Name", "Code", "Address", "CustomAddress", "Phone", "Fax", "Email", "Url", "Logo",
            "PrintLogo", "TaxLabel", "TaxNumber", "TaxId", "BaseCurrencyId", "IsActive",
            "IsDeleted", "IsDepartment", "IsMainCompany", "AuthoriseOwnPO",
            "DisplayPurchaseRequisitionNumber", "EditPurchaseOrderEnabled",
            "InvoicingModuleEnabled", "OrderAuditModuleEnabled", "QuickBooksEnabled",
            "SageEnabled", "InvoiceTolerance", "InvoiceTolerancePercent", "OrdersInvoicableFrom",
            "DocumentsFolderSizeLimit", "EmailSenderTypeForNotifications",
            "EmailSenderTypeForSupplierMail", "MaxUsers", "MonthlyPricingPlan", "Periodicity",
            "PurchaseOrderFooter", "StartOfFinancialYear", "TimeZoneId",
            "TwinfieldFinancialPeriod", "APAutomationPrefix", "Guid", "CreatedBy", "CreatedOn",
            "ModifiedBy", "ModifiedOn")
        RETURNING "Id", 1
$$;

-- The start of the financial year that Today falls in: StartOfFinancialYear's day and month this
-- year, or the year before when that day is still to come (as Company.GetStartOfFinancialYear).
CREATE FUNCTION "Company_StartOfFinancialYear"("StartOfFinancialYear" timestamp, "Today" date) RETURNS timestamp
LANGUAGE sql IMMUTABLE AS $$
    SELECT (CASE WHEN this_year > "Today" THEN last_year ELSE this_year END)::timestamp
    FROM (SELECT make_date(y, m, least(d, extract(day FROM make_date(y, m, 1) + interval '1 month - 1 day')::integer)) this_year,
            make_date(y - 1, m, least(d, extract(day FROM make_date(y - 1, m, 1) + interval '1 month - 1 day')::integer)) last_year
        FROM (SELECT extract(year FROM "Today")::integer y, extract(month FROM "StartOfFinancialYear")::integer m,
            extract(day FROM "StartOfFinancialYear")::integer d) x) z
$$;

-- The company's row with what its virtual fields read: the start of its current financial year.
-- The loads and lists below select from it.
CREATE VIEW "Company_Row" AS
    SELECT c.*, "Company_StartOfFinancialYear"(c."StartOfFinancialYear", (now() AT TIME ZONE 'UTC')::date) AS "StartOfCurrentFinancialYear"
        FROM "Company" c;

-- The main company, whose settings apply across the application (Company.MainCompany).
CREATE FUNCTION "Company_GetByMainCompany"() RETURNS SETOF "Company_Row"
LANGUAGE sql AS $$
    SELECT * FROM "Company_Row" c WHERE c."IsMainCompany" AND NOT c."IsDeleted" ORDER BY c."Id" LIMIT 1
$$;

CREATE FUNCTION "Company_Get"("Id" integer) RETURNS SETOF "Company_Row"
LANGUAGE sql AS $$
    SELECT * FROM "Company_Row" t WHERE t."Id" = "Company_Get"."Id"
$$;

CREATE FUNCTION "Company_Update"("Id" integer, "Name" varchar, "Code" varchar, "Address" varchar, "CustomAddress" varchar, "Phone" varchar, "Fax" varchar, "Email" varchar, "Url" varchar, "Logo" varchar, "PrintLogo" boolean, "TaxLabel" varchar, "TaxNumber" varchar, "TaxId" integer, "BaseCurrencyId" integer, "IsActive" boolean, "IsDeleted" boolean, "IsDepartment" boolean, "IsMainCompany" boolean, "AuthoriseOwnPO" boolean, "DisplayPurchaseRequisitionNumber" boolean, "EditPurchaseOrderEnabled" boolean, "InvoicingModuleEnabled" boolean, "OrderAuditModuleEnabled" boolean, "QuickBooksEnabled" boolean, "SageEnabled" boolean, "InvoiceTolerance" numeric, "InvoiceTolerancePercent" numeric, "OrdersInvoicableFrom" timestamp, "DocumentsFolderSizeLimit" bigint, "EmailSenderTypeForNotifications" integer, "EmailSenderTypeForSupplierMail" integer, "MaxUsers" integer, "MonthlyPricingPlan" integer, "Periodicity" varchar, "PurchaseOrderFooter" varchar, "StartOfFinancialYear" timestamp, "TimeZoneId" varchar, "TwinfieldFinancialPeriod" timestamp, "APAutomationPrefix" varchar, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Company" t SET "Name" = "Company_Update"."Name", "Code" = "Company_Update"."Code", "Address" = "Company_Update"."Address", "CustomAddress" = "Company_Update"."CustomAddress", "Phone" = "Company_Update"."Phone", "Fax" = "Company_Update"."Fax", "Email" = "Company_Update"."Email", "Url" = "Company_Update"."Url", "Logo" = "Company_Update"."Logo", "PrintLogo" = "Company_Update"."PrintLogo", "TaxLabel" = "Company_Update"."TaxLabel", "TaxNumber" = "Company_Update"."TaxNumber", "TaxId" = "Company_Update"."TaxId", "BaseCurrencyId" = "Company_Update"."BaseCurrencyId", "IsActive" = "Company_Update"."IsActive", "IsDeleted" = "Company_Update"."IsDeleted", "IsDepartment" = "Company_Update"."IsDepartment", "IsMainCompany" = "Company_Update"."IsMainCompany", "AuthoriseOwnPO" = "Company_Update"."AuthoriseOwnPO", "DisplayPurchaseRequisitionNumber" = "Company_Update"."DisplayPurchaseRequisitionNumber", "EditPurchaseOrderEnabled" = "Company_Update"."EditPurchaseOrderEnabled", "InvoicingModuleEnabled" = "Company_Update"."InvoicingModuleEnabled", "OrderAuditModuleEnabled" = "Company_Update"."OrderAuditModuleEnabled", "QuickBooksEnabled" = "Company_Update"."QuickBooksEnabled", "SageEnabled" = "Company_Update"."SageEnabled", "InvoiceTolerance" = "Company_Update"."InvoiceTolerance", "InvoiceTolerancePercent" = "Company_Update"."InvoiceTolerancePercent", "OrdersInvoicableFrom" = "Company_Update"."OrdersInvoicableFrom", "DocumentsFolderSizeLimit" = "Company_Update"."DocumentsFolderSizeLimit", "EmailSenderTypeForNotifications" = "Company_Update"."EmailSenderTypeForNotifications", "EmailSenderTypeForSupplierMail" = "Company_Update"."EmailSenderTypeForSupplierMail", "MaxUsers" = "Company_Update"."MaxUsers", "MonthlyPricingPlan" = "Company_Update"."MonthlyPricingPlan", "Periodicity" = "Company_Update"."Periodicity", "PurchaseOrderFooter" = "Company_Update"."PurchaseOrderFooter", "StartOfFinancialYear" = "Company_Update"."StartOfFinancialYear", "TimeZoneId" = "Company_Update"."TimeZoneId", "TwinfieldFinancialPeriod" = "Company_Update"."TwinfieldFinancialPeriod", "APAutomationPrefix" = "Company_Update"."APAutomationPrefix", "Guid" = "Company_Update"."Guid", "CreatedBy" = "Company_Update"."CreatedBy", "CreatedOn" = "Company_Update"."CreatedOn", "ModifiedBy" = "Company_Update"."ModifiedBy", "ModifiedOn" = "Company_Update"."ModifiedOn"
        WHERE t."Id" = "Company_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

-- Archiving keeps the row: the company is marked deleted (Company.Archive has made it inactive).
CREATE FUNCTION "Company_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH archived AS (UPDATE "Company" t SET "IsDeleted" = true, "IsActive" = false
            WHERE t."Id" = "Company_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM archived
$$;

-- Lookups by name, code (compared case aside), guid and AP automation prefix.
CREATE FUNCTION "Company_GetByName"("Name" varchar) RETURNS SETOF "Company_Row"
LANGUAGE sql AS $$
    SELECT * FROM "Company_Row" c WHERE lower(c."Name") = lower("Company_GetByName"."Name")
$$;

CREATE FUNCTION "Company_GetByCode"("Code" varchar) RETURNS SETOF "Company_Row"
LANGUAGE sql AS $$
    SELECT * FROM "Company_Row" c WHERE lower(c."Code") = lower("Company_GetByCode"."Code")
$$;

CREATE FUNCTION "Company_GetByGuid"("Guid" uuid) RETURNS SETOF "Company_Row"
LANGUAGE sql AS $$
    SELECT * FROM "Company_Row" c WHERE c."Guid" = "Company_GetByGuid"."Guid"
$$;

CREATE FUNCTION "Company_GetByAPAutomationPrefix"("APAutomationPrefix" varchar) RETURNS SETOF "Company_Row"
LANGUAGE sql AS $$
    SELECT * FROM "Company_Row" c WHERE c."APAutomationPrefix" = "Company_GetByAPAutomationPrefix"."APAutomationPrefix" AND NOT c."IsDeleted"
$$;

-- Companies: all, those in use.
CREATE FUNCTION "Company_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "Company_Row" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Company_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "Company_Row" t WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- A company's departments archived with it (ExCompany.ArchiveDepartments; UserId is who archives).
CREATE FUNCTION "Company_ExArchiveDepartments"("CompanyId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE "Department" d SET "IsDeleted" = true, "IsActive" = false,
            "ModifiedBy" = "Company_ExArchiveDepartments"."UserId", "ModifiedOn" = (now() AT TIME ZONE 'UTC')::timestamp
        WHERE d."CompanyId" = "Company_ExArchiveDepartments"."CompanyId" AND NOT d."IsDeleted";
    GET DIAGNOSTICS "RowsAffected" = ROW_COUNT;
END
$$;

-- The company's start of financial year set (ExCompany.UpdateDepartmentsStartAndEndFinancialYear):
-- the accounts of its departments budgeted by financial year (not by project) take the years it
-- gives. The financial year around now starts on its day and month this year, or the year before
-- when that day is still to come (as Company.GetStartOfFinancialYear), and ends the day before the
-- next starts. The account the department reads as current (DepartmentAccount_Find) takes it, those
-- before and after it the years before and after; accounts never given a period count in the order
-- a department makes them: current, previous, next.
CREATE FUNCTION "Company_UpdateDepartmentsStartAndEndFinancialPeriod"("CompanyId" integer, "StartOfFinancialYear" timestamp,
    OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    at_now timestamp := (now() AT TIME ZONE 'UTC')::timestamp;
    mon integer := extract(month FROM "StartOfFinancialYear");
    yr integer := extract(year FROM at_now);
    fy_start date;
BEGIN
    fy_start := make_date(yr, mon, least(extract(day FROM "StartOfFinancialYear")::integer,
        extract(day FROM make_date(yr, mon, 1) + interval '1 month - 1 day')::integer));
    IF fy_start > at_now::date THEN
        fy_start := make_date(yr - 1, mon, least(extract(day FROM "StartOfFinancialYear")::integer,
            extract(day FROM make_date(yr - 1, mon, 1) + interval '1 month - 1 day')::integer));
    END IF;
    WITH a AS (SELECT x."Id", da."DepartmentId",
                row_number() OVER (PARTITION BY da."DepartmentId" ORDER BY x."StartOfFinancialPeriod" NULLS FIRST, x."Id") n,
                row_number() OVER (PARTITION BY da."DepartmentId" ORDER BY x."Id") k,
                bool_and(x."StartOfFinancialPeriod" IS NULL) OVER (PARTITION BY da."DepartmentId") unset,
                x."Id" = "DepartmentAccount_Find"(da."DepartmentId", 0, at_now) AS cur
            FROM "Department" d JOIN "DepartmentAccount" da ON da."DepartmentId" = d."Id" JOIN "Account" x ON x."Id" = da."AccountId"
            WHERE d."CompanyId" = "CompanyId" AND d."FinancialPeriodType" <> 0 AND NOT d."IsDeleted"),
        slot AS (SELECT a."Id", CASE WHEN a.unset THEN (ARRAY[0, -1, 1])[a.k]
                ELSE a.n - (SELECT c.n FROM a c WHERE c."DepartmentId" = a."DepartmentId" AND c.cur) END::integer AS y FROM a),
        changed AS (UPDATE "Account" x SET "StartOfFinancialPeriod" = fy_start + make_interval(years => slot.y),
                "EndOfFinancialPeriod" = fy_start + make_interval(years => slot.y + 1) - interval '1 day'
            FROM slot WHERE x."Id" = slot."Id" AND slot.y IS NOT NULL RETURNING 1)
    SELECT count(*)::integer INTO "RowsAffected" FROM changed;
END
$$;

-- A page of the companies whose ids are given (the lists below choose the ids).
CREATE FUNCTION "Company_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "Company_Row" t WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"')
$$;

-- Whether the user may add instances of ObjectType (orders 7, invoices 102) for the company: a system
-- user; the right over all or any company; over the user's own (their department's company); or over
-- a subset naming it.
CREATE FUNCTION "Company_UserMayAdd"("UserId" integer, "CompanyId" integer, "ObjectType" integer) RETURNS boolean
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN EXISTS (SELECT 1 FROM "User_Master" u WHERE u."User_Id" = $1 AND u."IsSystem")
        OR EXISTS (SELECT 1 FROM "UserPermission" p WHERE p."UserId" = $1 AND p."ObjectType" = $3 AND p."Operation" = 1
            AND p."IsActive" AND NOT p."IsDeleted"
            AND (p."AccessType" IN (1, 3)
                OR p."AccessType" = 2 AND EXISTS (SELECT 1 FROM "User_Master" u JOIN "Department" d ON d."Id" = u."User_Dept" WHERE u."User_Id" = $1 AND d."CompanyId" = $2)
                OR EXISTS (SELECT 1 FROM "UserPermissionCompany" c WHERE c."UserPermissionId" = p."Id" AND c."CompanyId" = $2)));
END
$$;

-- Companies not archived.
CREATE FUNCTION "Company_GetAllNotArchived"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t WHERE NOT t."IsDeleted"), $1, $2, $3, $4)
$$;

-- Companies in use whose name (ByAutocompleteTerm) or code (ByCodeAutocompleteTerm) holds the term.
CREATE FUNCTION "Company_GetByAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t WHERE t."IsActive" AND NOT t."IsDeleted"
        AND t."Name" ILIKE '%' || $1 || '%'), $2, $3, $4, $5)
$$;

CREATE FUNCTION "Company_GetByCodeAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t WHERE t."IsActive" AND NOT t."IsDeleted"
        AND t."Code" ILIKE '%' || $1 || '%'), $2, $3, $4, $5)
$$;

-- The companies whose codes (ByCodeCollection) or ids (ByIdCollection) are in a comma-separated list.
CREATE FUNCTION "Company_GetByCodeCollection"("CodeCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t
        WHERE lower(t."Code") IN (SELECT lower(trim(c)) FROM unnest(string_to_array($1, ',')) c)), $2, $3, $4, $5)
$$;

CREATE FUNCTION "Company_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(string_to_array($1, ',')::integer[], $2, $3, $4, $5)
$$;

-- The companies a search finds: each given text narrows (code, name, address, phone as parts, the
-- search string in the name or code); Status 1 the active, 2 the inactive; archived ones only with
-- IncludeArchived. Attributes narrows nothing here.
CREATE FUNCTION "Company_GetBySearchParameters"("Code" varchar, "Name" varchar, "Address" varchar, "Phone" varchar, "Status" integer,
    "IncludeArchived" boolean, "Attributes" varchar, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t
        WHERE ("Code" IS NULL OR t."Code" ILIKE '%' || "Code" || '%') AND ("Name" IS NULL OR t."Name" ILIKE '%' || "Name" || '%')
            AND ("Address" IS NULL OR t."Address" ILIKE '%' || "Address" || '%') AND ("Phone" IS NULL OR t."Phone" ILIKE '%' || "Phone" || '%')
            AND ("SearchString" IS NULL OR concat_ws(' ', t."Name", t."Code") ILIKE '%' || "SearchString" || '%')
            AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDeleted")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;

-- The companies a user's (UserId's) permissions are picked from: those whose name or code holds the
-- search text; with OnlyValid only active, not archived ones. No permission narrows them, so UserId
-- is not read.
CREATE FUNCTION "Company_GetForPermissions"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t WHERE ($1 IS NULL OR concat_ws(' ', t."Name", t."Code") ILIKE '%' || $1 || '%')
        AND (NOT coalesce($2, false) OR (t."IsActive" AND NOT t."IsDeleted"))), $4, $5, $6, $7)
$$;

-- The companies in use that the user may raise orders (ForOrderingByUser) or invoices
-- (ForInvoicingByUser) for; the second narrowed to a comma-separated list of codes.
CREATE FUNCTION "Company_GetForOrderingByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t WHERE t."IsActive" AND NOT t."IsDeleted"
        AND "Company_UserMayAdd"($1, t."Id", 7)), $2, $3, $4, $5)
$$;

CREATE FUNCTION "Company_GetForInvoicingByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t WHERE t."IsActive" AND NOT t."IsDeleted"
        AND "Company_UserMayAdd"($1, t."Id", 102)), $2, $3, $4, $5)
$$;

CREATE FUNCTION "Company_GetForInvoicingByCodeCollectionAndUser"("UserId" integer, "CodeCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Company_Page"(ARRAY(SELECT t."Id" FROM "Company" t WHERE t."IsActive" AND NOT t."IsDeleted"
        AND lower(t."Code") IN (SELECT lower(trim(c)) FROM unnest(string_to_array($2, ',')) c)
        AND "Company_UserMayAdd"($1, t."Id", 102)), $3, $4, $5, $6)
$$;

-- The companies an integration (IntegrationType) knows under a foreign key, through their external
-- references (EntityObjectType: the company's entity type).
CREATE FUNCTION "Company_GetByIntegration"("EntityObjectType" integer, "IntegrationType" integer, "ForeignKey" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "Company_Page"(ARRAY(SELECT r."ObjectId" FROM shared."ExternalReference" r
        WHERE r."Object" = $1 AND r."Integration" = $2 AND r."ForeignKey" = $3), $4, $5, $6, $7);
END
$$;
