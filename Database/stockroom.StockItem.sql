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

CREATE FUNCTION stockroom."StockItem_Get"("Id" integer) RETURNS SETOF stockroom."StockItem"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockItem" t WHERE t."Id" = "StockItem_Get"."Id"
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
