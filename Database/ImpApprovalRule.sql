-- dbo.ImpApprovalRule (ImpApprovalRule) and its procedures.
CREATE TABLE "ImpApprovalRule" (
    "Id" serial,
    "Applicationid" integer NOT NULL,
    "Approver" varchar,
    "CompanyCode" varchar,
    "DepartmentCode" varchar,
    "DepartmentName" varchar,
    "ErrorMessage" varchar,
    "ImpAction" varchar,
    "IsValidated" boolean NOT NULL,
    "NextRevisionNumber" varchar,
    "NumberOfRequiredApprovers" varchar,
    "ObjectId" integer NOT NULL,
    "ProcessType" varchar,
    "RuleName" varchar,
    "StepNumber" varchar,
    "StepType" varchar,
    "Threshold" varchar,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid: no error message, as the import lists give it.
CREATE FUNCTION "ImpApprovalRule_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpApprovalRule" i WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpApprovalRule_Insert"(INOUT "Id" integer, "Applicationid" integer, "Approver" varchar, "CompanyCode" varchar, "DepartmentCode" varchar, "DepartmentName" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsValidated" boolean, "NextRevisionNumber" varchar, "NumberOfRequiredApprovers" varchar, "ObjectId" integer, "ProcessType" varchar, "RuleName" varchar, "StepNumber" varchar, "StepType" varchar, "Threshold" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpApprovalRule" ("Applicationid", "Approver", "CompanyCode", "DepartmentCode", "DepartmentName", "ErrorMessage", "ImpAction", "IsValidated", "NextRevisionNumber", "NumberOfRequiredApprovers", "ObjectId", "ProcessType", "RuleName", "StepNumber", "StepType", "Threshold")
        VALUES ("ImpApprovalRule_Insert"."Applicationid", "ImpApprovalRule_Insert"."Approver", "ImpApprovalRule_Insert"."CompanyCode", "ImpApprovalRule_Insert"."DepartmentCode", "ImpApprovalRule_Insert"."DepartmentName", "ImpApprovalRule_Insert"."ErrorMessage", "ImpApprovalRule_Insert"."ImpAction", "ImpApprovalRule_Insert"."IsValidated", "ImpApprovalRule_Insert"."NextRevisionNumber", "ImpApprovalRule_Insert"."NumberOfRequiredApprovers", "ImpApprovalRule_Insert"."ObjectId", "ImpApprovalRule_Insert"."ProcessType", "ImpApprovalRule_Insert"."RuleName", "ImpApprovalRule_Insert"."StepNumber", "ImpApprovalRule_Insert"."StepType", "ImpApprovalRule_Insert"."Threshold")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpApprovalRule_Update"("Id" integer, "Applicationid" integer, "Approver" varchar, "CompanyCode" varchar, "DepartmentCode" varchar, "DepartmentName" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsValidated" boolean, "NextRevisionNumber" varchar, "NumberOfRequiredApprovers" varchar, "ObjectId" integer, "ProcessType" varchar, "RuleName" varchar, "StepNumber" varchar, "StepType" varchar, "Threshold" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpApprovalRule" t SET "Applicationid" = "ImpApprovalRule_Update"."Applicationid", "Approver" = "ImpApprovalRule_Update"."Approver", "CompanyCode" = "ImpApprovalRule_Update"."CompanyCode", "DepartmentCode" = "ImpApprovalRule_Update"."DepartmentCode", "DepartmentName" = "ImpApprovalRule_Update"."DepartmentName", "ErrorMessage" = "ImpApprovalRule_Update"."ErrorMessage", "ImpAction" = "ImpApprovalRule_Update"."ImpAction", "IsValidated" = "ImpApprovalRule_Update"."IsValidated", "NextRevisionNumber" = "ImpApprovalRule_Update"."NextRevisionNumber", "NumberOfRequiredApprovers" = "ImpApprovalRule_Update"."NumberOfRequiredApprovers", "ObjectId" = "ImpApprovalRule_Update"."ObjectId", "ProcessType" = "ImpApprovalRule_Update"."ProcessType", "RuleName" = "ImpApprovalRule_Update"."RuleName", "StepNumber" = "ImpApprovalRule_Update"."StepNumber", "StepType" = "ImpApprovalRule_Update"."StepType", "Threshold" = "ImpApprovalRule_Update"."Threshold"
        WHERE t."Id" = "ImpApprovalRule_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpApprovalRule_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpApprovalRule" t WHERE t."Id" = "ImpApprovalRule_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ImpApprovalRuleCollection: all staged rows (All), those whose ids are in a comma-separated list
-- (ByIdCollection), and an application's object's rows with an error (ByError), with IsValid.
CREATE FUNCTION "ImpApprovalRule_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpApprovalRule" i',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpApprovalRule_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpApprovalRule" i
            WHERE i."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpApprovalRule_GetByError"("ApplicationId" integer, "ObjectId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpApprovalRule" i
            WHERE i."Applicationid" = ($1->>''ApplicationId'')::integer AND i."ObjectId" = ($1->>''ObjectId'')::integer AND i."ErrorMessage" IS NOT NULL',
        jsonb_build_object('ApplicationId', "ApplicationId", 'ObjectId', "ObjectId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
