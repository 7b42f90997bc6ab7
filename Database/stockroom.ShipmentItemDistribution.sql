-- stockroom.ShipmentItemDistribution (ShipmentItemDistribution) and its procedures.
CREATE TABLE stockroom."ShipmentItemDistribution" (
    "Id" serial,
    "IsShipped" boolean NOT NULL,
    "ItemAccountId" integer NOT NULL,
    "ItemCode" varchar,
    "ItemHasExpirationDate" boolean NOT NULL,
    "ItemHasIdentifier" boolean NOT NULL,
    "ItemHasServiceDate" boolean NOT NULL,
    "ItemName" varchar,
    "LocationSectionId" integer NOT NULL,
    "QuantityReceived" numeric NOT NULL,
    "QuantitySent" numeric NOT NULL,
    "ShipmentId" integer NOT NULL,
    "StockItemBatchId" integer,
    "StockItemDistributionId" integer NOT NULL,
    "StockRequisitionItemId" integer NOT NULL,
    "TransferDate" timestamp NOT NULL,
    "TransferNumber" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of ShipmentItemDistribution selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."ShipmentItemDistribution_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, ls."Name" AS "LocationSectionName", ia."Description" AS "ItemAccountName",
        b."BatchIdentifier", b."BatchExpirationDate", b."ReceivedDate", b."Quantity" AS "AvailableQuantity"
    FROM stockroom."ShipmentItemDistribution" t
        LEFT JOIN stockroom."LocationSection" ls ON ls."Id" = t."LocationSectionId"
        LEFT JOIN "ItemAccount" ia ON ia."Id" = t."ItemAccountId"
        LEFT JOIN stockroom."StockItemBatch" b ON b."Id" = t."StockItemBatchId"
$q$ $f$;

CREATE FUNCTION stockroom."ShipmentItemDistribution_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."ShipmentItemDistribution_Insert"(INOUT "Id" integer, "IsShipped" boolean, "ItemAccountId" integer, "ItemCode" varchar, "ItemHasExpirationDate" boolean, "ItemHasIdentifier" boolean, "ItemHasServiceDate" boolean, "ItemName" varchar, "LocationSectionId" integer, "QuantityReceived" numeric, "QuantitySent" numeric, "ShipmentId" integer, "StockItemBatchId" integer, "StockItemDistributionId" integer, "StockRequisitionItemId" integer, "TransferDate" timestamp, "TransferNumber" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentItemDistribution" ("IsShipped", "ItemAccountId", "ItemCode", "ItemHasExpirationDate", "ItemHasIdentifier", "ItemHasServiceDate", "ItemName", "LocationSectionId", "QuantityReceived", "QuantitySent", "ShipmentId", "StockItemBatchId", "StockItemDistributionId", "StockRequisitionItemId", "TransferDate", "TransferNumber", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ShipmentItemDistribution_Insert"."IsShipped", "ShipmentItemDistribution_Insert"."ItemAccountId", "ShipmentItemDistribution_Insert"."ItemCode", "ShipmentItemDistribution_Insert"."ItemHasExpirationDate", "ShipmentItemDistribution_Insert"."ItemHasIdentifier", "ShipmentItemDistribution_Insert"."ItemHasServiceDate", "ShipmentItemDistribution_Insert"."ItemName", "ShipmentItemDistribution_Insert"."LocationSectionId", "ShipmentItemDistribution_Insert"."QuantityReceived", "ShipmentItemDistribution_Insert"."QuantitySent", "ShipmentItemDistribution_Insert"."ShipmentId", "ShipmentItemDistribution_Insert"."StockItemBatchId", "ShipmentItemDistribution_Insert"."StockItemDistributionId", "ShipmentItemDistribution_Insert"."StockRequisitionItemId", "ShipmentItemDistribution_Insert"."TransferDate", "ShipmentItemDistribution_Insert"."TransferNumber", "ShipmentItemDistribution_Insert"."CreatedBy", "ShipmentItemDistribution_Insert"."CreatedOn", "ShipmentItemDistribution_Insert"."ModifiedBy", "ShipmentItemDistribution_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ShipmentItemDistribution_Update"("Id" integer, "IsShipped" boolean, "ItemAccountId" integer, "ItemCode" varchar, "ItemHasExpirationDate" boolean, "ItemHasIdentifier" boolean, "ItemHasServiceDate" boolean, "ItemName" varchar, "LocationSectionId" integer, "QuantityReceived" numeric, "QuantitySent" numeric, "ShipmentId" integer, "StockItemBatchId" integer, "StockItemDistributionId" integer, "StockRequisitionItemId" integer, "TransferDate" timestamp, "TransferNumber" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ShipmentItemDistribution" t SET "IsShipped" = "ShipmentItemDistribution_Update"."IsShipped", "ItemAccountId" = "ShipmentItemDistribution_Update"."ItemAccountId", "ItemCode" = "ShipmentItemDistribution_Update"."ItemCode", "ItemHasExpirationDate" = "ShipmentItemDistribution_Update"."ItemHasExpirationDate", "ItemHasIdentifier" = "ShipmentItemDistribution_Update"."ItemHasIdentifier", "ItemHasServiceDate" = "ShipmentItemDistribution_Update"."ItemHasServiceDate", "ItemName" = "ShipmentItemDistribution_Update"."ItemName", "LocationSectionId" = "ShipmentItemDistribution_Update"."LocationSectionId", "QuantityReceived" = "ShipmentItemDistribution_Update"."QuantityReceived", "QuantitySent" = "ShipmentItemDistribution_Update"."QuantitySent", "ShipmentId" = "ShipmentItemDistribution_Update"."ShipmentId", "StockItemBatchId" = "ShipmentItemDistribution_Update"."StockItemBatchId", "StockItemDistributionId" = "ShipmentItemDistribution_Update"."StockItemDistributionId", "StockRequisitionItemId" = "ShipmentItemDistribution_Update"."StockRequisitionItemId", "TransferDate" = "ShipmentItemDistribution_Update"."TransferDate", "TransferNumber" = "ShipmentItemDistribution_Update"."TransferNumber", "CreatedBy" = "ShipmentItemDistribution_Update"."CreatedBy", "CreatedOn" = "ShipmentItemDistribution_Update"."CreatedOn", "ModifiedBy" = "ShipmentItemDistribution_Update"."ModifiedBy", "ModifiedOn" = "ShipmentItemDistribution_Update"."ModifiedOn"
        WHERE t."Id" = "ShipmentItemDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ShipmentItemDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ShipmentItemDistribution" t WHERE t."Id" = "ShipmentItemDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."ShipmentItemDistribution_GetByShipment"("ShipmentId" integer, "IsShipped" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."ShipmentId" = ($1->>''ShipmentId'')::integer AND (($1->>''IsShipped'')::boolean IS NULL OR t."IsShipped" = ($1->>''IsShipped'')::boolean)',
        jsonb_build_object('ShipmentId', "ShipmentId", 'IsShipped', "IsShipped"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
