-- dbo.ApprovalRuleStep (ApprovalRuleStep) and its procedures.
CREATE TABLE "ApprovalRuleStep" (
    "Id" serial,
    "Description" varchar,
    "IgnoreAddPermissionForCompany" boolean NOT NULL,
    "IsActive" boolean,
    "IsDeleted" boolean,
    "NumberOfRequiredApprovers" integer NOT NULL,
    "RuleId" integer NOT NULL,
    "StepNumber" integer NOT NULL,
    "StepType" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- The steps, each with its rule's name, department, revision, process type and threshold.
CREATE FUNCTION "ApprovalRuleStep_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT s.*, r."Name" AS "ApprovalRuleName", d."Name" AS "DepartmentName", r."EditRevisionNumber",
            r."ProcessType", r."Threshold"
        FROM "ApprovalRuleStep" s
        LEFT JOIN "ApprovalRule" r ON r."RuleID" = s."RuleId"
        LEFT JOIN "Department" d ON d."Id" = r."DepartmentId"' $f$;

CREATE FUNCTION "ApprovalRuleStep_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ApprovalRuleStep_Select"() || ' WHERE s."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ApprovalRuleStep_Insert"(INOUT "Id" integer, "Description" varchar, "IgnoreAddPermissionForCompany" boolean, "IsActive" boolean, "IsDeleted" boolean, "NumberOfRequiredApprovers" integer, "RuleId" integer, "StepNumber" integer, "StepType" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ApprovalRuleStep" ("Description", "IgnoreAddPermissionForCompany", "IsActive", "IsDeleted", "NumberOfRequiredApprovers", "RuleId", "StepNumber", "StepType", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ApprovalRuleStep_Insert"."Description", "ApprovalRuleStep_Insert"."IgnoreAddPermissionForCompany", "ApprovalRuleStep_Insert"."IsActive", "ApprovalRuleStep_Insert"."IsDeleted", "ApprovalRuleStep_Insert"."NumberOfRequiredApprovers", "ApprovalRuleStep_Insert"."RuleId", "ApprovalRuleStep_Insert"."StepNumber", "ApprovalRuleStep_Insert"."StepType", "ApprovalRuleStep_Insert"."CreatedBy", "ApprovalRuleStep_Insert"."CreatedOn", "ApprovalRuleStep_Insert"."ModifiedBy", "ApprovalRuleStep_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ApprovalRuleStep_Update"("Id" integer, "Description" varchar, "IgnoreAddPermissionForCompany" boolean, "IsActive" boolean, "IsDeleted" boolean, "NumberOfRequiredApprovers" integer, "RuleId" integer, "StepNumber" integer, "StepType" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ApprovalRuleStep" t SET "Description" = "ApprovalRuleStep_Update"."Description", "IgnoreAddPermissionForCompany" = "ApprovalRuleStep_Update"."IgnoreAddPermissionForCompany", "IsActive" = "ApprovalRuleStep_Update"."IsActive", "IsDeleted" = "ApprovalRuleStep_Update"."IsDeleted", "NumberOfRequiredApprovers" = "ApprovalRuleStep_Update"."NumberOfRequiredApprovers", "RuleId" = "ApprovalRuleStep_Update"."RuleId", "StepNumber" = "ApprovalRuleStep_Update"."StepNumber", "StepType" = "ApprovalRuleStep_Update"."StepType", "CreatedBy" = "ApprovalRuleStep_Update"."CreatedBy", "CreatedOn" = "ApprovalRuleStep_Update"."CreatedOn", "ModifiedBy" = "ApprovalRuleStep_Update"."ModifiedBy", "ModifiedOn" = "ApprovalRuleStep_Update"."ModifiedOn"
        WHERE t."Id" = "ApprovalRuleStep_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ApprovalRuleStep_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ApprovalRuleStep" t WHERE t."Id" = "ApprovalRuleStep_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The steps of a rule in step order (Filter.ByRule).
CREATE FUNCTION "ApprovalRuleStep_GetByRule"("RuleID" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRuleStep_Select"() || ' WHERE s."RuleId" = ($1->>''RuleID'')::integer',
        jsonb_build_object('RuleID', "RuleID"), "DefaultOrder" => 'ROW("StepNumber", "Id")')
$$;

-- Every step (All), and those in use (AllValid: not switched off, not deleted, of a rule not deleted).
CREATE FUNCTION "ApprovalRuleStep_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRuleStep_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'ROW("RuleId", "StepNumber", "Id")')
$$;

CREATE FUNCTION "ApprovalRuleStep_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRuleStep_Select"() || ' WHERE s."IsActive" IS NOT FALSE AND s."IsDeleted" IS NOT TRUE AND NOT coalesce(r."IsDelete", false)',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("RuleId", "StepNumber", "Id")')
$$;
