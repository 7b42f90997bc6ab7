-- dbo.InvoiceItem (InvoiceItem) and its procedures.
CREATE TABLE "InvoiceItem" (
    "Position" integer NOT NULL,
    "Code" varchar,
    "Description" varchar,
    "Discount" numeric NOT NULL,
    "GeneralLedgerId" integer NOT NULL,
    "InvoiceId" integer NOT NULL,
    "Price" numeric NOT NULL,
    "PurchaseOrderNumber" varchar,
    "PurchaseRequestOrderId" integer,
    "PurchaseRequestOrderItemId" integer,
    "Quantity" numeric NOT NULL,
    "TaxId" integer NOT NULL,
    "TaxRate" numeric NOT NULL,
    "UnitOfMeasure" varchar,
    "UnitOfMeasureId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Position", "InvoiceId")
);

-- A new line takes the invoice's next position (a line keeps the position it is given, if any).
CREATE FUNCTION "InvoiceItem_Insert"(INOUT "Position" integer, "Code" varchar, "Description" varchar, "Discount" numeric,
    "GeneralLedgerId" integer, INOUT "InvoiceId" integer, "Price" numeric, "PurchaseOrderNumber" varchar, "PurchaseRequestOrderId" integer,
    "PurchaseRequestOrderItemId" integer, "Quantity" numeric, "TaxId" integer, "TaxRate" numeric, "UnitOfMeasure" varchar,
    "UnitOfMeasureId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "InvoiceItem" ("Position", "Code", "Description", "Discount", "GeneralLedgerId", "InvoiceId", "Price", "PurchaseOrderNumber",
            "PurchaseRequestOrderId", "PurchaseRequestOrderItemId", "Quantity", "TaxId", "TaxRate", "UnitOfMeasure", "UnitOfMeasureId",
            "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        SELECT coalesce(nullif($1, 0), (SELECT coalesce(max(i."Position"), 0) + 1 FROM "InvoiceItem" i WHERE i."InvoiceId" = $6)),
            $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19
        RETURNING "Position", "InvoiceId", 1
$$;

CREATE FUNCTION "InvoiceItem_Update"("Position" integer, "Code" varchar, "Description" varchar, "Discount" numeric, "GeneralLedgerId" integer, "InvoiceId" integer, "Price" numeric, "PurchaseOrderNumber" varchar, "PurchaseRequestOrderId" integer, "PurchaseRequestOrderItemId" integer, "Quantity" numeric, "TaxId" integer, "TaxRate" numeric, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "InvoiceItem" t SET "Code" = "InvoiceItem_Update"."Code", "Description" = "InvoiceItem_Update"."Description", "Discount" = "InvoiceItem_Update"."Discount", "GeneralLedgerId" = "InvoiceItem_Update"."GeneralLedgerId", "Price" = "InvoiceItem_Update"."Price", "PurchaseOrderNumber" = "InvoiceItem_Update"."PurchaseOrderNumber", "PurchaseRequestOrderId" = "InvoiceItem_Update"."PurchaseRequestOrderId", "PurchaseRequestOrderItemId" = "InvoiceItem_Update"."PurchaseRequestOrderItemId", "Quantity" = "InvoiceItem_Update"."Quantity", "TaxId" = "InvoiceItem_Update"."TaxId", "TaxRate" = "InvoiceItem_Update"."TaxRate", "UnitOfMeasure" = "InvoiceItem_Update"."UnitOfMeasure", "UnitOfMeasureId" = "InvoiceItem_Update"."UnitOfMeasureId", "CreatedBy" = "InvoiceItem_Update"."CreatedBy", "CreatedOn" = "InvoiceItem_Update"."CreatedOn", "ModifiedBy" = "InvoiceItem_Update"."ModifiedBy", "ModifiedOn" = "InvoiceItem_Update"."ModifiedOn"
        WHERE t."Position" = "InvoiceItem_Update"."Position" AND t."InvoiceId" = "InvoiceItem_Update"."InvoiceId" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "InvoiceItem_Delete"("Position" integer, "InvoiceId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "InvoiceItem" t WHERE t."Position" = "InvoiceItem_Delete"."Position" AND t."InvoiceId" = "InvoiceItem_Delete"."InvoiceId" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- qvQuickBooksDesktopInvoiceItem (007's QvQBDInvoiceItem): the lines of the invoices of
-- qvQuickBooksDesktopInvoice (Invoice.sql), so they line up with the invoices exported: the item's
-- description, its general ledger code, the net total after the discount (a percentage) and its tax,
-- the purchase order number and, as cost code, the charge-to of the purchase order line.
CREATE FUNCTION "qvQuickBooksDesktopInvoiceItem"("UserId" integer)
    RETURNS TABLE ("InvoiceId" integer, "Position" integer, "ItemName" varchar, "GeneralLedgerCode" varchar,
        "Total" numeric, "VatTotal" numeric, "poNumber" varchar, "CostCodeName" varchar, "CompanyCode" varchar)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT ii."InvoiceId", ii."Position", coalesce(ii."Description", ii."Code"), gl."Code",
        round(ii."Quantity" * ii."Price" * (1 - ii."Discount" / 100), 2),
        round(ii."Quantity" * ii."Price" * (1 - ii."Discount" / 100) * ii."TaxRate" / 100, 2),
        ii."PurchaseOrderNumber", ct."Name", q."CompanyCode"
    FROM "qvQuickBooksDesktopInvoice"("UserId") q
    JOIN "InvoiceItem" ii ON ii."InvoiceId" = q."InvoiceId"
    LEFT JOIN "GeneralLedger" gl ON gl."Id" = ii."GeneralLedgerId"
    LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = ii."PurchaseRequestOrderItemId"
    LEFT JOIN "ChargeTo" ct ON ct."Id" = oi."ChargeToId";
END
$$;

CREATE FUNCTION "qvQuickBooksDesktopInvoiceItem_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT count(*) INTO "RowCount" FROM "qvQuickBooksDesktopInvoiceItem"("UserId");
    OPEN "Rows" FOR EXECUTE format('SELECT "InvoiceId", "ItemName", "GeneralLedgerCode", "Total", "VatTotal", '
            '"poNumber", "CostCodeName" FROM "qvQuickBooksDesktopInvoiceItem"($1) ORDER BY %I %s, "Position" '
            'LIMIT $2 OFFSET $3',
            coalesce("OrderBy", 'InvoiceId'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "qvQuickBooksDesktopInvoiceItem_GetByCompanyCode"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL,
    "CompanyCode" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT count(*) INTO "RowCount" FROM "qvQuickBooksDesktopInvoiceItem"("UserId") q
        WHERE q."CompanyCode" = "qvQuickBooksDesktopInvoiceItem_GetByCompanyCode"."CompanyCode";
    OPEN "Rows" FOR EXECUTE format('SELECT "InvoiceId", "ItemName", "GeneralLedgerCode", "Total", "VatTotal", '
            '"poNumber", "CostCodeName" FROM "qvQuickBooksDesktopInvoiceItem"($1) WHERE "CompanyCode" = $2 '
            'ORDER BY %I %s, "Position" LIMIT $3 OFFSET $4',
            coalesce("OrderBy", 'InvoiceId'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", "CompanyCode", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

-- Invoice lines with what their entity reads beside the row: the position, the net total after the
-- discount (a percentage) and its tax, the tax code, the general ledger code, the order line's
-- charge-to, received quantity and the order's authoriser; the lines of one invoice, or those
-- of one order's or order line's invoices not deleted.
CREATE FUNCTION "InvoiceItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, t."Position" AS "Position",
            round(t."Quantity" * t."Price" * (100 - t."Discount") / 100, 2) AS "Total",
            round(t."Quantity" * t."Price" * (100 - t."Discount") / 100 * t."TaxRate" / 100, 2) AS "TaxAmount",
            x."Code" AS "TaxCode", coalesce(x."IsArchived", false) AS "TaxArchived", gl."Code" AS "GeneralLedgerCode",
            ct."Name" AS "ChargeToName", coalesce(oi."QuantityReceived", 0) AS "QuantityReceived",
            coalesce(o."Authorized_By", 0) AS "OrderAuthorizedBy", coalesce(o."Department_ID", 0) AS "DepartmentId"
        FROM "InvoiceItem" t JOIN "Invoice" inv ON inv."Id" = t."InvoiceId" LEFT JOIN "Tax" x ON x."Id" = t."TaxId"
            LEFT JOIN "GeneralLedger" gl ON gl."Id" = t."GeneralLedgerId"
            LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = t."PurchaseRequestOrderItemId" LEFT JOIN "ChargeTo" ct ON ct."Id" = oi."ChargeToId"
            LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = t."PurchaseRequestOrderId"
        WHERE t."InvoiceId" = coalesce(($1->>''InvoiceId'')::integer, t."InvoiceId")
          AND (($1->>''PurchaseOrderId'')::integer IS NULL OR t."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer AND NOT inv."IsDeleted")
          AND (($1->>''PurchaseOrderItemId'')::integer IS NULL OR t."PurchaseRequestOrderItemId" = ($1->>''PurchaseOrderItemId'')::integer AND NOT inv."IsDeleted")' $f$;

CREATE FUNCTION "InvoiceItem_Get"("Position" integer, "InvoiceId" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("InvoiceItem_Select"() || ' AND t."Position" = ($1->>''Position'')::integer',
        jsonb_build_object('InvoiceId', "InvoiceId", 'Position', "Position"), "DefaultOrder" => 'to_jsonb(q) -> ''Position''')
$$;

CREATE FUNCTION "InvoiceItem_GetByPurchaseOrder"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "PurchaseOrderId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("InvoiceItem_Select"(),
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Position''', "ThenBy" => '"InvoiceId"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "InvoiceItem_GetByInvoice"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "InvoiceId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("InvoiceItem_Select"(),
        jsonb_build_object('InvoiceId', "InvoiceId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Position''', "ThenBy" => '"InvoiceId"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "InvoiceItem_GetByPurchaseOrderItem"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "PurchaseOrderItemId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("InvoiceItem_Select"(),
        jsonb_build_object('PurchaseOrderItemId', "PurchaseOrderItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Position''', "ThenBy" => '"InvoiceId"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- qvNotPostedInvoiceItem (QvNotPostedInvoiceItemCollection.ByCompanyCode): the lines of the invoices
-- of qvNotPostedInvoice_GetByCompanyCode (Invoice.sql), approved, not posted and not deleted, of the
-- company of the code, for an active user (UserId): the line's code and description (Name), the net
-- total after the discount (a percentage) and its tax, the tax, general ledger and unit, the order
-- line's charge-to as cost code, and the department of the line's order, else of the user who keyed
-- the invoice; by invoice and line unless asked otherwise. A reference that is missing reads 0 and
-- an empty guid (the general ledger and cost code guids read null; general ledgers have none).
CREATE FUNCTION "qvNotPostedInvoiceItem_GetByCompanyCode"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "CompanyCode" varchar DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"($q$SELECT ii."InvoiceId", ii."Position",
            round(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100, 2) AS "Total",
            round(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100 * ii."TaxRate" / 100, 2) AS "VatTotal",
            gl."Code" AS "GeneralLedgerCode", ii."GeneralLedgerId", NULL::uuid AS "GeneralLedgerGuid", ii."Quantity", ii."Price",
            x."Code" AS "TaxCode", ii."TaxRate", ii."TaxId", coalesce(x."Guid", '00000000-0000-0000-0000-000000000000') AS "TaxGuid",
            ii."Discount", ii."Code", ii."Description" AS "Name", ii."PurchaseOrderNumber",
            coalesce(o."Guid", '00000000-0000-0000-0000-000000000000') AS "PurchaseOrderGuid",
            coalesce(ct."Id", 0) AS "CostCodeId", ct."Name" AS "CostCode", ct."Guid" AS "CostCodeGuid",
            ii."UnitOfMeasure", ii."UnitOfMeasureId", coalesce(um."Guid", '00000000-0000-0000-0000-000000000000') AS "UnitOfMeasureGuid",
            d."Name" AS "DepartmentName", coalesce(d."Id", 0) AS "DepartmentId",
            coalesce(d."Guid", '00000000-0000-0000-0000-000000000000') AS "DepartmentGuid"
        FROM "Invoice" i JOIN "Company" c ON c."Id" = i."CompanyId" JOIN "InvoiceItem" ii ON ii."InvoiceId" = i."Id"
            LEFT JOIN "GeneralLedger" gl ON gl."Id" = ii."GeneralLedgerId" LEFT JOIN "Tax" x ON x."Id" = ii."TaxId"
            LEFT JOIN "UnitOfMeasure" um ON um."Id" = ii."UnitOfMeasureId"
            LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = ii."PurchaseRequestOrderItemId" LEFT JOIN "ChargeTo" ct ON ct."Id" = oi."ChargeToId"
            LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = ii."PurchaseRequestOrderId"
            LEFT JOIN "User_Master" cu ON cu."User_Id" = i."CreatedBy"
            LEFT JOIN "Department" d ON d."Id" = coalesce(o."Department_ID", cu."User_Dept")
        WHERE c."Code" = $1->>'CompanyCode' AND i."ApprovalStatus" = 2 AND i."PostedStatus" = 1 AND NOT i."IsDeleted"
            AND EXISTS (SELECT FROM "User_Master" u WHERE u."User_Id" = ($1->>'UserId')::integer AND u."User_IsActive" AND NOT u."IsDeleted")$q$,
        jsonb_build_object('UserId', "UserId", 'CompanyCode', "CompanyCode"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        '"InvoiceId"', '"InvoiceId", "Position"') p;
END
$$;

-- Every invoice line (All): InvoiceItem_Select with no invoice, order or order line given.
CREATE FUNCTION "InvoiceItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("InvoiceItem_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"InvoiceId"',
        "ThenBy" => 'to_jsonb(q) -> ''Position''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The invoice lines of the Xero exports, with the invoice (i, not deleted), its supplier (s) and
-- company (c), the line's tax (x) and general ledger (gl), the order line (oi) and its order (o)
-- and charge-to (ct); "Dec" rounds the amounts; the line's Xero tax code is the tax's Xero reference
-- (ExternalReference, Integration 2, Object 15), else its code, and its item reference the item's
-- (Object 10). Plpgsql, as the tables it joins load after this file.
CREATE FUNCTION "qvInvoiceXero_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT i."Id" AS "PK_InvoiceID", i."Number" AS "InvoiceNumber", i."Date" AS "InvoiceDate", i."DueDate",
            s."Name" AS "Supplier_Name", s."Email" AS "Supplier_Email", cu."ThreeLetterCode",
            round(t."Quantity" * t."Price" * (100 - t."Discount") / 100, dec.n) AS "Total", t."Code", t."Description",
            round(t."Quantity", dec.n) AS "Quantity", round(t."Price", dec.n) AS "Price", gl."Code" AS "GeneralLedgerCode", x."Code" AS "TaxCode",
            coalesce(xr."ExternalReference", x."Code") AS "XeroTaxCode",
            round(t."Quantity" * t."Price" * (100 - t."Discount") / 100 * t."TaxRate" / 100, dec.n) AS "TaxAmount",
            (SELECT e."ExternalReference" FROM shared."ExternalReference" e WHERE e."Integration" = 2 AND e."Object" = 10
                AND e."ObjectId" = oi."ItemId" LIMIT 1) AS "ItemExternalReference", t."Position"
        FROM "InvoiceItem" t JOIN "Invoice" i ON i."Id" = t."InvoiceId"
        CROSS JOIN LATERAL (SELECT coalesce(($1->>''NumberOfDecimals'')::integer, 2) AS n) dec
        LEFT JOIN "Supplier" s ON s."Id" = i."SupplierId"
        LEFT JOIN "Company" c ON c."Id" = i."CompanyId"
        LEFT JOIN "Currency" cu ON cu."Id" = i."CurrencyId"
        LEFT JOIN "Tax" x ON x."Id" = t."TaxId"
        LEFT JOIN "GeneralLedger" gl ON gl."Id" = t."GeneralLedgerId"
        LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = t."PurchaseRequestOrderItemId"
        LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = t."PurchaseRequestOrderId"
        LEFT JOIN "ChargeTo" ct ON ct."Id" = oi."ChargeToId"
        LEFT JOIN LATERAL (SELECT e."ExternalReference" FROM shared."ExternalReference" e WHERE e."Integration" = 2 AND e."Object" = 15
            AND e."ObjectId" = t."TaxId" LIMIT 1) xr ON true
        WHERE NOT i."IsDeleted"' $f$;

-- qvInvoiceItemExportToXero (QvInvoiceItemExportToXero), BySearchParameters: the lines of an invoice (Id).
CREATE FUNCTION "qvInvoiceItemExportToXero_GetBySearchParameters"("Id" integer, "NumberOfDecimals" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvInvoiceXero_Select"() || ' AND i."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id", 'NumberOfDecimals', "NumberOfDecimals"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"Position"') p;
END
$$;

-- qvInvoiceXeroExportToExcel (QvInvoiceXeroExportToExcel), BySearchParameters: the lines of the invoices
-- not deleted, for an active user (UserId); each value not null narrows them: the invoice number,
-- supplier, department (the order's), charge-to, general ledger and tax code as parts of the text, the
-- order number, the invoice date range, the approval (Status) and posted status and the company code.
CREATE FUNCTION "qvInvoiceXeroExportToExcel_GetBySearchParameters"("UserId" integer, "InvoiceNumber" varchar, "SupplierName" varchar,
    "OrderNumber" varchar, "InvoiceDateFrom" timestamp, "InvoiceDateTo" timestamp, "Status" integer, "DepartmentName" varchar,
    "ChargeToName" varchar, "GeneralLedgerCode" varchar, "TaxCode" varchar, "CompanyCode" varchar, "PostedStatusID" integer,
    "NumberOfDecimals" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvInvoiceXero_Select"() || '
            AND EXISTS (SELECT FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer AND u."User_IsActive" AND NOT u."IsDeleted")
            AND (($1->>''InvoiceNumber'') IS NULL OR i."Number" ILIKE ''%'' || ($1->>''InvoiceNumber'') || ''%'')
            AND (($1->>''SupplierName'') IS NULL OR s."Name" ILIKE ''%'' || ($1->>''SupplierName'') || ''%'')
            AND (($1->>''OrderNumber'') IS NULL OR t."PurchaseOrderNumber" = ($1->>''OrderNumber''))
            AND (($1->>''InvoiceDateFrom'')::timestamp IS NULL OR i."Date" >= ($1->>''InvoiceDateFrom'')::timestamp)
            AND (($1->>''InvoiceDateTo'')::timestamp IS NULL OR i."Date" <= ($1->>''InvoiceDateTo'')::timestamp)
            AND (($1->>''Status'')::integer IS NULL OR i."ApprovalStatus" = ($1->>''Status'')::integer)
            AND (($1->>''DepartmentName'') IS NULL OR o."Department_Name" ILIKE ''%'' || ($1->>''DepartmentName'') || ''%'')
            AND (($1->>''ChargeToName'') IS NULL OR ct."Name" ILIKE ''%'' || ($1->>''ChargeToName'') || ''%'')
            AND (($1->>''GeneralLedgerCode'') IS NULL OR gl."Code" ILIKE ''%'' || ($1->>''GeneralLedgerCode'') || ''%'')
            AND (($1->>''TaxCode'') IS NULL OR x."Code" ILIKE ''%'' || ($1->>''TaxCode'') || ''%'')
            AND (($1->>''CompanyCode'') IS NULL OR c."Code" = ($1->>''CompanyCode''))
            AND (($1->>''PostedStatusID'')::integer IS NULL OR i."PostedStatus" = ($1->>''PostedStatusID'')::integer)',
        jsonb_build_object('UserId', "UserId", 'InvoiceNumber', "InvoiceNumber", 'SupplierName', "SupplierName", 'OrderNumber', "OrderNumber",
            'InvoiceDateFrom', "InvoiceDateFrom", 'InvoiceDateTo', "InvoiceDateTo", 'Status', "Status", 'DepartmentName', "DepartmentName",
            'ChargeToName', "ChargeToName", 'GeneralLedgerCode', "GeneralLedgerCode", 'TaxCode', "TaxCode", 'CompanyCode', "CompanyCode",
            'PostedStatusID', "PostedStatusID", 'NumberOfDecimals', "NumberOfDecimals"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("InvoiceNumber", "PK_InvoiceID", "Position")') p;
END
$$;
