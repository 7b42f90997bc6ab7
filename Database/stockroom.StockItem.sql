-- stockroom.StockItem (StockItem) and its procedures.
CREATE TABLE stockroom."StockItem" (
    "Id" serial,
    "ActualQuantity" numeric NOT NULL,
    "ItemId" integer NOT NULL,
    "MaxQuantity" numeric,
    "MinQuantity" numeric,
    "NotificationFlag" varchar,
    "PointOfReorderQty" numeric,
    "RequestedByBaseUOMQuantity" numeric NOT NULL,
    "RequestedFromBaseUOMQuantity" numeric NOT NULL,
    "StockId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of a stock item selects (t): its item's names, unit and account, and the location
-- of its stock. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, coalesce(a."IsExpirationDateRequired", false) AS "IsExpirationDateRequired",
        coalesce(a."IsIdentifierRequired", false) AS "IsIdentifierRequired", coalesce(a."IsServiceDateRequired", false) AS "IsServiceDateRequired",
        i."ItemAccountId", a."Name" AS "ItemAccountName", i."Item_Code" AS "ItemCode", m."Name" AS "ItemMake", i."Item_Name" AS "ItemName",
        u."Symbol" AS "ItemUnitOfMeasure", l."Name" AS "Location", st."LocationId"
    FROM stockroom."StockItem" t JOIN stockroom."Stock" st ON st."Id" = t."StockId"
        LEFT JOIN "Item" i ON i."Item_ID" = t."ItemId" LEFT JOIN "ItemAccount" a ON a."Id" = i."ItemAccountId"
        LEFT JOIN "ItemMaker" m ON m."Id" = i."MakerId" LEFT JOIN "UnitOfMeasure" u ON u."Id" = i."BaseUnitOfMeasureId"
        LEFT JOIN "DeliveryLocation" l ON l."Id" = st."LocationId"
$q$ $f$;

CREATE FUNCTION stockroom."StockItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockItem_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."StockItem_Insert"(INOUT "Id" integer, "ActualQuantity" numeric, "ItemId" integer, "MaxQuantity" numeric, "MinQuantity" numeric, "NotificationFlag" varchar, "PointOfReorderQty" numeric, "RequestedByBaseUOMQuantity" numeric, "RequestedFromBaseUOMQuantity" numeric, "StockId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItem" ("ActualQuantity", "ItemId", "MaxQuantity", "MinQuantity", "NotificationFlag", "PointOfReorderQty", "RequestedByBaseUOMQuantity", "RequestedFromBaseUOMQuantity", "StockId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockItem_Insert"."ActualQuantity", "StockItem_Insert"."ItemId", "StockItem_Insert"."MaxQuantity", "StockItem_Insert"."MinQuantity", "StockItem_Insert"."NotificationFlag", "StockItem_Insert"."PointOfReorderQty", "StockItem_Insert"."RequestedByBaseUOMQuantity", "StockItem_Insert"."RequestedFromBaseUOMQuantity", "StockItem_Insert"."StockId", "StockItem_Insert"."CreatedBy", "StockItem_Insert"."CreatedOn", "StockItem_Insert"."ModifiedBy", "StockItem_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItem_Update"("Id" integer, "ActualQuantity" numeric, "ItemId" integer, "MaxQuantity" numeric, "MinQuantity" numeric, "NotificationFlag" varchar, "PointOfReorderQty" numeric, "RequestedByBaseUOMQuantity" numeric, "RequestedFromBaseUOMQuantity" numeric, "StockId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItem" t SET "ActualQuantity" = "StockItem_Update"."ActualQuantity", "ItemId" = "StockItem_Update"."ItemId", "MaxQuantity" = "StockItem_Update"."MaxQuantity", "MinQuantity" = "StockItem_Update"."MinQuantity", "NotificationFlag" = "StockItem_Update"."NotificationFlag", "PointOfReorderQty" = "StockItem_Update"."PointOfReorderQty", "RequestedByBaseUOMQuantity" = "StockItem_Update"."RequestedByBaseUOMQuantity", "RequestedFromBaseUOMQuantity" = "StockItem_Update"."RequestedFromBaseUOMQuantity", "StockId" = "StockItem_Update"."StockId", "CreatedBy" = "StockItem_Update"."CreatedBy", "CreatedOn" = "StockItem_Update"."CreatedOn", "ModifiedBy" = "StockItem_Update"."ModifiedBy", "ModifiedOn" = "StockItem_Update"."ModifiedOn"
        WHERE t."Id" = "StockItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItem" t WHERE t."Id" = "StockItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The items held in a stock.
CREATE FUNCTION stockroom."StockItem_GetByStock"("StockId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItem_Select"() || ' WHERE t."StockId" = ($1->>''StockId'')::integer',
        jsonb_build_object('StockId', "StockId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The stock items of an item, in every stock.
CREATE FUNCTION stockroom."StockItem_GetByItem"("ItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItem_Select"() || ' WHERE t."ItemId" = ($1->>''ItemId'')::integer',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
