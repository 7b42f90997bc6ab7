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

-- The rules of ids, with what a rule shows beside its own columns (its department, the count of
-- its live steps and their approvers, its latest version and revision, the first being 1), one page in the order asked for (by
-- column, else the order of ids). Every procedure below hands its rows over through it.
CREATE FUNCTION "ApprovalRule_Rows"(ids integer[], "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1) RETURNS refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    OPEN c FOR EXECUTE format('SELECT * FROM (SELECT r.*, d."Name" AS "Department_Name", d."Code" AS "Department_Code",
            co."Code" AS "Company_Code", coalesce(st.n, 0)::integer AS "NumberOfSteps",
            coalesce(st.approvers, 0)::integer AS "NumberOfRequiredApprovers", v."EditChildRuleId",
            greatest(r."EditRevisionNumber", v.revision, 1) AS "LastEditRevisionNumber"
        FROM "ApprovalRule" r
        LEFT JOIN "Department" d ON d."Id" = r."DepartmentId"
        LEFT JOIN "Company" co ON co."Id" = d."CompanyId"
        LEFT JOIN LATERAL (SELECT count(*) AS n, sum(s."NumberOfRequiredApprovers") AS approvers FROM "ApprovalRuleStep" s
            WHERE s."RuleId" = r."RuleID" AND s."IsActive" IS NOT FALSE AND s."IsDeleted" IS NOT TRUE) st ON true
        LEFT JOIN LATERAL (SELECT max(x."RuleID") AS "EditChildRuleId", max(x."EditRevisionNumber") AS revision FROM "ApprovalRule" x
            WHERE x."EditParentRuleID" = r."RuleID") v ON true
        WHERE r."RuleID" = ANY($1)) q ORDER BY %s %s LIMIT $2 OFFSET $3',
        CASE WHEN "OrderBy" IS NULL THEN 'array_position($1, q."RuleID")' ELSE quote_ident("OrderBy") END,
        CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING ids, CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
    RETURN c;
END
$$;

CREATE FUNCTION "ApprovalRule_Get"("RuleID" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "ApprovalRule_Rows"(ARRAY["ApprovalRule_Get"."RuleID"])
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
    SELECT "ApprovalRule_Rows"(ARRAY(SELECT r."RuleID" FROM "ApprovalRule" r WHERE r."Guid" = "ApprovalRule_GetByGuid"."Guid"))
$$;

CREATE FUNCTION "ApprovalRule_GetByName"("Name" varchar, "NotId" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "ApprovalRule_Rows"(ARRAY(SELECT r."RuleID" FROM "ApprovalRule" r
        WHERE lower(r."Name") = lower("ApprovalRule_GetByName"."Name") AND r."RuleID" <> coalesce("ApprovalRule_GetByName"."NotId", 0)
            AND r."ApplicationId" = 7 AND NOT r."IsDelete"))
$$;

-- Every rule (All), and the live ones (AllValid: active, current, not deleted).
CREATE FUNCTION "ApprovalRule_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT count(*)::integer, "ApprovalRule_Rows"(array_agg(r."RuleID" ORDER BY r."RuleID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
    FROM "ApprovalRule" r
$$;

CREATE FUNCTION "ApprovalRule_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT count(*)::integer, "ApprovalRule_Rows"(array_agg(r."RuleID" ORDER BY r."RuleID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
    FROM "ApprovalRule" r WHERE r."IsActive" AND NOT r."IsDelete" AND r."Status" = 2
$$;

-- The rules, other than RuleId, that hold the same place: the same threshold, department (or all
-- departments), application and object, and not archived (Filter.ByThresholdAndDepartment).
CREATE FUNCTION "ApprovalRule_GetByThresholdAndDepartment"("RuleId" integer, "Threshold" numeric, "DepartmentId" integer, "ApplicationId" integer,   "ApprovalRuleObjectId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT count(*)::integer, "ApprovalRule_Rows"(array_agg(r."RuleID" ORDER BY r."RuleID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
    FROM "ApprovalRule" r
    WHERE r."RuleID" <> coalesce("ApprovalRule_GetByThresholdAndDepartment"."RuleId", 0) AND r."Threshold" = "ApprovalRule_GetByThresholdAndDepartment"."Threshold" AND r."DepartmentId" IS NOT DISTINCT FROM "ApprovalRule_GetByThresholdAndDepartment"."DepartmentId"
        AND r."ApplicationId" = "ApprovalRule_GetByThresholdAndDepartment"."ApplicationId" AND r."ObjectId" = "ApprovalRule_GetByThresholdAndDepartment"."ApprovalRuleObjectId" AND r."Status" <> 3 AND NOT r."IsDelete"
$$;

-- The versions of the rule in that place, the latest revision first (Filter.LastRevision).
CREATE FUNCTION "ApprovalRule_GetLastRevision"("RuleId" integer, "Threshold" numeric, "DepartmentId" integer, "ApplicationId" integer,   "ApprovalRuleObjectId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT count(*)::integer, "ApprovalRule_Rows"(array_agg(r."RuleID" ORDER BY r."EditRevisionNumber" DESC, r."RuleID" DESC), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
    FROM "ApprovalRule" r
    WHERE r."RuleID" <> coalesce("ApprovalRule_GetLastRevision"."RuleId", 0) AND r."Threshold" = "ApprovalRule_GetLastRevision"."Threshold" AND r."DepartmentId" IS NOT DISTINCT FROM "ApprovalRule_GetLastRevision"."DepartmentId"
        AND r."ApplicationId" = "ApprovalRule_GetLastRevision"."ApplicationId" AND r."ObjectId" = "ApprovalRule_GetLastRevision"."ApprovalRuleObjectId"
$$;

-- The department's own rules, not deleted (Filter.ByDepartment).
CREATE FUNCTION "ApprovalRule_GetByDepartment"("DepartmentId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT count(*)::integer, "ApprovalRule_Rows"(array_agg(r."RuleID" ORDER BY r."Threshold", r."RuleID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
    FROM "ApprovalRule" r WHERE r."DepartmentId" = "ApprovalRule_GetByDepartment"."DepartmentId" AND NOT r."IsDelete"
$$;

-- QvApprovalRule: the versions made from the rule parentRuleId.
CREATE FUNCTION "QvApprovalRule_GetByParent"("parentRuleId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT count(*)::integer, "ApprovalRule_Rows"(array_agg(r."RuleID" ORDER BY r."RuleID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
    FROM "ApprovalRule" r WHERE r."EditParentRuleID" = "QvApprovalRule_GetByParent"."parentRuleId"
$$;

-- The rules for all departments from zero (current, not deleted) of the application and object
-- made after RuleId (Filter.AtLeastOne): none means RuleId is the latest such rule, the one shown
-- under the default name.
CREATE FUNCTION "ApprovalRule_GetAtLeastOne"("RuleId" integer, "ApplicationId" integer, "ApprovalRuleObjectId" integer, "IsLatest" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT count(*)::integer, "ApprovalRule_Rows"(array_agg(r."RuleID" ORDER BY r."RuleID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
    FROM "ApprovalRule" r
    WHERE r."RuleID" > "ApprovalRule_GetAtLeastOne"."RuleId" AND r."ApplicationId" = "ApprovalRule_GetAtLeastOne"."ApplicationId"
        AND r."ObjectId" = "ApprovalRule_GetAtLeastOne"."ApprovalRuleObjectId" AND r."Threshold" = 0 AND r."DepartmentId" IS NULL
        AND r."Status" = 2 AND NOT r."IsDelete"
$$;
