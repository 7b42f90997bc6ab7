-- dbo.ImpGeneralLedger (ImpGeneralLedger) and its procedures.
-- The staging table of a general ledger import (ImportManager<ImpGeneralLedger>): the file's columns
-- first, in the order of the entity's [ImportColumn]s, since SqlBulkCopy fills them by position.
CREATE TABLE "ImpGeneralLedger" (
    "Code" varchar,
    "Description" varchar,
    "CompanyCode" varchar,
    "IsActive" varchar,
    "IsArchive" varchar,
    "ImpAction" varchar,
    "Id" serial,
    "ErrorMessage" varchar,
    "IsValidated" boolean NOT NULL DEFAULT false,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid: no error message, as the import lists give it.
CREATE FUNCTION "ImpGeneralLedger_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpGeneralLedger" i WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpGeneralLedger_Insert"(INOUT "Id" integer, "Code" varchar, "CompanyCode" varchar, "Description" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpGeneralLedger" ("Code", "CompanyCode", "Description", "ErrorMessage", "ImpAction", "IsActive", "IsArchive", "IsValidated")
        VALUES ("ImpGeneralLedger_Insert"."Code", "ImpGeneralLedger_Insert"."CompanyCode", "ImpGeneralLedger_Insert"."Description", "ImpGeneralLedger_Insert"."ErrorMessage", "ImpGeneralLedger_Insert"."ImpAction", "ImpGeneralLedger_Insert"."IsActive", "ImpGeneralLedger_Insert"."IsArchive", "ImpGeneralLedger_Insert"."IsValidated")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpGeneralLedger_Update"("Id" integer, "Code" varchar, "CompanyCode" varchar, "Description" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpGeneralLedger" t SET "Code" = "ImpGeneralLedger_Update"."Code", "CompanyCode" = "ImpGeneralLedger_Update"."CompanyCode", "Description" = "ImpGeneralLedger_Update"."Description", "ErrorMessage" = "ImpGeneralLedger_Update"."ErrorMessage", "ImpAction" = "ImpGeneralLedger_Update"."ImpAction", "IsActive" = "ImpGeneralLedger_Update"."IsActive", "IsArchive" = "ImpGeneralLedger_Update"."IsArchive", "IsValidated" = "ImpGeneralLedger_Update"."IsValidated"
        WHERE t."Id" = "ImpGeneralLedger_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpGeneralLedger_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpGeneralLedger" t WHERE t."Id" = "ImpGeneralLedger_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A yes/no cell of the file: true, yes or 1; false, no or 0 (any case); null when empty or other.
CREATE FUNCTION "ImpGeneralLedger_Flag"("Value" varchar) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN lower(trim("Value")) IN ('true', 'yes', '1') THEN true WHEN lower(trim("Value")) IN ('false', 'no', '0') THEN false END
$$;

-- ImportManager.Remove: the staging rows of the last upload go.
CREATE FUNCTION "ImpGeneralLedger_DeleteAll"(OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpGeneralLedger" RETURNING 1) SELECT count(*)::integer FROM deleted
$$;

-- ImportManager.Validate: each staged row gets the reasons it cannot be imported (none when it can)
-- and is marked validated. Action Add needs a code the company does not have yet, Update one it has;
-- without an action the row adds or updates.
CREATE FUNCTION "ImpGeneralLedger_Validate"(OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH checked AS (
        SELECT i.*, (SELECT c."Id" FROM "Company" c WHERE c."Code" = i."CompanyCode" ORDER BY c."Id" LIMIT 1) AS "CompanyId",
            count(*) OVER (PARTITION BY lower(i."Code"), i."CompanyCode") AS "Copies"
        FROM "ImpGeneralLedger" i),
    reasons AS (
        SELECT k."Id", nullif(concat_ws('; ',
            CASE WHEN coalesce(trim(k."Code"), '') = '' THEN 'Code is required.' END,
            CASE WHEN coalesce(trim(k."Description"), '') = '' THEN 'Description is required.' END,
            CASE WHEN k."CompanyId" IS NULL THEN format('Company code %s does not exist.', coalesce(k."CompanyCode", '(none)')) END,
            CASE WHEN k."Copies" > 1 THEN 'Code appears more than once in the file.' END,
            CASE WHEN k."IsActive" IS NOT NULL AND "ImpGeneralLedger_Flag"(k."IsActive") IS NULL THEN 'IsActive must be yes or no.' END,
            CASE WHEN k."IsArchive" IS NOT NULL AND "ImpGeneralLedger_Flag"(k."IsArchive") IS NULL THEN 'IsArchive must be yes or no.' END,
            CASE WHEN lower(k."ImpAction") NOT IN ('add', 'update') THEN 'Action must be Add or Update.'
                WHEN lower(k."ImpAction") = 'add' AND EXISTS (SELECT 1 FROM "GeneralLedger" g WHERE g."CompanyId" = k."CompanyId" AND lower(g."Code") = lower(k."Code")) THEN 'Code already exists.'
                WHEN lower(k."ImpAction") = 'update' AND NOT EXISTS (SELECT 1 FROM "GeneralLedger" g WHERE g."CompanyId" = k."CompanyId" AND lower(g."Code") = lower(k."Code")) THEN 'Code does not exist.' END), '') AS "Reasons"
        FROM checked k),
    changed AS (
        UPDATE "ImpGeneralLedger" i SET "ErrorMessage" = r."Reasons", "IsValidated" = true FROM reasons r WHERE r."Id" = i."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

-- ImportManager.ImportValid: the validated rows without errors become the companies' general ledger
-- codes, new ones added and known ones updated; an archived row leaves its code inactive. The
-- importing user (CurrentUserId) is the new codes' CreatedBy and the updated ones' ModifiedBy.
-- PriceDecimalFormat, which ImportManager hands to every import, has no price column to parse here.
CREATE FUNCTION "ImpGeneralLedger_InsertValid"("CurrentUserId" integer DEFAULT NULL, "PriceDecimalFormat" varchar DEFAULT NULL,
    OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH valid AS (
        SELECT i."Code", i."Description", c."Id" AS "CompanyId",
            coalesce("ImpGeneralLedger_Flag"(i."IsActive"), true) AND NOT coalesce("ImpGeneralLedger_Flag"(i."IsArchive"), false) AS "IsActive",
            (SELECT g."Id" FROM "GeneralLedger" g WHERE g."CompanyId" = c."Id" AND lower(g."Code") = lower(i."Code") ORDER BY g."Id" LIMIT 1) AS "LedgerId"
        FROM "ImpGeneralLedger" i JOIN "Company" c ON c."Code" = i."CompanyCode"
        WHERE i."IsValidated" AND i."ErrorMessage" IS NULL),
    updated AS (
        UPDATE "GeneralLedger" g SET "Description" = v."Description", "IsActive" = v."IsActive",
            "ModifiedBy" = "CurrentUserId", "ModifiedOn" = now() AT TIME ZONE 'UTC' FROM valid v WHERE g."Id" = v."LedgerId" RETURNING 1),
    added AS (
        INSERT INTO "GeneralLedger" ("Code", "Description", "CompanyId", "IsActive", "CreatedBy", "CreatedOn")
            SELECT v."Code", v."Description", v."CompanyId", v."IsActive", "CurrentUserId", now() AT TIME ZONE 'UTC' FROM valid v WHERE v."LedgerId" IS NULL RETURNING 1)
    SELECT ((SELECT count(*) FROM updated) + (SELECT count(*) FROM added))::integer
$$;

-- ImpGeneralLedgerCollection: all staged rows, or those with errors (ByError), with IsValid; paging
-- as in shared.Schedule_GetAll, in file order unless another order is given.
CREATE FUNCTION "ImpGeneralLedger_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpGeneralLedger" i',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpGeneralLedger_GetByError"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpGeneralLedger" i WHERE i."ErrorMessage" IS NOT NULL',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
