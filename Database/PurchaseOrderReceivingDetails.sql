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

CREATE FUNCTION "PurchaseOrderReceivingDetails_Get"("Id" integer) RETURNS SETOF "PurchaseOrderReceivingDetails"
LANGUAGE sql AS $$
    SELECT * FROM "PurchaseOrderReceivingDetails" t WHERE t."Id" = "PurchaseOrderReceivingDetails_Get"."Id"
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
