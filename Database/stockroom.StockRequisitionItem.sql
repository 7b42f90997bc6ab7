-- stockroom.StockRequisitionItem (StockRequisitionItem) and its procedures.
CREATE TABLE stockroom."StockRequisitionItem" (
    "Id" serial,
    "Comment" varchar,
    "DateAuthorized" timestamp,
    "Discount" numeric NOT NULL,
    "ItemAccountId" integer NOT NULL,
    "ItemId" integer,
    "ItemMakerId" integer,
    "Name" varchar,
    "PreviousRevisionId" integer,
    "Price" numeric NOT NULL,
    "PurchaseRequestOrderItemId" integer,
    "Quantity" numeric NOT NULL,
    "QuantityReceived" numeric NOT NULL,
    "QuantitySent" numeric NOT NULL,
    "StockRequisitionId" integer NOT NULL,
    "UnitOfMeasure" varchar,
    "UnitOfMeasureId" integer NOT NULL,
    "RequisitionNumber" varchar,
    "DeliveryLocationId" integer,
    PRIMARY KEY ("Id")
);

-- What every read of a requisition line selects (t): what its item and item account tell of it, the
-- quantities still to send and to receive, its total, and the supplier of the order line it comes from. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockRequisitionItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, coalesce(a."IsExpirationDateRequired", false) AS "IsExpirationDateRequired",
        coalesce(a."IsIdentifierRequired", false) AS "IsIdentifierRequired", coalesce(a."IsServiceDateRequired", false) AS "IsServiceDateRequired",
        a."Name" AS "ItemAccountName", i."Item_Description" AS "ItemDescription", m."Name" AS "ItemMakerName",
        t."Quantity" - t."QuantityReceived" AS "QuantityRemainingToReceive", t."Quantity" - t."QuantitySent" AS "QuantityRemainingToSend",
        t."Quantity" * t."Price" - t."Discount" AS "Total", o."Supplier_ID" AS "SupplierId"
    FROM stockroom."StockRequisitionItem" t LEFT JOIN "Item" i ON i."Item_ID" = t."ItemId"
        LEFT JOIN "ItemAccount" a ON a."Id" = t."ItemAccountId" LEFT JOIN "ItemMaker" m ON m."Id" = t."ItemMakerId"
        LEFT JOIN "PurchaseRequestOrderItem" poi ON poi."Id" = t."PurchaseRequestOrderItemId"
        LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = poi."PurchaseRequestOrderId"
$q$ $f$;

CREATE FUNCTION stockroom."StockRequisitionItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockRequisitionItem_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."StockRequisitionItem_Insert"(INOUT "Id" integer, "Comment" varchar, "DateAuthorized" timestamp, "Discount" numeric, "ItemAccountId" integer, "ItemId" integer, "ItemMakerId" integer, "Name" varchar, "PreviousRevisionId" integer, "Price" numeric, "PurchaseRequestOrderItemId" integer, "Quantity" numeric, "QuantityReceived" numeric, "QuantitySent" numeric, "StockRequisitionId" integer, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, "RequisitionNumber" varchar, "DeliveryLocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionItem" ("Comment", "DateAuthorized", "Discount", "ItemAccountId", "ItemId", "ItemMakerId", "Name", "PreviousRevisionId", "Price", "PurchaseRequestOrderItemId", "Quantity", "QuantityReceived", "QuantitySent", "StockRequisitionId", "UnitOfMeasure", "UnitOfMeasureId", "RequisitionNumber", "DeliveryLocationId")
        VALUES ("StockRequisitionItem_Insert"."Comment", "StockRequisitionItem_Insert"."DateAuthorized", "StockRequisitionItem_Insert"."Discount", "StockRequisitionItem_Insert"."ItemAccountId", "StockRequisitionItem_Insert"."ItemId", "StockRequisitionItem_Insert"."ItemMakerId", "StockRequisitionItem_Insert"."Name", "StockRequisitionItem_Insert"."PreviousRevisionId", "StockRequisitionItem_Insert"."Price", "StockRequisitionItem_Insert"."PurchaseRequestOrderItemId", "StockRequisitionItem_Insert"."Quantity", "StockRequisitionItem_Insert"."QuantityReceived", "StockRequisitionItem_Insert"."QuantitySent", "StockRequisitionItem_Insert"."StockRequisitionId", "StockRequisitionItem_Insert"."UnitOfMeasure", "StockRequisitionItem_Insert"."UnitOfMeasureId", "StockRequisitionItem_Insert"."RequisitionNumber", "StockRequisitionItem_Insert"."DeliveryLocationId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionItem_Update"("Id" integer, "Comment" varchar, "DateAuthorized" timestamp, "Discount" numeric, "ItemAccountId" integer, "ItemId" integer, "ItemMakerId" integer, "Name" varchar, "PreviousRevisionId" integer, "Price" numeric, "PurchaseRequestOrderItemId" integer, "Quantity" numeric, "QuantityReceived" numeric, "QuantitySent" numeric, "StockRequisitionId" integer, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, "RequisitionNumber" varchar, "DeliveryLocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionItem" t SET "Comment" = "StockRequisitionItem_Update"."Comment", "DateAuthorized" = "StockRequisitionItem_Update"."DateAuthorized", "Discount" = "StockRequisitionItem_Update"."Discount", "ItemAccountId" = "StockRequisitionItem_Update"."ItemAccountId", "ItemId" = "StockRequisitionItem_Update"."ItemId", "ItemMakerId" = "StockRequisitionItem_Update"."ItemMakerId", "Name" = "StockRequisitionItem_Update"."Name", "PreviousRevisionId" = "StockRequisitionItem_Update"."PreviousRevisionId", "Price" = "StockRequisitionItem_Update"."Price", "PurchaseRequestOrderItemId" = "StockRequisitionItem_Update"."PurchaseRequestOrderItemId", "Quantity" = "StockRequisitionItem_Update"."Quantity", "QuantityReceived" = "StockRequisitionItem_Update"."QuantityReceived", "QuantitySent" = "StockRequisitionItem_Update"."QuantitySent", "StockRequisitionId" = "StockRequisitionItem_Update"."StockRequisitionId", "UnitOfMeasure" = "StockRequisitionItem_Update"."UnitOfMeasure", "UnitOfMeasureId" = "StockRequisitionItem_Update"."UnitOfMeasureId", "RequisitionNumber" = "StockRequisitionItem_Update"."RequisitionNumber", "DeliveryLocationId" = "StockRequisitionItem_Update"."DeliveryLocationId"
        WHERE t."Id" = "StockRequisitionItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionItem" t WHERE t."Id" = "StockRequisitionItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The lines of a requisition.
CREATE FUNCTION stockroom."StockRequisitionItem_GetByStockRequisition"("StockRequisitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItem_Select"() || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The lines that revise a line.
CREATE FUNCTION stockroom."StockRequisitionItem_GetByStockRequisitionItem"("StockRequisitionItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItem_Select"() || ' WHERE t."PreviousRevisionId" = ($1->>''StockRequisitionItemId'')::integer',
        jsonb_build_object('StockRequisitionItemId', "StockRequisitionItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The lines of an item.
CREATE FUNCTION stockroom."StockRequisitionItem_GetByItem"("SupplierItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItem_Select"() || ' WHERE t."ItemId" = ($1->>''SupplierItemId'')::integer',
        jsonb_build_object('SupplierItemId', "SupplierItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."StockRequisitionItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItem_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The lines of a requisition sent in one transfer (its number and date).
CREATE FUNCTION stockroom."StockRequisitionItem_GetByTransfer"("StockRequisitionId" integer, "TransferNumber" varchar, "TransferDate" timestamp, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItem_Select"() || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer AND EXISTS (SELECT 1 FROM stockroom."ShipmentItemDistribution" sd WHERE sd."StockRequisitionItemId" = t."Id" AND sd."TransferNumber" = ($1->>''TransferNumber'') AND sd."TransferDate" = ($1->>''TransferDate'')::timestamp)',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId", 'TransferNumber', "TransferNumber", 'TransferDate', "TransferDate"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvStockRequisitionItem: the lines (t) of the approved requisitions still open (unsent, sent, partly received)
-- with what is still to receive, its item account (its distributions' when the line names none), and the storage locations of the stock they are for and the stock they take from. Run as dynamic SQL.
CREATE FUNCTION stockroom."qvStockRequisitionItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", r."RequisitionNumber", t."StockRequisitionId", r."EditRevisionNumber", r."RequestedDate", t."Quantity" - t."QuantityReceived" AS "Quantity",
        t."UnitOfMeasure", t."ItemId",
        coalesce(nullif(t."ItemAccountId", 0), (SELECT min(d."ItemAccountId") FROM stockroom."StockRequisitionItemDistribution" d WHERE d."StockRequisitionItemId" = t."Id")) AS "ItemAccountId",
        sf."LocationId" AS "ForLocationId", sr."LocationId" AS "FromLocationId"
    FROM stockroom."StockRequisitionItem" t JOIN stockroom."StockRequisition" r ON r."Id" = t."StockRequisitionId"
        LEFT JOIN stockroom."Stock" sf ON sf."Id" = r."RequisitionForStockId" LEFT JOIN stockroom."Stock" sr ON sr."Id" = r."RequisitionFromStockId"
    WHERE r."Status" IN (4, 5, 6) AND t."Quantity" > t."QuantityReceived"
$q$ $f$;

-- The open orders for a storage location's stock of an item on an item account (what it has asked for: RequestedBy).
CREATE FUNCTION stockroom."qvStockRequisitionItem_GetRequestedByByOrdersItemLocationAndAccount"("UserId" integer, "ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockRequisitionItem_Select"() || ') t' || ' WHERE t."ItemId" = ($1->>''ItemId'')::integer AND t."ItemAccountId" = ($1->>''ItemAccountId'')::integer AND t."ForLocationId" = ($1->>''LocationId'')::integer',
        jsonb_build_object('UserId', "UserId", 'ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The open orders that take an item on an item account from a storage location's stock (what is asked of it: RequestedFrom).
CREATE FUNCTION stockroom."qvStockRequisitionItem_GetRequestedFromByOrdersItemLocationAndAccount"("UserId" integer, "ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockRequisitionItem_Select"() || ') t' || ' WHERE t."ItemId" = ($1->>''ItemId'')::integer AND t."ItemAccountId" = ($1->>''ItemAccountId'')::integer AND t."FromLocationId" = ($1->>''LocationId'')::integer',
        jsonb_build_object('UserId', "UserId", 'ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
