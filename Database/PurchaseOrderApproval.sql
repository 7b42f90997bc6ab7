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

CREATE FUNCTION "PurchaseOrderApproval_Get"("Id" integer) RETURNS SETOF "PurchaseOrderApproval"
LANGUAGE sql AS $$
    SELECT * FROM "PurchaseOrderApproval" t WHERE t."Id" = "PurchaseOrderApproval_Get"."Id"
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
