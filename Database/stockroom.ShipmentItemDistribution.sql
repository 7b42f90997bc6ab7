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

-- Every row.
CREATE FUNCTION stockroom."ShipmentItemDistribution_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipped lines of an item (through the requisition lines they send).
CREATE FUNCTION stockroom."ShipmentItemDistribution_GetByItem"("ItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."StockRequisitionItemId" IN (SELECT i."Id" FROM stockroom."StockRequisitionItem" i WHERE i."ItemId" = ($1->>''ItemId'')::integer)',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipped lines of a requisition line taken from a section (the collection sends the line as StockRequisitionItemId).
CREATE FUNCTION stockroom."ShipmentItemDistribution_GetByStockItemAndLocationSection"("StockRequisitionItemId" integer, "LocationSectionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."StockRequisitionItemId" = ($1->>''StockRequisitionItemId'')::integer AND t."LocationSectionId" = ($1->>''LocationSectionId'')::integer',
        jsonb_build_object('StockRequisitionItemId', "StockRequisitionItemId", 'LocationSectionId', "LocationSectionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipped lines of a requisition's lines.
CREATE FUNCTION stockroom."ShipmentItemDistribution_GetByStockRequisition"("StockRequisitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."StockRequisitionItemId" IN (SELECT i."Id" FROM stockroom."StockRequisitionItem" i WHERE i."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer)',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipped lines of a requisition line.
CREATE FUNCTION stockroom."ShipmentItemDistribution_GetByStockRequisitionItem"("StockRequisitionItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."StockRequisitionItemId" = ($1->>''StockRequisitionItemId'')::integer',
        jsonb_build_object('StockRequisitionItemId', "StockRequisitionItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipped lines of a requisition line in one transfer (its number and date).
CREATE FUNCTION stockroom."ShipmentItemDistribution_GetByTransfer"("StockRequisitionItemId" integer, "TransferNumber" varchar, "TransferDate" timestamp, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."StockRequisitionItemId" = ($1->>''StockRequisitionItemId'')::integer AND t."TransferNumber" = ($1->>''TransferNumber'') AND t."TransferDate" = ($1->>''TransferDate'')::timestamp',
        jsonb_build_object('StockRequisitionItemId', "StockRequisitionItemId", 'TransferNumber', "TransferNumber", 'TransferDate', "TransferDate"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The lines of a shipment that send a requisition line.
CREATE FUNCTION stockroom."ShipmentItemDistribution_GetByShipmentAndStockRequisitionItem"("ShipmentId" integer, "StockRequisitionItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."ShipmentId" = ($1->>''ShipmentId'')::integer AND t."StockRequisitionItemId" = ($1->>''StockRequisitionItemId'')::integer',
        jsonb_build_object('ShipmentId', "ShipmentId", 'StockRequisitionItemId', "StockRequisitionItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipped lines of a requisition's shipments in a status.
CREATE FUNCTION stockroom."ShipmentItemDistribution_GetByStockRequisitionAndShipmentStatus"("StockRequisitionId" integer, "ShipmentStatus" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistribution_Select"() || ' WHERE t."ShipmentId" IN (SELECT s."Id" FROM stockroom."Shipment" s WHERE s."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer AND s."ShipmentStatus" = ($1->>''ShipmentStatus'')::integer)',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId", 'ShipmentStatus', "ShipmentStatus"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- shared.qvShipmentItemDistribution: the shipment lines (t) not yet shipped, with what they book (QuantitySent) of the
-- stock item distribution they take from, and that stock's item, item account and storage location. Run as dynamic SQL.
CREATE FUNCTION shared."qvShipmentItemDistribution_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", s."ShipmentNumber", t."ShipmentId", s."EditRevisionNumber", s."ShipmentDate", t."QuantitySent" AS "BookedQuantity", s."ShipmentStatus",
        ri."UnitOfMeasure", si."ItemId", d."ItemAccountId", st."LocationId"
    FROM stockroom."ShipmentItemDistribution" t JOIN stockroom."Shipment" s ON s."Id" = t."ShipmentId"
        JOIN stockroom."StockItemDistribution" d ON d."Id" = t."StockItemDistributionId" JOIN stockroom."StockItem" si ON si."Id" = d."StockItemId"
        JOIN stockroom."Stock" st ON st."Id" = si."StockId" LEFT JOIN stockroom."StockRequisitionItem" ri ON ri."Id" = t."StockRequisitionItemId"
    WHERE NOT t."IsShipped"
$q$ $f$;

-- The shipments that book an item on an item account in a storage location's stock (not yet shipped).
CREATE FUNCTION shared."qvShipmentItemDistribution_GetBookedByItemLocationAndAccount"("UserId" integer, "ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || shared."qvShipmentItemDistribution_Select"() || ') t' || ' WHERE t."ItemId" = ($1->>''ItemId'')::integer AND t."LocationId" = ($1->>''LocationId'')::integer AND t."ItemAccountId" = ($1->>''ItemAccountId'')::integer',
        jsonb_build_object('UserId', "UserId", 'ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvStockRoomTransfer: each transfer (a transfer number and date of a shipment's lines) with the user who made it,
-- the requisition it sends (its requestor, type and status) and the shipment (number, provider, tracking, status). Run as dynamic SQL.
CREATE FUNCTION stockroom."qvStockRoomTransfer_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT x."TransferNumber", x."TransferDate", nullif(concat_ws(' ', u."User_FirstName", u."User_LastName"), '') AS "UserFullName",
        coalesce(s."RequestorFullName", nullif(concat_ws(' ', r."RequestedFirstName", r."RequestedLastName"), '')) AS "RequestorFullName",
        r."Type" AS "RequisitionType", r."Status" AS "RequisitionStatus", s."StockRequisitionId", s."ShipmentTrackNumber", s."ShipmentProvider",
        s."ShipmentNumber", s."ShipmentStatus", s."Id" AS "ShipmentId"
    FROM (SELECT t."ShipmentId", t."TransferNumber", t."TransferDate", min(t."CreatedBy") AS "CreatedBy" FROM stockroom."ShipmentItemDistribution" t
            GROUP BY t."ShipmentId", t."TransferNumber", t."TransferDate") x
        JOIN stockroom."Shipment" s ON s."Id" = x."ShipmentId" JOIN stockroom."StockRequisition" r ON r."Id" = s."StockRequisitionId"
        LEFT JOIN "User_Master" u ON u."User_Id" = x."CreatedBy"
$q$ $f$;

-- The transfers each given argument narrows (number, user name and tracking number in part; date range; requisition type and status; provider; shipment status). The signed-in user is not used.
CREATE FUNCTION stockroom."qvStockRoomTransfer_GetBySearchParameters"("UserId" integer, "TransferNumber" varchar, "TransferDateFrom" timestamp, "TransferDateTo" timestamp, "UserName" varchar, "RequisitionType" integer, "RequisitionStatus" integer, "ShipmentProvider" integer, "ShipmentTrackNumber" varchar, "ShipmentStatus" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockRoomTransfer_Select"() || ') t' || ' WHERE ($1->>''TransferNumber'' IS NULL OR t."TransferNumber" ILIKE ''%'' || ($1->>''TransferNumber'') || ''%'') AND (($1->>''TransferDateFrom'')::timestamp IS NULL OR t."TransferDate" >= ($1->>''TransferDateFrom'')::timestamp) AND (($1->>''TransferDateTo'')::timestamp IS NULL OR t."TransferDate" <= ($1->>''TransferDateTo'')::timestamp) AND ($1->>''UserName'' IS NULL OR t."UserFullName" ILIKE ''%'' || ($1->>''UserName'') || ''%'') AND (($1->>''RequisitionType'')::integer IS NULL OR t."RequisitionType" = ($1->>''RequisitionType'')::integer) AND (($1->>''RequisitionStatus'')::integer IS NULL OR t."RequisitionStatus" = ($1->>''RequisitionStatus'')::integer) AND (($1->>''ShipmentProvider'')::integer IS NULL OR t."ShipmentProvider" = ($1->>''ShipmentProvider'')::integer) AND ($1->>''ShipmentTrackNumber'' IS NULL OR t."ShipmentTrackNumber" ILIKE ''%'' || ($1->>''ShipmentTrackNumber'') || ''%'') AND (($1->>''ShipmentStatus'')::integer IS NULL OR t."ShipmentStatus" = ($1->>''ShipmentStatus'')::integer)',
        jsonb_build_object('UserId', "UserId", 'TransferNumber', "TransferNumber", 'TransferDateFrom', "TransferDateFrom", 'TransferDateTo', "TransferDateTo", 'UserName', "UserName", 'RequisitionType', "RequisitionType", 'RequisitionStatus', "RequisitionStatus", 'ShipmentProvider', "ShipmentProvider", 'ShipmentTrackNumber', "ShipmentTrackNumber", 'ShipmentStatus', "ShipmentStatus"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", '"TransferDate"') p;
END
$$;
