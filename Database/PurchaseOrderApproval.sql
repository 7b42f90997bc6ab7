-- dbo.PurchaseOrderApproval (PurchaseOrderApproval) and its procedures.
CREATE TABLE "PurchaseOrderApproval" (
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
    "PurchaseRequestOrderId" integer NOT NULL,
    "Status" integer NOT NULL,
    "StepNumber" integer NOT NULL,
    "Threshold" numeric NOT NULL,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- The approvals, with the approver's e-mail and name and the name of whom the approver stands in
-- for.
CREATE FUNCTION "PurchaseOrderApproval_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT a.*, u."User_EmailId" AS "UserEmail", concat_ws('' '', u."User_FirstName", u."User_LastName") AS "UserFullName",
            nullif(concat_ws('' '', p."User_FirstName", p."User_LastName"), '''') AS "AsProxyOfFullName"
        FROM "PurchaseOrderApproval" a
        LEFT JOIN "User_Master" u ON u."User_Id" = a."UserId"
        LEFT JOIN "User_Master" p ON p."User_Id" = a."AsProxyOf"' $f$;

CREATE FUNCTION "PurchaseOrderApproval_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("PurchaseOrderApproval_Select"() || ' WHERE a."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "PurchaseOrderApproval_Insert"(INOUT "Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "ApprovalType" integer, "AsProxyOf" integer, "AsProxyOfEmailId" varchar, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "InheritApprovePermissions" boolean, "Notes" varchar, "NumberOfRequiredApprovers" integer, "PurchaseRequestOrderId" integer, "Status" integer, "StepNumber" integer, "Threshold" numeric, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseOrderApproval" ("ApplicationId", "ApprovalRuleStepId", "ApprovalType", "AsProxyOf", "AsProxyOfEmailId", "Date", "DepartmentId", "EditRevisionNumber", "InheritApprovePermissions", "Notes", "NumberOfRequiredApprovers", "PurchaseRequestOrderId", "Status", "StepNumber", "Threshold", "UserId")
        VALUES ("PurchaseOrderApproval_Insert"."ApplicationId", "PurchaseOrderApproval_Insert"."ApprovalRuleStepId", "PurchaseOrderApproval_Insert"."ApprovalType", "PurchaseOrderApproval_Insert"."AsProxyOf", "PurchaseOrderApproval_Insert"."AsProxyOfEmailId", "PurchaseOrderApproval_Insert"."Date", "PurchaseOrderApproval_Insert"."DepartmentId", "PurchaseOrderApproval_Insert"."EditRevisionNumber", "PurchaseOrderApproval_Insert"."InheritApprovePermissions", "PurchaseOrderApproval_Insert"."Notes", "PurchaseOrderApproval_Insert"."NumberOfRequiredApprovers", "PurchaseOrderApproval_Insert"."PurchaseRequestOrderId", "PurchaseOrderApproval_Insert"."Status", "PurchaseOrderApproval_Insert"."StepNumber", "PurchaseOrderApproval_Insert"."Threshold", "PurchaseOrderApproval_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseOrderApproval_Update"("Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "ApprovalType" integer, "AsProxyOf" integer, "AsProxyOfEmailId" varchar, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "InheritApprovePermissions" boolean, "Notes" varchar, "NumberOfRequiredApprovers" integer, "PurchaseRequestOrderId" integer, "Status" integer, "StepNumber" integer, "Threshold" numeric, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseOrderApproval" t SET "ApplicationId" = "PurchaseOrderApproval_Update"."ApplicationId", "ApprovalRuleStepId" = "PurchaseOrderApproval_Update"."ApprovalRuleStepId", "ApprovalType" = "PurchaseOrderApproval_Update"."ApprovalType", "AsProxyOf" = "PurchaseOrderApproval_Update"."AsProxyOf", "AsProxyOfEmailId" = "PurchaseOrderApproval_Update"."AsProxyOfEmailId", "Date" = "PurchaseOrderApproval_Update"."Date", "DepartmentId" = "PurchaseOrderApproval_Update"."DepartmentId", "EditRevisionNumber" = "PurchaseOrderApproval_Update"."EditRevisionNumber", "InheritApprovePermissions" = "PurchaseOrderApproval_Update"."InheritApprovePermissions", "Notes" = "PurchaseOrderApproval_Update"."Notes", "NumberOfRequiredApprovers" = "PurchaseOrderApproval_Update"."NumberOfRequiredApprovers", "PurchaseRequestOrderId" = "PurchaseOrderApproval_Update"."PurchaseRequestOrderId", "Status" = "PurchaseOrderApproval_Update"."Status", "StepNumber" = "PurchaseOrderApproval_Update"."StepNumber", "Threshold" = "PurchaseOrderApproval_Update"."Threshold", "UserId" = "PurchaseOrderApproval_Update"."UserId"
        WHERE t."Id" = "PurchaseOrderApproval_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseOrderApproval_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseOrderApproval" t WHERE t."Id" = "PurchaseOrderApproval_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- An order's approval of a step by an approver (standing in for AsProxyOf, or for nobody).
CREATE FUNCTION "PurchaseOrderApproval_GetByOrderStepUser"("PurchaseRequestOrderId" integer, "ApprovalRuleStepId" integer,
    "UserId" integer, "AsProxyOf" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("PurchaseOrderApproval_Select"() || ' WHERE a."PurchaseRequestOrderId" = ($1->>''PurchaseRequestOrderId'')::integer
            AND a."ApprovalRuleStepId" = ($1->>''ApprovalRuleStepId'')::integer AND a."UserId" = ($1->>''UserId'')::integer
            AND a."AsProxyOf" IS NOT DISTINCT FROM ($1->>''AsProxyOf'')::integer',
        jsonb_build_object('PurchaseRequestOrderId', "PurchaseRequestOrderId", 'ApprovalRuleStepId', "ApprovalRuleStepId", 'UserId', "UserId",
            'AsProxyOf', "AsProxyOf"), "DefaultOrder" => '-"Id"')
$$;

-- An approval of the order by the user, or by one who stands in for the user.
CREATE FUNCTION "PurchaseOrderApproval_GetByOrderUserInheritProxy"("PurchaseRequestOrderId" integer, "UserId" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("PurchaseOrderApproval_Select"() || ' WHERE a."PurchaseRequestOrderId" = ($1->>''PurchaseRequestOrderId'')::integer
            AND ($1->>''UserId'')::integer IN (a."UserId", a."AsProxyOf")',
        jsonb_build_object('PurchaseRequestOrderId', "PurchaseRequestOrderId", 'UserId', "UserId"))
$$;

-- An order's approvals (ByPurchaseOrder), a user's (ByUser), and those given on a step of an order
-- (GetByOrderStepApproved), in the order they were made.
CREATE FUNCTION "PurchaseOrderApproval_GetByPurchaseOrder"("PurchaseOrderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseOrderApproval_Select"() || ' WHERE a."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer',
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId"))
$$;

CREATE FUNCTION "PurchaseOrderApproval_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseOrderApproval_Select"() || ' WHERE a."UserId" = ($1->>''UserId'')::integer', jsonb_build_object('UserId', "UserId"))
$$;

CREATE FUNCTION "PurchaseOrderApproval_GetByOrderStepApproved"("PurchaseOrderId" integer, "ApprovalRuleStepId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseOrderApproval_Select"() || ' WHERE a."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer
            AND a."ApprovalRuleStepId" = ($1->>''ApprovalRuleStepId'')::integer AND a."Status" = 1',
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId", 'ApprovalRuleStepId', "ApprovalRuleStepId"))
$$;

-- Every approval of every order (All).
CREATE FUNCTION "PurchaseOrderApproval_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseOrderApproval_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
