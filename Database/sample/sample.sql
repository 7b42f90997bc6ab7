-- Sample data for a first run of the invoice importer (README "The PC web service and the program"),
-- loaded after the schema by stubs/PcService/start.sh; start.sh of stubs/SqlServer loads only
-- Database/*.sql. Names match the QuickBooks company file stubs/QBXMLRP2/SampleCompany.xml (vendors,
-- accounts, class, terms). The buyer signs in as buyer@sample.local with the password secret: the
-- stored password is ProxyProvider.EncryptPassword's SHA-256 (Base64) of user name and password.
-- Invoices: INV-1001 (with purchase order) and INV-1002 (without) are approved and not posted,
-- INV-1003 waits for approval, INV-1000 is already posted.
INSERT INTO "Currency" ("Id", "Code", "Guid", "IsActive", "IsDeleted", "Name", "Rate", "Symbol", "ThreeLetterCode", "CreatedBy", "CreatedOn")
    VALUES (1, 826, gen_random_uuid(), true, false, 'Pound Sterling', 1, '£', 'GBP', 1, now());

INSERT INTO "Company" ("Id", "Name", "Code", "PrintLogo", "TaxId", "BaseCurrencyId", "IsActive", "IsDeleted", "IsDepartment",
        "IsMainCompany", "AuthoriseOwnPO", "DisplayPurchaseRequisitionNumber", "EditPurchaseOrderEnabled", "InvoicingModuleEnabled",
        "OrderAuditModuleEnabled", "QuickBooksEnabled", "SageEnabled", "InvoiceTolerance", "InvoiceTolerancePercent",
        "DocumentsFolderSizeLimit", "EmailSenderTypeForNotifications", "MaxUsers", "MonthlyPricingPlan", "TimeZoneId", "Guid", "CreatedBy", "CreatedOn")
    VALUES (1, 'Sample Builders', 'SB', false, 0, 1, true, false, false, true, false, false, false, true, false, true, false, 0, 0,
        0, 0, 10, 0, 'UTC', gen_random_uuid(), 1, now());

INSERT INTO "Department" ("Id", "Name", "Code", "CompanyId", "Type", "FinancialPeriodType", "IsActive", "IsDeleted", "Guid", "CreatedBy", "CreatedOn")
    VALUES (1, 'Construction', 'CON', 1, 0, 0, true, false, gen_random_uuid(), 1, now());

INSERT INTO "User_Master" ("User_Id", "User_EmailId", "User_Password", "User_FirstName", "User_LastName", "User_Dept", "GroupId", "AccountID",
        "CountLoginFailed", "IsLocked", "PasswordDate", "IsSystem", "PasswordResetGuid", "IsSplashScreenDisabled", "IsTooltipEnabled",
        "OutOfTheOffice", "InheritApprovePermissions", "TimeZoneID", "UseSSO", "ArchiveReasonId", "EnterpriseLicenceType", "User_IsAdmin",
        "User_IsActive", "IsDeleted", "Guid", "UseMFA", "LastLoginProxy", "CreatedBy", "CreatedOn")
    VALUES (1, 'buyer@sample.local', encode(sha256(convert_to('buyer@sample.local' || 'secret', 'UTF8')), 'base64'), 'Sam', 'Buyer', 1, 0, 0,
        0, false, now(), false, '00000000-0000-0000-0000-000000000000', false, false, false, false, 'UTC', false, 0, 0, true,
        true, false, gen_random_uuid(), false, 0, 1, now());

INSERT INTO "Supplier" ("Id", "Name", "Code", "AppliedToTotalIncludingVAT", "ApprovalStatus", "DisableSupplierAcceptance",
        "DisableTrackIfSupplierHasOpenedEmail", "EarlyPaymentDiscount", "FederalSunshineReportingClasification", "Guid", "IsActive",
        "IsAutomaticForward", "IsAutomaticallyPrepopulated", "IsDeleted", "IsDummy", "IsLastApprovalInSetp", "NonPOSupplier",
        "NumOfDaysFromInvoiceDate", "PercentageOfEarlyPaymentDiscount", "SageImported", "CreatedBy", "CreatedOn")
    VALUES (1, 'Acme Timber', 'ACME', false, 2, false, false, false, 0, gen_random_uuid(), true, false, false, false, false, false, false, 30, 0, false, 1, now()),
        (2, 'Northern Electrics', 'NE', false, 2, false, false, false, 0, gen_random_uuid(), true, false, false, false, false, false, true, 30, 0, false, 1, now());

INSERT INTO "Term" ("Id", "CompanyId", "Name", "Value", "Guid", "IsActive", "IsDeleted", "CreatedBy", "CreatedOn")
    VALUES (1, 1, 'Net 30', 30, gen_random_uuid(), true, false, 1, now());

INSERT INTO "GeneralLedger" ("Id", "Code", "Description", "CompanyId") VALUES (1, 'Materials', 'Building materials', 1), (2, 'Subcontractors', 'Subcontracted work', 1);

INSERT INTO "ChargeTo" ("Id", "AccountId", "CompanyId", "Name", "Description", "Guid", "IsActive", "IsDeleted", "CreatedBy", "CreatedOn")
    VALUES (1, 0, 1, 'Groundworks', 'Groundworks cost code', gen_random_uuid(), true, false, 1, now());

INSERT INTO "Purchase_Request_Order" ("Purchase_Request_Order_ID", "PO_No", "Department_Name", "Department_ID", "Company_ID", "Company_Code",
        "Supplier_ID", "Supplier_Name", "Delivery_Date", "TermId", "Terms", "Currency_Conv_Rate", "Order_total", "Status", "Requested_By",
        "Requested_Date", "sageimported", "EditRevisionNumber", "EditStatus", "BaseCurrencyId", "OrderCurrencyId",
        "IsInvoicingManuallyCompleted", "SupplierAcceptStatus", "Guid", "IsDeleted", "CreatedBy", "CreatedOn")
    VALUES (1, 'PO-0001', 'Construction', 1, 1, 'SB', 1, 'Acme Timber', now(), 1, 'Net 30', 1, 250, 0, 1, now(), 0, 0, 0, 1, 1,
        false, 0, gen_random_uuid(), false, 1, now());

INSERT INTO "PurchaseRequestOrderItem" ("Id", "ChargeToId", "Code", "Description", "Discount", "FromDuplicateOrder", "Position", "Price",
        "PurchaseRequestOrderId", "Quantity", "QuantityReceived", "TaxRate", "UnitOfMeasureId")
    VALUES (1, 1, 'TMB', 'Timber', 0, false, 1, 25, 1, 10, 10, 20, 0);

INSERT INTO "Invoice" ("Id", "Number", "ApprovalStatus", "PostedStatus", "CompanyId", "CurrencyId", "SupplierId", "TermId", "Terms", "Date",
        "DiscountValue", "Exported", "ExportedToSage", "Guid", "IgnoreCanLoadPermissions", "IntegrationAction", "IsDeleted", "NonPOInvoice",
        "NumOfDaysFromInvoiceDate", "PercentageOfEarlyPaymentDiscount", "Tax", "Total", "TotalIncludingEarlyPaymentDiscount",
        "PostingDate", "PostedBy", "CreatedBy", "CreatedOn")
    VALUES (1, 'INV-1000', 2, 2, 1, 1, 1, 1, 'Net 30', '2024-02-20', 0, false, false, gen_random_uuid(), false, 0, false, false, 30, 0, 8, 40, 40, now(), 1, 1, now()),
        (2, 'INV-1001', 2, 1, 1, 1, 1, 1, 'Net 30', '2024-03-05', 0, false, false, gen_random_uuid(), false, 0, false, false, 30, 0, 50, 250, 250, null, null, 1, now()),
        (3, 'INV-1002', 2, 1, 1, 1, 2, 1, 'Net 30', '2024-03-06', 0, false, false, gen_random_uuid(), false, 0, false, true, 30, 0, 24, 120, 120, null, null, 1, now()),
        (4, 'INV-1003', 1, 1, 1, 1, 2, 1, 'Net 30', '2024-03-07', 0, false, false, gen_random_uuid(), false, 0, false, true, 30, 0, 6, 30, 30, null, null, 1, now());

INSERT INTO "InvoiceItem" ("InvoiceId", "Position", "Code", "Description", "Discount", "GeneralLedgerId", "Price", "PurchaseOrderNumber",
        "PurchaseRequestOrderId", "PurchaseRequestOrderItemId", "Quantity", "TaxId", "TaxRate", "UnitOfMeasureId", "CreatedBy", "CreatedOn")
    VALUES (1, 1, 'TMB', 'Timber', 0, 1, 4, 'PO-0001', 1, 1, 10, 0, 20, 0, 1, now()),
        (2, 1, 'TMB', 'Timber', 0, 1, 25, 'PO-0001', 1, 1, 10, 0, 20, 0, 1, now()),
        (3, 1, 'CBL', 'Cable', 0, 1, 2, null, null, null, 30, 0, 20, 0, 1, now()),
        (3, 2, 'ELC', 'Electrician', 0, 2, 60, null, null, null, 1, 0, 20, 0, 1, now()),
        (4, 1, 'CBL', 'Cable', 0, 1, 2, null, null, null, 15, 0, 20, 0, 1, now());

-- The rows above carry their ids: each sequence continues after the highest.
DO $$
DECLARE r record;
BEGIN
    FOR r IN SELECT * FROM (VALUES ('Currency', 'Id'), ('Company', 'Id'), ('Department', 'Id'), ('User_Master', 'User_Id'),
            ('Supplier', 'Id'), ('Term', 'Id'), ('GeneralLedger', 'Id'), ('ChargeTo', 'Id'),
            ('Purchase_Request_Order', 'Purchase_Request_Order_ID'), ('PurchaseRequestOrderItem', 'Id'), ('Invoice', 'Id')) s(t, c) LOOP
        EXECUTE format('SELECT setval(pg_get_serial_sequence(%L, %L), (SELECT max(%I) FROM %I))', quote_ident(r.t), r.c, r.c, r.t);
    END LOOP;
END
$$;
