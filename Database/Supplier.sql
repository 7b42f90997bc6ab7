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

-- The supplier of a name (case aside), archived ones aside (Supplier.Load by name).
CREATE FUNCTION "Supplier_GetByName"("Name" varchar, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("Supplier_Select"() || ' WHERE lower(t."Name") = lower($1->>''Name'') AND NOT t."IsDeleted"',
        jsonb_build_object('Name', "Name"), "RowsPerPage" => 1)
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

-- Whether a supplier can be ordered from (as Supplier_GetAllValid decides), given whether suppliers go through approval.
CREATE FUNCTION "Supplier_Valid"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 't."IsActive" AND NOT t."IsDeleted" AND NOT t."IsDummy" AND (NOT coalesce(($1->>''IsSupplierApprovalEnabled'')::boolean, false) OR t."ApprovalStatus" = 3)' $f$;

-- Whether a supplier's name, code, e-mail or contact holds the search text (any supplier when none is given).
CREATE FUNCTION "Supplier_Matches"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT '($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Name", t."Code", t."Email", t."ContactName", t."SupplierFriendlyName") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')' $f$;

-- Every supplier, archived ones and the placeholder too.
CREATE FUNCTION "Supplier_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"(), NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The suppliers, not archived, of a name and code; a null one does not narrow.
CREATE FUNCTION "Supplier_GetByNameAndCode"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Name" varchar DEFAULT NULL, "Code" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE NOT t."IsDeleted" AND ($1->>''Name'' IS NULL OR t."Name" = $1->>''Name'') AND ($1->>''Code'' IS NULL OR t."Code" = $1->>''Code'')',
        jsonb_build_object('Name', "Name", 'Code', "Code"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- Suppliers hold one code for every company (no per-company codes are kept), so the company does not
-- narrow: the suppliers of a code (ByCodeCompany), of a name and code, archived ones with IncludeArchived (ByNameCodeCompany).
CREATE FUNCTION "Supplier_GetByCodeCompany"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE NOT t."IsDeleted" AND t."Code" = $1->>''Code''',
        jsonb_build_object('Code', "Code"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Supplier_GetByNameCodeCompany"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Name" varchar DEFAULT NULL, "Code" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")
            AND ($1->>''Name'' IS NULL OR t."Name" = $1->>''Name'') AND ($1->>''Code'' IS NULL OR t."Code" = $1->>''Code'')',
        jsonb_build_object('Name', "Name", 'Code', "Code", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The suppliers whose ids are in a comma-separated list.
CREATE FUNCTION "Supplier_GetByIdCollection"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "IdCollection" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE t."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The active suppliers, not archived nor the placeholder, whose name or code holds the term typed into an autocomplete box.
CREATE FUNCTION "Supplier_GetByAutocompleteTerm"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Term" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted" AND NOT t."IsDummy"
            AND concat_ws('' '', t."Name", t."Code") ILIKE ''%'' || coalesce($1->>''Term'', '''') || ''%''',
        jsonb_build_object('Term', "Term"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The valid suppliers matching the search text: the quick search (ByQuickSearchParameters), the
-- suppliers of companies' lists (BySearchParametersAndCompanyIdList) and of items
-- (ForItemBySearchParametersAndCompanyIdList); suppliers serve every company, so the list does not narrow.
CREATE FUNCTION "Supplier_GetByQuickSearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "IsSupplierApprovalEnabled" boolean DEFAULT false,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE ' || "Supplier_Valid"() || ' AND ' || "Supplier_Matches"(),
        jsonb_build_object('SearchString', "SearchString", 'IsSupplierApprovalEnabled', "IsSupplierApprovalEnabled"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Supplier_GetBySearchParametersAndCompanyIdList"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "CompanyIdList" varchar DEFAULT NULL,
    "IsSupplierApprovalEnabled" boolean DEFAULT false, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Supplier_GetByQuickSearchParameters"($1, $2, $3, $4, $5, $7) $$;

CREATE FUNCTION "Supplier_GetForItemBySearchParametersAndCompanyIdList"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "CompanyIdList" varchar DEFAULT NULL,
    "IsSupplierApprovalEnabled" boolean DEFAULT false, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Supplier_GetByQuickSearchParameters"($1, $2, $3, $4, $5, $7) $$;

-- The suppliers an order (ByOrderSearchParameters) or a works order's order
-- (ForPOByWorksOrderSearchParameters) can go to: not archived nor the placeholder, only valid ones
-- with OnlyValid, matching the search text.
CREATE FUNCTION "Supplier_GetByOrderSearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "OnlyValid" boolean DEFAULT true,
    "IsSupplierApprovalEnabled" boolean DEFAULT false, "UserId" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE NOT t."IsDeleted" AND NOT t."IsDummy"
            AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (' || "Supplier_Valid"() || ')) AND ' || "Supplier_Matches"(),
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid", 'IsSupplierApprovalEnabled', "IsSupplierApprovalEnabled"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Supplier_GetForPOByWorksOrderSearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "OnlyValid" boolean DEFAULT true,
    "IsSupplierApprovalEnabled" boolean DEFAULT false, "UserId" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL,
    "DepartmentId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "Supplier_GetByOrderSearchParameters"($1, $2, $3, $4, $5, $6, $7, $8, $9) $$;

-- The suppliers list's search conditions (BySearchParameters, its export and qvSupplierExport's search).
CREATE FUNCTION "Supplier_Search"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'NOT t."IsDummy" AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")
            AND ($1->>''Code'' IS NULL OR t."Code" ILIKE ''%'' || ($1->>''Code'') || ''%'')
            AND ($1->>''Address'' IS NULL OR t."Address" ILIKE ''%'' || ($1->>''Address'') || ''%'')
            AND ($1->>''Name'' IS NULL OR t."Name" ILIKE ''%'' || ($1->>''Name'') || ''%'')
            AND ($1->>''Status'' IS NULL OR t."IsActive" = ($1->>''Status'')::boolean)
            AND ($1->>''Fax'' IS NULL OR t."Fax" ILIKE ''%'' || ($1->>''Fax'') || ''%'')
            AND ($1->>''Email'' IS NULL OR t."Email" ILIKE ''%'' || ($1->>''Email'') || ''%'')
            AND ($1->>''Phone'' IS NULL OR t."Phone" ILIKE ''%'' || ($1->>''Phone'') || ''%'')
            AND ($1->>''Comment'' IS NULL OR t."Comment" ILIKE ''%'' || ($1->>''Comment'') || ''%'')
            AND ($1->>''ContactName'' IS NULL OR t."ContactName" ILIKE ''%'' || ($1->>''ContactName'') || ''%'')
            AND ($1->>''ContactPhone'' IS NULL OR t."ContactPhone" ILIKE ''%'' || ($1->>''ContactPhone'') || ''%'')
            AND ($1->>''ContactEmail'' IS NULL OR t."ContactEmail" ILIKE ''%'' || ($1->>''ContactEmail'') || ''%'')
            AND ($1->>''TermId'' IS NULL OR t."TermId" = ($1->>''TermId'')::integer)
            AND ($1->>''CurrencyId'' IS NULL OR t."CurrencyId" = ($1->>''CurrencyId'')::integer)
            AND ($1->>''FSRC'' IS NULL OR t."FederalSunshineReportingClasification" = ($1->>''FSRC'')::integer)
            AND ($1->>''ApprovalStatusId'' IS NULL OR t."ApprovalStatus" = ($1->>''ApprovalStatusId'')::integer)
            AND ($1->>''ImportedStatus'' IS NULL OR t."SageImported" = ($1->>''ImportedStatus'')::boolean)
            AND ($1->>''NonPOSupplierStatus'' IS NULL OR t."NonPOSupplier" = ($1->>''NonPOSupplierStatus'')::boolean)
            AND ' || "Supplier_Matches"() $f$;

-- The suppliers list's search (BySearchParameters, and the same rows for the export): each given
-- value narrows; Status is active or not, ApprovalStatusId the approval status, FSRC the federal
-- sunshine reporting classification, ImportedStatus whether imported from Sage, NonPOSupplierStatus
-- whether a non-PO supplier; archived suppliers only with IncludeArchived; the placeholder never.
CREATE FUNCTION "Supplier_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Address" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL,
    "Status" boolean DEFAULT NULL, "Fax" varchar DEFAULT NULL, "Email" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL,
    "Comment" varchar DEFAULT NULL, "ContactName" varchar DEFAULT NULL, "ContactPhone" varchar DEFAULT NULL, "ContactEmail" varchar DEFAULT NULL,
    "TermId" integer DEFAULT NULL, "CurrencyId" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, "FSRC" integer DEFAULT NULL,
    "ApprovalStatusId" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, "Attributes" varchar DEFAULT NULL,
    "SearchString" varchar DEFAULT NULL, "ImportedStatus" boolean DEFAULT NULL, "NonPOSupplierStatus" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE ' || "Supplier_Search"(),
        jsonb_build_object('Code', "Code", 'Address', "Address", 'Name', "Name", 'Status', "Status", 'Fax', "Fax", 'Email', "Email", 'Phone', "Phone",
            'Comment', "Comment", 'ContactName', "ContactName", 'ContactPhone', "ContactPhone", 'ContactEmail', "ContactEmail", 'TermId', "TermId",
            'CurrencyId', "CurrencyId", 'IncludeArchived', "IncludeArchived", 'FSRC', "FSRC", 'ApprovalStatusId', "ApprovalStatusId",
            'SearchString', "SearchString", 'ImportedStatus', "ImportedStatus", 'NonPOSupplierStatus', "NonPOSupplierStatus"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Supplier_GetExportBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Address" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL,
    "Status" boolean DEFAULT NULL, "Fax" varchar DEFAULT NULL, "Email" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL,
    "Comment" varchar DEFAULT NULL, "ContactName" varchar DEFAULT NULL, "ContactPhone" varchar DEFAULT NULL, "ContactEmail" varchar DEFAULT NULL,
    "TermId" integer DEFAULT NULL, "CurrencyId" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, "FSRC" integer DEFAULT NULL,
    "ApprovalStatusId" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, "Attributes" varchar DEFAULT NULL,
    "SearchString" varchar DEFAULT NULL, "ImportedStatus" boolean DEFAULT NULL, "NonPOSupplierStatus" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Supplier_GetBySearchParameters"($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23, $24, $25, $26)
$$;

-- The supplier an order of a company went to, by the order's number (a supplier's mail about an order).
CREATE FUNCTION "Supplier_GetForEmailParse"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "CompanyId" integer DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE t."Id" IN (SELECT o."Supplier_ID" FROM "Purchase_Request_Order" o
            WHERE o."Company_ID" = ($1->>''CompanyId'')::integer AND o."PO_No" = $1->>''OrderNumber'')',
        jsonb_build_object('CompanyId', "CompanyId", 'OrderNumber', "OrderNumber"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The suppliers, not archived, linked to an integration (their IntegrationType).
CREATE FUNCTION "Supplier_GetByIntegration"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Integration" varchar DEFAULT NULL, "UserID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE NOT t."IsDeleted" AND t."IntegrationType" = $1->>''Integration''',
        jsonb_build_object('Integration', "Integration"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The valid suppliers that take punch-out orders (ByPunchOutEnabled), whose online catalogue is at
-- a URL (ByOnlineCatalogUrl), and those with an online catalogue or punch-out that match the search
-- text (ByOnlineCatalogAndPunchOut).
CREATE FUNCTION "Supplier_GetByPunchOutEnabled"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE ' || "Supplier_Valid"() || ' AND coalesce(t."PunchOutReference", '''') <> ''''', NULL,
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Supplier_GetByOnlineCatalogUrl"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "OnlineCatalogUrl" varchar DEFAULT NULL, "IsSupplierApprovalEnabled" boolean DEFAULT false,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE ' || "Supplier_Valid"() || ' AND t."OnlineCatalogURL" = $1->>''OnlineCatalogUrl''',
        jsonb_build_object('OnlineCatalogUrl', "OnlineCatalogUrl", 'IsSupplierApprovalEnabled', "IsSupplierApprovalEnabled"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "Supplier_GetByOnlineCatalogAndPunchOut"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE ' || "Supplier_Valid"() || ' AND (coalesce(t."OnlineCatalogURL", '''') <> '''' OR coalesce(t."PunchOutReference", '''') <> '''') AND ' || "Supplier_Matches"(),
        jsonb_build_object('SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- qvSupplierExport: the suppliers as the export writes them, with their currency, term, general
-- ledger code and the users who made, changed, approved or rejected them. Suppliers hold no
-- per-company codes and no export attributes here, so the company and ExpAtt columns are empty.
CREATE FUNCTION "qvSupplierExport_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t."Id" AS "Supplier_ID", t."Name" AS "Supplier_Name", t."Code", NULL::varchar AS "CompanyName",
            t."Address" AS "Supplier_Address", t."Phone" AS "Supplier_Phone", t."Email" AS "Supplier_Email", t."Fax" AS "Supplier_Fax",
            t."ContactName" AS "Supplier_Contact_Name", t."ContactEmail" AS "Supplier_Contact_Email", t."ContactPhone" AS "Supplier_Contact_Phone",
            t."Comment" AS "Supplier_Comment", t."IsActive", t."IsDeleted" AS "IsDelete", t."SageImported"::integer AS "sageimported",
            t."CurrencyId" AS "Currency", te."Name" AS "TermName", t."FederalSunshineReportingClasification" AS "FSRC", t."ApprovalStatus",
            concat_ws('' '', e."User_FirstName", e."User_LastName") AS "EditedByName", t."AuthorizedBy"::varchar AS "AuthorizedBy",
            t."RejectedBy"::varchar AS "RejectedBy", t."RejectedComment", t."AuthorizedDate", t."RejectedDate", gl."Code" AS "GeneralLedgerCode",
            cu."Name" AS "CurrencyName", cu."Code" AS "CurrencyCode", cu."Symbol" AS "CurrencySymbol",
            coalesce(cu."ThreeLetterCode", t."CurrencyThreeLetterCode") AS "CurrencyThreeLetterCode",
            concat_ws('' '', a."User_FirstName", a."User_LastName") AS "AuthorizedByName", concat_ws('' '', r."User_FirstName", r."User_LastName") AS "RejectedByName",
            a."User_EmailId" AS "AuthorizedByEmail", r."User_EmailId" AS "RejectedByEmail", NULL::varchar AS "CompanyCode", NULL::varchar AS "SupplierCodeByCompany",
            t."CreatedOn", concat_ws('' '', c."User_FirstName", c."User_LastName") AS "CreatedByName", t."ModifiedOn",
            concat_ws('' '', m."User_FirstName", m."User_LastName") AS "ModifiedByName",
            NULL::varchar AS "ExpAtt1", NULL::varchar AS "ExpAtt2", NULL::varchar AS "ExpAtt3", NULL::varchar AS "ExpAtt4", NULL::varchar AS "ExpAtt5",
            NULL::varchar AS "ExpAtt6", NULL::varchar AS "ExpAtt7", NULL::varchar AS "ExpAtt8", NULL::varchar AS "ExpAtt9", NULL::varchar AS "ExpAtt10"
        FROM "Supplier" t LEFT JOIN "User_Master" c ON c."User_Id" = t."CreatedBy" LEFT JOIN "User_Master" m ON m."User_Id" = t."ModifiedBy"
            LEFT JOIN "User_Master" e ON e."User_Id" = t."EditedBy"
            LEFT JOIN "User_Master" a ON a."User_Id" = t."AuthorizedBy" LEFT JOIN "User_Master" r ON r."User_Id" = t."RejectedBy"
            LEFT JOIN "Currency" cu ON cu."Id" = t."CurrencyId" LEFT JOIN "Term" te ON te."Id" = t."TermId"
            LEFT JOIN "GeneralLedger" gl ON gl."Id" = t."GeneralLedgerId"' $f$;

-- The suppliers exported: those that can be ordered from (AllValid, as Supplier_GetAllValid without
-- approval), or those the suppliers list's search finds (BySearchParameters).
CREATE FUNCTION "qvSupplierExport_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvSupplierExport_Select"() || ' WHERE ' || "Supplier_Valid"(), jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Supplier_Name''', "ThenBy" => '"Supplier_ID"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "qvSupplierExport_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Address" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL,
    "Status" boolean DEFAULT NULL, "Fax" varchar DEFAULT NULL, "Email" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL,
    "Comment" varchar DEFAULT NULL, "ContactName" varchar DEFAULT NULL, "ContactPhone" varchar DEFAULT NULL, "ContactEmail" varchar DEFAULT NULL,
    "TermId" integer DEFAULT NULL, "CurrencyId" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, "FSRC" integer DEFAULT NULL,
    "ApprovalStatusId" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, "Attributes" varchar DEFAULT NULL,
    "TableDateFormat" varchar DEFAULT NULL, "ImportedStatus" boolean DEFAULT NULL, "NonPOSupplierStatus" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvSupplierExport_Select"() || ' WHERE ' || "Supplier_Search"(),
        jsonb_build_object('Code', "Code", 'Address', "Address", 'Name', "Name", 'Status', "Status", 'Fax', "Fax", 'Email', "Email", 'Phone', "Phone",
            'Comment', "Comment", 'ContactName', "ContactName", 'ContactPhone', "ContactPhone", 'ContactEmail', "ContactEmail", 'TermId', "TermId",
            'CurrencyId', "CurrencyId", 'IncludeArchived', "IncludeArchived", 'FSRC', "FSRC", 'ApprovalStatusId', "ApprovalStatusId",
            'ImportedStatus', "ImportedStatus", 'NonPOSupplierStatus', "NonPOSupplierStatus"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Supplier_Name''', "ThenBy" => '"Supplier_ID"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The suppliers, not archived nor the placeholder, that an integration run (its history's details'
-- objects) did not hold; suppliers hold one code for every company, so the company code does not narrow.
CREATE FUNCTION "Supplier_GetIntegrationNotExisting"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "IntegrationHistoryId" integer DEFAULT NULL, "CompanyCode" varchar DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Supplier_Select"() || ' WHERE NOT t."IsDeleted" AND NOT t."IsDummy" AND NOT EXISTS (SELECT 1 FROM "IntegrationHistoryDetail" d
            WHERE d."IntegrationHistoryId" = ($1->>''IntegrationHistoryId'')::integer AND d."ObjectId" = t."Id")',
        jsonb_build_object('IntegrationHistoryId', "IntegrationHistoryId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;
