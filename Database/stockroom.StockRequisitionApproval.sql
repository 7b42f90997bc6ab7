-- stockroom.StockRequisitionApproval (StockRequisitionApproval) and its procedures.
CREATE TABLE stockroom."StockRequisitionApproval" (
    "Id" serial,
    "ApplicationId" integer NOT NULL,
    "ApprovalRuleStepId" integer NOT NULL,
    "ApprovalType" integer NOT NULL,
    "AsProxyOf" integer,
    "AsProxyOfEmailId" varchar,
    "Date" timestamp NOT NULL,
    "DepartmentId" integer NOT NULL,
    "EditRevisionNumber" integer NOT NULL,
    "InheritApprovePermissions" boolean NOT NULL,
    "Notes" varchar,
    "NumberOfRequiredApprovers" integer NOT NULL,
    "Status" integer NOT NULL,
    "StepNumber" integer NOT NULL,
    "StockRequisitionId" integer NOT NULL,
    "Threshold" numeric NOT NULL,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- What every read of an approval selects (t): its approver's and the one stood in for. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockRequisitionApproval_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, u."User_EmailId" AS "UserEmail", concat_ws(' ', u."User_FirstName", u."User_LastName") AS "UserFullName",
        concat_ws(' ', p."User_FirstName", p."User_LastName") AS "AsProxyOfFullName"
    FROM stockroom."StockRequisitionApproval" t
        LEFT JOIN "User_Master" u ON u."User_Id" = t."UserId"
        LEFT JOIN "User_Master" p ON p."User_Id" = t."AsProxyOf"
$q$ $f$;

CREATE FUNCTION stockroom."StockRequisitionApproval_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockRequisitionApproval_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."StockRequisitionApproval_Insert"(INOUT "Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "ApprovalType" integer, "AsProxyOf" integer, "AsProxyOfEmailId" varchar, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "InheritApprovePermissions" boolean, "Notes" varchar, "NumberOfRequiredApprovers" integer, "Status" integer, "StepNumber" integer, "StockRequisitionId" integer, "Threshold" numeric, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionApproval" ("ApplicationId", "ApprovalRuleStepId", "ApprovalType", "AsProxyOf", "AsProxyOfEmailId", "Date", "DepartmentId", "EditRevisionNumber", "InheritApprovePermissions", "Notes", "NumberOfRequiredApprovers", "Status", "StepNumber", "StockRequisitionId", "Threshold", "UserId")
        VALUES ("StockRequisitionApproval_Insert"."ApplicationId", "StockRequisitionApproval_Insert"."ApprovalRuleStepId", "StockRequisitionApproval_Insert"."ApprovalType", "StockRequisitionApproval_Insert"."AsProxyOf", "StockRequisitionApproval_Insert"."AsProxyOfEmailId", "StockRequisitionApproval_Insert"."Date", "StockRequisitionApproval_Insert"."DepartmentId", "StockRequisitionApproval_Insert"."EditRevisionNumber", "StockRequisitionApproval_Insert"."InheritApprovePermissions", "StockRequisitionApproval_Insert"."Notes", "StockRequisitionApproval_Insert"."NumberOfRequiredApprovers", "StockRequisitionApproval_Insert"."Status", "StockRequisitionApproval_Insert"."StepNumber", "StockRequisitionApproval_Insert"."StockRequisitionId", "StockRequisitionApproval_Insert"."Threshold", "StockRequisitionApproval_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionApproval_Update"("Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "ApprovalType" integer, "AsProxyOf" integer, "AsProxyOfEmailId" varchar, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "InheritApprovePermissions" boolean, "Notes" varchar, "NumberOfRequiredApprovers" integer, "Status" integer, "StepNumber" integer, "StockRequisitionId" integer, "Threshold" numeric, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionApproval" t SET "ApplicationId" = "StockRequisitionApproval_Update"."ApplicationId", "ApprovalRuleStepId" = "StockRequisitionApproval_Update"."ApprovalRuleStepId", "ApprovalType" = "StockRequisitionApproval_Update"."ApprovalType", "AsProxyOf" = "StockRequisitionApproval_Update"."AsProxyOf", "AsProxyOfEmailId" = "StockRequisitionApproval_Update"."AsProxyOfEmailId", "Date" = "StockRequisitionApproval_Update"."Date", "DepartmentId" = "StockRequisitionApproval_Update"."DepartmentId", "EditRevisionNumber" = "StockRequisitionApproval_Update"."EditRevisionNumber", "InheritApprovePermissions" = "StockRequisitionApproval_Update"."InheritApprovePermissions", "Notes" = "StockRequisitionApproval_Update"."Notes", "NumberOfRequiredApprovers" = "StockRequisitionApproval_Update"."NumberOfRequiredApprovers", "Status" = "StockRequisitionApproval_Update"."Status", "StepNumber" = "StockRequisitionApproval_Update"."StepNumber", "StockRequisitionId" = "StockRequisitionApproval_Update"."StockRequisitionId", "Threshold" = "StockRequisitionApproval_Update"."Threshold", "UserId" = "StockRequisitionApproval_Update"."UserId"
        WHERE t."Id" = "StockRequisitionApproval_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionApproval_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionApproval" t WHERE t."Id" = "StockRequisitionApproval_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The approvals given on a requisition.
CREATE FUNCTION stockroom."StockRequisitionApproval_GetByStockRequisition"("StockRequisitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionApproval_Select"() || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The approvals of a user.
CREATE FUNCTION stockroom."StockRequisitionApproval_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionApproval_Select"() || ' WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The approvals given (status Approved) on a step of a requisition.
CREATE FUNCTION stockroom."StockRequisitionApproval_GetByRequisitionStepApproved"("StockRequisitionId" integer, "ApprovalRuleStepId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionApproval_Select"() || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer AND t."ApprovalRuleStepId" = ($1->>''ApprovalRuleStepId'')::integer AND t."Status" = 1',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId", 'ApprovalRuleStepId', "ApprovalRuleStepId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvUserRequisitionApprovePermissionForDepartment: the user, when the user may approve the
-- requisition at its current step: one of the step's approvers, or the proxy of one who is out of
-- the office at Now; with advanced approval, only within the user's transaction limit (if any).
-- UserExpenditure: the department's requisitions the user authorised this month (the site's:
-- Now moved by Offset hours), the requisition and the one it revises left out.
CREATE FUNCTION stockroom."qvUserRequisitionApprovePermissionForDepartment_Get"("UserId" integer, "DepartmentId" integer,
    "Amount" numeric, "RequisitionId" integer, "ExcludeOrderId" integer, "CurrentApprovalRuleStepId" integer, "Now" timestamp,
    "Offset" integer, "IsAdvancedApproval" boolean, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN "Rows" FOR SELECT u."User_Id" AS "UserId", u."User_EmailId" AS "UserEmail",
            concat_ws(' ', u."User_FirstName", u."User_LastName") AS "FullName", d."Name" AS "DepartmentName", spent.total AS "UserExpenditure"
        FROM "User_Master" u LEFT JOIN "Department" d ON d."Id" = "DepartmentId" LEFT JOIN "Account" a ON a."Id" = u."AccountID"
        LEFT JOIN LATERAL (SELECT coalesce(sum(r."RequisitionTotal"), 0) AS total FROM stockroom."StockRequisition" r
            WHERE r."AuthorizedById" = u."User_Id" AND r."DepartmentId" = "DepartmentId" AND r."Id" <> coalesce("RequisitionId", 0) AND r."Id" <> coalesce("ExcludeOrderId", 0)
                AND date_trunc('month', r."AuthorizedDate" + make_interval(hours => "Offset")) = date_trunc('month', "Now" + make_interval(hours => "Offset"))) spent ON true
        WHERE u."User_Id" = "UserId" AND u."User_IsActive" AND NOT u."IsDeleted"
            AND (NOT coalesce("IsAdvancedApproval", false) OR coalesce("Amount", 0) <= coalesce(a."TransactionLimit", coalesce("Amount", 0)))
            AND EXISTS (SELECT 1 FROM "ApprovalRuleStepUser" su JOIN "User_Master" approver ON approver."User_Id" = su."UserId"
                WHERE su."ApprovalRuleStepId" = "CurrentApprovalRuleStepId"
                    AND (su."UserId" = u."User_Id" OR (approver."ProxyId" = u."User_Id" AND approver."OutOfTheOffice"
                        AND "Now" >= coalesce(approver."OutOfTheOfficeFrom", "Now") AND "Now" <= coalesce(approver."OutOfTheOfficeTo", "Now"))));
END
$$;

-- The approval of a user (standing in for AsProxyOf, or for no one) at a step of a requisition.
CREATE FUNCTION stockroom."StockRequisitionApproval_GetByRequisitionStepUser"("StockRequisitionId" integer, "ApprovalRuleStepId" integer,
    "UserId" integer, "AsProxyOf" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockRequisitionApproval_Select"() || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer
            AND t."ApprovalRuleStepId" = ($1->>''ApprovalRuleStepId'')::integer AND t."UserId" = ($1->>''UserId'')::integer
            AND t."AsProxyOf" IS NOT DISTINCT FROM ($1->>''AsProxyOf'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId", 'ApprovalRuleStepId', "ApprovalRuleStepId", 'UserId', "UserId", 'AsProxyOf', "AsProxyOf"), 1, 1) p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."StockRequisitionApproval_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionApproval_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
