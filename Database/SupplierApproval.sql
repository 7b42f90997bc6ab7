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

CREATE FUNCTION "SupplierApproval_Get"("Id" integer) RETURNS SETOF "SupplierApproval"
LANGUAGE sql AS $$
    SELECT * FROM "SupplierApproval" t WHERE t."Id" = "SupplierApproval_Get"."Id"
$$;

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
