-- dbo.Account (Account) and its procedures.
CREATE TABLE "Account" (
    "Id" serial,
    "Name" varchar,
    "AccountGroup" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "FinancialPeriodType" integer NOT NULL,
    "StartOfFinancialPeriod" timestamp,
    "EndOfFinancialPeriod" timestamp,
    "IsSignOff" boolean NOT NULL,
    "Limit" numeric,
    "LowerLimit" numeric,
    "TransactionLimit" numeric,
    "PeriodicLimit" numeric,
    "AllocatedLimit" numeric,
    "UnallocatedLimit" numeric,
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
    "Spend" numeric NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- An account with its spend (Account_Spend, in this UTC month for SpendThisPeriod) and its periodic
-- limit as the periodic budget, as a department's account reads them.
CREATE FUNCTION "Account_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT a.*, s."TotalSpend", s."SpendThisPeriod", a."PeriodicLimit" AS "PeriodicBudget"
        FROM "Account" a, "Account_Spend"(a."Id", (now() AT TIME ZONE 'UTC')::timestamp) s WHERE a."Id" = "Account_Get"."Id";
END
$$;

CREATE FUNCTION "Account_Insert"(INOUT "Id" integer, "Name" varchar, "AccountGroup" integer, "IsActive" boolean, "FinancialPeriodType" integer, "StartOfFinancialPeriod" timestamp, "EndOfFinancialPeriod" timestamp, "IsSignOff" boolean, "Limit" numeric, "LowerLimit" numeric, "TransactionLimit" numeric, "PeriodicLimit" numeric, "AllocatedLimit" numeric, "UnallocatedLimit" numeric, "MonthlyLimit01" numeric, "MonthlyLimit02" numeric, "MonthlyLimit03" numeric, "MonthlyLimit04" numeric, "MonthlyLimit05" numeric, "MonthlyLimit06" numeric, "MonthlyLimit07" numeric, "MonthlyLimit08" numeric, "MonthlyLimit09" numeric, "MonthlyLimit10" numeric, "MonthlyLimit11" numeric, "MonthlyLimit12" numeric, "Spend" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Account" ("Name", "AccountGroup", "IsActive", "FinancialPeriodType", "StartOfFinancialPeriod", "EndOfFinancialPeriod", "IsSignOff", "Limit", "LowerLimit", "TransactionLimit", "PeriodicLimit", "AllocatedLimit", "UnallocatedLimit", "MonthlyLimit01", "MonthlyLimit02", "MonthlyLimit03", "MonthlyLimit04", "MonthlyLimit05", "MonthlyLimit06", "MonthlyLimit07", "MonthlyLimit08", "MonthlyLimit09", "MonthlyLimit10", "MonthlyLimit11", "MonthlyLimit12", "Spend", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Account_Insert"."Name", "Account_Insert"."AccountGroup", "Account_Insert"."IsActive", "Account_Insert"."FinancialPeriodType", "Account_Insert"."StartOfFinancialPeriod", "Account_Insert"."EndOfFinancialPeriod", "Account_Insert"."IsSignOff", "Account_Insert"."Limit", "Account_Insert"."LowerLimit", "Account_Insert"."TransactionLimit", "Account_Insert"."PeriodicLimit", "Account_Insert"."AllocatedLimit", "Account_Insert"."UnallocatedLimit", "Account_Insert"."MonthlyLimit01", "Account_Insert"."MonthlyLimit02", "Account_Insert"."MonthlyLimit03", "Account_Insert"."MonthlyLimit04", "Account_Insert"."MonthlyLimit05", "Account_Insert"."MonthlyLimit06", "Account_Insert"."MonthlyLimit07", "Account_Insert"."MonthlyLimit08", "Account_Insert"."MonthlyLimit09", "Account_Insert"."MonthlyLimit10", "Account_Insert"."MonthlyLimit11", "Account_Insert"."MonthlyLimit12", "Account_Insert"."Spend", "Account_Insert"."CreatedBy", "Account_Insert"."CreatedOn", "Account_Insert"."ModifiedBy", "Account_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Account_Update"("Id" integer, "Name" varchar, "AccountGroup" integer, "IsActive" boolean, "FinancialPeriodType" integer, "StartOfFinancialPeriod" timestamp, "EndOfFinancialPeriod" timestamp, "IsSignOff" boolean, "Limit" numeric, "LowerLimit" numeric, "TransactionLimit" numeric, "PeriodicLimit" numeric, "AllocatedLimit" numeric, "UnallocatedLimit" numeric, "MonthlyLimit01" numeric, "MonthlyLimit02" numeric, "MonthlyLimit03" numeric, "MonthlyLimit04" numeric, "MonthlyLimit05" numeric, "MonthlyLimit06" numeric, "MonthlyLimit07" numeric, "MonthlyLimit08" numeric, "MonthlyLimit09" numeric, "MonthlyLimit10" numeric, "MonthlyLimit11" numeric, "MonthlyLimit12" numeric, "Spend" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Account" t SET "Name" = "Account_Update"."Name", "AccountGroup" = "Account_Update"."AccountGroup", "IsActive" = "Account_Update"."IsActive", "FinancialPeriodType" = "Account_Update"."FinancialPeriodType", "StartOfFinancialPeriod" = "Account_Update"."StartOfFinancialPeriod", "EndOfFinancialPeriod" = "Account_Update"."EndOfFinancialPeriod", "IsSignOff" = "Account_Update"."IsSignOff", "Limit" = "Account_Update"."Limit", "LowerLimit" = "Account_Update"."LowerLimit", "TransactionLimit" = "Account_Update"."TransactionLimit", "PeriodicLimit" = "Account_Update"."PeriodicLimit", "AllocatedLimit" = "Account_Update"."AllocatedLimit", "UnallocatedLimit" = "Account_Update"."UnallocatedLimit", "MonthlyLimit01" = "Account_Update"."MonthlyLimit01", "MonthlyLimit02" = "Account_Update"."MonthlyLimit02", "MonthlyLimit03" = "Account_Update"."MonthlyLimit03", "MonthlyLimit04" = "Account_Update"."MonthlyLimit04", "MonthlyLimit05" = "Account_Update"."MonthlyLimit05", "MonthlyLimit06" = "Account_Update"."MonthlyLimit06", "MonthlyLimit07" = "Account_Update"."MonthlyLimit07", "MonthlyLimit08" = "Account_Update"."MonthlyLimit08", "MonthlyLimit09" = "Account_Update"."MonthlyLimit09", "MonthlyLimit10" = "Account_Update"."MonthlyLimit10", "MonthlyLimit11" = "Account_Update"."MonthlyLimit11", "MonthlyLimit12" = "Account_Update"."MonthlyLimit12", "Spend" = "Account_Update"."Spend", "CreatedBy" = "Account_Update"."CreatedBy", "CreatedOn" = "Account_Update"."CreatedOn", "ModifiedBy" = "Account_Update"."ModifiedBy", "ModifiedOn" = "Account_Update"."ModifiedOn"
        WHERE t."Id" = "Account_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Account_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Account" t WHERE t."Id" = "Account_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- What an account has spent (TotalSpend): the authorised orders charged to it within its own period,
-- counted as qvDepartmentTotalExpenditure counts them; SpendThisPeriod, those requested in Now's month.
CREATE FUNCTION "Account_Spend"("AccountId" integer, "Now" timestamp, OUT "TotalSpend" numeric, OUT "SpendThisPeriod" numeric)
LANGUAGE plpgsql STABLE AS $$
BEGIN
    SELECT coalesce(sum(o."Order_total"), 0),
            coalesce(sum(o."Order_total") FILTER (WHERE date_trunc('month', o."Requested_Date") = date_trunc('month', "Now")), 0)
        INTO "TotalSpend", "SpendThisPeriod"
        FROM "Account" a JOIN "PurchaseRequestOrderAccount" pa ON pa."AccountId" = a."Id"
            JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = pa."PurchaseRequestOrderId"
        WHERE a."Id" = "Account_Spend"."AccountId" AND NOT o."IsDeleted" AND o."Status" IN (4, 5, 6, 7, 8)
            AND (a."StartOfFinancialPeriod" IS NULL OR o."Requested_Date" >= a."StartOfFinancialPeriod")
            AND (a."EndOfFinancialPeriod" IS NULL OR o."Requested_Date" < a."EndOfFinancialPeriod" + interval '1 day');
END
$$;

-- A department's account for a financial year (Account.Filter: YearOffset -1, 0 or 1 around Now),
-- with its spend and its periodic limit as the periodic budget (as Account_GetBreachedByPurchaseOrder).
CREATE FUNCTION "Account_GetByDepartmentFinancialYear"("DepartmentId" integer, "YearOffset" integer, "Now" timestamp,
    OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT a.*, s."TotalSpend", s."SpendThisPeriod", a."PeriodicLimit" AS "PeriodicBudget"
        FROM "Account" a, "Account_Spend"(a."Id", "Now") s WHERE a."Id" = "DepartmentAccount_Find"("DepartmentId", "YearOffset", "Now");
END
$$;

-- qvDepartmentTotalExpenditure (QvDepartmentTotalExpenditure.ByDepartment): what the department's
-- account has spent, the totals of the authorised orders charged to it (sent, received or closed;
-- not requisitions, rejected, cancelled or replaced ones) requested within the account's own period,
-- the order's time taken in the site's zone (moved by Offset hours) against the period's dates.
CREATE FUNCTION "qvDepartmentTotalExpenditure_GetByDepartment"("AccountID" integer, "Now" timestamp, "Offset" integer,
    OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR
        SELECT a."Id" AS "AccountID", coalesce((SELECT sum(o."Order_total") FROM "PurchaseRequestOrderAccount" pa
                JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = pa."PurchaseRequestOrderId"
                WHERE pa."AccountId" = a."Id" AND NOT o."IsDeleted" AND o."Status" IN (4, 5, 6, 7, 8)
                    AND (a."StartOfFinancialPeriod" IS NULL OR o."Requested_Date" + make_interval(hours => "Offset") >= a."StartOfFinancialPeriod")
                    AND (a."EndOfFinancialPeriod" IS NULL OR o."Requested_Date" + make_interval(hours => "Offset") < a."EndOfFinancialPeriod" + interval '1 day')), 0) AS "TotalExpenditure"
            FROM "Account" a WHERE a."Id" = "qvDepartmentTotalExpenditure_GetByDepartment"."AccountID";
END
$$;

-- The accounts an order is charged to as seen by UserId, the user about to approve it (its
-- department's and the user's own, as Purchase_Request_Order_ExSetAccounts sets them), that the order
-- breaches (AccountCollection.BreachedByPurchaseOrder): the order's total in the base currency
-- over the transaction limit (SpendOnPr), the approved orders charged to the account with this
-- one over its limit (TotalSpend), or those of the site's month (Now moved by Offset hours) over
-- the periodic limit (SpendThisPeriod, PeriodicBudget).
CREATE FUNCTION "Account_GetBreachedByPurchaseOrder"("PurchaseRequestOrderId" integer, "UserId" integer, "Now" timestamp, "Offset" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    CREATE TEMP TABLE IF NOT EXISTS breached_accounts ON COMMIT DROP AS SELECT NULL::integer AS id, 0::numeric AS total, 0::numeric AS period, 0::numeric AS this_order WITH NO DATA;
    DELETE FROM breached_accounts;
    INSERT INTO breached_accounts
        SELECT a."Id", coalesce(sum(spent.amount), 0) + this.amount,
            coalesce(sum(spent.amount) FILTER (WHERE date_trunc('month', spent.day + make_interval(hours => "Offset")) = date_trunc('month', "Now" + make_interval(hours => "Offset"))), 0) + this.amount,
            this.amount
        FROM (SELECT da."AccountId" FROM "DepartmentAccount" da JOIN "Purchase_Request_Order" o ON o."Department_ID" = da."DepartmentId"
                WHERE o."Purchase_Request_Order_ID" = "PurchaseRequestOrderId"
            UNION SELECT u."AccountID" FROM "User_Master" u WHERE u."User_Id" = "UserId" AND u."AccountID" <> 0) pa
        JOIN "Account" a ON a."Id" = pa."AccountId"
        CROSS JOIN LATERAL (SELECT CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Order_total" / o."Currency_Conv_Rate" ELSE o."Order_total" END AS amount
            FROM "Purchase_Request_Order" o WHERE o."Purchase_Request_Order_ID" = "PurchaseRequestOrderId") this
        LEFT JOIN LATERAL (SELECT CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Order_total" / o."Currency_Conv_Rate" ELSE o."Order_total" END AS amount,
                coalesce(o."BudgetingDate", o."Authorized_Date") AS day
            FROM "PurchaseRequestOrderAccount" other JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = other."PurchaseRequestOrderId"
            WHERE other."AccountId" = a."Id" AND o."Purchase_Request_Order_ID" <> "PurchaseRequestOrderId" AND o."Status" BETWEEN 4 AND 8 AND NOT o."IsDeleted") spent ON true
        GROUP BY a."Id", this.amount;
    SELECT count(*) INTO "RowCount" FROM breached_accounts b JOIN "Account" a ON a."Id" = b.id
        WHERE b.this_order > a."TransactionLimit" OR b.total > a."Limit" OR b.period > a."PeriodicLimit";
    OPEN "Rows" FOR SELECT a.*, b.total AS "TotalSpend", b.period AS "SpendThisPeriod", b.this_order AS "SpendOnPr", a."PeriodicLimit" AS "PeriodicBudget"
        FROM breached_accounts b JOIN "Account" a ON a."Id" = b.id
        WHERE b.this_order > a."TransactionLimit" OR b.total > a."Limit" OR b.period > a."PeriodicLimit"
        ORDER BY a."Id";
END
$$;

-- Budget accounts with their spend (as Account_Get): all, and the active ones.
CREATE FUNCTION "Account_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT a.*, s."TotalSpend", s."SpendThisPeriod", a."PeriodicLimit" AS "PeriodicBudget"
        FROM "Account" a, "Account_Spend"(a."Id", (now() AT TIME ZONE ''UTC'')::timestamp) s', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"')
$$;

CREATE FUNCTION "Account_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT a.*, s."TotalSpend", s."SpendThisPeriod", a."PeriodicLimit" AS "PeriodicBudget"
        FROM "Account" a, "Account_Spend"(a."Id", (now() AT TIME ZONE ''UTC'')::timestamp) s WHERE a."IsActive"', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"')
$$;
