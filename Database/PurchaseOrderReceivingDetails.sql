-- dbo.PurchaseOrderReceivingDetails (PurchaseOrderReceivingDetails) and its procedures.
CREATE TABLE "PurchaseOrderReceivingDetails" (
    "Id" serial,
    "ItemCode" varchar,
    "ItemName" varchar,
    "PurchaseOrderReceivingId" integer NOT NULL,
    "PurchaseRequestOrderItemId" integer NOT NULL,
    "ReceivedQty" numeric NOT NULL,
    "UOMId" integer,
    PRIMARY KEY ("Id")
);

-- The lines of receivings of ids in that order, with the order's number and the unit of measure.
CREATE FUNCTION "PurchaseOrderReceivingDetails_Rows"(ids integer[]) RETURNS refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    OPEN c FOR SELECT d.*, o."PO_No" AS "OrderNumber", coalesce(uom."Name", i."UnitOfMeasure") AS "UOM"
        FROM "PurchaseOrderReceivingDetails" d
        LEFT JOIN "PurchaseRequestOrderItem" i ON i."Id" = d."PurchaseRequestOrderItemId"
        LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = i."PurchaseRequestOrderId"
        LEFT JOIN "UnitOfMeasure" uom ON uom."Id" = d."UOMId"
        WHERE d."Id" = ANY(ids) ORDER BY array_position(ids, d."Id");
    RETURN c;
END
$$;

CREATE FUNCTION "PurchaseOrderReceivingDetails_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "PurchaseOrderReceivingDetails_Rows"(ARRAY["PurchaseOrderReceivingDetails_Get"."Id"])
$$;

CREATE FUNCTION "PurchaseOrderReceivingDetails_Insert"(INOUT "Id" integer, "ItemCode" varchar, "ItemName" varchar, "PurchaseOrderReceivingId" integer, "PurchaseRequestOrderItemId" integer, "ReceivedQty" numeric, "UOMId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseOrderReceivingDetails" ("ItemCode", "ItemName", "PurchaseOrderReceivingId", "PurchaseRequestOrderItemId", "ReceivedQty", "UOMId")
        VALUES ("PurchaseOrderReceivingDetails_Insert"."ItemCode", "PurchaseOrderReceivingDetails_Insert"."ItemName", "PurchaseOrderReceivingDetails_Insert"."PurchaseOrderReceivingId", "PurchaseOrderReceivingDetails_Insert"."PurchaseRequestOrderItemId", "PurchaseOrderReceivingDetails_Insert"."ReceivedQty", "PurchaseOrderReceivingDetails_Insert"."UOMId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseOrderReceivingDetails_Update"("Id" integer, "ItemCode" varchar, "ItemName" varchar, "PurchaseOrderReceivingId" integer, "PurchaseRequestOrderItemId" integer, "ReceivedQty" numeric, "UOMId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseOrderReceivingDetails" t SET "ItemCode" = "PurchaseOrderReceivingDetails_Update"."ItemCode", "ItemName" = "PurchaseOrderReceivingDetails_Update"."ItemName", "PurchaseOrderReceivingId" = "PurchaseOrderReceivingDetails_Update"."PurchaseOrderReceivingId", "PurchaseRequestOrderItemId" = "PurchaseOrderReceivingDetails_Update"."PurchaseRequestOrderItemId", "ReceivedQty" = "PurchaseOrderReceivingDetails_Update"."ReceivedQty", "UOMId" = "PurchaseOrderReceivingDetails_Update"."UOMId"
        WHERE t."Id" = "PurchaseOrderReceivingDetails_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseOrderReceivingDetails_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseOrderReceivingDetails" t WHERE t."Id" = "PurchaseOrderReceivingDetails_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The lines of a receiving or return (ByPurchaseOrderReceiving).
CREATE FUNCTION "PurchaseOrderReceivingDetails_GetByPurchaseOrderReceiving"("PurchaseOrderReceivingId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT count(*)::integer, "PurchaseOrderReceivingDetails_Rows"(array_agg(d."Id" ORDER BY d."Id"))
    FROM "PurchaseOrderReceivingDetails" d WHERE d."PurchaseOrderReceivingId" = "PurchaseOrderReceivingDetails_GetByPurchaseOrderReceiving"."PurchaseOrderReceivingId"
$$;
