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

CREATE FUNCTION stockroom."StockRequisitionApproval_Get"("Id" integer) RETURNS SETOF stockroom."StockRequisitionApproval"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionApproval" t WHERE t."Id" = "StockRequisitionApproval_Get"."Id"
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
