-- Sample data for a first run of the invoice importer (README "The PC web service and the program"),
-- loaded by stubs/PcService/start.sh when company SB is missing; stubs/SqlServer/start.sh loads only
-- Database/*.sql. Names match the QuickBooks company file stubs/QBXMLRP2/SampleCompany.xml (vendors,
-- accounts, class, terms). The buyer signs in as buyer@sample.local with the password secret: the
-- stored password is ProxyProvider.EncryptPassword's SHA-256 (Base64) of user name and password.
-- Invoices of company SB: INV-1001 (with purchase order) and INV-1002 (without) are approved and not
-- posted, INV-1003 waits for approval, INV-1000 is already posted.
DO $$
DECLARE
    currency integer; company integer; department integer; buyer integer; acme integer; northern integer;
    term integer; materials integer; subcontractors integer; groundworks integer; po integer; po_item integer;
BEGIN
    INSERT INTO "Currency" ("Code", "Guid", "IsActive", "IsDeleted", "Name", "Rate", "Symbol", "ThreeLetterCode", "CreatedBy", "CreatedOn")
        VALUES (826, gen_random_uuid(), true, false, 'Pound Sterling', 1, '£', 'GBP', 1, now()) RETURNING "Id" INTO currency;

    INSERT INTO "Company" ("Name", "Code", "PrintLogo", "TaxId", "BaseCurrencyId", "IsActive", "IsDeleted", "IsDepartment", "IsMainCompany",
            "AuthoriseOwnPO", "DisplayPurchaseRequisitionNumber", "EditPurchaseOrderEnabled", "InvoicingModuleEnabled", "OrderAuditModuleEnabled",
            "QuickBooksEnabled", "SageEnabled", "InvoiceTolerance", "InvoiceTolerancePercent", "DocumentsFolderSizeLimit",
            "EmailSenderTypeForNotifications", "MaxUsers", "MonthlyPricingPlan", "TimeZoneId", "Guid", "CreatedBy", "CreatedOn", "Address")
        VALUES ('Sample Builders', 'SB', false, 0, currency, true, false, false, true, false, false, false, true, false, true, false, 0, 0, 0,
            0, 10, 0, 'UTC', gen_random_uuid(), 1, now(), E'1 Station Road\r\nYork') RETURNING "Id" INTO company;

    INSERT INTO "Department" ("Name", "Code", "CompanyId", "Type", "FinancialPeriodType", "IsActive", "IsDeleted", "Guid", "CreatedBy", "CreatedOn")
        VALUES ('Construction', 'CON', company, 0, 0, true, false, gen_random_uuid(), 1, now()) RETURNING "Id" INTO department;

    INSERT INTO "User_Master" ("User_EmailId", "User_Password", "User_FirstName", "User_LastName", "User_Dept", "GroupId", "AccountID",
            "CountLoginFailed", "IsLocked", "PasswordDate", "IsSystem", "PasswordResetGuid", "IsSplashScreenDisabled", "IsTooltipEnabled",
            "OutOfTheOffice", "InheritApprovePermissions", "TimeZoneID", "UseSSO", "ArchiveReasonId", "EnterpriseLicenceType", "User_IsAdmin",
            "User_IsActive", "IsDeleted", "Guid", "UseMFA", "LastLoginProxy", "CreatedBy", "CreatedOn")
        VALUES ('buyer@sample.local', encode(sha256(convert_to('buyer@sample.local' || 'secret', 'UTF8')), 'base64'), 'Sam', 'Buyer',
            department, 0, 0, 0, false, now(), false, '00000000-0000-0000-0000-000000000000', false, false, false, false, 'UTC', false, 0, 0,
            true, true, false, gen_random_uuid(), false, 0, 1, now()) RETURNING "User_Id" INTO buyer;

    -- The system user a new installation signs in with (the README's enterprise example acts as it).
    INSERT INTO "User_Master" ("User_EmailId", "User_FirstName", "GroupId", "AccountID", "CountLoginFailed", "IsLocked", "IsSystem",
            "PasswordResetGuid", "IsSplashScreenDisabled", "IsTooltipEnabled", "OutOfTheOffice", "InheritApprovePermissions", "UseSSO",
            "ArchiveReasonId", "EnterpriseLicenceType", "User_IsAdmin", "User_IsActive", "IsDeleted", "Guid", "UseMFA", "LastLoginProxy",
            "CreatedBy", "CreatedOn")
        VALUES ('system@sample.local', 'System', 0, 0, 0, false, true, gen_random_uuid(), false, false, false, false, false, 0, 0, true, true,
            false, gen_random_uuid(), false, 0, 1, now());

    INSERT INTO "Supplier" ("Name", "Code", "AppliedToTotalIncludingVAT", "ApprovalStatus", "DisableSupplierAcceptance",
            "DisableTrackIfSupplierHasOpenedEmail", "EarlyPaymentDiscount", "FederalSunshineReportingClasification", "Guid", "IsActive",
            "IsAutomaticForward", "IsAutomaticallyPrepopulated", "IsDeleted", "IsDummy", "IsLastApprovalInSetp", "NonPOSupplier",
            "NumOfDaysFromInvoiceDate", "PercentageOfEarlyPaymentDiscount", "SageImported", "CreatedBy", "CreatedOn")
        VALUES ('Acme Timber', 'ACME', false, 2, false, false, false, 0, gen_random_uuid(), true, false, false, false, false, false, false,
            30, 0, false, buyer, now()) RETURNING "Id" INTO acme;
    INSERT INTO "Supplier" ("Name", "Code", "AppliedToTotalIncludingVAT", "ApprovalStatus", "DisableSupplierAcceptance",
            "DisableTrackIfSupplierHasOpenedEmail", "EarlyPaymentDiscount", "FederalSunshineReportingClasification", "Guid", "IsActive",
            "IsAutomaticForward", "IsAutomaticallyPrepopulated", "IsDeleted", "IsDummy", "IsLastApprovalInSetp", "NonPOSupplier",
            "NumOfDaysFromInvoiceDate", "PercentageOfEarlyPaymentDiscount", "SageImported", "CreatedBy", "CreatedOn")
        VALUES ('Northern Electrics', 'NE', false, 2, false, false, false, 0, gen_random_uuid(), true, false, false, false, false, false, true,
            30, 0, false, buyer, now()) RETURNING "Id" INTO northern;

    INSERT INTO "Term" ("CompanyId", "Name", "Value", "Guid", "IsActive", "IsDeleted", "CreatedBy", "CreatedOn")
        VALUES (company, 'Net 30', 30, gen_random_uuid(), true, false, buyer, now()) RETURNING "Id" INTO term;

    INSERT INTO "GeneralLedger" ("Code", "Description", "CompanyId") VALUES ('Materials', 'Building materials', company)
        RETURNING "Id" INTO materials;
    INSERT INTO "GeneralLedger" ("Code", "Description", "CompanyId") VALUES ('Subcontractors', 'Subcontracted work', company)
        RETURNING "Id" INTO subcontractors;

    INSERT INTO "ChargeTo" ("AccountId", "CompanyId", "Name", "Description", "Guid", "IsActive", "IsDeleted", "CreatedBy", "CreatedOn")
        VALUES (0, company, 'Groundworks', 'Groundworks cost code', gen_random_uuid(), true, false, buyer, now()) RETURNING "Id" INTO groundworks;

    INSERT INTO "Purchase_Request_Order" ("PO_No", "Department_Name", "Department_ID", "Company_ID", "Company_Code", "Supplier_ID",
            "Supplier_Name", "Delivery_Date", "TermId", "Terms", "Currency_Conv_Rate", "Order_total", "Status", "Requested_By", "Requested_Date",
            "sageimported", "EditRevisionNumber", "EditStatus", "BaseCurrencyId", "OrderCurrencyId", "IsInvoicingManuallyCompleted",
            "SupplierAcceptStatus", "Guid", "IsDeleted", "CreatedBy", "CreatedOn")
        VALUES ('PO-0001', 'Construction', department, company, 'SB', acme, 'Acme Timber', now(), term, 'Net 30', 1, 250, 0, buyer, now(),
            0, 0, 0, currency, currency, false, 0, gen_random_uuid(), false, buyer, now()) RETURNING "Purchase_Request_Order_ID" INTO po;
    INSERT INTO "PurchaseRequestOrderItem" ("ChargeToId", "Code", "Description", "Discount", "FromDuplicateOrder", "Position", "Price",
            "PurchaseRequestOrderId", "Quantity", "QuantityReceived", "TaxRate", "UnitOfMeasureId")
        VALUES (groundworks, 'TMB', 'Timber', 0, false, 1, 25, po, 10, 10, 20, 0) RETURNING "Id" INTO po_item;

    -- approval 2 approved, 1 waiting; posted 2 posted, 1 not
    WITH rows ("Number", "ApprovalStatus", "PostedStatus", "SupplierId", "NonPOInvoice", "Tax", "Total", "Date") AS (VALUES
            ('INV-1000', 2, 2, acme, false, 8, 40, '2024-02-20'::timestamp),
            ('INV-1001', 2, 1, acme, false, 50, 250, '2024-03-05'),
            ('INV-1002', 2, 1, northern, true, 24, 120, '2024-03-06'),
            ('INV-1003', 1, 1, northern, true, 6, 30, '2024-03-07'))
        INSERT INTO "Invoice" ("Number", "ApprovalStatus", "PostedStatus", "CompanyId", "CurrencyId", "SupplierId", "TermId", "Terms", "Date",
                "DiscountValue", "Exported", "ExportedToSage", "Guid", "IgnoreCanLoadPermissions", "IntegrationAction", "IsDeleted",
                "NonPOInvoice", "NumOfDaysFromInvoiceDate", "PercentageOfEarlyPaymentDiscount", "Tax", "Total",
                "TotalIncludingEarlyPaymentDiscount", "PostingDate", "PostedBy", "CreatedBy", "CreatedOn")
            SELECT r."Number", r."ApprovalStatus", r."PostedStatus", company, currency, r."SupplierId", term, 'Net 30', r."Date", 0, false,
                false, gen_random_uuid(), false, 0, false, r."NonPOInvoice", 30, 0, r."Tax", r."Total", r."Total",
                CASE WHEN r."PostedStatus" = 2 THEN now() END, CASE WHEN r."PostedStatus" = 2 THEN buyer END, buyer, now()
            FROM rows r;

    INSERT INTO "InvoiceItem" ("InvoiceId", "Position", "Code", "Description", "Discount", "GeneralLedgerId", "Price", "PurchaseOrderNumber",
            "PurchaseRequestOrderId", "PurchaseRequestOrderItemId", "Quantity", "TaxId", "TaxRate", "UnitOfMeasureId", "CreatedBy", "CreatedOn")
        SELECT i."Id", l.position, l.code, l.description, 0, l.ledger, l.price, CASE WHEN l.with_po THEN 'PO-0001' END,
            CASE WHEN l.with_po THEN po END, CASE WHEN l.with_po THEN po_item END, l.quantity, 0, 20, 0, buyer, now()
        FROM (VALUES
            ('INV-1000', 1, 'TMB', 'Timber', materials, 4, 10, true),
            ('INV-1001', 1, 'TMB', 'Timber', materials, 25, 10, true),
            ('INV-1002', 1, 'CBL', 'Cable', materials, 2, 30, false),
            ('INV-1002', 2, 'ELC', 'Electrician', subcontractors, 60, 1, false),
            ('INV-1003', 1, 'CBL', 'Cable', materials, 2, 15, false)) l(number, position, code, description, ledger, price, quantity, with_po)
        JOIN "Invoice" i ON i."Number" = l.number AND i."CompanyId" = company;
END
$$;
