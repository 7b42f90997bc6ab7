-- dbo.Invoice (Invoice) and its procedures.
CREATE TABLE "Invoice" (
    "Id" serial,
    "ApprovalStatus" integer NOT NULL,
    "AuthorizedBy" integer,
    "AuthorizedDate" timestamp,
    "CompanyId" integer,
    "CurrencyId" integer NOT NULL,
    "Date" timestamp NOT NULL,
    "DiscountValue" numeric NOT NULL,
    "DueDate" timestamp,
    "Exported" boolean NOT NULL,
    "ExportedDate" timestamp,
    "ExportedToSage" boolean NOT NULL,
    "ExtensionData" varchar,
    "ForwardedDate" timestamp,
    "ForwardedTo" integer,
    "Guid" uuid NOT NULL,
    "IgnoreCanLoadPermissions" boolean NOT NULL,
    "IntegrationAction" integer NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "JobCostCode" varchar,
    "NonPOInvoice" boolean NOT NULL,
    "Notes" varchar,
    "NumOfDaysFromInvoiceDate" integer NOT NULL,
    "Number" varchar,
    "PercentageOfEarlyPaymentDiscount" numeric NOT NULL,
    "PostedBy" integer,
    "PostedStatus" integer NOT NULL,
    "PostingDate" timestamp,
    "ReceiptDate" timestamp,
    "RejectedBy" integer,
    "RejectedDate" timestamp,
    "SageExportDate" timestamp,
    "SupplierId" integer,
    "Tax" numeric NOT NULL,
    "TaxOverride" numeric,
    "TermId" integer,
    "Terms" varchar,
    "Total" numeric NOT NULL,
    "TotalIncludingEarlyPaymentDiscount" numeric NOT NULL,
    "TwinfieldPeriod" timestamp,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Invoice_Insert"(INOUT "Id" integer, "ApprovalStatus" integer, "AuthorizedBy" integer, "AuthorizedDate" timestamp, "CompanyId" integer, "CurrencyId" integer, "Date" timestamp, "DiscountValue" numeric, "DueDate" timestamp, "Exported" boolean, "ExportedDate" timestamp, "ExportedToSage" boolean, "ExtensionData" varchar, "ForwardedDate" timestamp, "ForwardedTo" integer, "Guid" uuid, "IgnoreCanLoadPermissions" boolean, "IntegrationAction" integer, "IsDeleted" boolean, "JobCostCode" varchar, "NonPOInvoice" boolean, "Notes" varchar, "NumOfDaysFromInvoiceDate" integer, "Number" varchar, "PercentageOfEarlyPaymentDiscount" numeric, "PostedBy" integer, "PostedStatus" integer, "PostingDate" timestamp, "ReceiptDate" timestamp, "RejectedBy" integer, "RejectedDate" timestamp, "SageExportDate" timestamp, "SupplierId" integer, "Tax" numeric, "TaxOverride" numeric, "TermId" integer, "Terms" varchar, "Total" numeric, "TotalIncludingEarlyPaymentDiscount" numeric, "TwinfieldPeriod" timestamp, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Invoice" ("ApprovalStatus", "AuthorizedBy", "AuthorizedDate", "CompanyId", "CurrencyId", "Date", "DiscountValue", "DueDate", "Exported", "ExportedDate", "ExportedToSage", "ExtensionData", "ForwardedDate", "ForwardedTo", "Guid", "IgnoreCanLoadPermissions", "IntegrationAction", "IsDeleted", "JobCostCode", "NonPOInvoice", "Notes", "NumOfDaysFromInvoiceDate", "Number", "PercentageOfEarlyPaymentDiscount", "PostedBy", "PostedStatus", "PostingDate", "ReceiptDate", "RejectedBy", "RejectedDate", "SageExportDate", "SupplierId", "Tax", "TaxOverride", "TermId", "Terms", "Total", "TotalIncludingEarlyPaymentDiscount", "TwinfieldPeriod", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Invoice_Insert"."ApprovalStatus", "Invoice_Insert"."AuthorizedBy", "Invoice_Insert"."AuthorizedDate", "Invoice_Insert"."CompanyId", "Invoice_Insert"."CurrencyId", "Invoice_Insert"."Date", "Invoice_Insert"."DiscountValue", "Invoice_Insert"."DueDate", "Invoice_Insert"."Exported", "Invoice_Insert"."ExportedDate", "Invoice_Insert"."ExportedToSage", "Invoice_Insert"."ExtensionData", "Invoice_Insert"."ForwardedDate", "Invoice_Insert"."ForwardedTo", "Invoice_Insert"."Guid", "Invoice_Insert"."IgnoreCanLoadPermissions", "Invoice_Insert"."IntegrationAction", "Invoice_Insert"."IsDeleted", "Invoice_Insert"."JobCostCode", "Invoice_Insert"."NonPOInvoice", "Invoice_Insert"."Notes", "Invoice_Insert"."NumOfDaysFromInvoiceDate", "Invoice_Insert"."Number", "Invoice_Insert"."PercentageOfEarlyPaymentDiscount", "Invoice_Insert"."PostedBy", "Invoice_Insert"."PostedStatus", "Invoice_Insert"."PostingDate", "Invoice_Insert"."ReceiptDate", "Invoice_Insert"."RejectedBy", "Invoice_Insert"."RejectedDate", "Invoice_Insert"."SageExportDate", "Invoice_Insert"."SupplierId", "Invoice_Insert"."Tax", "Invoice_Insert"."TaxOverride", "Invoice_Insert"."TermId", "Invoice_Insert"."Terms", "Invoice_Insert"."Total", "Invoice_Insert"."TotalIncludingEarlyPaymentDiscount", "Invoice_Insert"."TwinfieldPeriod", "Invoice_Insert"."CreatedBy", "Invoice_Insert"."CreatedOn", "Invoice_Insert"."ModifiedBy", "Invoice_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Invoice_Update"("Id" integer, "ApprovalStatus" integer, "AuthorizedBy" integer, "AuthorizedDate" timestamp, "CompanyId" integer, "CurrencyId" integer, "Date" timestamp, "DiscountValue" numeric, "DueDate" timestamp, "Exported" boolean, "ExportedDate" timestamp, "ExportedToSage" boolean, "ExtensionData" varchar, "ForwardedDate" timestamp, "ForwardedTo" integer, "Guid" uuid, "IgnoreCanLoadPermissions" boolean, "IntegrationAction" integer, "IsDeleted" boolean, "JobCostCode" varchar, "NonPOInvoice" boolean, "Notes" varchar, "NumOfDaysFromInvoiceDate" integer, "Number" varchar, "PercentageOfEarlyPaymentDiscount" numeric, "PostedBy" integer, "PostedStatus" integer, "PostingDate" timestamp, "ReceiptDate" timestamp, "RejectedBy" integer, "RejectedDate" timestamp, "SageExportDate" timestamp, "SupplierId" integer, "Tax" numeric, "TaxOverride" numeric, "TermId" integer, "Terms" varchar, "Total" numeric, "TotalIncludingEarlyPaymentDiscount" numeric, "TwinfieldPeriod" timestamp, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Invoice" t SET "ApprovalStatus" = "Invoice_Update"."ApprovalStatus", "AuthorizedBy" = "Invoice_Update"."AuthorizedBy", "AuthorizedDate" = "Invoice_Update"."AuthorizedDate", "CompanyId" = "Invoice_Update"."CompanyId", "CurrencyId" = "Invoice_Update"."CurrencyId", "Date" = "Invoice_Update"."Date", "DiscountValue" = "Invoice_Update"."DiscountValue", "DueDate" = "Invoice_Update"."DueDate", "Exported" = "Invoice_Update"."Exported", "ExportedDate" = "Invoice_Update"."ExportedDate", "ExportedToSage" = "Invoice_Update"."ExportedToSage", "ExtensionData" = "Invoice_Update"."ExtensionData", "ForwardedDate" = "Invoice_Update"."ForwardedDate", "ForwardedTo" = "Invoice_Update"."ForwardedTo", "Guid" = "Invoice_Update"."Guid", "IgnoreCanLoadPermissions" = "Invoice_Update"."IgnoreCanLoadPermissions", "IntegrationAction" = "Invoice_Update"."IntegrationAction", "IsDeleted" = "Invoice_Update"."IsDeleted", "JobCostCode" = "Invoice_Update"."JobCostCode", "NonPOInvoice" = "Invoice_Update"."NonPOInvoice", "Notes" = "Invoice_Update"."Notes", "NumOfDaysFromInvoiceDate" = "Invoice_Update"."NumOfDaysFromInvoiceDate", "Number" = "Invoice_Update"."Number", "PercentageOfEarlyPaymentDiscount" = "Invoice_Update"."PercentageOfEarlyPaymentDiscount", "PostedBy" = "Invoice_Update"."PostedBy", "PostedStatus" = "Invoice_Update"."PostedStatus", "PostingDate" = "Invoice_Update"."PostingDate", "ReceiptDate" = "Invoice_Update"."ReceiptDate", "RejectedBy" = "Invoice_Update"."RejectedBy", "RejectedDate" = "Invoice_Update"."RejectedDate", "SageExportDate" = "Invoice_Update"."SageExportDate", "SupplierId" = "Invoice_Update"."SupplierId", "Tax" = "Invoice_Update"."Tax", "TaxOverride" = "Invoice_Update"."TaxOverride", "TermId" = "Invoice_Update"."TermId", "Terms" = "Invoice_Update"."Terms", "Total" = "Invoice_Update"."Total", "TotalIncludingEarlyPaymentDiscount" = "Invoice_Update"."TotalIncludingEarlyPaymentDiscount", "TwinfieldPeriod" = "Invoice_Update"."TwinfieldPeriod", "CreatedBy" = "Invoice_Update"."CreatedBy", "CreatedOn" = "Invoice_Update"."CreatedOn", "ModifiedBy" = "Invoice_Update"."ModifiedBy", "ModifiedOn" = "Invoice_Update"."ModifiedOn"
        WHERE t."Id" = "Invoice_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Invoice_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Invoice" t WHERE t."Id" = "Invoice_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- qvQuickBooksDesktopInvoice (007's QvQBDInvoice): the invoices QuickBooks Desktop imports as bills,
-- those approved (ApprovalStatus 2, Invoice.StatusApproval.Approved) and not posted (PostedStatus 1,
-- StatusPosted.NotPosted), not deleted, with and without PO, exported for an active user (UserId).
-- Department_Name is the department of the invoice's purchase order, else of the user who keyed it.
-- Plpgsql, as the tables it joins load after this file.
CREATE FUNCTION "qvQuickBooksDesktopInvoice"("UserId" integer)
    RETURNS TABLE ("InvoiceId" integer, "SupplierName" varchar, "InvoiceDate" timestamp, "InvoiceNumber" varchar,
        "Terms" varchar, "Department_Name" varchar, "CompanyCode" varchar)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT i."Id", s."Name", i."Date", i."Number", coalesce(i."Terms", t."Name"),
        coalesce((SELECT d."Name" FROM "InvoiceItem" ii
                JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = ii."PurchaseRequestOrderId"
                JOIN "Department" d ON d."Id" = o."Department_ID"
                WHERE ii."InvoiceId" = i."Id" ORDER BY ii."Position" LIMIT 1),
            (SELECT d."Name" FROM "User_Master" cu JOIN "Department" d ON d."Id" = cu."User_Dept"
                WHERE cu."User_Id" = i."CreatedBy")),
        c."Code"
    FROM "Invoice" i
    JOIN "Company" c ON c."Id" = i."CompanyId"
    LEFT JOIN "Supplier" s ON s."Id" = i."SupplierId"
    LEFT JOIN "Term" t ON t."Id" = i."TermId"
    WHERE i."ApprovalStatus" = 2 AND i."PostedStatus" = 1 AND NOT i."IsDeleted"
        AND EXISTS (SELECT 1 FROM "User_Master" u WHERE u."User_Id" = "qvQuickBooksDesktopInvoice"."UserId"
            AND u."User_IsActive" AND NOT u."IsDeleted");
END
$$;

CREATE FUNCTION "qvQuickBooksDesktopInvoice_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT count(*) INTO "RowCount" FROM "qvQuickBooksDesktopInvoice"("UserId");
    OPEN "Rows" FOR EXECUTE format('SELECT "InvoiceId", "SupplierName", "InvoiceDate", "InvoiceNumber", "Terms", '
            '"Department_Name" FROM "qvQuickBooksDesktopInvoice"($1) ORDER BY %I %s LIMIT $2 OFFSET $3',
            coalesce("OrderBy", 'InvoiceId'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "qvQuickBooksDesktopInvoice_GetByCompanyCode"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL,
    "CompanyCode" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT count(*) INTO "RowCount" FROM "qvQuickBooksDesktopInvoice"("UserId") q
        WHERE q."CompanyCode" = "qvQuickBooksDesktopInvoice_GetByCompanyCode"."CompanyCode";
    OPEN "Rows" FOR EXECUTE format('SELECT "InvoiceId", "SupplierName", "InvoiceDate", "InvoiceNumber", "Terms", '
            '"Department_Name" FROM "qvQuickBooksDesktopInvoice"($1) WHERE "CompanyCode" = $2 '
            'ORDER BY %I %s LIMIT $3 OFFSET $4',
            coalesce("OrderBy", 'InvoiceId'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", "CompanyCode", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

-- The invoice export's rows (qvInvoiceExportWithItem): a row per line of an invoice (i), with the
-- invoice's supplier (s), company (c), currency and purchase order (o), who keyed, forwarded,
-- authorised, rejected and posted it and when, who requested the order and when its line was last
-- received. The lists below add their filters.
CREATE FUNCTION "qvInvoiceExportWithItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT i."Id" AS "PK_InvoiceID", i."Number" AS "InvoiceNumber", i."Date" AS "InvoiceDate",
            cu."Name" AS "Currency_Name", cu."Symbol" AS "Currency_Symbol", cu."ThreeLetterCode",
            coalesce(o."Currency_Conv_Rate", 1) AS "Currency_Conv_Rate", i."Total" AS "InvoiceTotal", i."Tax" AS "InvoiceTax",
            coalesce(i."Terms", t."Name") AS "Terms", s."Name" AS "Supplier_Name", s."Code" AS "Supplier_Code",
            s."Phone" AS "Supplier_Phone", s."Address" AS "Supplier_Address", s."Email" AS "Supplier_Email",
            s."ContactName" AS "Supplier_Contact_Name", s."ContactEmail" AS "Supplier_Contact_Email",
            s."ContactPhone" AS "Supplier_Contact_Phone", s."Comment" AS "Supplier_Comment",
            s."FederalSunshineReportingClasification" AS "FSRC", d."Name" AS "Department_Name", d."Code" AS "Department_Code",
            d."Location" AS "Department_Location",
            o."Delivery_Name", o."Delivery_Address", o."Delivery_Phone", c."Code" AS "Company_Code", c."Name" AS "Company_Name",
            c."Address" AS "Company_Address", c."Phone" AS "Company_Phone", c."Email" AS "Company_Email", c."StartOfFinancialYear",
            ct."Name" AS "Charge_Name", ct."Description" AS "ChargeDescription", ct."Name" AS "Item_ChargeToName",
            i."ReceiptDate", i."DueDate", i."PostingDate", ii."PurchaseOrderNumber" AS "Po_No", i."ApprovalStatus",
            i."PostedStatus", tx."Code" AS "TaxCode", tx."Description" AS "TaxDescription", tx."TaxCodeForSage", ii."TaxRate", gl."Code" AS "GeneralLedgerCode",
            gl."Description" AS "GeneralLedgerDescription", ii."Code", ii."Description", ii."Price", ii."Quantity",
            ii."UnitOfMeasure", ii."Discount", round(ii."Quantity" * ii."Price" * (1 - ii."Discount" / 100), 2) AS "Total",
            i."JobCostCode", i."Notes", i."CreatedOn", i."CreatedOn" AS "DateAdded",
            trim(cb."User_FirstName" || '' '' || coalesce(cb."User_LastName", '''')) AS "CreatedByFullName",
            trim(ab."User_FirstName" || '' '' || coalesce(ab."User_LastName", '''')) AS "AuthorizedByFullName",
            trim(pb."User_FirstName" || '' '' || coalesce(pb."User_LastName", '''')) AS "PostedByFullName",
            trim(fw."User_FirstName" || '' '' || coalesce(fw."User_LastName", '''')) AS "ForwardedToFullName",
            trim(rb."User_FirstName" || '' '' || coalesce(rb."User_LastName", '''')) AS "RejectedByFullName",
            cb."User_EmailId" AS "CreatedByEmail", ab."User_EmailId" AS "AuthorizedByEmail", pb."User_EmailId" AS "PostedByEmail",
            fw."User_EmailId" AS "ForwardedToEmail", rb."User_EmailId" AS "RejectedByEmail", i."AuthorizedDate", i."ForwardedDate", i."RejectedDate",
            trim(o."Requested_First_Name" || '' '' || coalesce(o."Requested_Last_Name", '''')) AS "OrderRequestedByFullName",
            o."Requested_Date" AS "OrderRequestedDate",
            oi."Code" AS "OrderItemCode", oi."Description" AS "OrderItemDescription", oi."Quantity" AS "OrderItemQty",
            oi."QuantityReceived" AS "OrderItemQtyReceived", oi."UnitOfMeasure" AS "OrderItemUnitOfMeasure",
            oi."Price" AS "OrderItemPrice", oi."Discount" AS "OrderItemDiscount",
            round(oi."Quantity" * oi."Price" * (1 - oi."Discount" / 100), 2) AS "OrderItemTotal",
            (SELECT max(r."ActionDate") FROM "PurchaseOrderReceiving" r JOIN "PurchaseOrderReceivingDetails" rd ON rd."PurchaseOrderReceivingId" = r."Id"
                WHERE rd."PurchaseRequestOrderItemId" = oi."Id" AND r."ActionType" = 1) AS "OrderItemLastReceivedDate", ii."Position" AS "LinePosition"
        FROM "Invoice" i
        JOIN "InvoiceItem" ii ON ii."InvoiceId" = i."Id"
        LEFT JOIN "Company" c ON c."Id" = i."CompanyId"
        LEFT JOIN "Currency" cu ON cu."Id" = i."CurrencyId"
        LEFT JOIN "Supplier" s ON s."Id" = i."SupplierId"
        LEFT JOIN "Term" t ON t."Id" = i."TermId"
        LEFT JOIN "Tax" tx ON tx."Id" = ii."TaxId"
        LEFT JOIN "GeneralLedger" gl ON gl."Id" = ii."GeneralLedgerId"
        LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = ii."PurchaseRequestOrderId"
        LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = ii."PurchaseRequestOrderItemId"
        LEFT JOIN "ChargeTo" ct ON ct."Id" = oi."ChargeToId"
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        LEFT JOIN "User_Master" cb ON cb."User_Id" = i."CreatedBy"
        LEFT JOIN "User_Master" ab ON ab."User_Id" = i."AuthorizedBy"
        LEFT JOIN "User_Master" pb ON pb."User_Id" = i."PostedBy"
        LEFT JOIN "User_Master" fw ON fw."User_Id" = i."ForwardedTo"
        LEFT JOIN "User_Master" rb ON rb."User_Id" = i."RejectedBy"' $f$;

-- qvInvoiceExportWithItem (001's QvInvoiceExportWithItem), filter ByAuthorizedAndSearchParameters: a row
-- per line of the invoices an export selects, with the invoice's supplier, company, currency and purchase
-- order, who keyed, forwarded, authorised, rejected and posted it and when, who requested the order and
-- when its line was last received; for an active user (UserId). Each filter that is not null narrows the rows: invoice number,
-- supplier, company name, department, charge-to, general ledger and tax code as parts of the text,
-- purchase order number, invoice date range, approval status (Status), posted status and notes.
CREATE FUNCTION "qvInvoiceExportWithItem_GetByAuthorizedAndSearchParameters"("PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "UserId" integer DEFAULT NULL, "InvoiceNumber" varchar DEFAULT NULL, "SupplierName" varchar DEFAULT NULL,
    "OrderNumber" varchar DEFAULT NULL, "InvoiceDateFrom" timestamp DEFAULT NULL, "InvoiceDateTo" timestamp DEFAULT NULL,
    "Status" integer DEFAULT NULL, "DepartmentName" varchar DEFAULT NULL, "ChargeToName" varchar DEFAULT NULL,
    "GeneralLedgerCode" varchar DEFAULT NULL, "TaxCode" varchar DEFAULT NULL, "CompanyName" varchar DEFAULT NULL,
    "PostedStatusID" integer DEFAULT NULL, "Notes" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvInvoiceExportWithItem_Select"() || '
        WHERE NOT i."IsDeleted"
            AND EXISTS (SELECT 1 FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer AND u."User_IsActive" AND NOT u."IsDeleted")
            AND (($1->>''InvoiceNumber'') IS NULL OR i."Number" ILIKE ''%'' || ($1->>''InvoiceNumber'') || ''%'')
            AND (($1->>''SupplierName'') IS NULL OR s."Name" ILIKE ''%'' || ($1->>''SupplierName'') || ''%'')
            AND (($1->>''OrderNumber'') IS NULL OR ii."PurchaseOrderNumber" = ($1->>''OrderNumber''))
            AND (($1->>''InvoiceDateFrom'')::timestamp IS NULL OR i."Date" >= ($1->>''InvoiceDateFrom'')::timestamp)
            AND (($1->>''InvoiceDateTo'')::timestamp IS NULL OR i."Date" <= ($1->>''InvoiceDateTo'')::timestamp)
            AND (($1->>''Status'')::integer IS NULL OR i."ApprovalStatus" = ($1->>''Status'')::integer)
            AND (($1->>''DepartmentName'') IS NULL OR d."Name" ILIKE ''%'' || ($1->>''DepartmentName'') || ''%'')
            AND (($1->>''ChargeToName'') IS NULL OR ct."Name" ILIKE ''%'' || ($1->>''ChargeToName'') || ''%'')
            AND (($1->>''GeneralLedgerCode'') IS NULL OR gl."Code" ILIKE ''%'' || ($1->>''GeneralLedgerCode'') || ''%'')
            AND (($1->>''TaxCode'') IS NULL OR tx."Code" ILIKE ''%'' || ($1->>''TaxCode'') || ''%'')
            AND (($1->>''CompanyName'') IS NULL OR c."Name" ILIKE ''%'' || ($1->>''CompanyName'') || ''%'')
            AND (($1->>''PostedStatusID'')::integer IS NULL OR i."PostedStatus" = ($1->>''PostedStatusID'')::integer)
            AND (($1->>''Notes'') IS NULL OR i."Notes" ILIKE ''%'' || ($1->>''Notes'') || ''%'')',
        jsonb_build_object('UserId', "UserId", 'InvoiceNumber', "InvoiceNumber", 'SupplierName', "SupplierName", 'OrderNumber', "OrderNumber",
            'InvoiceDateFrom', "InvoiceDateFrom", 'InvoiceDateTo', "InvoiceDateTo", 'Status', "Status", 'DepartmentName', "DepartmentName",
            'ChargeToName', "ChargeToName", 'GeneralLedgerCode', "GeneralLedgerCode", 'TaxCode', "TaxCode", 'CompanyName', "CompanyName",
            'PostedStatusID', "PostedStatusID", 'Notes', "Notes"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"InvoiceNumber"', "ThenBy" => '"PK_InvoiceID", "Code", "LinePosition"')
$$;

-- Invoices with the names their entity reads beside the row: who keyed, authorised, rejected,
-- posted it and whom it was forwarded to, its company, supplier and currency, and its gross total
-- (total and tax).
CREATE FUNCTION "Invoice_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*,
            cr."User_EmailId" AS "CreatedByEmail", concat_ws('' '', cr."User_FirstName", cr."User_LastName") AS "CreatedByFullName",
            au."User_EmailId" AS "AuthorizedByEmail", concat_ws('' '', au."User_FirstName", au."User_LastName") AS "AuthorizedByFullName",
            re."User_EmailId" AS "RejectedByEmail", concat_ws('' '', re."User_FirstName", re."User_LastName") AS "RejectedByFullName",
            po."User_EmailId" AS "PostedByEmail", concat_ws('' '', po."User_FirstName", po."User_LastName") AS "PostedByFullName",
            fw."User_EmailId" AS "ForwardedToEmail", concat_ws('' '', fw."User_FirstName", fw."User_LastName") AS "ForwardedToFullName",
            co."Code" AS "CompanyCode", co."Name" AS "CompanyName", s."Name" AS "SupplierName", cu."Symbol" AS "CurrencySymbol",
            t."Total" + coalesce(t."TaxOverride", t."Tax") AS "GrossTotal"
        FROM "Invoice" t LEFT JOIN "User_Master" cr ON cr."User_Id" = t."CreatedBy" LEFT JOIN "User_Master" au ON au."User_Id" = t."AuthorizedBy"
            LEFT JOIN "User_Master" re ON re."User_Id" = t."RejectedBy" LEFT JOIN "User_Master" po ON po."User_Id" = t."PostedBy"
            LEFT JOIN "User_Master" fw ON fw."User_Id" = t."ForwardedTo" LEFT JOIN "Company" co ON co."Id" = t."CompanyId"
            LEFT JOIN "Supplier" s ON s."Id" = t."SupplierId" LEFT JOIN "Currency" cu ON cu."Id" = t."CurrencyId"' $f$;

-- Those of ids, one page of them in the order asked for (by column, else by id).
CREATE FUNCTION "Invoice_Rows"(ids integer[], "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1) RETURNS refcursor
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("Invoice_Select"() || ' WHERE t."Id" = ANY(ARRAY(SELECT jsonb_array_elements_text($1)::integer))', to_jsonb(ids),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Invoice_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("Invoice_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

-- qvNotPostedInvoice (QvNotPostedInvoiceCollection.ByCompanyCode): the approved invoices of a company
-- not posted to the accounts and not deleted, for an active user (UserId), with their supplier and
-- terms; the guids are never null (an empty guid for no terms).
CREATE FUNCTION "qvNotPostedInvoice_GetByCompanyCode"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "CompanyCode" varchar DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    CREATE TEMP TABLE IF NOT EXISTS not_posted_invoices ON COMMIT DROP AS
        SELECT 0 AS "InvoiceId", ''::varchar AS "InvoiceNumber", ''::varchar AS "SupplierName", ''::varchar AS "SupplierCode",
            now()::timestamp AS "DueDate", now()::timestamp AS "InvoiceDate", 0::numeric AS "Total", 0::numeric AS "Tax",
            0::numeric AS "TaxOverride", 0 AS "CompanyId", ''::varchar AS "Terms", 0 AS "TermsId", gen_random_uuid() AS "InvoiceGuid",
            gen_random_uuid() AS "CompanyGuid", gen_random_uuid() AS "TermsGuid", gen_random_uuid() AS "SupplierGuid" WITH NO DATA;
    DELETE FROM not_posted_invoices;
    INSERT INTO not_posted_invoices
    SELECT i."Id", i."Number", s."Name", s."Code", i."DueDate", i."Date", i."Total", i."Tax", i."TaxOverride", i."CompanyId",
        coalesce(i."Terms", t."Name"), i."TermId", i."Guid", c."Guid", coalesce(t."Guid", '00000000-0000-0000-0000-000000000000'),
        coalesce(s."Guid", '00000000-0000-0000-0000-000000000000')
    FROM "Invoice" i JOIN "Company" c ON c."Id" = i."CompanyId" LEFT JOIN "Supplier" s ON s."Id" = i."SupplierId"
        LEFT JOIN "Term" t ON t."Id" = i."TermId"
    WHERE c."Code" = "CompanyCode" AND i."ApprovalStatus" = 2 AND i."PostedStatus" = 1 AND NOT i."IsDeleted"
        AND EXISTS (SELECT FROM "User_Master" u WHERE u."User_Id" = "UserId" AND u."User_IsActive" AND NOT u."IsDeleted");
    SELECT * INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM not_posted_invoices', NULL, "PageNumber", "RowsPerPage", "OrderBy",
        "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''InvoiceId''', "OrderKey" => 'to_jsonb(q) -> %L');
END
$$;

-- QvNotPostedInvoiceCollection.Post: posts (Action 0) the approved, not posted invoices of the company
-- among the guids (comma separated), or unposts (1) the posted ones; the count of invoices changed.
CREATE FUNCTION "qvNotPostedInvoice_ExPost"("UserId" integer, "Action" integer, "Guids" varchar, "CompanyGuid" uuid,
    OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    WITH changed AS (UPDATE "Invoice" i SET "PostedStatus" = CASE WHEN "Action" = 0 THEN 2 ELSE 1 END,
            "PostedBy" = CASE WHEN "Action" = 0 THEN "UserId" END, "PostingDate" = CASE WHEN "Action" = 0 THEN now() AT TIME ZONE 'UTC' END,
            "ModifiedBy" = "UserId", "ModifiedOn" = now() AT TIME ZONE 'UTC'
        FROM "Company" c
        WHERE c."Id" = i."CompanyId" AND c."Guid" = "CompanyGuid" AND i."Guid"::text = ANY(string_to_array(replace("Guids", ' ', ''), ','))
            AND i."ApprovalStatus" = 2 AND NOT i."IsDeleted" AND i."PostedStatus" = CASE WHEN "Action" = 0 THEN 1 ELSE 2 END
        RETURNING 1)
    SELECT count(*)::integer INTO "RowsAffected" FROM changed;
END
$$;

-- The status comment each invoice that Post changes gets, with the posting status it is given.
CREATE FUNCTION "qvNotPostedInvoice_ExPostComments"("UserId" integer, "Comment" varchar, "Action" integer, "Guids" varchar,
    "CompanyGuid" uuid, OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    WITH added AS (INSERT INTO "InvoiceStatusComment" ("ApprovalStatus", "Comment", "DTS", "InvoiceId", "PostingStatus", "UserId")
        SELECT i."ApprovalStatus", "Comment", now() AT TIME ZONE 'UTC', i."Id", CASE WHEN "Action" = 0 THEN 2 ELSE 1 END, "UserId"
        FROM "Invoice" i JOIN "Company" c ON c."Id" = i."CompanyId"
        WHERE c."Guid" = "CompanyGuid" AND i."Guid"::text = ANY(string_to_array(replace("Guids", ' ', ''), ','))
            AND i."ApprovalStatus" = 2 AND NOT i."IsDeleted" AND i."PostedStatus" = CASE WHEN "Action" = 0 THEN 1 ELSE 2 END
        RETURNING 1)
    SELECT count(*)::integer INTO "RowsAffected" FROM added;
END
$$;

-- qvInvoice (QvInvoiceCollection.BySearchParameters): the invoices not deleted, with their supplier,
-- currency and gross total, for an active user (UserId). Each filter that is not null narrows them:
-- the number, supplier, company and notes as parts of the text; the order number, department,
-- charge-to, general ledger and tax code of a line; the invoice date and early-payment date
-- (the date and its days) ranges; the approval (StatusId) and posted status; the supplier's
-- federal sunshine classification (FSRC); IncludeArchivedPOs false leaves out lines of deleted
-- orders; DocumentName keeps those with a document (of the incoming document the invoice was keyed
-- from, Object 57, not archived: Invoice.RelatedDocuments) whose name holds the text, and
-- DocumentAttached true those with such a document, false those without. Attributes and
-- TableDateFormat narrow nothing here.
CREATE FUNCTION "qvInvoice_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "InvoiceNumber" varchar DEFAULT NULL, "Supplier" varchar DEFAULT NULL, "PONo" varchar DEFAULT NULL,
    "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL, "UserId" integer DEFAULT NULL, "StatusId" integer DEFAULT NULL,
    "Department" varchar DEFAULT NULL, "ChargeTo" varchar DEFAULT NULL, "GeneralLedgerCode" varchar DEFAULT NULL, "TaxCode" varchar DEFAULT NULL,
    "CompanyName" varchar DEFAULT NULL, "PostedStatusId" integer DEFAULT NULL, "FSRC" integer DEFAULT NULL, "Notes" varchar DEFAULT NULL,
    "Attributes" varchar DEFAULT NULL, "DocumentName" varchar DEFAULT NULL, "DocumentAttached" boolean DEFAULT NULL,
    "IncludeArchivedPOs" boolean DEFAULT true, "EPDDateFrom" timestamp DEFAULT NULL, "EPDDateTo" timestamp DEFAULT NULL,
    "TableDateFormat" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE ids integer[];
BEGIN
    SELECT array_agg(i."Id") INTO ids FROM "Invoice" i
        LEFT JOIN "Supplier" s ON s."Id" = i."SupplierId" LEFT JOIN "Company" c ON c."Id" = i."CompanyId"
    WHERE NOT i."IsDeleted"
        AND EXISTS (SELECT FROM "User_Master" u WHERE u."User_Id" = "UserId" AND u."User_IsActive" AND NOT u."IsDeleted")
        AND ("InvoiceNumber" IS NULL OR i."Number" ILIKE '%' || "InvoiceNumber" || '%')
        AND ("Supplier" IS NULL OR s."Name" ILIKE '%' || "Supplier" || '%')
        AND ("CompanyName" IS NULL OR c."Name" ILIKE '%' || "CompanyName" || '%')
        AND ("Notes" IS NULL OR i."Notes" ILIKE '%' || "Notes" || '%')
        AND ("DateFrom" IS NULL OR i."Date" >= "DateFrom") AND ("DateTo" IS NULL OR i."Date" <= "DateTo")
        AND ("EPDDateFrom" IS NULL OR i."Date" + i."NumOfDaysFromInvoiceDate" * interval '1 day' >= "EPDDateFrom")
        AND ("EPDDateTo" IS NULL OR i."Date" + i."NumOfDaysFromInvoiceDate" * interval '1 day' <= "EPDDateTo")
        AND ("StatusId" IS NULL OR i."ApprovalStatus" = "StatusId") AND ("PostedStatusId" IS NULL OR i."PostedStatus" = "PostedStatusId")
        AND ("FSRC" IS NULL OR s."FederalSunshineReportingClasification" = "FSRC")
        AND ("DocumentName" IS NULL AND "DocumentAttached" IS NULL
            OR EXISTS (SELECT FROM "InvoiceDocument" idoc JOIN shared."Document" d ON d."Object" = 57 AND d."ObjectId" = idoc."Id"
                WHERE idoc."InvoiceId" = i."Id" AND NOT d."IsArchived" AND ("DocumentName" IS NULL OR d."Name" ILIKE '%' || "DocumentName" || '%'))
                = coalesce("DocumentAttached", true))
        AND ("PONo" IS NULL AND "Department" IS NULL AND "ChargeTo" IS NULL AND "GeneralLedgerCode" IS NULL AND "TaxCode" IS NULL
                AND coalesce("IncludeArchivedPOs", true)
            OR EXISTS (SELECT FROM "InvoiceItem" ii LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = ii."PurchaseRequestOrderId"
                    LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = ii."PurchaseRequestOrderItemId" LEFT JOIN "ChargeTo" ct ON ct."Id" = oi."ChargeToId"
                    LEFT JOIN "GeneralLedger" gl ON gl."Id" = ii."GeneralLedgerId" LEFT JOIN "Tax" x ON x."Id" = ii."TaxId"
                WHERE ii."InvoiceId" = i."Id"
                    AND ("PONo" IS NULL OR ii."PurchaseOrderNumber" ILIKE '%' || "PONo" || '%')
                    AND ("Department" IS NULL OR o."Department_Name" ILIKE '%' || "Department" || '%')
                    AND ("ChargeTo" IS NULL OR ct."Name" ILIKE '%' || "ChargeTo" || '%')
                    AND ("GeneralLedgerCode" IS NULL OR gl."Code" ILIKE '%' || "GeneralLedgerCode" || '%')
                    AND ("TaxCode" IS NULL OR x."Code" ILIKE '%' || "TaxCode" || '%')
                    AND (coalesce("IncludeArchivedPOs", true) OR o."Purchase_Request_Order_ID" IS NULL OR NOT o."IsDeleted")));
    "RowCount" := coalesce(array_length(ids, 1), 0);
    "Rows" := "Invoice_Rows"(ids, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;

-- InvoiceCollection: every invoice (All), those not deleted (AllValid), and those not deleted with a
-- line on an order (ByPurchaseOrder) or on an order line (ByPurchaseOrderItem), by id unless asked otherwise.
CREATE FUNCTION "Invoice_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Invoice_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Invoice_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Invoice_Select"() || ' WHERE NOT t."IsDeleted"', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Invoice_GetByPurchaseOrder"("PurchaseRequestOrderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Invoice_Select"() || ' WHERE NOT t."IsDeleted" AND EXISTS (SELECT FROM "InvoiceItem" ii
            WHERE ii."InvoiceId" = t."Id" AND ii."PurchaseRequestOrderId" = ($1->>''PurchaseRequestOrderId'')::integer)',
        jsonb_build_object('PurchaseRequestOrderId', "PurchaseRequestOrderId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Invoice_GetByPurchaseOrderItem"("PurchaseOrderItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Invoice_Select"() || ' WHERE NOT t."IsDeleted" AND EXISTS (SELECT FROM "InvoiceItem" ii
            WHERE ii."InvoiceId" = t."Id" AND ii."PurchaseRequestOrderItemId" = ($1->>''PurchaseOrderItemId'')::integer)',
        jsonb_build_object('PurchaseOrderItemId', "PurchaseOrderItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- BySearchParameters: the invoices qvInvoice_GetBySearchParameters finds for the same filters;
-- ByAuthorizedAndSearchParameters: those of them that are authorised (approved, ApprovalStatus 2).
CREATE FUNCTION "Invoice_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "InvoiceNumber" varchar DEFAULT NULL, "Supplier" varchar DEFAULT NULL, "PONo" varchar DEFAULT NULL,
    "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL, "UserId" integer DEFAULT NULL, "StatusId" integer DEFAULT NULL,
    "Department" varchar DEFAULT NULL, "ChargeTo" varchar DEFAULT NULL, "GeneralLedgerCode" varchar DEFAULT NULL, "TaxCode" varchar DEFAULT NULL,
    "CompanyName" varchar DEFAULT NULL, "PostedStatusId" integer DEFAULT NULL, "FSRC" integer DEFAULT NULL, "Notes" varchar DEFAULT NULL,
    "Attributes" varchar DEFAULT NULL, "DocumentName" varchar DEFAULT NULL, "DocumentAttached" boolean DEFAULT NULL,
    "IncludeArchivedPOs" boolean DEFAULT true, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvInvoice_GetBySearchParameters"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "InvoiceNumber", "Supplier", "PONo",
        "DateFrom", "DateTo", "UserId", "StatusId", "Department", "ChargeTo", "GeneralLedgerCode", "TaxCode", "CompanyName", "PostedStatusId",
        "FSRC", "Notes", "Attributes", "DocumentName", "DocumentAttached", "IncludeArchivedPOs")
$$;

CREATE FUNCTION "Invoice_GetByAuthorizedAndSearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "InvoiceNumber" varchar DEFAULT NULL, "Supplier" varchar DEFAULT NULL, "PONo" varchar DEFAULT NULL,
    "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL, "UserId" integer DEFAULT NULL, "StatusId" integer DEFAULT NULL,
    "Department" varchar DEFAULT NULL, "ChargeTo" varchar DEFAULT NULL, "GeneralLedgerCode" varchar DEFAULT NULL, "TaxCode" varchar DEFAULT NULL,
    "CompanyName" varchar DEFAULT NULL, "PostedStatusId" integer DEFAULT NULL, "Notes" varchar DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvInvoice_GetBySearchParameters"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "InvoiceNumber", "Supplier", "PONo",
        "DateFrom", "DateTo", "UserId", CASE WHEN coalesce("StatusId", 2) = 2 THEN 2 ELSE -1 END, "Department", "ChargeTo", "GeneralLedgerCode",
        "TaxCode", "CompanyName", "PostedStatusId", NULL, "Notes")
$$;

-- qvInvoiceAuditTrail (QvInvoiceAuditTrail), BySearchParameters: a row per status comment of each
-- invoice not deleted (InvoiceStatusComment: the comment, its user and date), newest first, with the
-- invoice's currency, totals, terms, supplier, dates, statuses and who keyed, authorised, forwarded,
-- rejected and posted it; for an active user (UserId). Each filter that is not null narrows them: the
-- number, supplier, company and notes as parts of the text; the order number, department, charge-to,
-- general ledger and tax code of a line; the invoice date range; the approval (Status) and posted
-- status; the supplier's federal sunshine classification (FSRC, 0 none); who authorised, was forwarded,
-- rejected, posted and keyed it (user ids, 0 none). Attributes narrow nothing here. Plpgsql, as the
-- tables it joins load after this file.
CREATE FUNCTION "qvInvoiceAuditTrail_GetBySearchParameters"("UserId" integer, "InvoiceNumber" varchar, "SupplierName" varchar,
    "OrderNumber" varchar, "InvoiceDateFrom" timestamp, "InvoiceDateTo" timestamp, "Status" integer, "DepartmentName" varchar,
    "ChargeToName" varchar, "GeneralLedgerCode" varchar, "TaxCode" varchar, "CompanyName" varchar, "PostedStatusID" integer,
    "FSRC" integer, "Notes" varchar, "AuthorizedBy" integer, "ForwardedTo" integer, "RejectedBy" integer, "PostedBy" integer,
    "CreatedBy" integer, "Attributes" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT i."Id" AS "PK_InvoiceID", i."Number" AS "InvoiceNumber", i."Date" AS "InvoiceDate",
            cu."Name" AS "Currency_Name", cu."Symbol" AS "Currency_Symbol", cu."Rate" AS "Currency_Conv_Rate", cu."ThreeLetterCode",
            i."Total" AS "InvoiceTotal", coalesce(i."TaxOverride", i."Tax") AS "InvoiceTax", coalesce(i."Terms", t."Name") AS "Terms",
            s."Name" AS "Supplier_Name", s."Code" AS "Supplier_Code", s."Phone" AS "Supplier_Phone", s."Address" AS "Supplier_Address",
            s."Email" AS "Supplier_Email", s."ContactName" AS "Supplier_Contact_Name", s."ContactEmail" AS "Supplier_Contact_Email",
            s."ContactPhone" AS "SupplierContactPhone", s."Comment" AS "Supplier_Comment", i."ReceiptDate", i."DueDate", i."PostingDate",
            i."ApprovalStatus", i."PostedStatus",
            nullif(concat_ws('' '', ab."User_FirstName", ab."User_LastName"), '''') AS "AuthorizedByFullName",
            nullif(concat_ws('' '', fw."User_FirstName", fw."User_LastName"), '''') AS "ForwardedToFullName",
            nullif(concat_ws('' '', rb."User_FirstName", rb."User_LastName"), '''') AS "RejectedByFullName",
            nullif(concat_ws('' '', pb."User_FirstName", pb."User_LastName"), '''') AS "PostedByFullName",
            nullif(concat_ws('' '', cb."User_FirstName", cb."User_LastName"), '''') AS "CreatedByFullName", i."CreatedOn",
            s."FederalSunshineReportingClasification" AS "FSRC", i."Notes", sc."Comment" AS "Invoice_Status_Comment",
            nullif(concat_ws('' '', cu2."User_FirstName", cu2."User_LastName"), '''') AS "Invoice_Comment_User", sc."DTS" AS "Invoice_Comment_Date",
            sc."Id" AS "Invoice_Comment_Id", i."AuthorizedDate", i."ForwardedDate", i."RejectedDate", ab."User_EmailId" AS "AuthorizedByEmail",
            fw."User_EmailId" AS "ForwardedToEmail", rb."User_EmailId" AS "RejectedByEmail", pb."User_EmailId" AS "PostedByEmail",
            cb."User_EmailId" AS "CreatedByEmail"
        FROM "InvoiceStatusComment" sc
        JOIN "Invoice" i ON i."Id" = sc."InvoiceId"
        LEFT JOIN "Company" c ON c."Id" = i."CompanyId"
        LEFT JOIN "Currency" cu ON cu."Id" = i."CurrencyId"
        LEFT JOIN "Supplier" s ON s."Id" = i."SupplierId"
        LEFT JOIN "Term" t ON t."Id" = i."TermId"
        LEFT JOIN "User_Master" cu2 ON cu2."User_Id" = sc."UserId"
        LEFT JOIN "User_Master" cb ON cb."User_Id" = i."CreatedBy"
        LEFT JOIN "User_Master" ab ON ab."User_Id" = i."AuthorizedBy"
        LEFT JOIN "User_Master" pb ON pb."User_Id" = i."PostedBy"
        LEFT JOIN "User_Master" fw ON fw."User_Id" = i."ForwardedTo"
        LEFT JOIN "User_Master" rb ON rb."User_Id" = i."RejectedBy"
        WHERE NOT i."IsDeleted"
            AND EXISTS (SELECT FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer AND u."User_IsActive" AND NOT u."IsDeleted")
            AND (($1->>''InvoiceNumber'') IS NULL OR i."Number" ILIKE ''%'' || ($1->>''InvoiceNumber'') || ''%'')
            AND (($1->>''SupplierName'') IS NULL OR s."Name" ILIKE ''%'' || ($1->>''SupplierName'') || ''%'')
            AND (($1->>''CompanyName'') IS NULL OR c."Name" ILIKE ''%'' || ($1->>''CompanyName'') || ''%'')
            AND (($1->>''Notes'') IS NULL OR i."Notes" ILIKE ''%'' || ($1->>''Notes'') || ''%'')
            AND (($1->>''InvoiceDateFrom'')::timestamp IS NULL OR i."Date" >= ($1->>''InvoiceDateFrom'')::timestamp)
            AND (($1->>''InvoiceDateTo'')::timestamp IS NULL OR i."Date" <= ($1->>''InvoiceDateTo'')::timestamp)
            AND (($1->>''Status'')::integer IS NULL OR i."ApprovalStatus" = ($1->>''Status'')::integer)
            AND (($1->>''PostedStatusID'')::integer IS NULL OR i."PostedStatus" = ($1->>''PostedStatusID'')::integer)
            AND (coalesce(($1->>''FSRC'')::integer, 0) = 0 OR s."FederalSunshineReportingClasification" = ($1->>''FSRC'')::integer)
            AND (coalesce(($1->>''AuthorizedBy'')::integer, 0) = 0 OR i."AuthorizedBy" = ($1->>''AuthorizedBy'')::integer)
            AND (coalesce(($1->>''ForwardedTo'')::integer, 0) = 0 OR i."ForwardedTo" = ($1->>''ForwardedTo'')::integer)
            AND (coalesce(($1->>''RejectedBy'')::integer, 0) = 0 OR i."RejectedBy" = ($1->>''RejectedBy'')::integer)
            AND (coalesce(($1->>''PostedBy'')::integer, 0) = 0 OR i."PostedBy" = ($1->>''PostedBy'')::integer)
            AND (coalesce(($1->>''CreatedBy'')::integer, 0) = 0 OR i."CreatedBy" = ($1->>''CreatedBy'')::integer)
            AND (($1->>''OrderNumber'') IS NULL AND ($1->>''DepartmentName'') IS NULL AND ($1->>''ChargeToName'') IS NULL
                AND ($1->>''GeneralLedgerCode'') IS NULL AND ($1->>''TaxCode'') IS NULL
                OR EXISTS (SELECT FROM "InvoiceItem" ii LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = ii."PurchaseRequestOrderId"
                    LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = ii."PurchaseRequestOrderItemId" LEFT JOIN "ChargeTo" ct ON ct."Id" = oi."ChargeToId"
                    LEFT JOIN "GeneralLedger" gl ON gl."Id" = ii."GeneralLedgerId" LEFT JOIN "Tax" x ON x."Id" = ii."TaxId"
                    WHERE ii."InvoiceId" = i."Id"
                    AND (($1->>''OrderNumber'') IS NULL OR ii."PurchaseOrderNumber" ILIKE ''%'' || ($1->>''OrderNumber'') || ''%'')
                    AND (($1->>''DepartmentName'') IS NULL OR o."Department_Name" ILIKE ''%'' || ($1->>''DepartmentName'') || ''%'')
                    AND (($1->>''ChargeToName'') IS NULL OR ct."Name" ILIKE ''%'' || ($1->>''ChargeToName'') || ''%'')
                    AND (($1->>''GeneralLedgerCode'') IS NULL OR gl."Code" ILIKE ''%'' || ($1->>''GeneralLedgerCode'') || ''%'')
                    AND (($1->>''TaxCode'') IS NULL OR x."Code" ILIKE ''%'' || ($1->>''TaxCode'') || ''%'')))',
        jsonb_build_object('UserId', "UserId", 'InvoiceNumber', "InvoiceNumber", 'SupplierName', "SupplierName", 'OrderNumber', "OrderNumber",
            'InvoiceDateFrom', "InvoiceDateFrom", 'InvoiceDateTo', "InvoiceDateTo", 'Status', "Status", 'DepartmentName', "DepartmentName",
            'ChargeToName', "ChargeToName", 'GeneralLedgerCode', "GeneralLedgerCode", 'TaxCode', "TaxCode", 'CompanyName', "CompanyName",
            'PostedStatusID', "PostedStatusID", 'FSRC', "FSRC", 'Notes', "Notes", 'AuthorizedBy', "AuthorizedBy", 'ForwardedTo', "ForwardedTo",
            'RejectedBy', "RejectedBy", 'PostedBy', "PostedBy", 'CreatedBy', "CreatedBy"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Invoice_Comment_Date" DESC, -"Invoice_Comment_Id"') p;
END
$$;

-- The search values the invoice exports share, read from $1 (a missing or null one narrows nothing),
-- over the invoice (i), its supplier (s) and company (c): an active user (UserId); the number,
-- supplier, company and notes as parts of the text; the order number, the order's department,
-- charge-to, general ledger and tax code of a line; the invoice date and early-payment date (the date
-- and its days) ranges; the approval (Status) and posted status; the supplier's federal sunshine
-- classification (FSRC, 0 none); who authorised, was forwarded, rejected, posted and keyed it (user ids, 0
-- none); IncludeArchivedPOs false leaves out invoices with lines of deleted orders; DocumentName keeps
-- those with a document (Object 57 of their incoming document, not archived) whose name holds the
-- text, DocumentAttached true those with one and false those without.
CREATE FUNCTION "Invoice_Filter"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'NOT i."IsDeleted"
            AND EXISTS (SELECT FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer AND u."User_IsActive" AND NOT u."IsDeleted")
            AND (($1->>''InvoiceNumber'') IS NULL OR i."Number" ILIKE ''%'' || ($1->>''InvoiceNumber'') || ''%'')
            AND (($1->>''SupplierName'') IS NULL OR s."Name" ILIKE ''%'' || ($1->>''SupplierName'') || ''%'')
            AND (($1->>''CompanyName'') IS NULL OR c."Name" ILIKE ''%'' || ($1->>''CompanyName'') || ''%'')
            AND (($1->>''Notes'') IS NULL OR i."Notes" ILIKE ''%'' || ($1->>''Notes'') || ''%'')
            AND (($1->>''InvoiceDateFrom'')::timestamp IS NULL OR i."Date" >= ($1->>''InvoiceDateFrom'')::timestamp)
            AND (($1->>''InvoiceDateTo'')::timestamp IS NULL OR i."Date" <= ($1->>''InvoiceDateTo'')::timestamp)
            AND (($1->>''EPDDateFrom'')::timestamp IS NULL OR i."Date" + i."NumOfDaysFromInvoiceDate" * interval ''1 day'' >= ($1->>''EPDDateFrom'')::timestamp)
            AND (($1->>''EPDDateTo'')::timestamp IS NULL OR i."Date" + i."NumOfDaysFromInvoiceDate" * interval ''1 day'' <= ($1->>''EPDDateTo'')::timestamp)
            AND (($1->>''Status'')::integer IS NULL OR i."ApprovalStatus" = ($1->>''Status'')::integer)
            AND (($1->>''PostedStatusID'')::integer IS NULL OR i."PostedStatus" = ($1->>''PostedStatusID'')::integer)
            AND (coalesce(($1->>''FSRC'')::integer, 0) = 0 OR s."FederalSunshineReportingClasification" = ($1->>''FSRC'')::integer)
            AND (coalesce(($1->>''AuthorizedBy'')::integer, 0) = 0 OR i."AuthorizedBy" = ($1->>''AuthorizedBy'')::integer)
            AND (coalesce(($1->>''ForwardedTo'')::integer, 0) = 0 OR i."ForwardedTo" = ($1->>''ForwardedTo'')::integer)
            AND (coalesce(($1->>''RejectedBy'')::integer, 0) = 0 OR i."RejectedBy" = ($1->>''RejectedBy'')::integer)
            AND (coalesce(($1->>''PostedBy'')::integer, 0) = 0 OR i."PostedBy" = ($1->>''PostedBy'')::integer)
            AND (coalesce(($1->>''CreatedBy'')::integer, 0) = 0 OR i."CreatedBy" = ($1->>''CreatedBy'')::integer)
            AND (coalesce(($1->>''IncludeArchivedPOs'')::boolean, true) OR NOT EXISTS (SELECT FROM "InvoiceItem" ii
                JOIN "Purchase_Request_Order" po ON po."Purchase_Request_Order_ID" = ii."PurchaseRequestOrderId" WHERE ii."InvoiceId" = i."Id" AND po."IsDeleted"))
            AND (($1->>''DocumentName'') IS NULL AND ($1->>''DocumentAttached'') IS NULL
                OR EXISTS (SELECT FROM "InvoiceDocument" idoc JOIN shared."Document" doc ON doc."Object" = 57 AND doc."ObjectId" = idoc."Id"
                    WHERE idoc."InvoiceId" = i."Id" AND NOT doc."IsArchived" AND (($1->>''DocumentName'') IS NULL OR doc."Name" ILIKE ''%'' || ($1->>''DocumentName'') || ''%''))
                = coalesce(($1->>''DocumentAttached'')::boolean, true))
            AND (($1->>''OrderNumber'') IS NULL AND ($1->>''DepartmentName'') IS NULL AND ($1->>''ChargeToName'') IS NULL
                AND ($1->>''GeneralLedgerCode'') IS NULL AND ($1->>''TaxCode'') IS NULL
                OR EXISTS (SELECT FROM "InvoiceItem" ii LEFT JOIN "Purchase_Request_Order" po ON po."Purchase_Request_Order_ID" = ii."PurchaseRequestOrderId"
                    LEFT JOIN "PurchaseRequestOrderItem" poi ON poi."Id" = ii."PurchaseRequestOrderItemId" LEFT JOIN "ChargeTo" pct ON pct."Id" = poi."ChargeToId"
                    LEFT JOIN "GeneralLedger" pgl ON pgl."Id" = ii."GeneralLedgerId" LEFT JOIN "Tax" px ON px."Id" = ii."TaxId"
                    WHERE ii."InvoiceId" = i."Id"
                    AND (($1->>''OrderNumber'') IS NULL OR ii."PurchaseOrderNumber" ILIKE ''%'' || ($1->>''OrderNumber'') || ''%'')
                    AND (($1->>''DepartmentName'') IS NULL OR po."Department_Name" ILIKE ''%'' || ($1->>''DepartmentName'') || ''%'')
                    AND (($1->>''ChargeToName'') IS NULL OR pct."Name" ILIKE ''%'' || ($1->>''ChargeToName'') || ''%'')
                    AND (($1->>''GeneralLedgerCode'') IS NULL OR pgl."Code" ILIKE ''%'' || ($1->>''GeneralLedgerCode'') || ''%'')
                    AND (($1->>''TaxCode'') IS NULL OR px."Code" ILIKE ''%'' || ($1->>''TaxCode'') || ''%'')))' $f$;

-- The arguments of the invoice exports' searches, for OpenPage's $1.
CREATE FUNCTION "Invoice_FilterArgs"("UserId" integer, "InvoiceNumber" varchar, "SupplierName" varchar, "OrderNumber" varchar,
    "InvoiceDateFrom" timestamp, "InvoiceDateTo" timestamp, "Status" integer, "DepartmentName" varchar, "ChargeToName" varchar,
    "GeneralLedgerCode" varchar, "TaxCode" varchar, "CompanyName" varchar, "PostedStatusID" integer, "FSRC" integer, "Notes" varchar,
    "AuthorizedBy" integer, "ForwardedTo" integer, "RejectedBy" integer, "PostedBy" integer, "CreatedBy" integer, "DocumentName" varchar,
    "DocumentAttached" boolean, "IncludeArchivedPOs" boolean, "EPDDateFrom" timestamp, "EPDDateTo" timestamp) RETURNS jsonb
LANGUAGE sql IMMUTABLE AS $$
    SELECT jsonb_build_object('UserId', "UserId", 'InvoiceNumber', "InvoiceNumber", 'SupplierName', "SupplierName", 'OrderNumber', "OrderNumber",
        'InvoiceDateFrom', "InvoiceDateFrom", 'InvoiceDateTo', "InvoiceDateTo", 'Status', "Status", 'DepartmentName', "DepartmentName",
        'ChargeToName', "ChargeToName", 'GeneralLedgerCode', "GeneralLedgerCode", 'TaxCode', "TaxCode", 'CompanyName', "CompanyName",
        'PostedStatusID', "PostedStatusID", 'FSRC', "FSRC", 'Notes', "Notes", 'AuthorizedBy', "AuthorizedBy", 'ForwardedTo', "ForwardedTo",
        'RejectedBy', "RejectedBy", 'PostedBy', "PostedBy", 'CreatedBy', "CreatedBy", 'DocumentName', "DocumentName",
        'DocumentAttached', "DocumentAttached", 'IncludeArchivedPOs', "IncludeArchivedPOs", 'EPDDateFrom', "EPDDateFrom", 'EPDDateTo', "EPDDateTo")
$$;

-- qvInvoiceExportWithItem, BySearchParameters: the export's rows of the invoices Invoice_Filter keeps.
-- Attributes and TableDateFormat narrow nothing here.
CREATE FUNCTION "qvInvoiceExportWithItem_GetBySearchParameters"("UserId" integer, "InvoiceNumber" varchar, "SupplierName" varchar,
    "OrderNumber" varchar, "InvoiceDateFrom" timestamp, "InvoiceDateTo" timestamp, "Status" integer, "DepartmentName" varchar,
    "ChargeToName" varchar, "GeneralLedgerCode" varchar, "TaxCode" varchar, "CompanyName" varchar, "PostedStatusID" integer,
    "FSRC" integer, "Notes" varchar, "AuthorizedBy" integer, "ForwardedTo" integer, "RejectedBy" integer, "PostedBy" integer,
    "CreatedBy" integer, "DocumentName" varchar, "DocumentAttached" boolean, "Attributes" varchar, "IncludeArchivedPOs" boolean,
    "EPDDateFrom" timestamp, "EPDDateTo" timestamp, "TableDateFormat" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvInvoiceExportWithItem_Select"() || ' WHERE ' || "Invoice_Filter"(),
        "Invoice_FilterArgs"("UserId", "InvoiceNumber", "SupplierName", "OrderNumber", "InvoiceDateFrom", "InvoiceDateTo", "Status",
            "DepartmentName", "ChargeToName", "GeneralLedgerCode", "TaxCode", "CompanyName", "PostedStatusID", "FSRC", "Notes", "AuthorizedBy",
            "ForwardedTo", "RejectedBy", "PostedBy", "CreatedBy", "DocumentName", "DocumentAttached", "IncludeArchivedPOs", "EPDDateFrom", "EPDDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"InvoiceNumber"', "ThenBy" => '"PK_InvoiceID", "Code", "LinePosition"')
$$;

-- qvInvoiceExport (QvInvoiceExport), BySearchParameters: a row per invoice Invoice_Filter keeps, with its
-- currency, totals, terms, supplier, dates, statuses, the order numbers of its lines (Po_No), the
-- department, delivery and charge-to of its first line's order, the Sage tax code of its first line,
-- and who keyed, authorised, forwarded, rejected and posted it. Attributes and TableDateFormat narrow
-- nothing here and the ExpAtt columns (custom attributes) are not given.
CREATE FUNCTION "qvInvoiceExport_GetBySearchParameters"("UserId" integer, "InvoiceNumber" varchar, "SupplierName" varchar,
    "OrderNumber" varchar, "InvoiceDateFrom" timestamp, "InvoiceDateTo" timestamp, "Status" integer, "DepartmentName" varchar,
    "ChargeToName" varchar, "GeneralLedgerCode" varchar, "TaxCode" varchar, "CompanyName" varchar, "PostedStatusID" integer,
    "FSRC" integer, "Notes" varchar, "AuthorizedBy" integer, "ForwardedTo" integer, "RejectedBy" integer, "PostedBy" integer,
    "CreatedBy" integer, "DocumentName" varchar, "DocumentAttached" boolean, "Attributes" varchar, "IncludeArchivedPOs" boolean,
    "EPDDateFrom" timestamp, "EPDDateTo" timestamp, "TableDateFormat" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i."Id" AS "PK_InvoiceID", i."Number" AS "InvoiceNumber", i."Date" AS "InvoiceDate",
            cu."Name" AS "Currency_Name", cu."Symbol" AS "Currency_Symbol", coalesce(o."Currency_Conv_Rate", 1) AS "Currency_Conv_Rate",
            cu."ThreeLetterCode", i."Total" AS "InvoiceTotal", coalesce(i."TaxOverride", i."Tax") AS "InvoiceTax", coalesce(i."Terms", t."Name") AS "Terms",
            s."Name" AS "Supplier_Name", s."Code" AS "Supplier_Code", s."Phone" AS "Supplier_Phone", s."Address" AS "Supplier_Address",
            s."Email" AS "Supplier_Email", s."ContactName" AS "Supplier_Contact_Name", s."ContactEmail" AS "Supplier_Contact_Email",
            s."ContactPhone" AS "Supplier_Contact_Phone", s."Comment" AS "Supplier_Comment", i."ReceiptDate", i."DueDate", i."PostingDate",
            (SELECT string_agg(DISTINCT ii."PurchaseOrderNumber", '', '') FROM "InvoiceItem" ii WHERE ii."InvoiceId" = i."Id") AS "Po_No",
            i."ApprovalStatus", i."PostedStatus", c."Code" AS "Company_Code", c."Name" AS "Company_Name", c."Address" AS "Company_Address",
            c."Phone" AS "Company_Phone", c."Email" AS "Company_Email", c."StartOfFinancialYear", d."Name" AS "Department_Name",
            d."Code" AS "Department_Code", d."Location" AS "Department_Location", o."Delivery_Name", dl."Name" AS "DeliveryLocation",
            o."Delivery_Address", o."Delivery_Phone", fl.charge AS "Charge_Name", fl.description AS "Charge_Description",
            nullif(concat_ws('' '', ab."User_FirstName", ab."User_LastName"), '''') AS "AuthorizedByFullName",
            nullif(concat_ws('' '', fw."User_FirstName", fw."User_LastName"), '''') AS "ForwardedToFullName",
            nullif(concat_ws('' '', rb."User_FirstName", rb."User_LastName"), '''') AS "RejectedByFullName",
            nullif(concat_ws('' '', pb."User_FirstName", pb."User_LastName"), '''') AS "PostedByFullName",
            nullif(concat_ws('' '', cb."User_FirstName", cb."User_LastName"), '''') AS "CreatedByFullName", i."CreatedOn",
            s."FederalSunshineReportingClasification" AS "FSRC", i."Notes", fl.sage AS "TaxCodeForSage", i."AuthorizedDate", i."ForwardedDate",
            i."RejectedDate", ab."User_EmailId" AS "AuthorizedByEmail", fw."User_EmailId" AS "ForwardedToEmail", rb."User_EmailId" AS "RejectedByEmail",
            pb."User_EmailId" AS "PostedByEmail", cb."User_EmailId" AS "CreatedByEmail"
        FROM "Invoice" i
        LEFT JOIN "Company" c ON c."Id" = i."CompanyId"
        LEFT JOIN "Currency" cu ON cu."Id" = i."CurrencyId"
        LEFT JOIN "Supplier" s ON s."Id" = i."SupplierId"
        LEFT JOIN "Term" t ON t."Id" = i."TermId"
        LEFT JOIN LATERAL (SELECT ii."PurchaseRequestOrderId" AS order_id, ct."Name" AS charge, ct."Description" AS description, x."TaxCodeForSage" AS sage
            FROM "InvoiceItem" ii LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = ii."PurchaseRequestOrderItemId"
            LEFT JOIN "ChargeTo" ct ON ct."Id" = oi."ChargeToId" LEFT JOIN "Tax" x ON x."Id" = ii."TaxId"
            WHERE ii."InvoiceId" = i."Id" ORDER BY ii."Position" LIMIT 1) fl ON true
        LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = fl.order_id
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        LEFT JOIN "DeliveryLocation" dl ON dl."Id" = o."Delivery_ID"
        LEFT JOIN "User_Master" cb ON cb."User_Id" = i."CreatedBy"
        LEFT JOIN "User_Master" ab ON ab."User_Id" = i."AuthorizedBy"
        LEFT JOIN "User_Master" pb ON pb."User_Id" = i."PostedBy"
        LEFT JOIN "User_Master" fw ON fw."User_Id" = i."ForwardedTo"
        LEFT JOIN "User_Master" rb ON rb."User_Id" = i."RejectedBy"
        WHERE ' || "Invoice_Filter"(),
        "Invoice_FilterArgs"("UserId", "InvoiceNumber", "SupplierName", "OrderNumber", "InvoiceDateFrom", "InvoiceDateTo", "Status",
            "DepartmentName", "ChargeToName", "GeneralLedgerCode", "TaxCode", "CompanyName", "PostedStatusID", "FSRC", "Notes", "AuthorizedBy",
            "ForwardedTo", "RejectedBy", "PostedBy", "CreatedBy", "DocumentName", "DocumentAttached", "IncludeArchivedPOs", "EPDDateFrom", "EPDDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"InvoiceNumber"', "ThenBy" => '"PK_InvoiceID"')
$$;

-- The custom integration's invoice rows (qvInvoiceCustomIntegration, and with "Columns" and "Joins" of a
-- line, qvInvoiceCustomIntegrationWithItems): an invoice (i) with its currency, nett total, tax, gross
-- total (also in the base currency, at the rate of its first line's order), the order numbers of its
-- lines (PoNumber, HeaderPoText), the department and first item category of its first line, terms,
-- supplier (s), company (c), dates, statuses, discount, extension data, notes and who keyed,
-- authorised, forwarded, rejected and posted it. The ExpAtt columns (custom attributes) are not given.
CREATE FUNCTION "qvInvoiceCustomIntegration_Select"("Columns" text, "Joins" text) RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT i."Id" AS "PK_InvoiceID", i."Number" AS "InvoiceNumber", i."Date" AS "InvoiceDate", cu."Name" AS "Currency",
            cu."ThreeLetterCode", i."Total" AS "InvoiceNettTotal", coalesce(i."TaxOverride", i."Tax") AS "InvoiceTax",
            i."Total" + coalesce(i."TaxOverride", i."Tax") AS "InvoiceTotal", rate.r AS "CurrencyConvRate",
            round((i."Total" + coalesce(i."TaxOverride", i."Tax")) / rate.r, 2) AS "InvoiceTotalBaseCurrency",
            pos.numbers AS "PoNumber", pos.numbers AS "HeaderPoText", d."Name" AS "Department", d."Code" AS "DepartmentCode",
            coalesce(i."Terms", t."Name") AS "Terms", s."Name" AS "Supplier", s."Code" AS "SupplierCode", i."ReceiptDate", i."DueDate",
            i."PostingDate", i."CreatedOn" AS "DateAdded", i."ApprovalStatus", i."PostedStatus" AS "PostingStatus",
            nullif(concat_ws('' '', ab."User_FirstName", ab."User_LastName"), '''') AS "ApprovedBy",
            nullif(concat_ws('' '', rb."User_FirstName", rb."User_LastName"), '''') AS "RejectedBy", i."ExtensionData",
            c."Code" AS "Company_Code", c."Name" AS "Company_Name", fl.category AS "ItemCategoryCode", i."DiscountValue",
            i."AuthorizedDate", i."ForwardedDate", i."RejectedDate", ab."User_EmailId" AS "AuthorizedByEmail",
            nullif(concat_ws('' '', ab."User_FirstName", ab."User_LastName"), '''') AS "AuthorizedByFullName", fw."User_EmailId" AS "ForwardedToEmail",
            nullif(concat_ws('' '', fw."User_FirstName", fw."User_LastName"), '''') AS "ForwardedToFullName", rb."User_EmailId" AS "RejectedByEmail",
            pb."User_EmailId" AS "PostedByEmail", cb."User_EmailId" AS "CreatedByEmail",
            nullif(concat_ws('' '', cb."User_FirstName", cb."User_LastName"), '''') AS "CreatedByFullName",
            nullif(concat_ws('' '', pb."User_FirstName", pb."User_LastName"), '''') AS "PostedByFullName", i."Notes" AS "InternalNotes"'
        || "Columns" || '
        FROM "Invoice" i' || "Joins" || '
        LEFT JOIN "Company" c ON c."Id" = i."CompanyId"
        LEFT JOIN "Currency" cu ON cu."Id" = i."CurrencyId"
        LEFT JOIN "Supplier" s ON s."Id" = i."SupplierId"
        LEFT JOIN "Term" t ON t."Id" = i."TermId"
        LEFT JOIN LATERAL (SELECT string_agg(DISTINCT ii."PurchaseOrderNumber", '', '') AS numbers FROM "InvoiceItem" ii WHERE ii."InvoiceId" = i."Id") pos ON true
        LEFT JOIN LATERAL (SELECT ii."PurchaseRequestOrderId" AS order_id, (SELECT cat."Code" FROM "ItemCategory" ic JOIN "Category" cat ON cat."Id" = ic."CategoryId"
                WHERE ic."ItemId" = oi."ItemId" ORDER BY ic."Id" LIMIT 1) AS category
            FROM "InvoiceItem" ii LEFT JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = ii."PurchaseRequestOrderItemId"
            WHERE ii."InvoiceId" = i."Id" ORDER BY ii."Position" LIMIT 1) fl ON true
        LEFT JOIN "Purchase_Request_Order" fo ON fo."Purchase_Request_Order_ID" = fl.order_id
        LEFT JOIN "Department" d ON d."Id" = fo."Department_ID"
        CROSS JOIN LATERAL (SELECT CASE WHEN fo."Currency_Conv_Rate" <> 0 THEN fo."Currency_Conv_Rate" ELSE 1 END AS r) rate
        LEFT JOIN "User_Master" cb ON cb."User_Id" = i."CreatedBy"
        LEFT JOIN "User_Master" ab ON ab."User_Id" = i."AuthorizedBy"
        LEFT JOIN "User_Master" pb ON pb."User_Id" = i."PostedBy"
        LEFT JOIN "User_Master" fw ON fw."User_Id" = i."ForwardedTo"
        LEFT JOIN "User_Master" rb ON rb."User_Id" = i."RejectedBy"
        WHERE ' || "Invoice_Filter"() $f$;

-- qvInvoiceCustomIntegration (QvInvoiceCustomIntegration), BySearchParameters: the invoices Invoice_Filter
-- keeps. Attributes and TableDateFormat narrow nothing here.
CREATE FUNCTION "qvInvoiceCustomIntegration_GetBySearchParameters"("UserId" integer, "InvoiceNumber" varchar, "SupplierName" varchar,
    "OrderNumber" varchar, "InvoiceDateFrom" timestamp, "InvoiceDateTo" timestamp, "Status" integer, "DepartmentName" varchar,
    "ChargeToName" varchar, "GeneralLedgerCode" varchar, "TaxCode" varchar, "CompanyName" varchar, "PostedStatusId" integer,
    "Notes" varchar, "DocumentName" varchar, "DocumentAttached" boolean, "Attributes" varchar, "IncludeArchivedPOs" boolean,
    "TableDateFormat" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvInvoiceCustomIntegration_Select"('', ''),
        "Invoice_FilterArgs"("UserId", "InvoiceNumber", "SupplierName", "OrderNumber", "InvoiceDateFrom", "InvoiceDateTo", "Status",
            "DepartmentName", "ChargeToName", "GeneralLedgerCode", "TaxCode", "CompanyName", "PostedStatusId", NULL, "Notes", 0, 0, 0, 0, 0,
            "DocumentName", "DocumentAttached", "IncludeArchivedPOs", NULL, NULL),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"InvoiceNumber"', "ThenBy" => '"PK_InvoiceID"')
$$;

-- qvInvoiceCustomIntegrationWithItems: a row per line of those invoices, with the line's charge-to
-- (ChargeToAccount), tax (its rate, TaxCodeRate, and the line's, TaxRate; code; Sage code), general
-- ledger, code, description, price, quantity, unit, discount, total and tax (also in the base currency).
CREATE FUNCTION "qvInvoiceCustomIntegrationWithItems_GetBySearchParameters"("UserId" integer, "InvoiceNumber" varchar, "SupplierName" varchar,
    "OrderNumber" varchar, "InvoiceDateFrom" timestamp, "InvoiceDateTo" timestamp, "Status" integer, "DepartmentName" varchar,
    "ChargeToName" varchar, "GeneralLedgerCode" varchar, "TaxCode" varchar, "CompanyName" varchar, "PostedStatusId" integer,
    "Notes" varchar, "DocumentName" varchar, "DocumentAttached" boolean, "Attributes" varchar, "IncludeArchivedPOs" boolean,
    "TableDateFormat" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvInvoiceCustomIntegration_Select"(', lct."Name" AS "ChargeToAccount", lx."Rate" AS "TaxCodeRate", li."TaxRate",
            lgl."Code" AS "GeneralLedgerCode", li."Code" AS "ItemCode", li."Description" AS "ItemDescription", li."Price" AS "ItemPrice",
            li."Quantity" AS "ItemQuantity", li."UnitOfMeasure", lx."Code" AS "TaxCode", lx."TaxCodeForSage", li."Discount",
            round(li."Quantity" * li."Price" * (100 - li."Discount") / 100, 2) AS "ItemTotal",
            round(li."Quantity" * li."Price" * (100 - li."Discount") / 100 / rate.r, 2) AS "ItemTotalBaseCurrency",
            round(li."Quantity" * li."Price" * (100 - li."Discount") / 100 * li."TaxRate" / 100, 2) AS "LineItemVatTotal", li."Position" AS "LinePosition"',
            ' JOIN "InvoiceItem" li ON li."InvoiceId" = i."Id"
        LEFT JOIN "PurchaseRequestOrderItem" loi ON loi."Id" = li."PurchaseRequestOrderItemId"
        LEFT JOIN "ChargeTo" lct ON lct."Id" = loi."ChargeToId"
        LEFT JOIN "Tax" lx ON lx."Id" = li."TaxId"
        LEFT JOIN "GeneralLedger" lgl ON lgl."Id" = li."GeneralLedgerId"'),
        "Invoice_FilterArgs"("UserId", "InvoiceNumber", "SupplierName", "OrderNumber", "InvoiceDateFrom", "InvoiceDateTo", "Status",
            "DepartmentName", "ChargeToName", "GeneralLedgerCode", "TaxCode", "CompanyName", "PostedStatusId", NULL, "Notes", 0, 0, 0, 0, 0,
            "DocumentName", "DocumentAttached", "IncludeArchivedPOs", NULL, NULL),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"InvoiceNumber"', "ThenBy" => '"PK_InvoiceID", "LinePosition"')
$$;
