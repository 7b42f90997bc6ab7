-- dbo.WorksOrderApproval (WorksOrderApproval) and its procedures.
CREATE TABLE "WorksOrderApproval" (
    "Id" serial,
    "ApplicationId" integer NOT NULL,
    "ApprovalRuleStepId" integer NOT NULL,
    "ApprovalType" integer NOT NULL,
    "AsProxyOf" integer,
    "AsProxyOfEmailId" varchar,
    "CurrentWorksOrderId" integer,
    "Date" timestamp NOT NULL,
    "DepartmentId" integer NOT NULL,
    "EditRevisionNumber" integer NOT NULL,
    "InheritApprovePermissions" boolean NOT NULL,
    "Notes" varchar,
    "NumberOfRequiredApprovers" integer NOT NULL,
    "Status" integer NOT NULL,
    "StepNumber" integer NOT NULL,
    "UserId" integer NOT NULL,
    "WorksOrderId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- What every read of WorksOrderApproval selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION "WorksOrderApproval_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, u."User_EmailId" AS "UserEmail", concat_ws(' ', u."User_FirstName", u."User_LastName") AS "UserFullName",
        concat_ws(' ', p."User_FirstName", p."User_LastName") AS "AsProxyOfFullName"
    FROM "WorksOrderApproval" t
        LEFT JOIN "User_Master" u ON u."User_Id" = t."UserId"
        LEFT JOIN "User_Master" p ON p."User_Id" = t."AsProxyOf"
$q$ $f$;

CREATE FUNCTION "WorksOrderApproval_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"("WorksOrderApproval_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION "WorksOrderApproval_Insert"(INOUT "Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "ApprovalType" integer, "AsProxyOf" integer, "AsProxyOfEmailId" varchar, "CurrentWorksOrderId" integer, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "InheritApprovePermissions" boolean, "Notes" varchar, "NumberOfRequiredApprovers" integer, "Status" integer, "StepNumber" integer, "UserId" integer, "WorksOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "WorksOrderApproval" ("ApplicationId", "ApprovalRuleStepId", "ApprovalType", "AsProxyOf", "AsProxyOfEmailId", "CurrentWorksOrderId", "Date", "DepartmentId", "EditRevisionNumber", "InheritApprovePermissions", "Notes", "NumberOfRequiredApprovers", "Status", "StepNumber", "UserId", "WorksOrderId")
        VALUES ("WorksOrderApproval_Insert"."ApplicationId", "WorksOrderApproval_Insert"."ApprovalRuleStepId", "WorksOrderApproval_Insert"."ApprovalType", "WorksOrderApproval_Insert"."AsProxyOf", "WorksOrderApproval_Insert"."AsProxyOfEmailId", "WorksOrderApproval_Insert"."CurrentWorksOrderId", "WorksOrderApproval_Insert"."Date", "WorksOrderApproval_Insert"."DepartmentId", "WorksOrderApproval_Insert"."EditRevisionNumber", "WorksOrderApproval_Insert"."InheritApprovePermissions", "WorksOrderApproval_Insert"."Notes", "WorksOrderApproval_Insert"."NumberOfRequiredApprovers", "WorksOrderApproval_Insert"."Status", "WorksOrderApproval_Insert"."StepNumber", "WorksOrderApproval_Insert"."UserId", "WorksOrderApproval_Insert"."WorksOrderId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "WorksOrderApproval_Update"("Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "ApprovalType" integer, "AsProxyOf" integer, "AsProxyOfEmailId" varchar, "CurrentWorksOrderId" integer, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "InheritApprovePermissions" boolean, "Notes" varchar, "NumberOfRequiredApprovers" integer, "Status" integer, "StepNumber" integer, "UserId" integer, "WorksOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "WorksOrderApproval" t SET "ApplicationId" = "WorksOrderApproval_Update"."ApplicationId", "ApprovalRuleStepId" = "WorksOrderApproval_Update"."ApprovalRuleStepId", "ApprovalType" = "WorksOrderApproval_Update"."ApprovalType", "AsProxyOf" = "WorksOrderApproval_Update"."AsProxyOf", "AsProxyOfEmailId" = "WorksOrderApproval_Update"."AsProxyOfEmailId", "CurrentWorksOrderId" = "WorksOrderApproval_Update"."CurrentWorksOrderId", "Date" = "WorksOrderApproval_Update"."Date", "DepartmentId" = "WorksOrderApproval_Update"."DepartmentId", "EditRevisionNumber" = "WorksOrderApproval_Update"."EditRevisionNumber", "InheritApprovePermissions" = "WorksOrderApproval_Update"."InheritApprovePermissions", "Notes" = "WorksOrderApproval_Update"."Notes", "NumberOfRequiredApprovers" = "WorksOrderApproval_Update"."NumberOfRequiredApprovers", "Status" = "WorksOrderApproval_Update"."Status", "StepNumber" = "WorksOrderApproval_Update"."StepNumber", "UserId" = "WorksOrderApproval_Update"."UserId", "WorksOrderId" = "WorksOrderApproval_Update"."WorksOrderId"
        WHERE t."Id" = "WorksOrderApproval_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "WorksOrderApproval_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "WorksOrderApproval" t WHERE t."Id" = "WorksOrderApproval_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION "WorksOrderApproval_GetByWorksOrder"("WorksOrderId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderApproval_Select"() || ' WHERE t."WorksOrderId" = ($1->>''WorksOrderId'')::integer',
        jsonb_build_object('WorksOrderId', "WorksOrderId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrderApproval_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderApproval_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrderApproval_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderApproval_Select"() || ' WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrderApproval_GetByWorksOrderStepApproved"("WorksOrderId" integer, "ApprovalRuleStepId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderApproval_Select"() || ' WHERE t."WorksOrderId" = ($1->>''WorksOrderId'')::integer AND t."ApprovalRuleStepId" = ($1->>''ApprovalRuleStepId'')::integer AND t."Status" = 1',
        jsonb_build_object('WorksOrderId', "WorksOrderId", 'ApprovalRuleStepId', "ApprovalRuleStepId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
