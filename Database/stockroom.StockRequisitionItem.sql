-- stockroom.StockRequisitionItem (StockRequisitionItem) and its procedures.
CREATE TABLE stockroom."StockRequisitionItem" (
    "Id" serial,
    "Comment" varchar,
    "DateAuthorized" timestamp,
    "Discount" numeric NOT NULL,
    "Distributions" varchar /*StockRequisitionItemDistributionCollection*/,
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

CREATE FUNCTION stockroom."StockRequisitionItem_Get"("Id" integer) RETURNS SETOF stockroom."StockRequisitionItem"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionItem" t WHERE t."Id" = "StockRequisitionItem_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockRequisitionItem_Insert"(INOUT "Id" integer, "Comment" varchar, "DateAuthorized" timestamp, "Discount" numeric, "Distributions" varchar, "ItemAccountId" integer, "ItemId" integer, "ItemMakerId" integer, "Name" varchar, "PreviousRevisionId" integer, "Price" numeric, "PurchaseRequestOrderItemId" integer, "Quantity" numeric, "QuantityReceived" numeric, "QuantitySent" numeric, "StockRequisitionId" integer, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, "RequisitionNumber" varchar, "DeliveryLocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionItem" ("Comment", "DateAuthorized", "Discount", "Distributions", "ItemAccountId", "ItemId", "ItemMakerId", "Name", "PreviousRevisionId", "Price", "PurchaseRequestOrderItemId", "Quantity", "QuantityReceived", "QuantitySent", "StockRequisitionId", "UnitOfMeasure", "UnitOfMeasureId", "RequisitionNumber", "DeliveryLocationId")
        VALUES ("StockRequisitionItem_Insert"."Comment", "StockRequisitionItem_Insert"."DateAuthorized", "StockRequisitionItem_Insert"."Discount", "StockRequisitionItem_Insert"."Distributions", "StockRequisitionItem_Insert"."ItemAccountId", "StockRequisitionItem_Insert"."ItemId", "StockRequisitionItem_Insert"."ItemMakerId", "StockRequisitionItem_Insert"."Name", "StockRequisitionItem_Insert"."PreviousRevisionId", "StockRequisitionItem_Insert"."Price", "StockRequisitionItem_Insert"."PurchaseRequestOrderItemId", "StockRequisitionItem_Insert"."Quantity", "StockRequisitionItem_Insert"."QuantityReceived", "StockRequisitionItem_Insert"."QuantitySent", "StockRequisitionItem_Insert"."StockRequisitionId", "StockRequisitionItem_Insert"."UnitOfMeasure", "StockRequisitionItem_Insert"."UnitOfMeasureId", "StockRequisitionItem_Insert"."RequisitionNumber", "StockRequisitionItem_Insert"."DeliveryLocationId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionItem_Update"("Id" integer, "Comment" varchar, "DateAuthorized" timestamp, "Discount" numeric, "Distributions" varchar, "ItemAccountId" integer, "ItemId" integer, "ItemMakerId" integer, "Name" varchar, "PreviousRevisionId" integer, "Price" numeric, "PurchaseRequestOrderItemId" integer, "Quantity" numeric, "QuantityReceived" numeric, "QuantitySent" numeric, "StockRequisitionId" integer, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, "RequisitionNumber" varchar, "DeliveryLocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionItem" t SET "Comment" = "StockRequisitionItem_Update"."Comment", "DateAuthorized" = "StockRequisitionItem_Update"."DateAuthorized", "Discount" = "StockRequisitionItem_Update"."Discount", "Distributions" = "StockRequisitionItem_Update"."Distributions", "ItemAccountId" = "StockRequisitionItem_Update"."ItemAccountId", "ItemId" = "StockRequisitionItem_Update"."ItemId", "ItemMakerId" = "StockRequisitionItem_Update"."ItemMakerId", "Name" = "StockRequisitionItem_Update"."Name", "PreviousRevisionId" = "StockRequisitionItem_Update"."PreviousRevisionId", "Price" = "StockRequisitionItem_Update"."Price", "PurchaseRequestOrderItemId" = "StockRequisitionItem_Update"."PurchaseRequestOrderItemId", "Quantity" = "StockRequisitionItem_Update"."Quantity", "QuantityReceived" = "StockRequisitionItem_Update"."QuantityReceived", "QuantitySent" = "StockRequisitionItem_Update"."QuantitySent", "StockRequisitionId" = "StockRequisitionItem_Update"."StockRequisitionId", "UnitOfMeasure" = "StockRequisitionItem_Update"."UnitOfMeasure", "UnitOfMeasureId" = "StockRequisitionItem_Update"."UnitOfMeasureId", "RequisitionNumber" = "StockRequisitionItem_Update"."RequisitionNumber", "DeliveryLocationId" = "StockRequisitionItem_Update"."DeliveryLocationId"
        WHERE t."Id" = "StockRequisitionItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionItem" t WHERE t."Id" = "StockRequisitionItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
