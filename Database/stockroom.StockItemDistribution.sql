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

-- What every read of a stock item distribution selects (t): its batch, its section's name, and the
-- item, stock and location it belongs to. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockItemDistribution_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, b."BatchExpirationDate", b."BatchIdentifier", l."Name" AS "LocationSectionName", si."StockId", si."ItemId", st."LocationId"
    FROM stockroom."StockItemDistribution" t JOIN stockroom."StockItem" si ON si."Id" = t."StockItemId"
        JOIN stockroom."Stock" st ON st."Id" = si."StockId"
        LEFT JOIN stockroom."StockItemBatch" b ON b."Id" = t."StockItemBatchId"
        LEFT JOIN stockroom."LocationSection" l ON l."Id" = t."LocationSectionId"
$q$ $f$;

CREATE FUNCTION stockroom."StockItemDistribution_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockItemDistribution_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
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

-- The distributions of the items of a stock.
CREATE FUNCTION stockroom."StockItemDistribution_GetByStock"("StockId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemDistribution_Select"() || ' WHERE si."StockId" = ($1->>''StockId'')::integer',
        jsonb_build_object('StockId', "StockId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of a stock item.
CREATE FUNCTION stockroom."StockItemDistribution_GetByStockItem"("StockItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemDistribution_Select"() || ' WHERE t."StockItemId" = ($1->>''StockItemId'')::integer',
        jsonb_build_object('StockItemId', "StockItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of an item, in every stock.
CREATE FUNCTION stockroom."StockItemDistribution_GetByItem"("ItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemDistribution_Select"() || ' WHERE si."ItemId" = ($1->>''ItemId'')::integer',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of an item at a section.
CREATE FUNCTION stockroom."StockItemDistribution_GetByItemAndLocationSection"("ItemId" integer, "LocationSectionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemDistribution_Select"() || ' WHERE si."ItemId" = ($1->>''ItemId'')::integer AND t."LocationSectionId" = ($1->>''LocationSectionId'')::integer',
        jsonb_build_object('ItemId', "ItemId", 'LocationSectionId', "LocationSectionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions whose ids are in a comma-separated list.
CREATE FUNCTION stockroom."StockItemDistribution_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemDistribution_Select"() || ' WHERE t."Id" = ANY (string_to_array(nullif(($1->>''IdCollection'')::text, ''''), '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvStockItemDistribution: the batches held at a stock's sections, what is free of each, their
-- batch, item and the stock's owner, and the requisition they came in on. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."qvStockItemDistribution_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", t."Quantity" - t."BookedQuantity" AS "AvailableQuantity", t."BaseUOMBookedQuantity", t."BaseUOMId", t."BaseUOMQuantity",
        b."BatchComment", b."BatchExpirationDate", b."BatchIdentifier", b."Quantity" AS "BatchQuantity", NULL::timestamp AS "BatchServiceDate",
        t."BookedQuantity", (SELECT string_agg(c."Name", ', ') FROM "ItemCategory" ic JOIN "Category" c ON c."Id" = ic."CategoryId" WHERE ic."ItemId" = si."ItemId") AS "CategoryName",
        coalesce(st."DepartmentId", u."User_Dept") AS "DepartmentId", d."Name" AS "DepartmentName", b."ExternalStockRequisitionItemId",
        b."InitialDiscount" AS "InitalDiscount", b."InitialUnitPrice" AS "InitalUnitPrice", coalesce(a."IsIdentifierRequired", false) AS "IsIdentifierRequired",
        coalesce(i."IsStockable", false) AS "IsStockable", t."ItemAccountId", a."Name" AS "ItemAccountName", i."Item_Description" AS "ItemDescription",
        si."ItemId", i."Item_Name" AS "ItemName", st."LocationId", l."Name" AS "LocationName", t."LocationSectionId", i."MakerId", m."Name" AS "MakerName",
        t."Quantity", b."ReceivedDate", r."RequisitionNumber", si."StockId", t."StockItemBatchId", b."StockItemBatchParentId", t."StockItemDistributionParentId",
        t."StockItemId", ri."StockRequisitionId", b."ExternalStockRequisitionItemId" AS "StockRequisitionItemId", um."Symbol" AS "UnitOfMeasure",
        b."UnitOfMeasureId", nullif(concat_ws(' ', u."User_FirstName", u."User_LastName"), '') AS "UserFullName", st."UserId"
    FROM stockroom."StockItemDistribution" t JOIN stockroom."StockItem" si ON si."Id" = t."StockItemId" JOIN stockroom."Stock" st ON st."Id" = si."StockId"
        LEFT JOIN stockroom."StockItemBatch" b ON b."Id" = t."StockItemBatchId" LEFT JOIN "Item" i ON i."Item_ID" = si."ItemId"
        LEFT JOIN "ItemAccount" a ON a."Id" = t."ItemAccountId" LEFT JOIN "ItemMaker" m ON m."Id" = i."MakerId"
        LEFT JOIN "DeliveryLocation" l ON l."Id" = st."LocationId" LEFT JOIN "User_Master" u ON u."User_Id" = st."UserId"
        LEFT JOIN "Department" d ON d."Id" = coalesce(st."DepartmentId", u."User_Dept") LEFT JOIN "UnitOfMeasure" um ON um."Id" = b."UnitOfMeasureId"
        LEFT JOIN stockroom."StockRequisitionItem" ri ON ri."Id" = b."ExternalStockRequisitionItemId"
        LEFT JOIN stockroom."StockRequisition" r ON r."Id" = ri."StockRequisitionId"
$q$ $f$;

-- The batches held at a location, of a category and matching a search string when given.
CREATE FUNCTION stockroom."qvStockItemDistribution_GetByLocation"("LocationId" integer, "UserId" integer, "Categoryid" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemDistribution_Select"() || ') t WHERE t."LocationId" = ($1->>''LocationId'')::integer AND t."Quantity" > 0 AND (($1->>''Categoryid'')::integer IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = t."ItemId" AND ic."CategoryId" = ($1->>''Categoryid'')::integer)) AND (($1->>''SearchString'')::text IS NULL OR t."ItemName" ILIKE ''%'' || ($1->>''SearchString'')::text || ''%'' OR t."BatchIdentifier" ILIKE ''%'' || ($1->>''SearchString'')::text || ''%'')',
        jsonb_build_object('LocationId', "LocationId", 'UserId', "UserId", 'Categoryid', "Categoryid", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The batches of an item held at a location (on an item account, when given), to take a quantity from.
CREATE FUNCTION stockroom."qvStockItemDistribution_GetByItemLocationAndAccount"("UserId" integer, "ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemDistribution_Select"() || ') t WHERE t."ItemId" = ($1->>''ItemId'')::integer AND t."LocationId" = ($1->>''LocationId'')::integer AND t."Quantity" > 0 AND (($1->>''ItemAccountId'')::integer IS NULL OR t."ItemAccountId" = ($1->>''ItemAccountId'')::integer) AND (($1->>''SearchString'')::text IS NULL OR t."ItemName" ILIKE ''%'' || ($1->>''SearchString'')::text || ''%'' OR t."BatchIdentifier" ILIKE ''%'' || ($1->>''SearchString'')::text || ''%'')',
        jsonb_build_object('UserId', "UserId", 'ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The batches whose ids are in a comma-separated list.
CREATE FUNCTION stockroom."qvStockItemDistribution_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemDistribution_Select"() || ') t WHERE t."Id" = ANY (string_to_array(nullif(($1->>''IdCollection'')::text, ''''), '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The batches held at a location of the items a requisition asks for.
CREATE FUNCTION stockroom."qvStockItemDistribution_GetByStockRequisitionAndLocation"("UserId" integer, "StockRequisitionId" integer, "LocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemDistribution_Select"() || ') t WHERE t."LocationId" = ($1->>''LocationId'')::integer AND t."Quantity" > 0 AND t."ItemId" IN (SELECT i."ItemId" FROM stockroom."StockRequisitionItem" i WHERE i."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer)',
        jsonb_build_object('UserId', "UserId", 'StockRequisitionId', "StockRequisitionId", 'LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."StockItemDistribution_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemDistribution_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of an item under an item account at a storage location.
CREATE FUNCTION stockroom."StockItemDistribution_GetByItemAndItemAccount"("ItemId" integer, "ItemAccountId" integer, "LocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemDistribution_Select"() || ' WHERE si."ItemId" = ($1->>''ItemId'')::integer AND t."ItemAccountId" = ($1->>''ItemAccountId'')::integer AND st."LocationId" = ($1->>''LocationId'')::integer',
        jsonb_build_object('ItemId', "ItemId", 'ItemAccountId', "ItemAccountId", 'LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- As ByItemLocationAndAccount, for a shipment: the batches in stock or already in the shipment, of the unit of measure when given.
CREATE FUNCTION stockroom."qvStockItemDistribution_GetByItemLocationAccountAndShipment"("UserId" integer, "ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "ShipmentId" integer, "UnitOfMeasureId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemDistribution_Select"() || ') t' || ' WHERE t."ItemId" = ($1->>''ItemId'')::integer AND t."LocationId" = ($1->>''LocationId'')::integer AND (($1->>''ItemAccountId'')::integer IS NULL OR t."ItemAccountId" = ($1->>''ItemAccountId'')::integer) AND (($1->>''SearchString'')::text IS NULL OR t."ItemName" ILIKE ''%'' || ($1->>''SearchString'')::text || ''%'' OR t."BatchIdentifier" ILIKE ''%'' || ($1->>''SearchString'')::text || ''%'') AND (($1->>''UnitOfMeasureId'')::integer IS NULL OR t."UnitOfMeasureId" = ($1->>''UnitOfMeasureId'')::integer) AND (t."Quantity" > 0 OR t."Id" IN (SELECT sd."StockItemDistributionId" FROM stockroom."ShipmentItemDistribution" sd WHERE sd."ShipmentId" = ($1->>''ShipmentId'')::integer))',
        jsonb_build_object('UserId', "UserId", 'ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId", 'ShipmentId', "ShipmentId", 'UnitOfMeasureId', "UnitOfMeasureId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- As ByItemLocationAndAccount, the batches in stock that were received for a purchase order (their batch's receiving line comes from the order's lines).
CREATE FUNCTION stockroom."qvStockItemDistribution_GetByItemLocationAccountAndOrder"("UserId" integer, "ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "PurchaseOrderId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemDistribution_Select"() || ') t' || ' WHERE t."ItemId" = ($1->>''ItemId'')::integer AND t."LocationId" = ($1->>''LocationId'')::integer AND (($1->>''ItemAccountId'')::integer IS NULL OR t."ItemAccountId" = ($1->>''ItemAccountId'')::integer) AND (($1->>''SearchString'')::text IS NULL OR t."ItemName" ILIKE ''%'' || ($1->>''SearchString'')::text || ''%'' OR t."BatchIdentifier" ILIKE ''%'' || ($1->>''SearchString'')::text || ''%'') AND t."Quantity" > 0 AND t."StockRequisitionItemId" IN (SELECT ri."Id" FROM stockroom."StockRequisitionItem" ri JOIN "PurchaseRequestOrderItem" poi ON poi."Id" = ri."PurchaseRequestOrderItemId" WHERE poi."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer)',
        jsonb_build_object('UserId', "UserId", 'ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId", 'PurchaseOrderId', "PurchaseOrderId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- A batch, when a shipment is given only if the shipment takes from it.
CREATE FUNCTION stockroom."qvStockItemDistribution_GetByIdAndShipment"("Id" integer, "ShipmentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemDistribution_Select"() || ') t' || ' WHERE t."Id" = ($1->>''Id'')::integer AND (($1->>''ShipmentId'')::integer IS NULL OR t."Id" IN (SELECT sd."StockItemDistributionId" FROM stockroom."ShipmentItemDistribution" sd WHERE sd."ShipmentId" = ($1->>''ShipmentId'')::integer))',
        jsonb_build_object('Id', "Id", 'ShipmentId', "ShipmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
