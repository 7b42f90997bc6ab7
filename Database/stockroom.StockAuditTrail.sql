-- stockroom.StockAuditTrail (StockAuditTrail) and its procedures.
CREATE TABLE stockroom."StockAuditTrail" (
    "Id" serial,
    "EventDate" timestamp NOT NULL,
    "InputQuantity" numeric NOT NULL,
    "InstanceId" integer,
    "OutputQuantity" numeric NOT NULL,
    "Quantity" numeric NOT NULL,
    "RequisitionNumber" varchar,
    "StockItemDistributionIdFor" integer,
    "StockItemDistributionIdFrom" integer,
    "StockRequisitionEventId" integer NOT NULL,
    "StockRequisitionId" integer,
    "SystemComment" varchar,
    "TotalQuantity" numeric NOT NULL,
    "UserComment" varchar,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockAuditTrail_Get"("Id" integer) RETURNS SETOF stockroom."StockAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockAuditTrail" t WHERE t."Id" = "StockAuditTrail_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockAuditTrail_Insert"(INOUT "Id" integer, "EventDate" timestamp, "InputQuantity" numeric, "InstanceId" integer, "OutputQuantity" numeric, "Quantity" numeric, "RequisitionNumber" varchar, "StockItemDistributionIdFor" integer, "StockItemDistributionIdFrom" integer, "StockRequisitionEventId" integer, "StockRequisitionId" integer, "SystemComment" varchar, "TotalQuantity" numeric, "UserComment" varchar, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockAuditTrail" ("EventDate", "InputQuantity", "InstanceId", "OutputQuantity", "Quantity", "RequisitionNumber", "StockItemDistributionIdFor", "StockItemDistributionIdFrom", "StockRequisitionEventId", "StockRequisitionId", "SystemComment", "TotalQuantity", "UserComment", "UserId")
        VALUES ("StockAuditTrail_Insert"."EventDate", "StockAuditTrail_Insert"."InputQuantity", "StockAuditTrail_Insert"."InstanceId", "StockAuditTrail_Insert"."OutputQuantity", "StockAuditTrail_Insert"."Quantity", "StockAuditTrail_Insert"."RequisitionNumber", "StockAuditTrail_Insert"."StockItemDistributionIdFor", "StockAuditTrail_Insert"."StockItemDistributionIdFrom", "StockAuditTrail_Insert"."StockRequisitionEventId", "StockAuditTrail_Insert"."StockRequisitionId", "StockAuditTrail_Insert"."SystemComment", "StockAuditTrail_Insert"."TotalQuantity", "StockAuditTrail_Insert"."UserComment", "StockAuditTrail_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockAuditTrail_Update"("Id" integer, "EventDate" timestamp, "InputQuantity" numeric, "InstanceId" integer, "OutputQuantity" numeric, "Quantity" numeric, "RequisitionNumber" varchar, "StockItemDistributionIdFor" integer, "StockItemDistributionIdFrom" integer, "StockRequisitionEventId" integer, "StockRequisitionId" integer, "SystemComment" varchar, "TotalQuantity" numeric, "UserComment" varchar, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockAuditTrail" t SET "EventDate" = "StockAuditTrail_Update"."EventDate", "InputQuantity" = "StockAuditTrail_Update"."InputQuantity", "InstanceId" = "StockAuditTrail_Update"."InstanceId", "OutputQuantity" = "StockAuditTrail_Update"."OutputQuantity", "Quantity" = "StockAuditTrail_Update"."Quantity", "RequisitionNumber" = "StockAuditTrail_Update"."RequisitionNumber", "StockItemDistributionIdFor" = "StockAuditTrail_Update"."StockItemDistributionIdFor", "StockItemDistributionIdFrom" = "StockAuditTrail_Update"."StockItemDistributionIdFrom", "StockRequisitionEventId" = "StockAuditTrail_Update"."StockRequisitionEventId", "StockRequisitionId" = "StockAuditTrail_Update"."StockRequisitionId", "SystemComment" = "StockAuditTrail_Update"."SystemComment", "TotalQuantity" = "StockAuditTrail_Update"."TotalQuantity", "UserComment" = "StockAuditTrail_Update"."UserComment", "UserId" = "StockAuditTrail_Update"."UserId"
        WHERE t."Id" = "StockAuditTrail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockAuditTrail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockAuditTrail" t WHERE t."Id" = "StockAuditTrail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
