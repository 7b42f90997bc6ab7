-- dbo.ImpSupplier (ImpSupplier) and its procedures.
CREATE TABLE "ImpSupplier" (
    "Id" serial,
    "Address" varchar,
    "Comment" varchar,
    "CompanyCode" varchar,
    "ContactEmail" varchar,
    "ContactName" varchar,
    "ContactPhone" varchar,
    "CurrencyThreeLetterCode" varchar,
    "Email" varchar,
    "ErrorMessage" varchar,
    "GeneralLedgerCode" varchar,
    "ImpAction" varchar,
    "ImpSupplierCodeByCompanyAction" varchar,
    "IsActive" varchar,
    "IsArchive" varchar,
    "IsValidated" boolean NOT NULL,
    "Name" varchar,
    "Phone" varchar,
    "RemoveSupplierCodeByCompany" varchar,
    "SupplierCode" varchar,
    "SupplierCodeByCompany" varchar,
    "TermName" varchar,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid: no error message, as the import lists give it.
CREATE FUNCTION "ImpSupplier_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpSupplier" i WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpSupplier_Insert"(INOUT "Id" integer, "Address" varchar, "Comment" varchar, "CompanyCode" varchar, "ContactEmail" varchar, "ContactName" varchar, "ContactPhone" varchar, "CurrencyThreeLetterCode" varchar, "Email" varchar, "ErrorMessage" varchar, "GeneralLedgerCode" varchar, "ImpAction" varchar, "ImpSupplierCodeByCompanyAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, "Name" varchar, "Phone" varchar, "RemoveSupplierCodeByCompany" varchar, "SupplierCode" varchar, "SupplierCodeByCompany" varchar, "TermName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpSupplier" ("Address", "Comment", "CompanyCode", "ContactEmail", "ContactName", "ContactPhone", "CurrencyThreeLetterCode", "Email", "ErrorMessage", "GeneralLedgerCode", "ImpAction", "ImpSupplierCodeByCompanyAction", "IsActive", "IsArchive", "IsValidated", "Name", "Phone", "RemoveSupplierCodeByCompany", "SupplierCode", "SupplierCodeByCompany", "TermName")
        VALUES ("ImpSupplier_Insert"."Address", "ImpSupplier_Insert"."Comment", "ImpSupplier_Insert"."CompanyCode", "ImpSupplier_Insert"."ContactEmail", "ImpSupplier_Insert"."ContactName", "ImpSupplier_Insert"."ContactPhone", "ImpSupplier_Insert"."CurrencyThreeLetterCode", "ImpSupplier_Insert"."Email", "ImpSupplier_Insert"."ErrorMessage", "ImpSupplier_Insert"."GeneralLedgerCode", "ImpSupplier_Insert"."ImpAction", "ImpSupplier_Insert"."ImpSupplierCodeByCompanyAction", "ImpSupplier_Insert"."IsActive", "ImpSupplier_Insert"."IsArchive", "ImpSupplier_Insert"."IsValidated", "ImpSupplier_Insert"."Name", "ImpSupplier_Insert"."Phone", "ImpSupplier_Insert"."RemoveSupplierCodeByCompany", "ImpSupplier_Insert"."SupplierCode", "ImpSupplier_Insert"."SupplierCodeByCompany", "ImpSupplier_Insert"."TermName")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpSupplier_Update"("Id" integer, "Address" varchar, "Comment" varchar, "CompanyCode" varchar, "ContactEmail" varchar, "ContactName" varchar, "ContactPhone" varchar, "CurrencyThreeLetterCode" varchar, "Email" varchar, "ErrorMessage" varchar, "GeneralLedgerCode" varchar, "ImpAction" varchar, "ImpSupplierCodeByCompanyAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, "Name" varchar, "Phone" varchar, "RemoveSupplierCodeByCompany" varchar, "SupplierCode" varchar, "SupplierCodeByCompany" varchar, "TermName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpSupplier" t SET "Address" = "ImpSupplier_Update"."Address", "Comment" = "ImpSupplier_Update"."Comment", "CompanyCode" = "ImpSupplier_Update"."CompanyCode", "ContactEmail" = "ImpSupplier_Update"."ContactEmail", "ContactName" = "ImpSupplier_Update"."ContactName", "ContactPhone" = "ImpSupplier_Update"."ContactPhone", "CurrencyThreeLetterCode" = "ImpSupplier_Update"."CurrencyThreeLetterCode", "Email" = "ImpSupplier_Update"."Email", "ErrorMessage" = "ImpSupplier_Update"."ErrorMessage", "GeneralLedgerCode" = "ImpSupplier_Update"."GeneralLedgerCode", "ImpAction" = "ImpSupplier_Update"."ImpAction", "ImpSupplierCodeByCompanyAction" = "ImpSupplier_Update"."ImpSupplierCodeByCompanyAction", "IsActive" = "ImpSupplier_Update"."IsActive", "IsArchive" = "ImpSupplier_Update"."IsArchive", "IsValidated" = "ImpSupplier_Update"."IsValidated", "Name" = "ImpSupplier_Update"."Name", "Phone" = "ImpSupplier_Update"."Phone", "RemoveSupplierCodeByCompany" = "ImpSupplier_Update"."RemoveSupplierCodeByCompany", "SupplierCode" = "ImpSupplier_Update"."SupplierCode", "SupplierCodeByCompany" = "ImpSupplier_Update"."SupplierCodeByCompany", "TermName" = "ImpSupplier_Update"."TermName"
        WHERE t."Id" = "ImpSupplier_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpSupplier_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpSupplier" t WHERE t."Id" = "ImpSupplier_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The staged import rows: all of them, those whose ids are in a comma-separated list, and those
-- the import's checks found an error in (ErrorMessage set); IsValid as ImpSupplier_Get gives it.
CREATE FUNCTION "ImpSupplier_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.*, t."ErrorMessage" IS NULL AS "IsValid" FROM "ImpSupplier" t', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpSupplier_GetByIdCollection"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "IdCollection" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.*, t."ErrorMessage" IS NULL AS "IsValid" FROM "ImpSupplier" t WHERE t."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpSupplier_GetByError"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.*, t."ErrorMessage" IS NULL AS "IsValid" FROM "ImpSupplier" t WHERE coalesce(t."ErrorMessage", '''') <> ''''', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
