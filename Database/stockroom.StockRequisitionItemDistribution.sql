-- stockroom.StockRequisitionItemDistribution (StockRequisitionItemDistribution) and its procedures.
CREATE TABLE stockroom."StockRequisitionItemDistribution" (
    "Id" serial,
    "BatchComment" varchar,
    "BatchExpirationDate" timestamp,
    "BatchIdentifier" varchar,
    "DistributionDetails" varchar /*StockRequisitionItemDistributionDetailCollection*/,
    "ItemAccountId" integer NOT NULL,
    "ItemCode" varchar,
    "ItemName" varchar,
    "LocationSectionId" integer,
    "Quantity" numeric NOT NULL,
    "StockItemDistributionId" integer,
    "StockRequisitionItemId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Get"("Id" integer) RETURNS SETOF stockroom."StockRequisitionItemDistribution"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionItemDistribution" t WHERE t."Id" = "StockRequisitionItemDistribution_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Insert"(INOUT "Id" integer, "BatchComment" varchar, "BatchExpirationDate" timestamp, "BatchIdentifier" varchar, "DistributionDetails" varchar, "ItemAccountId" integer, "ItemCode" varchar, "ItemName" varchar, "LocationSectionId" integer, "Quantity" numeric, "StockItemDistributionId" integer, "StockRequisitionItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionItemDistribution" ("BatchComment", "BatchExpirationDate", "BatchIdentifier", "DistributionDetails", "ItemAccountId", "ItemCode", "ItemName", "LocationSectionId", "Quantity", "StockItemDistributionId", "StockRequisitionItemId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockRequisitionItemDistribution_Insert"."BatchComment", "StockRequisitionItemDistribution_Insert"."BatchExpirationDate", "StockRequisitionItemDistribution_Insert"."BatchIdentifier", "StockRequisitionItemDistribution_Insert"."DistributionDetails", "StockRequisitionItemDistribution_Insert"."ItemAccountId", "StockRequisitionItemDistribution_Insert"."ItemCode", "StockRequisitionItemDistribution_Insert"."ItemName", "StockRequisitionItemDistribution_Insert"."LocationSectionId", "StockRequisitionItemDistribution_Insert"."Quantity", "StockRequisitionItemDistribution_Insert"."StockItemDistributionId", "StockRequisitionItemDistribution_Insert"."StockRequisitionItemId", "StockRequisitionItemDistribution_Insert"."CreatedBy", "StockRequisitionItemDistribution_Insert"."CreatedOn", "StockRequisitionItemDistribution_Insert"."ModifiedBy", "StockRequisitionItemDistribution_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Update"("Id" integer, "BatchComment" varchar, "BatchExpirationDate" timestamp, "BatchIdentifier" varchar, "DistributionDetails" varchar, "ItemAccountId" integer, "ItemCode" varchar, "ItemName" varchar, "LocationSectionId" integer, "Quantity" numeric, "StockItemDistributionId" integer, "StockRequisitionItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionItemDistribution" t SET "BatchComment" = "StockRequisitionItemDistribution_Update"."BatchComment", "BatchExpirationDate" = "StockRequisitionItemDistribution_Update"."BatchExpirationDate", "BatchIdentifier" = "StockRequisitionItemDistribution_Update"."BatchIdentifier", "DistributionDetails" = "StockRequisitionItemDistribution_Update"."DistributionDetails", "ItemAccountId" = "StockRequisitionItemDistribution_Update"."ItemAccountId", "ItemCode" = "StockRequisitionItemDistribution_Update"."ItemCode", "ItemName" = "StockRequisitionItemDistribution_Update"."ItemName", "LocationSectionId" = "StockRequisitionItemDistribution_Update"."LocationSectionId", "Quantity" = "StockRequisitionItemDistribution_Update"."Quantity", "StockItemDistributionId" = "StockRequisitionItemDistribution_Update"."StockItemDistributionId", "StockRequisitionItemId" = "StockRequisitionItemDistribution_Update"."StockRequisitionItemId", "CreatedBy" = "StockRequisitionItemDistribution_Update"."CreatedBy", "CreatedOn" = "StockRequisitionItemDistribution_Update"."CreatedOn", "ModifiedBy" = "StockRequisitionItemDistribution_Update"."ModifiedBy", "ModifiedOn" = "StockRequisitionItemDistribution_Update"."ModifiedOn"
        WHERE t."Id" = "StockRequisitionItemDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionItemDistribution" t WHERE t."Id" = "StockRequisitionItemDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
