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

CREATE FUNCTION "ApprovalRule_Get"("RuleID" integer) RETURNS SETOF "ApprovalRule"
LANGUAGE sql AS $$
    SELECT * FROM "ApprovalRule" t WHERE t."RuleID" = "ApprovalRule_Get"."RuleID"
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

CREATE OR REPLACE FUNCTION "ApprovalRule_GetByDepartment"("DepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "ApprovalRule" t' || ' WHERE (t."DepartmentId" IS NULL OR t."DepartmentId" = ($1->>''DepartmentId'')::integer)',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'RuleID'), "OrderDirection") p;
END
$$;
