-- dbo.SupplierApproval (SupplierApproval) and its procedures.
CREATE TABLE "SupplierApproval" (
    "Id" serial,
    "ApplicationId" integer NOT NULL,
    "ApprovalRuleStepId" integer NOT NULL,
    "AsProxyOf" integer,
    "Date" timestamp NOT NULL,
    "DepartmentId" integer NOT NULL,
    "EditRevisionNumber" integer NOT NULL,
    "Notes" varchar,
    "NumberOfRequiredApprovers" integer NOT NULL,
    "ProxyUserFullName" varchar,
    "Status" integer NOT NULL,
    "StepNumber" integer NOT NULL,
    "SupplierId" integer NOT NULL,
    "Threshold" numeric NOT NULL,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "SupplierApproval_Insert"(INOUT "Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "AsProxyOf" integer, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "Notes" varchar, "NumberOfRequiredApprovers" integer, "ProxyUserFullName" varchar, "Status" integer, "StepNumber" integer, "SupplierId" integer, "Threshold" numeric, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "SupplierApproval" ("ApplicationId", "ApprovalRuleStepId", "AsProxyOf", "Date", "DepartmentId", "EditRevisionNumber", "Notes", "NumberOfRequiredApprovers", "ProxyUserFullName", "Status", "StepNumber", "SupplierId", "Threshold", "UserId")
        VALUES ("SupplierApproval_Insert"."ApplicationId", "SupplierApproval_Insert"."ApprovalRuleStepId", "SupplierApproval_Insert"."AsProxyOf", "SupplierApproval_Insert"."Date", "SupplierApproval_Insert"."DepartmentId", "SupplierApproval_Insert"."EditRevisionNumber", "SupplierApproval_Insert"."Notes", "SupplierApproval_Insert"."NumberOfRequiredApprovers", "SupplierApproval_Insert"."ProxyUserFullName", "SupplierApproval_Insert"."Status", "SupplierApproval_Insert"."StepNumber", "SupplierApproval_Insert"."SupplierId", "SupplierApproval_Insert"."Threshold", "SupplierApproval_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "SupplierApproval_Update"("Id" integer, "ApplicationId" integer, "ApprovalRuleStepId" integer, "AsProxyOf" integer, "Date" timestamp, "DepartmentId" integer, "EditRevisionNumber" integer, "Notes" varchar, "NumberOfRequiredApprovers" integer, "ProxyUserFullName" varchar, "Status" integer, "StepNumber" integer, "SupplierId" integer, "Threshold" numeric, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "SupplierApproval" t SET "ApplicationId" = "SupplierApproval_Update"."ApplicationId", "ApprovalRuleStepId" = "SupplierApproval_Update"."ApprovalRuleStepId", "AsProxyOf" = "SupplierApproval_Update"."AsProxyOf", "Date" = "SupplierApproval_Update"."Date", "DepartmentId" = "SupplierApproval_Update"."DepartmentId", "EditRevisionNumber" = "SupplierApproval_Update"."EditRevisionNumber", "Notes" = "SupplierApproval_Update"."Notes", "NumberOfRequiredApprovers" = "SupplierApproval_Update"."NumberOfRequiredApprovers", "ProxyUserFullName" = "SupplierApproval_Update"."ProxyUserFullName", "Status" = "SupplierApproval_Update"."Status", "StepNumber" = "SupplierApproval_Update"."StepNumber", "SupplierId" = "SupplierApproval_Update"."SupplierId", "Threshold" = "SupplierApproval_Update"."Threshold", "UserId" = "SupplierApproval_Update"."UserId"
        WHERE t."Id" = "SupplierApproval_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "SupplierApproval_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "SupplierApproval" t WHERE t."Id" = "SupplierApproval_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Supplier approvals with their approver's name and address and their step's type, in the order
-- they were made unless asked otherwise.
CREATE FUNCTION "SupplierApproval_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, u."User_EmailId" AS "UserEmail", concat_ws('' '', u."User_FirstName", u."User_LastName") AS "UserFullName",
            st."StepType"
        FROM "SupplierApproval" t LEFT JOIN "User_Master" u ON u."User_Id" = t."UserId" LEFT JOIN "ApprovalRuleStep" st ON st."Id" = t."ApprovalRuleStepId"' $f$;

CREATE FUNCTION "SupplierApproval_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("SupplierApproval_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "SupplierApproval_GetBySupplier"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierApproval_Select"() || ' WHERE t."SupplierId" = ($1->>''SupplierId'')::integer',
        jsonb_build_object('SupplierId', "SupplierId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The approvals (status Approved) given to a supplier at a step.
CREATE FUNCTION "SupplierApproval_GetBySupplierStepApproved"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierId" integer DEFAULT NULL, "ApprovalRuleStepId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierApproval_Select"() || ' WHERE t."SupplierId" = ($1->>''SupplierId'')::integer AND t."ApprovalRuleStepId" = ($1->>''ApprovalRuleStepId'')::integer AND t."Status" = 1',
        jsonb_build_object('SupplierId', "SupplierId", 'ApprovalRuleStepId', "ApprovalRuleStepId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- Every supplier approval.
CREATE FUNCTION "SupplierApproval_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierApproval_Select"(), NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;
