-- stockroom.StockRequisitionItemDistributionDetail (StockRequisitionItemDistributionDetail) and its procedures.
CREATE TABLE stockroom."StockRequisitionItemDistributionDetail" (
    "Id" serial,
    "StockItemInstanceInfoId" integer NOT NULL,
    "StockRequisitionItemDistributionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Get"("Id" integer) RETURNS SETOF stockroom."StockRequisitionItemDistributionDetail"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionItemDistributionDetail" t WHERE t."Id" = "StockRequisitionItemDistributionDetail_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Insert"(INOUT "Id" integer, "StockItemInstanceInfoId" integer, "StockRequisitionItemDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionItemDistributionDetail" ("StockItemInstanceInfoId", "StockRequisitionItemDistributionId")
        VALUES ("StockRequisitionItemDistributionDetail_Insert"."StockItemInstanceInfoId", "StockRequisitionItemDistributionDetail_Insert"."StockRequisitionItemDistributionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Update"("Id" integer, "StockItemInstanceInfoId" integer, "StockRequisitionItemDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionItemDistributionDetail" t SET "StockItemInstanceInfoId" = "StockRequisitionItemDistributionDetail_Update"."StockItemInstanceInfoId", "StockRequisitionItemDistributionId" = "StockRequisitionItemDistributionDetail_Update"."StockRequisitionItemDistributionId"
        WHERE t."Id" = "StockRequisitionItemDistributionDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionItemDistributionDetail" t WHERE t."Id" = "StockRequisitionItemDistributionDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
