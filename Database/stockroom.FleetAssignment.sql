-- stockroom.FleetAssignment (FleetAssignment) and its procedures.
CREATE TABLE stockroom."FleetAssignment" (
    "Id" serial,
    "AssignedForId" integer,
    "AuthorizedById" integer,
    "AuthorizedDate" timestamp,
    "CancelledById" integer,
    "CancelledDate" timestamp,
    "Comments" varchar,
    "CompanyId" integer,
    "CurrentApprovalRuleStepId" integer,
    "DeliveryDate" timestamp NOT NULL,
    "DeliveryLocationId" integer,
    "DeliveryName" varchar,
    "DepartmentId" integer,
    "EditById" integer,
    "EditComment" varchar,
    "EditParentId" integer,
    "EditPendingChangeId" integer,
    "EditRevisionNumber" integer NOT NULL,
    "EditStatus" integer NOT NULL,
    "ForwardToId" integer,
    "IsAutomaticForward" boolean NOT NULL,
    "IsClosed" boolean NOT NULL,
    "IsLastApprovalInStep" boolean NOT NULL,
    "IsOpened" boolean NOT NULL,
    "ParentAssignmentId" integer,
    "PendingChangeId" integer,
    "ReasonComment" varchar,
    "ReasonId" integer NOT NULL,
    "RejectedById" integer,
    "RejectedDate" timestamp,
    "RequestedById" integer NOT NULL,
    "Status" integer NOT NULL,
    "SupplyLocationId" integer,
    "Type" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetAssignment_Get"("Id" integer) RETURNS SETOF stockroom."FleetAssignment"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetAssignment" t WHERE t."Id" = "FleetAssignment_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetAssignment_Insert"(INOUT "Id" integer, "AssignedForId" integer, "AuthorizedById" integer, "AuthorizedDate" timestamp, "CancelledById" integer, "CancelledDate" timestamp, "Comments" varchar, "CompanyId" integer, "CurrentApprovalRuleStepId" integer, "DeliveryDate" timestamp, "DeliveryLocationId" integer, "DeliveryName" varchar, "DepartmentId" integer, "EditById" integer, "EditComment" varchar, "EditParentId" integer, "EditPendingChangeId" integer, "EditRevisionNumber" integer, "EditStatus" integer, "ForwardToId" integer, "IsAutomaticForward" boolean, "IsClosed" boolean, "IsLastApprovalInStep" boolean, "IsOpened" boolean, "ParentAssignmentId" integer, "PendingChangeId" integer, "ReasonComment" varchar, "ReasonId" integer, "RejectedById" integer, "RejectedDate" timestamp, "RequestedById" integer, "Status" integer, "SupplyLocationId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetAssignment" ("AssignedForId", "AuthorizedById", "AuthorizedDate", "CancelledById", "CancelledDate", "Comments", "CompanyId", "CurrentApprovalRuleStepId", "DeliveryDate", "DeliveryLocationId", "DeliveryName", "DepartmentId", "EditById", "EditComment", "EditParentId", "EditPendingChangeId", "EditRevisionNumber", "EditStatus", "ForwardToId", "IsAutomaticForward", "IsClosed", "IsLastApprovalInStep", "IsOpened", "ParentAssignmentId", "PendingChangeId", "ReasonComment", "ReasonId", "RejectedById", "RejectedDate", "RequestedById", "Status", "SupplyLocationId", "Type", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("FleetAssignment_Insert"."AssignedForId", "FleetAssignment_Insert"."AuthorizedById", "FleetAssignment_Insert"."AuthorizedDate", "FleetAssignment_Insert"."CancelledById", "FleetAssignment_Insert"."CancelledDate", "FleetAssignment_Insert"."Comments", "FleetAssignment_Insert"."CompanyId", "FleetAssignment_Insert"."CurrentApprovalRuleStepId", "FleetAssignment_Insert"."DeliveryDate", "FleetAssignment_Insert"."DeliveryLocationId", "FleetAssignment_Insert"."DeliveryName", "FleetAssignment_Insert"."DepartmentId", "FleetAssignment_Insert"."EditById", "FleetAssignment_Insert"."EditComment", "FleetAssignment_Insert"."EditParentId", "FleetAssignment_Insert"."EditPendingChangeId", "FleetAssignment_Insert"."EditRevisionNumber", "FleetAssignment_Insert"."EditStatus", "FleetAssignment_Insert"."ForwardToId", "FleetAssignment_Insert"."IsAutomaticForward", "FleetAssignment_Insert"."IsClosed", "FleetAssignment_Insert"."IsLastApprovalInStep", "FleetAssignment_Insert"."IsOpened", "FleetAssignment_Insert"."ParentAssignmentId", "FleetAssignment_Insert"."PendingChangeId", "FleetAssignment_Insert"."ReasonComment", "FleetAssignment_Insert"."ReasonId", "FleetAssignment_Insert"."RejectedById", "FleetAssignment_Insert"."RejectedDate", "FleetAssignment_Insert"."RequestedById", "FleetAssignment_Insert"."Status", "FleetAssignment_Insert"."SupplyLocationId", "FleetAssignment_Insert"."Type", "FleetAssignment_Insert"."CreatedBy", "FleetAssignment_Insert"."CreatedOn", "FleetAssignment_Insert"."ModifiedBy", "FleetAssignment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetAssignment_Update"("Id" integer, "AssignedForId" integer, "AuthorizedById" integer, "AuthorizedDate" timestamp, "CancelledById" integer, "CancelledDate" timestamp, "Comments" varchar, "CompanyId" integer, "CurrentApprovalRuleStepId" integer, "DeliveryDate" timestamp, "DeliveryLocationId" integer, "DeliveryName" varchar, "DepartmentId" integer, "EditById" integer, "EditComment" varchar, "EditParentId" integer, "EditPendingChangeId" integer, "EditRevisionNumber" integer, "EditStatus" integer, "ForwardToId" integer, "IsAutomaticForward" boolean, "IsClosed" boolean, "IsLastApprovalInStep" boolean, "IsOpened" boolean, "ParentAssignmentId" integer, "PendingChangeId" integer, "ReasonComment" varchar, "ReasonId" integer, "RejectedById" integer, "RejectedDate" timestamp, "RequestedById" integer, "Status" integer, "SupplyLocationId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetAssignment" t SET "AssignedForId" = "FleetAssignment_Update"."AssignedForId", "AuthorizedById" = "FleetAssignment_Update"."AuthorizedById", "AuthorizedDate" = "FleetAssignment_Update"."AuthorizedDate", "CancelledById" = "FleetAssignment_Update"."CancelledById", "CancelledDate" = "FleetAssignment_Update"."CancelledDate", "Comments" = "FleetAssignment_Update"."Comments", "CompanyId" = "FleetAssignment_Update"."CompanyId", "CurrentApprovalRuleStepId" = "FleetAssignment_Update"."CurrentApprovalRuleStepId", "DeliveryDate" = "FleetAssignment_Update"."DeliveryDate", "DeliveryLocationId" = "FleetAssignment_Update"."DeliveryLocationId", "DeliveryName" = "FleetAssignment_Update"."DeliveryName", "DepartmentId" = "FleetAssignment_Update"."DepartmentId", "EditById" = "FleetAssignment_Update"."EditById", "EditComment" = "FleetAssignment_Update"."EditComment", "EditParentId" = "FleetAssignment_Update"."EditParentId", "EditPendingChangeId" = "FleetAssignment_Update"."EditPendingChangeId", "EditRevisionNumber" = "FleetAssignment_Update"."EditRevisionNumber", "EditStatus" = "FleetAssignment_Update"."EditStatus", "ForwardToId" = "FleetAssignment_Update"."ForwardToId", "IsAutomaticForward" = "FleetAssignment_Update"."IsAutomaticForward", "IsClosed" = "FleetAssignment_Update"."IsClosed", "IsLastApprovalInStep" = "FleetAssignment_Update"."IsLastApprovalInStep", "IsOpened" = "FleetAssignment_Update"."IsOpened", "ParentAssignmentId" = "FleetAssignment_Update"."ParentAssignmentId", "PendingChangeId" = "FleetAssignment_Update"."PendingChangeId", "ReasonComment" = "FleetAssignment_Update"."ReasonComment", "ReasonId" = "FleetAssignment_Update"."ReasonId", "RejectedById" = "FleetAssignment_Update"."RejectedById", "RejectedDate" = "FleetAssignment_Update"."RejectedDate", "RequestedById" = "FleetAssignment_Update"."RequestedById", "Status" = "FleetAssignment_Update"."Status", "SupplyLocationId" = "FleetAssignment_Update"."SupplyLocationId", "Type" = "FleetAssignment_Update"."Type", "CreatedBy" = "FleetAssignment_Update"."CreatedBy", "CreatedOn" = "FleetAssignment_Update"."CreatedOn", "ModifiedBy" = "FleetAssignment_Update"."ModifiedBy", "ModifiedOn" = "FleetAssignment_Update"."ModifiedOn"
        WHERE t."Id" = "FleetAssignment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetAssignment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetAssignment" t WHERE t."Id" = "FleetAssignment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
