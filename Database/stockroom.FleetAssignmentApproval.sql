-- stockroom.FleetAssignmentApproval (FleetAssignmentApproval) and its procedures.
CREATE TABLE stockroom."FleetAssignmentApproval" (
    "Id" serial,
    "ApplicationId" integer NOT NULL,
    "ApprovalRuleStepId" integer NOT NULL,
    "ApprovalType" integer NOT NULL,
    "AsProxyOf" integer,
    "AsProxyOfEmailId" varchar,
    "Date" timestamp NOT NULL,
    "DepartmentId" integer NOT NULL,
    "EditRevisionNumber" integer NOT NULL,
    "FleetAssignmentId" integer NOT NULL,
    "InheritApprovePermissions" boolean NOT NULL,
    "Notes" varchar,
    "NumberOfRequiredApprovers" integer NOT NULL,
    "Status" integer NOT NULL,
    "StepNumber" integer NOT NULL,
    "Threshold" numeric NOT NULL,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- What every read of a FleetAssignmentApproval row selects (t), with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."FleetAssignmentApproval_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, u."User_EmailId" AS "UserEmail", concat_ws(' ', u."User_FirstName", u."User_LastName") AS "UserFullName",
        concat_ws(' ', p."User_FirstName", p."User_LastName") AS "AsProxyOfFullName"
    FROM stockroom."FleetAssignmentApproval" t
        LEFT JOIN "User_Master" u ON u."User_Id" = t."UserId"
        LEFT JOIN "User_Master" p ON p."User_Id" = t."AsProxyOf"
$q$ $f$;

CREATE FUNCTION stockroom."FleetAssignmentApproval_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."FleetAssignmentApproval_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentApproval_Insert"(INOUT "Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "ApprovalType" integer, "AsProxyOf" integer, "AsProxyOfEmailId" varchar, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "FleetAssignmentId" integer, "InheritApprovePermissions" boolean, "Notes" varchar, "NumberOfRequiredApprovers" integer, "Status" integer, "StepNumber" integer, "Threshold" numeric, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetAssignmentApproval" ("ApplicationId", "ApprovalRuleStepId", "ApprovalType", "AsProxyOf", "AsProxyOfEmailId", "Date", "DepartmentId", "EditRevisionNumber", "FleetAssignmentId", "InheritApprovePermissions", "Notes", "NumberOfRequiredApprovers", "Status", "StepNumber", "Threshold", "UserId")
        VALUES ("FleetAssignmentApproval_Insert"."ApplicationId", "FleetAssignmentApproval_Insert"."ApprovalRuleStepId", "FleetAssignmentApproval_Insert"."ApprovalType", "FleetAssignmentApproval_Insert"."AsProxyOf", "FleetAssignmentApproval_Insert"."AsProxyOfEmailId", "FleetAssignmentApproval_Insert"."Date", "FleetAssignmentApproval_Insert"."DepartmentId", "FleetAssignmentApproval_Insert"."EditRevisionNumber", "FleetAssignmentApproval_Insert"."FleetAssignmentId", "FleetAssignmentApproval_Insert"."InheritApprovePermissions", "FleetAssignmentApproval_Insert"."Notes", "FleetAssignmentApproval_Insert"."NumberOfRequiredApprovers", "FleetAssignmentApproval_Insert"."Status", "FleetAssignmentApproval_Insert"."StepNumber", "FleetAssignmentApproval_Insert"."Threshold", "FleetAssignmentApproval_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetAssignmentApproval_Update"("Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "ApprovalType" integer, "AsProxyOf" integer, "AsProxyOfEmailId" varchar, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "FleetAssignmentId" integer, "InheritApprovePermissions" boolean, "Notes" varchar, "NumberOfRequiredApprovers" integer, "Status" integer, "StepNumber" integer, "Threshold" numeric, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetAssignmentApproval" t SET "ApplicationId" = "FleetAssignmentApproval_Update"."ApplicationId", "ApprovalRuleStepId" = "FleetAssignmentApproval_Update"."ApprovalRuleStepId", "ApprovalType" = "FleetAssignmentApproval_Update"."ApprovalType", "AsProxyOf" = "FleetAssignmentApproval_Update"."AsProxyOf", "AsProxyOfEmailId" = "FleetAssignmentApproval_Update"."AsProxyOfEmailId", "Date" = "FleetAssignmentApproval_Update"."Date", "DepartmentId" = "FleetAssignmentApproval_Update"."DepartmentId", "EditRevisionNumber" = "FleetAssignmentApproval_Update"."EditRevisionNumber", "FleetAssignmentId" = "FleetAssignmentApproval_Update"."FleetAssignmentId", "InheritApprovePermissions" = "FleetAssignmentApproval_Update"."InheritApprovePermissions", "Notes" = "FleetAssignmentApproval_Update"."Notes", "NumberOfRequiredApprovers" = "FleetAssignmentApproval_Update"."NumberOfRequiredApprovers", "Status" = "FleetAssignmentApproval_Update"."Status", "StepNumber" = "FleetAssignmentApproval_Update"."StepNumber", "Threshold" = "FleetAssignmentApproval_Update"."Threshold", "UserId" = "FleetAssignmentApproval_Update"."UserId"
        WHERE t."Id" = "FleetAssignmentApproval_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetAssignmentApproval_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetAssignmentApproval" t WHERE t."Id" = "FleetAssignmentApproval_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetAssignmentApproval_GetByFleetAssignment"("FleetAssignmentId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignmentApproval_Select"() || ' WHERE t."FleetAssignmentId" = ($1->>''FleetAssignmentId'')::integer',
        jsonb_build_object('FleetAssignmentId', "FleetAssignmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentApproval_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignmentApproval_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentApproval_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignmentApproval_Select"() || ' WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentApproval_GetByAssignmentStepApproved"("FleetAssignmentId" integer, "ApprovalRuleStepId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignmentApproval_Select"() || ' WHERE t."FleetAssignmentId" = ($1->>''FleetAssignmentId'')::integer AND t."ApprovalRuleStepId" = ($1->>''ApprovalRuleStepId'')::integer AND t."Status" = 1',
        jsonb_build_object('FleetAssignmentId', "FleetAssignmentId", 'ApprovalRuleStepId', "ApprovalRuleStepId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
