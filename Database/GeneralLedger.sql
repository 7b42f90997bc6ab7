-- dbo.GeneralLedger (001's GeneralLedger): the general ledger codes that spending is posted to, per
-- company (the columns of its import staging table ImpGeneralLedger). Invoice lines name theirs by
-- GeneralLedgerId; QuickBooks Desktop takes the code as the bill line's account.
CREATE TABLE "GeneralLedger" (
    "Id" serial PRIMARY KEY,
    "Code" varchar,
    "Description" varchar,
    "CompanyId" integer,
    "IsActive" boolean NOT NULL DEFAULT true,
    "IsDelete" boolean NOT NULL DEFAULT false,
    "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp
);

CREATE FUNCTION "GeneralLedger_Get"("Id" integer) RETURNS SETOF "GeneralLedger"
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger" t WHERE t."Id" = "GeneralLedger_Get"."Id"
$$;

-- The query the lists below read their rows from: each code with its company and the names of who
-- created and last changed it (qvGeneralLedger reads them all; GeneralLedger the table's columns).
CREATE FUNCTION "GeneralLedger_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Name" AS "CompanyName", c."Code" AS "CompanyCode",
            concat_ws('' '', cu."User_FirstName", cu."User_LastName") AS "CreatedByName", concat_ws('' '', mu."User_FirstName", mu."User_LastName") AS "ModifiedByName"
        FROM "GeneralLedger" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"
            LEFT JOIN "User_Master" cu ON cu."User_Id" = t."CreatedBy" LEFT JOIN "User_Master" mu ON mu."User_Id" = t."ModifiedBy"'
$$;

-- A page of the codes whose ids are given (the lists below choose the ids).
CREATE FUNCTION "GeneralLedger_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "OpenPage"("GeneralLedger_Select"() || ' WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Code"');
END
$$;

-- The codes a list selects: all; in use; of a company (and of none) whose code holds Code (archived
-- ones only with IncludeArchived); whose code or description holds a term or search string (in use,
-- archived ones only with IncludeArchived; of a comma-separated list of companies); the search with
-- inactive ones too (Status 1 the active, 2 the inactive; ImportedStatus narrows nothing here); an
-- order's: those in use of its company that a search finds, and those its lines' items carry; the
-- company's codes, not archived, that an integration run (its history's details) did not hold.
-- QvGeneralLedger's lists select the same.
CREATE FUNCTION "GeneralLedger_Ids"("Filter" text, "SearchString" varchar DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, "Status" integer DEFAULT NULL,
    "Code" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "CompanyIdList" varchar DEFAULT NULL,
    "OrderId" integer DEFAULT NULL, "IntegrationHistoryId" integer DEFAULT NULL, "CompanyCode" varchar DEFAULT NULL) RETURNS integer[]
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    IF "Filter" = 'ByPurchaseOrder' THEN
        "CompanyId" := coalesce("CompanyId", (SELECT o."Company_ID" FROM "Purchase_Request_Order" o WHERE o."Purchase_Request_Order_ID" = "OrderId"));
    END IF;
    RETURN ARRAY(SELECT t."Id" FROM "GeneralLedger" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE CASE "Filter"
        WHEN 'All' THEN true
        WHEN 'AllValid' THEN t."IsActive" AND NOT t."IsDelete"
        WHEN 'ByCompany' THEN (t."CompanyId" = "CompanyId" OR t."CompanyId" IS NULL) AND ("Code" IS NULL OR t."Code" ILIKE '%' || "Code" || '%')
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDelete")
        WHEN 'ByAutocompleteTerm' THEN t."IsActive" AND NOT t."IsDelete" AND concat_ws(' ', t."Code", t."Description") ILIKE '%' || "SearchString" || '%'
        WHEN 'BySearchParameters' THEN t."IsActive" AND ("SearchString" IS NULL OR concat_ws(' ', t."Code", t."Description") ILIKE '%' || "SearchString" || '%')
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDelete")
            AND ("CompanyIdList" IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = ANY (string_to_array("CompanyIdList", ',')::integer[]))
        WHEN 'BySearchParametersIncludingInactive' THEN ("SearchString" IS NULL OR concat_ws(' ', t."Code", t."Description") ILIKE '%' || "SearchString" || '%')
            AND ("Code" IS NULL OR t."Code" ILIKE '%' || "Code" || '%') AND ("Description" IS NULL OR t."Description" ILIKE '%' || "Description" || '%')
            AND ("CompanyId" IS NULL OR t."CompanyId" = "CompanyId") AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDelete")
        WHEN 'ByPurchaseOrder' THEN ("SearchString" IS NULL OR concat_ws(' ', t."Code", t."Description") ILIKE '%' || "SearchString" || '%')
            AND (t."IsActive" AND NOT t."IsDelete" AND ("CompanyId" IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = "CompanyId")
                OR EXISTS (SELECT 1 FROM "PurchaseRequestOrderItem" i LEFT JOIN "Item" it ON it."Item_ID" = i."ItemId"
                    LEFT JOIN "ItemAccount" ia ON ia."Id" = it."ItemAccountId"
                    WHERE i."PurchaseRequestOrderId" = "OrderId" AND coalesce(ia."GeneralLedgerId", it."GeneralLedgerId") = t."Id"))
        WHEN 'IntegrationNotExisting' THEN c."Code" = "CompanyCode" AND NOT t."IsDelete"
            AND NOT EXISTS (SELECT 1 FROM "IntegrationHistoryDetail" d WHERE d."IntegrationHistoryId" = "IntegrationHistoryId" AND d."ObjectId" = t."Id")
        END);
END
$$;

CREATE FUNCTION "GeneralLedger_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('All'), $1, $2, $3, $4)
$$;

CREATE FUNCTION "GeneralLedger_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('AllValid'), $1, $2, $3, $4)
$$;

CREATE FUNCTION "GeneralLedger_GetByCompany"("Code" varchar, "CompanyId" integer, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('ByCompany', "Code" => $1, "CompanyId" => $2, "IncludeArchived" => $3), $4, $5, $6, $7)
$$;

CREATE FUNCTION "GeneralLedger_GetByPurchaseOrder"("OrderId" integer, "SearchString" varchar, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('ByPurchaseOrder', "OrderId" => $1, "SearchString" => $2, "CompanyId" => $3), $4, $5, $6, $7)
$$;

CREATE FUNCTION "GeneralLedger_GetBySearchParameters"("SearchString" varchar, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('BySearchParameters', "SearchString" => $1, "IncludeArchived" => $2), $3, $4, $5, $6)
$$;

CREATE FUNCTION "GeneralLedger_GetBySearchParametersAndCompanyIdList"("SearchString" varchar, "IncludeArchived" boolean, "CompanyIdList" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('BySearchParameters', "SearchString" => $1, "IncludeArchived" => $2, "CompanyIdList" => $3), $4, $5, $6, $7)
$$;

CREATE FUNCTION "GeneralLedger_GetBySearchParametersIncludingInactive"("SearchString" varchar, "IncludeArchived" boolean, "Status" integer, "Code" varchar, "Description" varchar, "CompanyId" integer, "ImportedStatus" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('BySearchParametersIncludingInactive', "SearchString" => $1, "IncludeArchived" => $2, "Status" => $3, "Code" => $4, "Description" => $5, "CompanyId" => $6), $8, $9, $10, $11)
$$;

CREATE FUNCTION "GeneralLedger_GetByAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('ByAutocompleteTerm', "SearchString" => $1), $2, $3, $4, $5)
$$;

CREATE FUNCTION "GeneralLedger_GetIntegrationNotExisting"("IntegrationHistoryId" integer, "CompanyCode" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('IntegrationNotExisting', "IntegrationHistoryId" => $1, "CompanyCode" => $2), $3, $4, $5, $6)
$$;

-- qvGeneralLedger: the same lists, the company's code and name and the users' names with each row.
-- ByCompany takes the company alone, ByPurchaseOrder the order's company, BySearchParameters the
-- inactive ones too.

CREATE FUNCTION "QvGeneralLedger_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('All'), $1, $2, $3, $4)
$$;

CREATE FUNCTION "QvGeneralLedger_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('AllValid'), $1, $2, $3, $4)
$$;

CREATE FUNCTION "QvGeneralLedger_GetByCompany"("CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('ByCompany', "CompanyId" => $1), $2, $3, $4, $5)
$$;

CREATE FUNCTION "QvGeneralLedger_GetByPurchaseOrder"("OrderId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('ByPurchaseOrder', "OrderId" => $1, "SearchString" => $2), $3, $4, $5, $6)
$$;

CREATE FUNCTION "QvGeneralLedger_GetBySearchParameters"("SearchString" varchar, "IncludeArchived" boolean, "Status" integer, "Code" varchar, "Description" varchar, "CompanyId" integer, "ImportedStatus" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('BySearchParametersIncludingInactive', "SearchString" => $1, "IncludeArchived" => $2, "Status" => $3, "Code" => $4, "Description" => $5, "CompanyId" => $6), $8, $9, $10, $11)
$$;

CREATE FUNCTION "QvGeneralLedger_GetBySearchParametersAndCompanyIdList"("SearchString" varchar, "IncludeArchived" boolean, "CompanyIdList" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('BySearchParameters', "SearchString" => $1, "IncludeArchived" => $2, "CompanyIdList" => $3), $4, $5, $6, $7)
$$;

CREATE FUNCTION "QvGeneralLedger_GetBySearchParametersIncludingInactive"("SearchString" varchar, "IncludeArchived" boolean, "Status" integer, "Code" varchar, "Description" varchar, "CompanyId" integer, "ImportedStatus" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('BySearchParametersIncludingInactive', "SearchString" => $1, "IncludeArchived" => $2, "Status" => $3, "Code" => $4, "Description" => $5, "CompanyId" => $6), $8, $9, $10, $11)
$$;

CREATE FUNCTION "QvGeneralLedger_GetByAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('ByAutocompleteTerm', "SearchString" => $1), $2, $3, $4, $5)
$$;

CREATE FUNCTION "QvGeneralLedger_GetIntegrationNotExisting"("IntegrationHistoryId" integer, "CompanyCode" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger_Page"("GeneralLedger_Ids"('IntegrationNotExisting', "IntegrationHistoryId" => $1, "CompanyCode" => $2), $3, $4, $5, $6)
$$;
