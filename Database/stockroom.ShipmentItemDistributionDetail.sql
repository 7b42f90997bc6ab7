-- stockroom.ShipmentItemDistributionDetail (ShipmentItemDistributionDetail) and its procedures.
CREATE TABLE stockroom."ShipmentItemDistributionDetail" (
    "Id" serial,
    "IsShipped" boolean NOT NULL,
    "LocationSectionId" integer,
    "ShipmentItemDistributionId" integer NOT NULL,
    "StockItemBatchId" integer,
    "StockItemInstanceInfoId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Get"("Id" integer) RETURNS SETOF stockroom."ShipmentItemDistributionDetail"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."ShipmentItemDistributionDetail" t WHERE t."Id" = "ShipmentItemDistributionDetail_Get"."Id"
$$;

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Insert"(INOUT "Id" integer, "IsShipped" boolean, "LocationSectionId" integer, "ShipmentItemDistributionId" integer, "StockItemBatchId" integer, "StockItemInstanceInfoId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentItemDistributionDetail" ("IsShipped", "LocationSectionId", "ShipmentItemDistributionId", "StockItemBatchId", "StockItemInstanceInfoId")
        VALUES ("ShipmentItemDistributionDetail_Insert"."IsShipped", "ShipmentItemDistributionDetail_Insert"."LocationSectionId", "ShipmentItemDistributionDetail_Insert"."ShipmentItemDistributionId", "ShipmentItemDistributionDetail_Insert"."StockItemBatchId", "ShipmentItemDistributionDetail_Insert"."StockItemInstanceInfoId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Update"("Id" integer, "IsShipped" boolean, "LocationSectionId" integer, "ShipmentItemDistributionId" integer, "StockItemBatchId" integer, "StockItemInstanceInfoId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ShipmentItemDistributionDetail" t SET "IsShipped" = "ShipmentItemDistributionDetail_Update"."IsShipped", "LocationSectionId" = "ShipmentItemDistributionDetail_Update"."LocationSectionId", "ShipmentItemDistributionId" = "ShipmentItemDistributionDetail_Update"."ShipmentItemDistributionId", "StockItemBatchId" = "ShipmentItemDistributionDetail_Update"."StockItemBatchId", "StockItemInstanceInfoId" = "ShipmentItemDistributionDetail_Update"."StockItemInstanceInfoId"
        WHERE t."Id" = "ShipmentItemDistributionDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ShipmentItemDistributionDetail" t WHERE t."Id" = "ShipmentItemDistributionDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
