-- dbo.ImpDepartment (ImpDepartment) and its procedures.
CREATE TABLE "ImpDepartment" (
    "Id" serial,
    "Code" varchar,
    "CompanyCode" varchar,
    "CurrentFinancialPeriodType" varchar,
    "ErrorMessage" varchar,
    "ImpAction" varchar,
    "IsActive" varchar,
    "IsArchive" varchar,
    "IsValidated" boolean NOT NULL,
    "Limit" varchar,
    "Location" varchar,
    "MasterDepartmentCode" varchar,
    "MasterDepartmentName" varchar,
    "MonthlyLimit01" varchar,
    "MonthlyLimit02" varchar,
    "MonthlyLimit03" varchar,
    "MonthlyLimit04" varchar,
    "MonthlyLimit05" varchar,
    "MonthlyLimit06" varchar,
    "MonthlyLimit07" varchar,
    "MonthlyLimit08" varchar,
    "MonthlyLimit09" varchar,
    "MonthlyLimit10" varchar,
    "MonthlyLimit11" varchar,
    "MonthlyLimit12" varchar,
    "Name" varchar,
    "TotalBudgetByMaster" varchar,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid: no error message, as the import lists give it.
CREATE FUNCTION "ImpDepartment_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpDepartment" i WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpDepartment_Insert"(INOUT "Id" integer, "Code" varchar, "CompanyCode" varchar, "CurrentFinancialPeriodType" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, "Limit" varchar, "Location" varchar, "MasterDepartmentCode" varchar, "MasterDepartmentName" varchar, "MonthlyLimit01" varchar, "MonthlyLimit02" varchar, "MonthlyLimit03" varchar, "MonthlyLimit04" varchar, "MonthlyLimit05" varchar, "MonthlyLimit06" varchar, "MonthlyLimit07" varchar, "MonthlyLimit08" varchar, "MonthlyLimit09" varchar, "MonthlyLimit10" varchar, "MonthlyLimit11" varchar, "MonthlyLimit12" varchar, "Name" varchar, "TotalBudgetByMaster" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpDepartment" ("Code", "CompanyCode", "CurrentFinancialPeriodType", "ErrorMessage", "ImpAction", "IsActive", "IsArchive", "IsValidated", "Limit", "Location", "MasterDepartmentCode", "MasterDepartmentName", "MonthlyLimit01", "MonthlyLimit02", "MonthlyLimit03", "MonthlyLimit04", "MonthlyLimit05", "MonthlyLimit06", "MonthlyLimit07", "MonthlyLimit08", "MonthlyLimit09", "MonthlyLimit10", "MonthlyLimit11", "MonthlyLimit12", "Name", "TotalBudgetByMaster")
        VALUES ("ImpDepartment_Insert"."Code", "ImpDepartment_Insert"."CompanyCode", "ImpDepartment_Insert"."CurrentFinancialPeriodType", "ImpDepartment_Insert"."ErrorMessage", "ImpDepartment_Insert"."ImpAction", "ImpDepartment_Insert"."IsActive", "ImpDepartment_Insert"."IsArchive", "ImpDepartment_Insert"."IsValidated", "ImpDepartment_Insert"."Limit", "ImpDepartment_Insert"."Location", "ImpDepartment_Insert"."MasterDepartmentCode", "ImpDepartment_Insert"."MasterDepartmentName", "ImpDepartment_Insert"."MonthlyLimit01", "ImpDepartment_Insert"."MonthlyLimit02", "ImpDepartment_Insert"."MonthlyLimit03", "ImpDepartment_Insert"."MonthlyLimit04", "ImpDepartment_Insert"."MonthlyLimit05", "ImpDepartment_Insert"."MonthlyLimit06", "ImpDepartment_Insert"."MonthlyLimit07", "ImpDepartment_Insert"."MonthlyLimit08", "ImpDepartment_Insert"."MonthlyLimit09", "ImpDepartment_Insert"."MonthlyLimit10", "ImpDepartment_Insert"."MonthlyLimit11", "ImpDepartment_Insert"."MonthlyLimit12", "ImpDepartment_Insert"."Name", "ImpDepartment_Insert"."TotalBudgetByMaster")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpDepartment_Update"("Id" integer, "Code" varchar, "CompanyCode" varchar, "CurrentFinancialPeriodType" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, "Limit" varchar, "Location" varchar, "MasterDepartmentCode" varchar, "MasterDepartmentName" varchar, "MonthlyLimit01" varchar, "MonthlyLimit02" varchar, "MonthlyLimit03" varchar, "MonthlyLimit04" varchar, "MonthlyLimit05" varchar, "MonthlyLimit06" varchar, "MonthlyLimit07" varchar, "MonthlyLimit08" varchar, "MonthlyLimit09" varchar, "MonthlyLimit10" varchar, "MonthlyLimit11" varchar, "MonthlyLimit12" varchar, "Name" varchar, "TotalBudgetByMaster" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpDepartment" t SET "Code" = "ImpDepartment_Update"."Code", "CompanyCode" = "ImpDepartment_Update"."CompanyCode", "CurrentFinancialPeriodType" = "ImpDepartment_Update"."CurrentFinancialPeriodType", "ErrorMessage" = "ImpDepartment_Update"."ErrorMessage", "ImpAction" = "ImpDepartment_Update"."ImpAction", "IsActive" = "ImpDepartment_Update"."IsActive", "IsArchive" = "ImpDepartment_Update"."IsArchive", "IsValidated" = "ImpDepartment_Update"."IsValidated", "Limit" = "ImpDepartment_Update"."Limit", "Location" = "ImpDepartment_Update"."Location", "MasterDepartmentCode" = "ImpDepartment_Update"."MasterDepartmentCode", "MasterDepartmentName" = "ImpDepartment_Update"."MasterDepartmentName", "MonthlyLimit01" = "ImpDepartment_Update"."MonthlyLimit01", "MonthlyLimit02" = "ImpDepartment_Update"."MonthlyLimit02", "MonthlyLimit03" = "ImpDepartment_Update"."MonthlyLimit03", "MonthlyLimit04" = "ImpDepartment_Update"."MonthlyLimit04", "MonthlyLimit05" = "ImpDepartment_Update"."MonthlyLimit05", "MonthlyLimit06" = "ImpDepartment_Update"."MonthlyLimit06", "MonthlyLimit07" = "ImpDepartment_Update"."MonthlyLimit07", "MonthlyLimit08" = "ImpDepartment_Update"."MonthlyLimit08", "MonthlyLimit09" = "ImpDepartment_Update"."MonthlyLimit09", "MonthlyLimit10" = "ImpDepartment_Update"."MonthlyLimit10", "MonthlyLimit11" = "ImpDepartment_Update"."MonthlyLimit11", "MonthlyLimit12" = "ImpDepartment_Update"."MonthlyLimit12", "Name" = "ImpDepartment_Update"."Name", "TotalBudgetByMaster" = "ImpDepartment_Update"."TotalBudgetByMaster"
        WHERE t."Id" = "ImpDepartment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpDepartment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpDepartment" t WHERE t."Id" = "ImpDepartment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ImpDepartmentCollection: all staged rows, those with errors (ByError) or those whose ids are in a
-- comma-separated list (ByIdCollection), with IsValid; paging as in shared.Schedule_GetAll, in file order
-- unless another order is given.
CREATE FUNCTION "ImpDepartment_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpDepartment" i',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpDepartment_GetByError"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpDepartment" i WHERE i."ErrorMessage" IS NOT NULL',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpDepartment_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpDepartment" i
            WHERE i."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
