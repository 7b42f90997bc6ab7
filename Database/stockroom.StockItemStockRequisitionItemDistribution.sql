-- stockroom.StockItemStockRequisitionItemDistribution (StockItemStockRequisitionItemDistribution) and its procedures.
CREATE TABLE stockroom."StockItemStockRequisitionItemDistribution" (
    "Id" serial,
    "StockItemDistributionId" integer NOT NULL,
    "StockRequisitionItemDistributionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Get"("Id" integer) RETURNS SETOF stockroom."StockItemStockRequisitionItemDistribution"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockItemStockRequisitionItemDistribution" t WHERE t."Id" = "StockItemStockRequisitionItemDistribution_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Insert"(INOUT "Id" integer, "StockItemDistributionId" integer, "StockRequisitionItemDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemStockRequisitionItemDistribution" ("StockItemDistributionId", "StockRequisitionItemDistributionId")
        VALUES ("StockItemStockRequisitionItemDistribution_Insert"."StockItemDistributionId", "StockItemStockRequisitionItemDistribution_Insert"."StockRequisitionItemDistributionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Update"("Id" integer, "StockItemDistributionId" integer, "StockRequisitionItemDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemStockRequisitionItemDistribution" t SET "StockItemDistributionId" = "StockItemStockRequisitionItemDistribution_Update"."StockItemDistributionId", "StockRequisitionItemDistributionId" = "StockItemStockRequisitionItemDistribution_Update"."StockRequisitionItemDistributionId"
        WHERE t."Id" = "StockItemStockRequisitionItemDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemStockRequisitionItemDistribution" t WHERE t."Id" = "StockItemStockRequisitionItemDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
