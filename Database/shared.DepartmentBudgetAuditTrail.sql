-- shared.DepartmentBudgetAuditTrail (DepartmentBudgetAuditTrail) and its procedures.
CREATE TABLE shared."DepartmentBudgetAuditTrail" (
    "Id" serial,
    "DepartmentId" integer NOT NULL,
    "FinancialPeriodStartDate" timestamp,
    "FinancialPeriodEndDate" timestamp,
    "TotalLimit" numeric,
    "MonthlyLimit01" numeric,
    "MonthlyLimit02" numeric,
    "MonthlyLimit03" numeric,
    "MonthlyLimit04" numeric,
    "MonthlyLimit05" numeric,
    "MonthlyLimit06" numeric,
    "MonthlyLimit07" numeric,
    "MonthlyLimit08" numeric,
    "MonthlyLimit09" numeric,
    "MonthlyLimit10" numeric,
    "MonthlyLimit11" numeric,
    "MonthlyLimit12" numeric,
    "FinancialPeriodType" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."DepartmentBudgetAuditTrail_Get"("Id" integer) RETURNS SETOF shared."DepartmentBudgetAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM shared."DepartmentBudgetAuditTrail" t WHERE t."Id" = "DepartmentBudgetAuditTrail_Get"."Id"
$$;

CREATE FUNCTION shared."DepartmentBudgetAuditTrail_Insert"(INOUT "Id" integer, "DepartmentId" integer, "FinancialPeriodStartDate" timestamp, "FinancialPeriodEndDate" timestamp, "TotalLimit" numeric, "MonthlyLimit01" numeric, "MonthlyLimit02" numeric, "MonthlyLimit03" numeric, "MonthlyLimit04" numeric, "MonthlyLimit05" numeric, "MonthlyLimit06" numeric, "MonthlyLimit07" numeric, "MonthlyLimit08" numeric, "MonthlyLimit09" numeric, "MonthlyLimit10" numeric, "MonthlyLimit11" numeric, "MonthlyLimit12" numeric, "FinancialPeriodType" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."DepartmentBudgetAuditTrail" ("DepartmentId", "FinancialPeriodStartDate", "FinancialPeriodEndDate", "TotalLimit", "MonthlyLimit01", "MonthlyLimit02", "MonthlyLimit03", "MonthlyLimit04", "MonthlyLimit05", "MonthlyLimit06", "MonthlyLimit07", "MonthlyLimit08", "MonthlyLimit09", "MonthlyLimit10", "MonthlyLimit11", "MonthlyLimit12", "FinancialPeriodType", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("DepartmentBudgetAuditTrail_Insert"."DepartmentId", "DepartmentBudgetAuditTrail_Insert"."FinancialPeriodStartDate", "DepartmentBudgetAuditTrail_Insert"."FinancialPeriodEndDate", "DepartmentBudgetAuditTrail_Insert"."TotalLimit", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit01", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit02", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit03", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit04", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit05", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit06", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit07", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit08", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit09", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit10", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit11", "DepartmentBudgetAuditTrail_Insert"."MonthlyLimit12", "DepartmentBudgetAuditTrail_Insert"."FinancialPeriodType", "DepartmentBudgetAuditTrail_Insert"."CreatedBy", "DepartmentBudgetAuditTrail_Insert"."CreatedOn", "DepartmentBudgetAuditTrail_Insert"."ModifiedBy", "DepartmentBudgetAuditTrail_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."DepartmentBudgetAuditTrail_Update"("Id" integer, "DepartmentId" integer, "FinancialPeriodStartDate" timestamp, "FinancialPeriodEndDate" timestamp, "TotalLimit" numeric, "MonthlyLimit01" numeric, "MonthlyLimit02" numeric, "MonthlyLimit03" numeric, "MonthlyLimit04" numeric, "MonthlyLimit05" numeric, "MonthlyLimit06" numeric, "MonthlyLimit07" numeric, "MonthlyLimit08" numeric, "MonthlyLimit09" numeric, "MonthlyLimit10" numeric, "MonthlyLimit11" numeric, "MonthlyLimit12" numeric, "FinancialPeriodType" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."DepartmentBudgetAuditTrail" t SET "DepartmentId" = "DepartmentBudgetAuditTrail_Update"."DepartmentId", "FinancialPeriodStartDate" = "DepartmentBudgetAuditTrail_Update"."FinancialPeriodStartDate", "FinancialPeriodEndDate" = "DepartmentBudgetAuditTrail_Update"."FinancialPeriodEndDate", "TotalLimit" = "DepartmentBudgetAuditTrail_Update"."TotalLimit", "MonthlyLimit01" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit01", "MonthlyLimit02" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit02", "MonthlyLimit03" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit03", "MonthlyLimit04" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit04", "MonthlyLimit05" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit05", "MonthlyLimit06" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit06", "MonthlyLimit07" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit07", "MonthlyLimit08" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit08", "MonthlyLimit09" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit09", "MonthlyLimit10" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit10", "MonthlyLimit11" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit11", "MonthlyLimit12" = "DepartmentBudgetAuditTrail_Update"."MonthlyLimit12", "FinancialPeriodType" = "DepartmentBudgetAuditTrail_Update"."FinancialPeriodType", "CreatedBy" = "DepartmentBudgetAuditTrail_Update"."CreatedBy", "CreatedOn" = "DepartmentBudgetAuditTrail_Update"."CreatedOn", "ModifiedBy" = "DepartmentBudgetAuditTrail_Update"."ModifiedBy", "ModifiedOn" = "DepartmentBudgetAuditTrail_Update"."ModifiedOn"
        WHERE t."Id" = "DepartmentBudgetAuditTrail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."DepartmentBudgetAuditTrail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."DepartmentBudgetAuditTrail" t WHERE t."Id" = "DepartmentBudgetAuditTrail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The budgets a department was given, in order: all, and by department, period start, budget
-- type, total between two amounts and a search string matching the department's name or code.
CREATE FUNCTION shared."DepartmentBudgetAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.*, d."Name" AS "DepartmentName" FROM shared."DepartmentBudgetAuditTrail" t LEFT JOIN "Department" d ON d."Id" = t."DepartmentId"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION shared."DepartmentBudgetAuditTrail_GetBySearchParameters"("DepartmentId" integer, "FinancialPeriodStartDate" timestamp, "BudgetType" integer, "TotalBudgetFrom" numeric, "TotalBudgetTo" numeric, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.*, d."Name" AS "DepartmentName" FROM shared."DepartmentBudgetAuditTrail" t LEFT JOIN "Department" d ON d."Id" = t."DepartmentId" WHERE (($1->>''DepartmentId'')::integer IS NULL OR t."DepartmentId" = ($1->>''DepartmentId'')::integer) AND (($1->>''FinancialPeriodStartDate'')::timestamp IS NULL OR t."FinancialPeriodStartDate" = ($1->>''FinancialPeriodStartDate'')::timestamp) AND (($1->>''BudgetType'')::integer IS NULL OR t."FinancialPeriodType" = ($1->>''BudgetType'')::integer) AND (($1->>''TotalBudgetFrom'')::numeric IS NULL OR t."TotalLimit" >= ($1->>''TotalBudgetFrom'')::numeric) AND (($1->>''TotalBudgetTo'')::numeric IS NULL OR t."TotalLimit" <= ($1->>''TotalBudgetTo'')::numeric) AND (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', d."Name", d."Code") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')',
        jsonb_build_object('DepartmentId', "DepartmentId", 'FinancialPeriodStartDate', "FinancialPeriodStartDate", 'BudgetType', "BudgetType", 'TotalBudgetFrom', "TotalBudgetFrom", 'TotalBudgetTo', "TotalBudgetTo", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
