-- stockroom.StockItemDetailByAccount (StockItemDetailByAccount) and its procedures.
CREATE TABLE stockroom."StockItemDetailByAccount" (
    "Id" serial,
    "BaseUOMBookedQuantity" numeric,
    "BaseUOMId" integer,
    "BaseUOMQuantity" numeric,
    "BaseUOMSentTo" numeric,
    "ItemAccountId" integer NOT NULL,
    "MaxQty" numeric,
    "MinQty" numeric,
    "PointOfReorderQty" numeric,
    "RequestedByBaseUOMQuantity" numeric,
    "RequestedFromBaseUOMQuantity" numeric,
    "StockItemId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockItemDetailByAccount_Get"("Id" integer) RETURNS SETOF stockroom."StockItemDetailByAccount"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockItemDetailByAccount" t WHERE t."Id" = "StockItemDetailByAccount_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockItemDetailByAccount_Insert"(INOUT "Id" integer, "BaseUOMBookedQuantity" numeric, "BaseUOMId" integer, "BaseUOMQuantity" numeric, "BaseUOMSentTo" numeric, "ItemAccountId" integer, "MaxQty" numeric, "MinQty" numeric, "PointOfReorderQty" numeric, "RequestedByBaseUOMQuantity" numeric, "RequestedFromBaseUOMQuantity" numeric, "StockItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemDetailByAccount" ("BaseUOMBookedQuantity", "BaseUOMId", "BaseUOMQuantity", "BaseUOMSentTo", "ItemAccountId", "MaxQty", "MinQty", "PointOfReorderQty", "RequestedByBaseUOMQuantity", "RequestedFromBaseUOMQuantity", "StockItemId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockItemDetailByAccount_Insert"."BaseUOMBookedQuantity", "StockItemDetailByAccount_Insert"."BaseUOMId", "StockItemDetailByAccount_Insert"."BaseUOMQuantity", "StockItemDetailByAccount_Insert"."BaseUOMSentTo", "StockItemDetailByAccount_Insert"."ItemAccountId", "StockItemDetailByAccount_Insert"."MaxQty", "StockItemDetailByAccount_Insert"."MinQty", "StockItemDetailByAccount_Insert"."PointOfReorderQty", "StockItemDetailByAccount_Insert"."RequestedByBaseUOMQuantity", "StockItemDetailByAccount_Insert"."RequestedFromBaseUOMQuantity", "StockItemDetailByAccount_Insert"."StockItemId", "StockItemDetailByAccount_Insert"."CreatedBy", "StockItemDetailByAccount_Insert"."CreatedOn", "StockItemDetailByAccount_Insert"."ModifiedBy", "StockItemDetailByAccount_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemDetailByAccount_Update"("Id" integer, "BaseUOMBookedQuantity" numeric, "BaseUOMId" integer, "BaseUOMQuantity" numeric, "BaseUOMSentTo" numeric, "ItemAccountId" integer, "MaxQty" numeric, "MinQty" numeric, "PointOfReorderQty" numeric, "RequestedByBaseUOMQuantity" numeric, "RequestedFromBaseUOMQuantity" numeric, "StockItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemDetailByAccount" t SET "BaseUOMBookedQuantity" = "StockItemDetailByAccount_Update"."BaseUOMBookedQuantity", "BaseUOMId" = "StockItemDetailByAccount_Update"."BaseUOMId", "BaseUOMQuantity" = "StockItemDetailByAccount_Update"."BaseUOMQuantity", "BaseUOMSentTo" = "StockItemDetailByAccount_Update"."BaseUOMSentTo", "ItemAccountId" = "StockItemDetailByAccount_Update"."ItemAccountId", "MaxQty" = "StockItemDetailByAccount_Update"."MaxQty", "MinQty" = "StockItemDetailByAccount_Update"."MinQty", "PointOfReorderQty" = "StockItemDetailByAccount_Update"."PointOfReorderQty", "RequestedByBaseUOMQuantity" = "StockItemDetailByAccount_Update"."RequestedByBaseUOMQuantity", "RequestedFromBaseUOMQuantity" = "StockItemDetailByAccount_Update"."RequestedFromBaseUOMQuantity", "StockItemId" = "StockItemDetailByAccount_Update"."StockItemId", "CreatedBy" = "StockItemDetailByAccount_Update"."CreatedBy", "CreatedOn" = "StockItemDetailByAccount_Update"."CreatedOn", "ModifiedBy" = "StockItemDetailByAccount_Update"."ModifiedBy", "ModifiedOn" = "StockItemDetailByAccount_Update"."ModifiedOn"
        WHERE t."Id" = "StockItemDetailByAccount_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemDetailByAccount_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemDetailByAccount" t WHERE t."Id" = "StockItemDetailByAccount_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- qvStockItemSummary: what a storage location holds of an item on an item account (a stock item's
-- detail by account): actual, booked for shipments, free (Quantity), asked for by it and of it,
-- on its way; the sums over the item's accounts in the location; the item's names and limits,
-- and flags: below the minimum, above the maximum, at the point of reorder, asked of it beyond
-- what is free (backorder), and falling below the minimum once what is asked is settled
-- (downtrend).
CREATE FUNCTION stockroom."qvStockItemSummary_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT q.*, q."ActualQuantity" < q."MinQty" AS "MinimumFlag", q."ActualQuantity" > q."MaxQty" AS "MaximumFlag",
        q."ActualQuantity" <= q."PointOfReorderQty" AS "PointOfReorderFlag", q."RequestedFromQuantity" > q."Quantity" AS "BackorderFlag",
        q."ActualQuantity" + q."RequestedByQuantity" - q."RequestedFromQuantity" < q."MinQty" AS "DowntrendFlag"
    FROM (SELECT si."ItemId", st."LocationId", d."ItemAccountId", d."Id" AS "DetailId", coalesce(d."BaseUOMBookedQuantity", 0) AS "BookedQuantity",
            coalesce(d."BaseUOMQuantity", 0) AS "ActualQuantity", coalesce(d."BaseUOMQuantity", 0) - coalesce(d."BaseUOMBookedQuantity", 0) AS "Quantity",
            coalesce(d."RequestedByBaseUOMQuantity", 0) AS "RequestedByQuantity", coalesce(d."RequestedFromBaseUOMQuantity", 0) AS "RequestedFromQuantity",
            coalesce(d."BaseUOMSentTo", 0) AS "BaseUOMSentTo",
            sum(coalesce(d."BaseUOMBookedQuantity", 0)) OVER w AS "BookedQuantitySum", sum(coalesce(d."BaseUOMQuantity", 0)) OVER w AS "ActualQuantitySum",
            sum(coalesce(d."BaseUOMQuantity", 0) - coalesce(d."BaseUOMBookedQuantity", 0)) OVER w AS "QuantitySum",
            sum(coalesce(d."RequestedByBaseUOMQuantity", 0)) OVER w AS "RequestedByQuantitySum",
            sum(coalesce(d."RequestedFromBaseUOMQuantity", 0)) OVER w AS "RequestedFromQuantitySum", sum(coalesce(d."BaseUOMSentTo", 0)) OVER w AS "SentToQuantitySum",
            l."Name" AS "LocationName", l."IsStorageLocation", l."Type" AS "LocationType", a."Name" AS "ItemAccountName", a."MasterItemAccountId",
            coalesce(a."IsIdentifierRequired", false) AS "IsIdentifierRequired", coalesce(a."IsExpirationDateRequired", false) AS "IsExpirationDateRequired",
            coalesce(a."IsServiceDateRequired", false) AS "IsServiceDateRequired", m."Name" AS "ItemMake", i."Item_Name" AS "ItemName", i."Item_Code" AS "ItemCode",
            (SELECT string_agg(c."Name", ', ') FROM "ItemCategory" ic JOIN "Category" c ON c."Id" = ic."CategoryId" WHERE ic."ItemId" = si."ItemId") AS "CategoryName",
            coalesce(d."MinQty", si."MinQuantity") AS "MinQty", coalesce(d."MaxQty", si."MaxQuantity") AS "MaxQty",
            coalesce(d."PointOfReorderQty", si."PointOfReorderQty") AS "PointOfReorderQty", si."NotificationFlag", u."Symbol" AS "UnitOfMeasure", si."Id" AS "StockItemId"
        FROM stockroom."StockItemDetailByAccount" d JOIN stockroom."StockItem" si ON si."Id" = d."StockItemId"
            JOIN stockroom."Stock" st ON st."Id" = si."StockId" AND st."LocationId" IS NOT NULL AND NOT st."IsDeleted"
            JOIN "DeliveryLocation" l ON l."Id" = st."LocationId" LEFT JOIN "Item" i ON i."Item_ID" = si."ItemId"
            LEFT JOIN "ItemAccount" a ON a."Id" = d."ItemAccountId" LEFT JOIN "ItemMaker" m ON m."Id" = i."MakerId"
            LEFT JOIN "UnitOfMeasure" u ON u."Id" = coalesce(d."BaseUOMId", i."BaseUnitOfMeasureId")
        WINDOW w AS (PARTITION BY si."Id")) q
$q$ $f$;

-- The location stock summaries the user may view (QvStockItemSummary.CanView) matching the search
-- values given (names in part); with a receiving document, the items that came in on it; with a
-- location type, the locations of that type.
CREATE FUNCTION stockroom."qvStockItemSummary_GetByQuantitySearchParameters"("UserId" integer, "ItemName" varchar, "ItemMaker" varchar,
    "DeliveryLocationName" varchar, "CategoryId" integer, "ItemAccountId" integer, "MasterItemAccountId" integer, "StockReceivingDocument" varchar,
    "LocationType" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemSummary_Select"() || ') t WHERE
            stockroom."StockRequisition_ManagesLocation"(($1->>''UserId'')::integer, t."LocationId", 3)
            AND (($1->>''ItemName'') IS NULL OR t."ItemName" ILIKE ''%'' || ($1->>''ItemName'') || ''%'')
            AND (($1->>''ItemMaker'') IS NULL OR t."ItemMake" ILIKE ''%'' || ($1->>''ItemMaker'') || ''%'')
            AND (($1->>''DeliveryLocationName'') IS NULL OR t."LocationName" ILIKE ''%'' || ($1->>''DeliveryLocationName'') || ''%'')
            AND (($1->>''CategoryId'') IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = t."ItemId" AND ic."CategoryId" = ($1->>''CategoryId'')::integer))
            AND (($1->>''ItemAccountId'') IS NULL OR t."ItemAccountId" = ($1->>''ItemAccountId'')::integer)
            AND (($1->>''MasterItemAccountId'') IS NULL OR t."MasterItemAccountId" = ($1->>''MasterItemAccountId'')::integer)
            AND (($1->>''LocationType'') IS NULL OR t."LocationType" = ($1->>''LocationType'')::integer)
            AND (($1->>''StockReceivingDocument'') IS NULL OR EXISTS (SELECT 1 FROM stockroom."StockItemDistribution" x
                JOIN stockroom."StockItemBatch" b ON b."Id" = x."StockItemBatchId" JOIN stockroom."StockRequisitionItem" ri ON ri."Id" = b."ExternalStockRequisitionItemId"
                JOIN stockroom."StockRequisition" r ON r."Id" = ri."StockRequisitionId"
                WHERE x."StockItemId" = t."StockItemId" AND r."RequisitionNumber" ILIKE ''%'' || ($1->>''StockReceivingDocument'') || ''%''))',
        jsonb_build_object('UserId', "UserId", 'ItemName', "ItemName", 'ItemMaker', "ItemMaker", 'DeliveryLocationName', "DeliveryLocationName", 'CategoryId', "CategoryId",
            'ItemAccountId', "ItemAccountId", 'MasterItemAccountId', "MasterItemAccountId", 'StockReceivingDocument', "StockReceivingDocument", 'LocationType', "LocationType"),
        "PageNumber", "RowsPerPage", coalesce("OrderBy", 'ItemName'), "OrderDirection") p;
END
$$;

-- The location stock summaries the user may view that raise an alert (QvStockItemSummary.NotificationTypeEnum:
-- 1 below the minimum, 2 backorder, 3 downtrend, 4 above the maximum, 5 at the point of reorder; any of them when
-- no type is given), matching the search values given, as qvStockItemSummary_GetByQuantitySearchParameters.
CREATE FUNCTION stockroom."qvStockItemSummary_GetByNotificationSearchParameters"("UserId" integer, "ItemName" varchar, "ItemMaker" varchar,
    "DeliveryLocationName" varchar, "CategoryId" integer, "ItemAccountId" integer, "MasterItemAccountId" integer, "StockReceivingDocument" varchar,
    "NotificationType" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemSummary_Select"() || ') t WHERE
            stockroom."StockRequisition_ManagesLocation"(($1->>''UserId'')::integer, t."LocationId", 3)
            AND (($1->>''ItemName'') IS NULL OR t."ItemName" ILIKE ''%'' || ($1->>''ItemName'') || ''%'')
            AND (($1->>''ItemMaker'') IS NULL OR t."ItemMake" ILIKE ''%'' || ($1->>''ItemMaker'') || ''%'')
            AND (($1->>''DeliveryLocationName'') IS NULL OR t."LocationName" ILIKE ''%'' || ($1->>''DeliveryLocationName'') || ''%'')
            AND (($1->>''CategoryId'') IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = t."ItemId" AND ic."CategoryId" = ($1->>''CategoryId'')::integer))
            AND (($1->>''ItemAccountId'') IS NULL OR t."ItemAccountId" = ($1->>''ItemAccountId'')::integer)
            AND (($1->>''MasterItemAccountId'') IS NULL OR t."MasterItemAccountId" = ($1->>''MasterItemAccountId'')::integer)
            AND CASE coalesce(($1->>''NotificationType'')::integer, 0) WHEN 1 THEN t."MinimumFlag" WHEN 2 THEN t."BackorderFlag" WHEN 3 THEN t."DowntrendFlag"
                WHEN 4 THEN t."MaximumFlag" WHEN 5 THEN t."PointOfReorderFlag"
                ELSE t."MinimumFlag" OR t."BackorderFlag" OR t."DowntrendFlag" OR t."MaximumFlag" OR t."PointOfReorderFlag" END
            AND (($1->>''StockReceivingDocument'') IS NULL OR EXISTS (SELECT 1 FROM stockroom."StockItemDistribution" x
                JOIN stockroom."StockItemBatch" b ON b."Id" = x."StockItemBatchId" JOIN stockroom."StockRequisitionItem" ri ON ri."Id" = b."ExternalStockRequisitionItemId"
                JOIN stockroom."StockRequisition" r ON r."Id" = ri."StockRequisitionId"
                WHERE x."StockItemId" = t."StockItemId" AND r."RequisitionNumber" ILIKE ''%'' || ($1->>''StockReceivingDocument'') || ''%''))',
        jsonb_build_object('UserId', "UserId", 'ItemName', "ItemName", 'ItemMaker', "ItemMaker", 'DeliveryLocationName', "DeliveryLocationName", 'CategoryId', "CategoryId",
            'ItemAccountId', "ItemAccountId", 'MasterItemAccountId', "MasterItemAccountId", 'StockReceivingDocument', "StockReceivingDocument", 'NotificationType', "NotificationType"),
        "PageNumber", "RowsPerPage", coalesce("OrderBy", 'ItemName'), "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."StockItemDetailByAccount_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockItemDetailByAccount" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
