-- stockroom.StockQueue (StockQueue) and its procedures.
CREATE TABLE stockroom."StockQueue" (
    "Id" serial,
    "Action" integer NOT NULL,
    "BatchIdentifier" varchar,
    "FromStockId" integer NOT NULL,
    "ItemId" integer NOT NULL,
    "ObjectLineItemId" integer,
    "Quantity" numeric NOT NULL,
    "StockQueueDocumentId" integer,
    "StockRequisitionId" integer NOT NULL,
    "StockRequisitionItemId" integer,
    "ToStockId" integer NOT NULL,
    "UnitId" integer,
    "BaseQuantity" numeric,
    "BaseUnitId" integer,
    "CustomerDocumentPositionId" integer,
    "BatchExpirationDate" timestamp,
    "Costing" numeric,
    "Discount" numeric,
    "Total" numeric,
    "MovementDate" timestamp,
    "CustomerDocumentId" integer,
    "StockItemBatchId" integer,
    "VatRate" numeric,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockQueue_Get"("Id" integer) RETURNS SETOF stockroom."StockQueue"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockQueue" t WHERE t."Id" = "StockQueue_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockQueue_Insert"(INOUT "Id" integer, "Action" integer, "BatchIdentifier" varchar, "FromStockId" integer, "ItemId" integer, "ObjectLineItemId" integer, "Quantity" numeric, "StockQueueDocumentId" integer, "StockRequisitionId" integer, "StockRequisitionItemId" integer, "ToStockId" integer, "UnitId" integer, "BaseQuantity" numeric, "BaseUnitId" integer, "CustomerDocumentPositionId" integer, "BatchExpirationDate" timestamp, "Costing" numeric, "Discount" numeric, "Total" numeric, "MovementDate" timestamp, "CustomerDocumentId" integer, "StockItemBatchId" integer, "VatRate" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockQueue" ("Action", "BatchIdentifier", "FromStockId", "ItemId", "ObjectLineItemId", "Quantity", "StockQueueDocumentId", "StockRequisitionId", "StockRequisitionItemId", "ToStockId", "UnitId", "BaseQuantity", "BaseUnitId", "CustomerDocumentPositionId", "BatchExpirationDate", "Costing", "Discount", "Total", "MovementDate", "CustomerDocumentId", "StockItemBatchId", "VatRate", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockQueue_Insert"."Action", "StockQueue_Insert"."BatchIdentifier", "StockQueue_Insert"."FromStockId", "StockQueue_Insert"."ItemId", "StockQueue_Insert"."ObjectLineItemId", "StockQueue_Insert"."Quantity", "StockQueue_Insert"."StockQueueDocumentId", "StockQueue_Insert"."StockRequisitionId", "StockQueue_Insert"."StockRequisitionItemId", "StockQueue_Insert"."ToStockId", "StockQueue_Insert"."UnitId", "StockQueue_Insert"."BaseQuantity", "StockQueue_Insert"."BaseUnitId", "StockQueue_Insert"."CustomerDocumentPositionId", "StockQueue_Insert"."BatchExpirationDate", "StockQueue_Insert"."Costing", "StockQueue_Insert"."Discount", "StockQueue_Insert"."Total", "StockQueue_Insert"."MovementDate", "StockQueue_Insert"."CustomerDocumentId", "StockQueue_Insert"."StockItemBatchId", "StockQueue_Insert"."VatRate", "StockQueue_Insert"."CreatedBy", "StockQueue_Insert"."CreatedOn", "StockQueue_Insert"."ModifiedBy", "StockQueue_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockQueue_Update"("Id" integer, "Action" integer, "BatchIdentifier" varchar, "FromStockId" integer, "ItemId" integer, "ObjectLineItemId" integer, "Quantity" numeric, "StockQueueDocumentId" integer, "StockRequisitionId" integer, "StockRequisitionItemId" integer, "ToStockId" integer, "UnitId" integer, "BaseQuantity" numeric, "BaseUnitId" integer, "CustomerDocumentPositionId" integer, "BatchExpirationDate" timestamp, "Costing" numeric, "Discount" numeric, "Total" numeric, "MovementDate" timestamp, "CustomerDocumentId" integer, "StockItemBatchId" integer, "VatRate" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockQueue" t SET "Action" = "StockQueue_Update"."Action", "BatchIdentifier" = "StockQueue_Update"."BatchIdentifier", "FromStockId" = "StockQueue_Update"."FromStockId", "ItemId" = "StockQueue_Update"."ItemId", "ObjectLineItemId" = "StockQueue_Update"."ObjectLineItemId", "Quantity" = "StockQueue_Update"."Quantity", "StockQueueDocumentId" = "StockQueue_Update"."StockQueueDocumentId", "StockRequisitionId" = "StockQueue_Update"."StockRequisitionId", "StockRequisitionItemId" = "StockQueue_Update"."StockRequisitionItemId", "ToStockId" = "StockQueue_Update"."ToStockId", "UnitId" = "StockQueue_Update"."UnitId", "BaseQuantity" = "StockQueue_Update"."BaseQuantity", "BaseUnitId" = "StockQueue_Update"."BaseUnitId", "CustomerDocumentPositionId" = "StockQueue_Update"."CustomerDocumentPositionId", "BatchExpirationDate" = "StockQueue_Update"."BatchExpirationDate", "Costing" = "StockQueue_Update"."Costing", "Discount" = "StockQueue_Update"."Discount", "Total" = "StockQueue_Update"."Total", "MovementDate" = "StockQueue_Update"."MovementDate", "CustomerDocumentId" = "StockQueue_Update"."CustomerDocumentId", "StockItemBatchId" = "StockQueue_Update"."StockItemBatchId", "VatRate" = "StockQueue_Update"."VatRate", "CreatedBy" = "StockQueue_Update"."CreatedBy", "CreatedOn" = "StockQueue_Update"."CreatedOn", "ModifiedBy" = "StockQueue_Update"."ModifiedBy", "ModifiedOn" = "StockQueue_Update"."ModifiedOn"
        WHERE t."Id" = "StockQueue_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockQueue_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockQueue" t WHERE t."Id" = "StockQueue_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
