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

CREATE FUNCTION "Invoice_Get"("Id" integer) RETURNS SETOF "Invoice"
LANGUAGE sql AS $$
    SELECT * FROM "Invoice" t WHERE t."Id" = "Invoice_Get"."Id"
$$;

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
