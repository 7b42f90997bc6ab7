-- stockroom.AssetItemDistribution (AssetItemDistribution) and its procedures.
CREATE TABLE stockroom."AssetItemDistribution" (
    "Id" serial,
    "AssetItemId" integer NOT NULL,
    "ItemCode" varchar,
    "ItemName" varchar,
    "LocationSectionId" integer,
    "PurchaseOrderItemId" integer NOT NULL,
    "StockItemInstanceInfoId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of AssetItemDistribution selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."AssetItemDistribution_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, ls."Name" AS "LocationSectionName"
    FROM stockroom."AssetItemDistribution" t
        LEFT JOIN stockroom."LocationSection" ls ON ls."Id" = t."LocationSectionId"
$q$ $f$;

CREATE FUNCTION stockroom."AssetItemDistribution_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."AssetItemDistribution_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."AssetItemDistribution_Insert"(INOUT "Id" integer, "AssetItemId" integer, "ItemCode" varchar, "ItemName" varchar, "LocationSectionId" integer, "PurchaseOrderItemId" integer, "StockItemInstanceInfoId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."AssetItemDistribution" ("AssetItemId", "ItemCode", "ItemName", "LocationSectionId", "PurchaseOrderItemId", "StockItemInstanceInfoId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("AssetItemDistribution_Insert"."AssetItemId", "AssetItemDistribution_Insert"."ItemCode", "AssetItemDistribution_Insert"."ItemName", "AssetItemDistribution_Insert"."LocationSectionId", "AssetItemDistribution_Insert"."PurchaseOrderItemId", "AssetItemDistribution_Insert"."StockItemInstanceInfoId", "AssetItemDistribution_Insert"."CreatedBy", "AssetItemDistribution_Insert"."CreatedOn", "AssetItemDistribution_Insert"."ModifiedBy", "AssetItemDistribution_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."AssetItemDistribution_Update"("Id" integer, "AssetItemId" integer, "ItemCode" varchar, "ItemName" varchar, "LocationSectionId" integer, "PurchaseOrderItemId" integer, "StockItemInstanceInfoId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."AssetItemDistribution" t SET "AssetItemId" = "AssetItemDistribution_Update"."AssetItemId", "ItemCode" = "AssetItemDistribution_Update"."ItemCode", "ItemName" = "AssetItemDistribution_Update"."ItemName", "LocationSectionId" = "AssetItemDistribution_Update"."LocationSectionId", "PurchaseOrderItemId" = "AssetItemDistribution_Update"."PurchaseOrderItemId", "StockItemInstanceInfoId" = "AssetItemDistribution_Update"."StockItemInstanceInfoId", "CreatedBy" = "AssetItemDistribution_Update"."CreatedBy", "CreatedOn" = "AssetItemDistribution_Update"."CreatedOn", "ModifiedBy" = "AssetItemDistribution_Update"."ModifiedBy", "ModifiedOn" = "AssetItemDistribution_Update"."ModifiedOn"
        WHERE t."Id" = "AssetItemDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."AssetItemDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."AssetItemDistribution" t WHERE t."Id" = "AssetItemDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every distribution of an asset (the purchase order line and stock instance it came from).
CREATE FUNCTION stockroom."AssetItemDistribution_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetItemDistribution_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of an asset: ByAssetItem sends the asset's id as ItemId (the collection's SearchArgs).
CREATE FUNCTION stockroom."AssetItemDistribution_GetByAssetItem"("ItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetItemDistribution_Select"() || ' WHERE t."AssetItemId" = ($1->>''ItemId'')::integer',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of a stock item instance.
CREATE FUNCTION stockroom."AssetItemDistribution_GetByInstance"("StockItemInstanceInfoId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetItemDistribution_Select"() || ' WHERE t."StockItemInstanceInfoId" = ($1->>''StockItemInstanceInfoId'')::integer',
        jsonb_build_object('StockItemInstanceInfoId', "StockItemInstanceInfoId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of the assets of an item (through the asset's supplier item); ByItem sends the same name as ByAssetItem.
CREATE FUNCTION stockroom."AssetItemDistribution_GetByItem"("ItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetItemDistribution_Select"() || ' WHERE t."AssetItemId" IN (SELECT a."Id" FROM stockroom."AssetItem" a JOIN "SupplierItem" si ON si."Id" = a."SupplierItemId" WHERE si."ItemId" = ($1->>''ItemId'')::integer)',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions made from a purchase order line.
CREATE FUNCTION stockroom."AssetItemDistribution_GetByPurchaseOrderItem"("PurchaseOrderItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetItemDistribution_Select"() || ' WHERE t."PurchaseOrderItemId" = ($1->>''PurchaseOrderItemId'')::integer',
        jsonb_build_object('PurchaseOrderItemId', "PurchaseOrderItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
