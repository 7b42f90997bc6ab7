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

-- The main company, whose settings apply across the application (Company.MainCompany).
CREATE FUNCTION "Company_GetByMainCompany"() RETURNS SETOF "Company"
LANGUAGE sql AS $$
    SELECT * FROM "Company" c WHERE c."IsMainCompany" AND NOT c."IsDeleted" ORDER BY c."Id" LIMIT 1
$$;
