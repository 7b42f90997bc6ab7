-- dbo.ApprovalRule (ApprovalRule) and its procedures.
CREATE TABLE "ApprovalRule" (
    "RuleID" serial,
    "ApplicationId" integer NOT NULL,
    "Name" varchar,
    "DepartmentId" integer,
    "Threshold" numeric NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDelete" boolean NOT NULL,
    "EditParentRuleID" integer,
    "EditByUserID" integer,
    "EditRevisionNumber" integer NOT NULL,
    "Status" integer NOT NULL,
    "ProcessType" integer NOT NULL,
    "ObjectId" integer NOT NULL,
    "Guid" uuid NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("RuleID")
);

-- The rules, with what a rule shows beside its own columns (its department, the count of its live
-- steps and their approvers, its latest version and revision, the first being 1): the query every
-- procedure below pages through OpenPage (by the column asked for, else its own order).
CREATE FUNCTION "ApprovalRule_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT r.*, d."Name" AS "Department_Name", d."Code" AS "Department_Code",
            co."Code" AS "Company_Code", coalesce(st.n, 0)::integer AS "NumberOfSteps",
            coalesce(st.approvers, 0)::integer AS "NumberOfRequiredApprovers", v."EditChildRuleId",
            greatest(r."EditRevisionNumber", v.revision, 1) AS "LastEditRevisionNumber"
        FROM "ApprovalRule" r
        LEFT JOIN "Department" d ON d."Id" = r."DepartmentId"
        LEFT JOIN "Company" co ON co."Id" = d."CompanyId"
        LEFT JOIN LATERAL (SELECT count(*) AS n, sum(s."NumberOfRequiredApprovers") AS approvers FROM "ApprovalRuleStep" s
            WHERE s."RuleId" = r."RuleID" AND s."IsActive" IS NOT FALSE AND s."IsDeleted" IS NOT TRUE) st ON true
        LEFT JOIN LATERAL (SELECT max(x."RuleID") AS "EditChildRuleId", max(x."EditRevisionNumber") AS revision FROM "ApprovalRule" x
            WHERE x."EditParentRuleID" = r."RuleID") v ON true' $f$;

CREATE FUNCTION "ApprovalRule_Get"("RuleID" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."RuleID" = ($1->>''RuleID'')::integer',
        jsonb_build_object('RuleID', "RuleID"), "DefaultOrder" => '"RuleID"')
$$;

CREATE FUNCTION "ApprovalRule_Insert"(INOUT "RuleID" integer, "ApplicationId" integer, "Name" varchar, "DepartmentId" integer, "Threshold" numeric, "IsActive" boolean, "IsDelete" boolean, "EditParentRuleID" integer, "EditByUserID" integer, "EditRevisionNumber" integer, "Status" integer, "ProcessType" integer, "ObjectId" integer, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ApprovalRule" ("ApplicationId", "Name", "DepartmentId", "Threshold", "IsActive", "IsDelete", "EditParentRuleID", "EditByUserID", "EditRevisionNumber", "Status", "ProcessType", "ObjectId", "Guid", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ApprovalRule_Insert"."ApplicationId", "ApprovalRule_Insert"."Name", "ApprovalRule_Insert"."DepartmentId", "ApprovalRule_Insert"."Threshold", "ApprovalRule_Insert"."IsActive", "ApprovalRule_Insert"."IsDelete", "ApprovalRule_Insert"."EditParentRuleID", "ApprovalRule_Insert"."EditByUserID", "ApprovalRule_Insert"."EditRevisionNumber", "ApprovalRule_Insert"."Status", "ApprovalRule_Insert"."ProcessType", "ApprovalRule_Insert"."ObjectId", "ApprovalRule_Insert"."Guid", "ApprovalRule_Insert"."CreatedBy", "ApprovalRule_Insert"."CreatedOn", "ApprovalRule_Insert"."ModifiedBy", "ApprovalRule_Insert"."ModifiedOn")
        RETURNING "RuleID", 1
$$;

CREATE FUNCTION "ApprovalRule_Update"("RuleID" integer, "ApplicationId" integer, "Name" varchar, "DepartmentId" integer, "Threshold" numeric, "IsActive" boolean, "IsDelete" boolean, "EditParentRuleID" integer, "EditByUserID" integer, "EditRevisionNumber" integer, "Status" integer, "ProcessType" integer, "ObjectId" integer, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ApprovalRule" t SET "ApplicationId" = "ApprovalRule_Update"."ApplicationId", "Name" = "ApprovalRule_Update"."Name", "DepartmentId" = "ApprovalRule_Update"."DepartmentId", "Threshold" = "ApprovalRule_Update"."Threshold", "IsActive" = "ApprovalRule_Update"."IsActive", "IsDelete" = "ApprovalRule_Update"."IsDelete", "EditParentRuleID" = "ApprovalRule_Update"."EditParentRuleID", "EditByUserID" = "ApprovalRule_Update"."EditByUserID", "EditRevisionNumber" = "ApprovalRule_Update"."EditRevisionNumber", "Status" = "ApprovalRule_Update"."Status", "ProcessType" = "ApprovalRule_Update"."ProcessType", "ObjectId" = "ApprovalRule_Update"."ObjectId", "Guid" = "ApprovalRule_Update"."Guid", "CreatedBy" = "ApprovalRule_Update"."CreatedBy", "CreatedOn" = "ApprovalRule_Update"."CreatedOn", "ModifiedBy" = "ApprovalRule_Update"."ModifiedBy", "ModifiedOn" = "ApprovalRule_Update"."ModifiedOn"
        WHERE t."RuleID" = "ApprovalRule_Update"."RuleID" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ApprovalRule_Delete"("RuleID" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ApprovalRule" t WHERE t."RuleID" = "ApprovalRule_Delete"."RuleID" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A rule by its guid (Filter.ByGuid), and an accounts-payable rule of that name other than NotId
-- (Filter.ByName).
CREATE FUNCTION "ApprovalRule_GetByGuid"("Guid" uuid, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."Guid" = ($1->>''Guid'')::uuid',
        jsonb_build_object('Guid', "Guid"), "DefaultOrder" => '"RuleID"')
$$;

CREATE FUNCTION "ApprovalRule_GetByName"("Name" varchar, "NotId" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE lower(r."Name") = lower($1->>''Name'')
            AND r."RuleID" <> coalesce(($1->>''NotId'')::integer, 0) AND r."ApplicationId" = 7 AND NOT r."IsDelete"',
        jsonb_build_object('Name', "Name", 'NotId', "NotId"), "DefaultOrder" => '"RuleID"')
$$;

-- Every rule (All), and the live ones (AllValid: active, current, not deleted).
CREATE FUNCTION "ApprovalRule_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"RuleID"')
$$;

CREATE FUNCTION "ApprovalRule_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."IsActive" AND NOT r."IsDelete" AND r."Status" = 2',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"RuleID"')
$$;

-- The rules, other than RuleId, that hold the same place: the same threshold, department (or all
-- departments), application and object, and not archived (Filter.ByThresholdAndDepartment).
CREATE FUNCTION "ApprovalRule_GetByThresholdAndDepartment"("RuleId" integer, "Threshold" numeric, "DepartmentId" integer, "ApplicationId" integer,   "ApprovalRuleObjectId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."RuleID" <> coalesce(($1->>''RuleId'')::integer, 0)
        AND r."Threshold" = ($1->>''Threshold'')::numeric AND r."DepartmentId" IS NOT DISTINCT FROM ($1->>''DepartmentId'')::integer
        AND r."ApplicationId" = ($1->>''ApplicationId'')::integer AND r."ObjectId" = ($1->>''ApprovalRuleObjectId'')::integer AND r."Status" <> 3 AND NOT r."IsDelete"',
        jsonb_build_object('RuleId', "RuleId", 'Threshold', "Threshold", 'DepartmentId', "DepartmentId", 'ApplicationId', "ApplicationId",
            'ApprovalRuleObjectId', "ApprovalRuleObjectId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"RuleID"')
$$;

-- The versions of the rule in that place, the latest revision first (Filter.LastRevision).
CREATE FUNCTION "ApprovalRule_GetLastRevision"("RuleId" integer, "Threshold" numeric, "DepartmentId" integer, "ApplicationId" integer,   "ApprovalRuleObjectId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."RuleID" <> coalesce(($1->>''RuleId'')::integer, 0)
        AND r."Threshold" = ($1->>''Threshold'')::numeric AND r."DepartmentId" IS NOT DISTINCT FROM ($1->>''DepartmentId'')::integer
        AND r."ApplicationId" = ($1->>''ApplicationId'')::integer AND r."ObjectId" = ($1->>''ApprovalRuleObjectId'')::integer',
        jsonb_build_object('RuleId', "RuleId", 'Threshold', "Threshold", 'DepartmentId', "DepartmentId", 'ApplicationId', "ApplicationId",
            'ApprovalRuleObjectId', "ApprovalRuleObjectId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW(-"EditRevisionNumber", -"RuleID")')
$$;

-- The department's own rules, not deleted (Filter.ByDepartment).
CREATE FUNCTION "ApprovalRule_GetByDepartment"("DepartmentId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."DepartmentId" = ($1->>''DepartmentId'')::integer AND NOT r."IsDelete"',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("Threshold", "RuleID")')
$$;

-- QvApprovalRule: the versions made from the rule parentRuleId.
CREATE FUNCTION "QvApprovalRule_GetByParent"("parentRuleId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."EditParentRuleID" = ($1->>''parentRuleId'')::integer',
        jsonb_build_object('parentRuleId', "parentRuleId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"RuleID"')
$$;

-- The rules for all departments from zero (current, not deleted) of the application and object
-- made after RuleId (Filter.AtLeastOne): none means RuleId is the latest such rule, the one shown
-- under the default name.
CREATE FUNCTION "ApprovalRule_GetAtLeastOne"("RuleId" integer, "ApplicationId" integer, "ApprovalRuleObjectId" integer, "IsLatest" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."RuleID" > ($1->>''RuleId'')::integer AND r."ApplicationId" = ($1->>''ApplicationId'')::integer
        AND r."ObjectId" = ($1->>''ApprovalRuleObjectId'')::integer AND r."Threshold" = 0 AND r."DepartmentId" IS NULL
        AND r."Status" = 2 AND NOT r."IsDelete"',
        jsonb_build_object('RuleId', "RuleId", 'ApplicationId', "ApplicationId", 'ApprovalRuleObjectId', "ApprovalRuleObjectId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"RuleID"')
$$;

-- The rules a search finds (BySearchParameters), by name; each value given narrows them: the
-- threshold, the progress (StatusOfRule: NotFinished 1, Current 2, Archived 3; All 4 or none keeps
-- every one), the department, the application and object, the name as part of the text, an approver
-- of one of their steps (ApproverId), and SearchString in the name, department or company code;
-- archived or deleted rules only with IncludeArchived (or when Archived is asked). Now and Offset
-- narrow nothing here.
CREATE FUNCTION "ApprovalRule_GetBySearchParameters"("Threshold" numeric, "ProgressStatus" integer, "DepartmentId" integer,
    "IncludeArchived" boolean, "ApplicationId" integer, "ApprovalRuleObjectId" integer, "Name" varchar, "ApproverId" integer,
    "Now" timestamp, "Offset" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE (($1->>''Threshold'')::numeric IS NULL OR r."Threshold" = ($1->>''Threshold'')::numeric)
            AND (coalesce(($1->>''ProgressStatus'')::integer, 4) = 4 OR r."Status" = ($1->>''ProgressStatus'')::integer)
            AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR ($1->>''ProgressStatus'')::integer = 3 OR NOT r."IsDelete" AND r."Status" <> 3)
            AND (coalesce(($1->>''DepartmentId'')::integer, 0) = 0 OR r."DepartmentId" = ($1->>''DepartmentId'')::integer)
            AND (($1->>''ApplicationId'')::integer IS NULL OR r."ApplicationId" = ($1->>''ApplicationId'')::integer)
            AND (($1->>''ApprovalRuleObjectId'')::integer IS NULL OR r."ObjectId" = ($1->>''ApprovalRuleObjectId'')::integer)
            AND (($1->>''Name'') IS NULL OR r."Name" ILIKE ''%'' || ($1->>''Name'') || ''%'')
            AND (coalesce(($1->>''ApproverId'')::integer, 0) = 0 OR EXISTS (SELECT FROM "ApprovalRuleStep" s JOIN "ApprovalRuleStepUser" su ON su."ApprovalRuleStepId" = s."Id"
                WHERE s."RuleId" = r."RuleID" AND su."UserId" = ($1->>''ApproverId'')::integer))
            AND (($1->>''SearchString'') IS NULL OR concat_ws('' '', r."Name", d."Name", d."Code", co."Code") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('Threshold', "Threshold", 'ProgressStatus', "ProgressStatus", 'DepartmentId', "DepartmentId", 'IncludeArchived', "IncludeArchived",
            'ApplicationId', "ApplicationId", 'ApprovalRuleObjectId', "ApprovalRuleObjectId", 'Name', "Name", 'ApproverId', "ApproverId",
            'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("Name", "RuleID")')
$$;

-- The revisions of a rule waiting to become current (PromoteToCurrent): those made from it
-- (EditParentRuleID) that are not finished (Status 1) and not deleted.
CREATE FUNCTION "ApprovalRule_GetPromoteToCurrent"("RuleId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRule_Select"() || ' WHERE r."EditParentRuleID" = ($1->>''RuleId'')::integer AND r."Status" = 1 AND NOT r."IsDelete"',
        jsonb_build_object('RuleId', "RuleId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"RuleID"')
$$;
