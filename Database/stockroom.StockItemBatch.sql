-- stockroom.StockItemBatch (StockItemBatch) and its procedures.
CREATE TABLE stockroom."StockItemBatch" (
    "Id" serial,
    "BatchComment" varchar,
    "BatchExpirationDate" timestamp,
    "BatchIdentifier" varchar,
    "ExternalStockRequisitionItemId" integer NOT NULL,
    "InitialDiscount" numeric NOT NULL,
    "InitialTotalValue" numeric NOT NULL,
    "InitialUnitPrice" numeric NOT NULL,
    "Quantity" numeric NOT NULL,
    "ReceivedDate" timestamp,
    "StockItemBatchParentId" integer,
    "UnitOfMeasureId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockItemBatch_Get"("Id" integer) RETURNS SETOF stockroom."StockItemBatch"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockItemBatch" t WHERE t."Id" = "StockItemBatch_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockItemBatch_Insert"(INOUT "Id" integer, "BatchComment" varchar, "BatchExpirationDate" timestamp, "BatchIdentifier" varchar, "ExternalStockRequisitionItemId" integer, "InitialDiscount" numeric, "InitialTotalValue" numeric, "InitialUnitPrice" numeric, "Quantity" numeric, "ReceivedDate" timestamp, "StockItemBatchParentId" integer, "UnitOfMeasureId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemBatch" ("BatchComment", "BatchExpirationDate", "BatchIdentifier", "ExternalStockRequisitionItemId", "InitialDiscount", "InitialTotalValue", "InitialUnitPrice", "Quantity", "ReceivedDate", "StockItemBatchParentId", "UnitOfMeasureId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockItemBatch_Insert"."BatchComment", "StockItemBatch_Insert"."BatchExpirationDate", "StockItemBatch_Insert"."BatchIdentifier", "StockItemBatch_Insert"."ExternalStockRequisitionItemId", "StockItemBatch_Insert"."InitialDiscount", "StockItemBatch_Insert"."InitialTotalValue", "StockItemBatch_Insert"."InitialUnitPrice", "StockItemBatch_Insert"."Quantity", "StockItemBatch_Insert"."ReceivedDate", "StockItemBatch_Insert"."StockItemBatchParentId", "StockItemBatch_Insert"."UnitOfMeasureId", "StockItemBatch_Insert"."CreatedBy", "StockItemBatch_Insert"."CreatedOn", "StockItemBatch_Insert"."ModifiedBy", "StockItemBatch_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemBatch_Update"("Id" integer, "BatchComment" varchar, "BatchExpirationDate" timestamp, "BatchIdentifier" varchar, "ExternalStockRequisitionItemId" integer, "InitialDiscount" numeric, "InitialTotalValue" numeric, "InitialUnitPrice" numeric, "Quantity" numeric, "ReceivedDate" timestamp, "StockItemBatchParentId" integer, "UnitOfMeasureId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemBatch" t SET "BatchComment" = "StockItemBatch_Update"."BatchComment", "BatchExpirationDate" = "StockItemBatch_Update"."BatchExpirationDate", "BatchIdentifier" = "StockItemBatch_Update"."BatchIdentifier", "ExternalStockRequisitionItemId" = "StockItemBatch_Update"."ExternalStockRequisitionItemId", "InitialDiscount" = "StockItemBatch_Update"."InitialDiscount", "InitialTotalValue" = "StockItemBatch_Update"."InitialTotalValue", "InitialUnitPrice" = "StockItemBatch_Update"."InitialUnitPrice", "Quantity" = "StockItemBatch_Update"."Quantity", "ReceivedDate" = "StockItemBatch_Update"."ReceivedDate", "StockItemBatchParentId" = "StockItemBatch_Update"."StockItemBatchParentId", "UnitOfMeasureId" = "StockItemBatch_Update"."UnitOfMeasureId", "CreatedBy" = "StockItemBatch_Update"."CreatedBy", "CreatedOn" = "StockItemBatch_Update"."CreatedOn", "ModifiedBy" = "StockItemBatch_Update"."ModifiedBy", "ModifiedOn" = "StockItemBatch_Update"."ModifiedOn"
        WHERE t."Id" = "StockItemBatch_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemBatch_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemBatch" t WHERE t."Id" = "StockItemBatch_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every row.
CREATE FUNCTION stockroom."StockItemBatch_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockItemBatch" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
