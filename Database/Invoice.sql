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
