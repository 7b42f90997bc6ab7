-- stockroom.StockItemDistribution (StockItemDistribution) and its procedures.
CREATE TABLE stockroom."StockItemDistribution" (
    "Id" serial,
    "BaseUOMBookedQuantity" numeric,
    "BaseUOMId" integer,
    "BaseUOMQuantity" numeric,
    "BookedQuantity" numeric NOT NULL,
    "ItemAccountId" integer NOT NULL,
    "ItemCode" varchar,
    "ItemHasExpirationDate" boolean NOT NULL,
    "ItemHasIdentifier" boolean NOT NULL,
    "ItemHasServiceDate" boolean NOT NULL,
    "ItemName" varchar,
    "LocationSectionId" integer,
    "Quantity" numeric NOT NULL,
    "StockItemBatchId" integer,
    "StockItemDistributionParentId" integer,
    "StockItemId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockItemDistribution_Get"("Id" integer) RETURNS SETOF stockroom."StockItemDistribution"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockItemDistribution" t WHERE t."Id" = "StockItemDistribution_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockItemDistribution_Insert"(INOUT "Id" integer, "BaseUOMBookedQuantity" numeric, "BaseUOMId" integer, "BaseUOMQuantity" numeric, "BookedQuantity" numeric, "ItemAccountId" integer, "ItemCode" varchar, "ItemHasExpirationDate" boolean, "ItemHasIdentifier" boolean, "ItemHasServiceDate" boolean, "ItemName" varchar, "LocationSectionId" integer, "Quantity" numeric, "StockItemBatchId" integer, "StockItemDistributionParentId" integer, "StockItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemDistribution" ("BaseUOMBookedQuantity", "BaseUOMId", "BaseUOMQuantity", "BookedQuantity", "ItemAccountId", "ItemCode", "ItemHasExpirationDate", "ItemHasIdentifier", "ItemHasServiceDate", "ItemName", "LocationSectionId", "Quantity", "StockItemBatchId", "StockItemDistributionParentId", "StockItemId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockItemDistribution_Insert"."BaseUOMBookedQuantity", "StockItemDistribution_Insert"."BaseUOMId", "StockItemDistribution_Insert"."BaseUOMQuantity", "StockItemDistribution_Insert"."BookedQuantity", "StockItemDistribution_Insert"."ItemAccountId", "StockItemDistribution_Insert"."ItemCode", "StockItemDistribution_Insert"."ItemHasExpirationDate", "StockItemDistribution_Insert"."ItemHasIdentifier", "StockItemDistribution_Insert"."ItemHasServiceDate", "StockItemDistribution_Insert"."ItemName", "StockItemDistribution_Insert"."LocationSectionId", "StockItemDistribution_Insert"."Quantity", "StockItemDistribution_Insert"."StockItemBatchId", "StockItemDistribution_Insert"."StockItemDistributionParentId", "StockItemDistribution_Insert"."StockItemId", "StockItemDistribution_Insert"."CreatedBy", "StockItemDistribution_Insert"."CreatedOn", "StockItemDistribution_Insert"."ModifiedBy", "StockItemDistribution_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemDistribution_Update"("Id" integer, "BaseUOMBookedQuantity" numeric, "BaseUOMId" integer, "BaseUOMQuantity" numeric, "BookedQuantity" numeric, "ItemAccountId" integer, "ItemCode" varchar, "ItemHasExpirationDate" boolean, "ItemHasIdentifier" boolean, "ItemHasServiceDate" boolean, "ItemName" varchar, "LocationSectionId" integer, "Quantity" numeric, "StockItemBatchId" integer, "StockItemDistributionParentId" integer, "StockItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemDistribution" t SET "BaseUOMBookedQuantity" = "StockItemDistribution_Update"."BaseUOMBookedQuantity", "BaseUOMId" = "StockItemDistribution_Update"."BaseUOMId", "BaseUOMQuantity" = "StockItemDistribution_Update"."BaseUOMQuantity", "BookedQuantity" = "StockItemDistribution_Update"."BookedQuantity", "ItemAccountId" = "StockItemDistribution_Update"."ItemAccountId", "ItemCode" = "StockItemDistribution_Update"."ItemCode", "ItemHasExpirationDate" = "StockItemDistribution_Update"."ItemHasExpirationDate", "ItemHasIdentifier" = "StockItemDistribution_Update"."ItemHasIdentifier", "ItemHasServiceDate" = "StockItemDistribution_Update"."ItemHasServiceDate", "ItemName" = "StockItemDistribution_Update"."ItemName", "LocationSectionId" = "StockItemDistribution_Update"."LocationSectionId", "Quantity" = "StockItemDistribution_Update"."Quantity", "StockItemBatchId" = "StockItemDistribution_Update"."StockItemBatchId", "StockItemDistributionParentId" = "StockItemDistribution_Update"."StockItemDistributionParentId", "StockItemId" = "StockItemDistribution_Update"."StockItemId", "CreatedBy" = "StockItemDistribution_Update"."CreatedBy", "CreatedOn" = "StockItemDistribution_Update"."CreatedOn", "ModifiedBy" = "StockItemDistribution_Update"."ModifiedBy", "ModifiedOn" = "StockItemDistribution_Update"."ModifiedOn"
        WHERE t."Id" = "StockItemDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemDistribution" t WHERE t."Id" = "StockItemDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
