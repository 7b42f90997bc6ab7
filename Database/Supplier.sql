-- dbo.Supplier (Supplier) and its procedures.
CREATE TABLE "Supplier" (
    "Id" serial,
    "Address" varchar,
    "AppliedToTotalIncludingVAT" boolean NOT NULL,
    "ApprovalStatus" integer NOT NULL,
    "AuthorizedBy" integer,
    "AuthorizedDate" timestamp,
    "Code" varchar,
    "Comment" varchar,
    "ContactEmail" varchar,
    "ContactName" varchar,
    "ContactPhone" varchar,
    "CurrencyId" integer,
    "CurrencyThreeLetterCode" varchar,
    "CurrentApprovalRuleStepId" integer,
    "CustomAddress" varchar,
    "DisableSupplierAcceptance" boolean NOT NULL,
    "DisableTrackIfSupplierHasOpenedEmail" boolean NOT NULL,
    "EarlyPaymentDiscount" boolean NOT NULL,
    "EditedBy" integer,
    "Email" varchar,
    "Fax" varchar,
    "FederalSunshineReportingClasification" integer NOT NULL,
    "GeneralLedgerId" integer,
    "Guid" uuid NOT NULL,
    "IntegrationType" varchar,
    "IsActive" boolean NOT NULL,
    "IsAutomaticForward" boolean NOT NULL,
    "IsAutomaticallyPrepopulated" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "IsDummy" boolean NOT NULL,
    "IsLastApprovalInSetp" boolean NOT NULL,
    "Name" varchar,
    "NonPOSupplier" boolean NOT NULL,
    "NumOfDaysFromInvoiceDate" integer NOT NULL,
    "OnlineCatalogURL" varchar,
    "PercentageOfEarlyPaymentDiscount" numeric NOT NULL,
    "Phone" varchar,
    "PunchOutReference" varchar,
    "RejectedBy" integer,
    "RejectedComment" varchar,
    "RejectedDate" timestamp,
    "SageImported" boolean NOT NULL,
    "SingleCodeId" integer,
    "SupplierFriendlyName" varchar,
    "SupplierInvoiceTemplateIdentifier" varchar,
    "TermId" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Supplier_Insert"(INOUT "Id" integer, "Address" varchar, "AppliedToTotalIncludingVAT" boolean, "ApprovalStatus" integer, "AuthorizedBy" integer, "AuthorizedDate" timestamp, "Code" varchar, "Comment" varchar, "ContactEmail" varchar, "ContactName" varchar, "ContactPhone" varchar, "CurrencyId" integer, "CurrencyThreeLetterCode" varchar, "CurrentApprovalRuleStepId" integer, "CustomAddress" varchar, "DisableSupplierAcceptance" boolean, "DisableTrackIfSupplierHasOpenedEmail" boolean, "EarlyPaymentDiscount" boolean, "EditedBy" integer, "Email" varchar, "Fax" varchar, "FederalSunshineReportingClasification" integer, "GeneralLedgerId" integer, "Guid" uuid, "IntegrationType" varchar, "IsActive" boolean, "IsAutomaticForward" boolean, "IsAutomaticallyPrepopulated" boolean, "IsDeleted" boolean, "IsDummy" boolean, "IsLastApprovalInSetp" boolean, "Name" varchar, "NonPOSupplier" boolean, "NumOfDaysFromInvoiceDate" integer, "OnlineCatalogURL" varchar, "PercentageOfEarlyPaymentDiscount" numeric, "Phone" varchar, "PunchOutReference" varchar, "RejectedBy" integer, "RejectedComment" varchar, "RejectedDate" timestamp, "SageImported" boolean, "SingleCodeId" integer, "SupplierFriendlyName" varchar, "SupplierInvoiceTemplateIdentifier" varchar, "TermId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Supplier" ("Address", "AppliedToTotalIncludingVAT", "ApprovalStatus", "AuthorizedBy", "AuthorizedDate", "Code", "Comment", "ContactEmail", "ContactName", "ContactPhone", "CurrencyId", "CurrencyThreeLetterCode", "CurrentApprovalRuleStepId", "CustomAddress", "DisableSupplierAcceptance", "DisableTrackIfSupplierHasOpenedEmail", "EarlyPaymentDiscount", "EditedBy", "Email", "Fax", "FederalSunshineReportingClasification", "GeneralLedgerId", "Guid", "IntegrationType", "IsActive", "IsAutomaticForward", "IsAutomaticallyPrepopulated", "IsDeleted", "IsDummy", "IsLastApprovalInSetp", "Name", "NonPOSupplier", "NumOfDaysFromInvoiceDate", "OnlineCatalogURL", "PercentageOfEarlyPaymentDiscount", "Phone", "PunchOutReference", "RejectedBy", "RejectedComment", "RejectedDate", "SageImported", "SingleCodeId", "SupplierFriendlyName", "SupplierInvoiceTemplateIdentifier", "TermId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Supplier_Insert"."Address", "Supplier_Insert"."AppliedToTotalIncludingVAT", "Supplier_Insert"."ApprovalStatus", "Supplier_Insert"."AuthorizedBy", "Supplier_Insert"."AuthorizedDate", "Supplier_Insert"."Code", "Supplier_Insert"."Comment", "Supplier_Insert"."ContactEmail", "Supplier_Insert"."ContactName", "Supplier_Insert"."ContactPhone", "Supplier_Insert"."CurrencyId", "Supplier_Insert"."CurrencyThreeLetterCode", "Supplier_Insert"."CurrentApprovalRuleStepId", "Supplier_Insert"."CustomAddress", "Supplier_Insert"."DisableSupplierAcceptance", "Supplier_Insert"."DisableTrackIfSupplierHasOpenedEmail", "Supplier_Insert"."EarlyPaymentDiscount", "Supplier_Insert"."EditedBy", "Supplier_Insert"."Email", "Supplier_Insert"."Fax", "Supplier_Insert"."FederalSunshineReportingClasification", "Supplier_Insert"."GeneralLedgerId", "Supplier_Insert"."Guid", "Supplier_Insert"."IntegrationType", "Supplier_Insert"."IsActive", "Supplier_Insert"."IsAutomaticForward", "Supplier_Insert"."IsAutomaticallyPrepopulated", "Supplier_Insert"."IsDeleted", "Supplier_Insert"."IsDummy", "Supplier_Insert"."IsLastApprovalInSetp", "Supplier_Insert"."Name", "Supplier_Insert"."NonPOSupplier", "Supplier_Insert"."NumOfDaysFromInvoiceDate", "Supplier_Insert"."OnlineCatalogURL", "Supplier_Insert"."PercentageOfEarlyPaymentDiscount", "Supplier_Insert"."Phone", "Supplier_Insert"."PunchOutReference", "Supplier_Insert"."RejectedBy", "Supplier_Insert"."RejectedComment", "Supplier_Insert"."RejectedDate", "Supplier_Insert"."SageImported", "Supplier_Insert"."SingleCodeId", "Supplier_Insert"."SupplierFriendlyName", "Supplier_Insert"."SupplierInvoiceTemplateIdentifier", "Supplier_Insert"."TermId", "Supplier_Insert"."CreatedBy", "Supplier_Insert"."CreatedOn", "Supplier_Insert"."ModifiedBy", "Supplier_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Supplier_Update"("Id" integer, "Address" varchar, "AppliedToTotalIncludingVAT" boolean, "ApprovalStatus" integer, "AuthorizedBy" integer, "AuthorizedDate" timestamp, "Code" varchar, "Comment" varchar, "ContactEmail" varchar, "ContactName" varchar, "ContactPhone" varchar, "CurrencyId" integer, "CurrencyThreeLetterCode" varchar, "CurrentApprovalRuleStepId" integer, "CustomAddress" varchar, "DisableSupplierAcceptance" boolean, "DisableTrackIfSupplierHasOpenedEmail" boolean, "EarlyPaymentDiscount" boolean, "EditedBy" integer, "Email" varchar, "Fax" varchar, "FederalSunshineReportingClasification" integer, "GeneralLedgerId" integer, "Guid" uuid, "IntegrationType" varchar, "IsActive" boolean, "IsAutomaticForward" boolean, "IsAutomaticallyPrepopulated" boolean, "IsDeleted" boolean, "IsDummy" boolean, "IsLastApprovalInSetp" boolean, "Name" varchar, "NonPOSupplier" boolean, "NumOfDaysFromInvoiceDate" integer, "OnlineCatalogURL" varchar, "PercentageOfEarlyPaymentDiscount" numeric, "Phone" varchar, "PunchOutReference" varchar, "RejectedBy" integer, "RejectedComment" varchar, "RejectedDate" timestamp, "SageImported" boolean, "SingleCodeId" integer, "SupplierFriendlyName" varchar, "SupplierInvoiceTemplateIdentifier" varchar, "TermId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Supplier" t SET "Address" = "Supplier_Update"."Address", "AppliedToTotalIncludingVAT" = "Supplier_Update"."AppliedToTotalIncludingVAT", "ApprovalStatus" = "Supplier_Update"."ApprovalStatus", "AuthorizedBy" = "Supplier_Update"."AuthorizedBy", "AuthorizedDate" = "Supplier_Update"."AuthorizedDate", "Code" = "Supplier_Update"."Code", "Comment" = "Supplier_Update"."Comment", "ContactEmail" = "Supplier_Update"."ContactEmail", "ContactName" = "Supplier_Update"."ContactName", "ContactPhone" = "Supplier_Update"."ContactPhone", "CurrencyId" = "Supplier_Update"."CurrencyId", "CurrencyThreeLetterCode" = "Supplier_Update"."CurrencyThreeLetterCode", "CurrentApprovalRuleStepId" = "Supplier_Update"."CurrentApprovalRuleStepId", "CustomAddress" = "Supplier_Update"."CustomAddress", "DisableSupplierAcceptance" = "Supplier_Update"."DisableSupplierAcceptance", "DisableTrackIfSupplierHasOpenedEmail" = "Supplier_Update"."DisableTrackIfSupplierHasOpenedEmail", "EarlyPaymentDiscount" = "Supplier_Update"."EarlyPaymentDiscount", "EditedBy" = "Supplier_Update"."EditedBy", "Email" = "Supplier_Update"."Email", "Fax" = "Supplier_Update"."Fax", "FederalSunshineReportingClasification" = "Supplier_Update"."FederalSunshineReportingClasification", "GeneralLedgerId" = "Supplier_Update"."GeneralLedgerId", "Guid" = "Supplier_Update"."Guid", "IntegrationType" = "Supplier_Update"."IntegrationType", "IsActive" = "Supplier_Update"."IsActive", "IsAutomaticForward" = "Supplier_Update"."IsAutomaticForward", "IsAutomaticallyPrepopulated" = "Supplier_Update"."IsAutomaticallyPrepopulated", "IsDeleted" = "Supplier_Update"."IsDeleted", "IsDummy" = "Supplier_Update"."IsDummy", "IsLastApprovalInSetp" = "Supplier_Update"."IsLastApprovalInSetp", "Name" = "Supplier_Update"."Name", "NonPOSupplier" = "Supplier_Update"."NonPOSupplier", "NumOfDaysFromInvoiceDate" = "Supplier_Update"."NumOfDaysFromInvoiceDate", "OnlineCatalogURL" = "Supplier_Update"."OnlineCatalogURL", "PercentageOfEarlyPaymentDiscount" = "Supplier_Update"."PercentageOfEarlyPaymentDiscount", "Phone" = "Supplier_Update"."Phone", "PunchOutReference" = "Supplier_Update"."PunchOutReference", "RejectedBy" = "Supplier_Update"."RejectedBy", "RejectedComment" = "Supplier_Update"."RejectedComment", "RejectedDate" = "Supplier_Update"."RejectedDate", "SageImported" = "Supplier_Update"."SageImported", "SingleCodeId" = "Supplier_Update"."SingleCodeId", "SupplierFriendlyName" = "Supplier_Update"."SupplierFriendlyName", "SupplierInvoiceTemplateIdentifier" = "Supplier_Update"."SupplierInvoiceTemplateIdentifier", "TermId" = "Supplier_Update"."TermId", "CreatedBy" = "Supplier_Update"."CreatedBy", "CreatedOn" = "Supplier_Update"."CreatedOn", "ModifiedBy" = "Supplier_Update"."ModifiedBy", "ModifiedOn" = "Supplier_Update"."ModifiedOn"
        WHERE t."Id" = "Supplier_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Supplier_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Supplier" t WHERE t."Id" = "Supplier_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The placeholder supplier that items without a supplier of their own are linked to.
INSERT INTO "Supplier" ("Name", "AppliedToTotalIncludingVAT", "ApprovalStatus", "DisableSupplierAcceptance",
        "DisableTrackIfSupplierHasOpenedEmail", "EarlyPaymentDiscount", "FederalSunshineReportingClasification", "Guid",
        "IsActive", "IsAutomaticForward", "IsAutomaticallyPrepopulated", "IsDeleted", "IsDummy", "IsLastApprovalInSetp",
        "NonPOSupplier", "NumOfDaysFromInvoiceDate", "PercentageOfEarlyPaymentDiscount", "SageImported", "CreatedBy", "CreatedOn")
    VALUES ('All Suppliers', false, 3, false, false, false, 1, gen_random_uuid(), true, false, false, false, true, false,
        false, 0, 0, false, 1, now());

-- Suppliers with the names their entity reads beside the row: who asked for them (RequestByEmail,
-- the creator), authorised and rejected them, their currency, terms and general ledger code.
-- PL/pgSQL: those tables may load after this file.
CREATE FUNCTION "Supplier_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, c."User_EmailId" AS "RequestByEmail",
            concat_ws('' '', a."User_FirstName", a."User_LastName") AS "AuthorizedByName", a."User_EmailId" AS "AuthorizedByEmail",
            concat_ws('' '', r."User_FirstName", r."User_LastName") AS "RejectedByName", r."User_EmailId" AS "RejectedByEmail",
            cu."Name" AS "CurrencyName", te."Name" AS "TermName", gl."Code" AS "GeneralLedgerCode"
        FROM "Supplier" t LEFT JOIN "User_Master" c ON c."User_Id" = t."CreatedBy"
            LEFT JOIN "User_Master" a ON a."User_Id" = t."AuthorizedBy" LEFT JOIN "User_Master" r ON r."User_Id" = t."RejectedBy"
            LEFT JOIN "Currency" cu ON cu."Id" = t."CurrencyId" LEFT JOIN "Term" te ON te."Id" = t."TermId"
            LEFT JOIN "GeneralLedger" gl ON gl."Id" = t."GeneralLedgerId"' $f$;

CREATE FUNCTION "Supplier_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("Supplier_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "Supplier_GetByIsDummy"("IsDummy" boolean, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("Supplier_Select"() || ' WHERE t."IsDummy" = ($1->>''IsDummy'')::boolean AND NOT t."IsDeleted"',
        jsonb_build_object('IsDummy', "IsDummy"), "RowsPerPage" => 1)
$$;

-- The suppliers that can be ordered from: active, not archived, not the placeholder, and approved
-- when suppliers go through approval.
CREATE FUNCTION "Supplier_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "IsSupplierApprovalEnabled" boolean DEFAULT false, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted" AND NOT t."IsDummy" AND (NOT ($1->>''IsSupplierApprovalEnabled'')::boolean OR t."ApprovalStatus" = 3)',
        jsonb_build_object('IsSupplierApprovalEnabled', "IsSupplierApprovalEnabled"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The suppliers a user asked for (created), archived ones aside.
CREATE FUNCTION "Supplier_GetByUserCreated"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "CreatedByUserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE t."CreatedBy" = ($1->>''CreatedByUserId'')::integer AND NOT t."IsDeleted"',
        jsonb_build_object('CreatedByUserId', "CreatedByUserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;
