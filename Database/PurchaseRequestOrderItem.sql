-- dbo.PurchaseRequestOrderItem (PurchaseRequestOrderItem) and its procedures.
CREATE TABLE "PurchaseRequestOrderItem" (
    "Id" serial,
    "ChargeToId" integer,
    "Code" varchar,
    "DateAuthorized" timestamp,
    "Description" varchar,
    "Discount" numeric NOT NULL,
    "FromDuplicateOrder" boolean NOT NULL,
    "ItemId" integer,
    "NextRevisions" varchar /*PurchaseRequestOrderItemCollection*/,
    "ParentItemId" integer,
    "Position" integer,
    "PreviousRevisionId" integer,
    "Price" numeric NOT NULL,
    "PunchOutExternalReference" varchar,
    "PurchaseRequestOrderId" integer NOT NULL,
    "Quantity" numeric NOT NULL,
    "QuantityReceived" numeric NOT NULL,
    "TaxId" integer,
    "TaxRate" numeric,
    "UnitOfMeasure" varchar,
    "UnitOfMeasureId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "PurchaseRequestOrderItem_Get"("Id" integer) RETURNS SETOF "PurchaseRequestOrderItem"
LANGUAGE sql AS $$
    SELECT * FROM "PurchaseRequestOrderItem" t WHERE t."Id" = "PurchaseRequestOrderItem_Get"."Id"
$$;

CREATE FUNCTION "PurchaseRequestOrderItem_Insert"(INOUT "Id" integer, "ChargeToId" integer, "Code" varchar, "DateAuthorized" timestamp, "Description" varchar, "Discount" numeric, "FromDuplicateOrder" boolean, "ItemId" integer, "NextRevisions" varchar, "ParentItemId" integer, "Position" integer, "PreviousRevisionId" integer, "Price" numeric, "PunchOutExternalReference" varchar, "PurchaseRequestOrderId" integer, "Quantity" numeric, "QuantityReceived" numeric, "TaxId" integer, "TaxRate" numeric, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseRequestOrderItem" ("ChargeToId", "Code", "DateAuthorized", "Description", "Discount", "FromDuplicateOrder", "ItemId", "NextRevisions", "ParentItemId", "Position", "PreviousRevisionId", "Price", "PunchOutExternalReference", "PurchaseRequestOrderId", "Quantity", "QuantityReceived", "TaxId", "TaxRate", "UnitOfMeasure", "UnitOfMeasureId")
        VALUES ("PurchaseRequestOrderItem_Insert"."ChargeToId", "PurchaseRequestOrderItem_Insert"."Code", "PurchaseRequestOrderItem_Insert"."DateAuthorized", "PurchaseRequestOrderItem_Insert"."Description", "PurchaseRequestOrderItem_Insert"."Discount", "PurchaseRequestOrderItem_Insert"."FromDuplicateOrder", "PurchaseRequestOrderItem_Insert"."ItemId", "PurchaseRequestOrderItem_Insert"."NextRevisions", "PurchaseRequestOrderItem_Insert"."ParentItemId", "PurchaseRequestOrderItem_Insert"."Position", "PurchaseRequestOrderItem_Insert"."PreviousRevisionId", "PurchaseRequestOrderItem_Insert"."Price", "PurchaseRequestOrderItem_Insert"."PunchOutExternalReference", "PurchaseRequestOrderItem_Insert"."PurchaseRequestOrderId", "PurchaseRequestOrderItem_Insert"."Quantity", "PurchaseRequestOrderItem_Insert"."QuantityReceived", "PurchaseRequestOrderItem_Insert"."TaxId", "PurchaseRequestOrderItem_Insert"."TaxRate", "PurchaseRequestOrderItem_Insert"."UnitOfMeasure", "PurchaseRequestOrderItem_Insert"."UnitOfMeasureId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseRequestOrderItem_Update"("Id" integer, "ChargeToId" integer, "Code" varchar, "DateAuthorized" timestamp, "Description" varchar, "Discount" numeric, "FromDuplicateOrder" boolean, "ItemId" integer, "NextRevisions" varchar, "ParentItemId" integer, "Position" integer, "PreviousRevisionId" integer, "Price" numeric, "PunchOutExternalReference" varchar, "PurchaseRequestOrderId" integer, "Quantity" numeric, "QuantityReceived" numeric, "TaxId" integer, "TaxRate" numeric, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseRequestOrderItem" t SET "ChargeToId" = "PurchaseRequestOrderItem_Update"."ChargeToId", "Code" = "PurchaseRequestOrderItem_Update"."Code", "DateAuthorized" = "PurchaseRequestOrderItem_Update"."DateAuthorized", "Description" = "PurchaseRequestOrderItem_Update"."Description", "Discount" = "PurchaseRequestOrderItem_Update"."Discount", "FromDuplicateOrder" = "PurchaseRequestOrderItem_Update"."FromDuplicateOrder", "ItemId" = "PurchaseRequestOrderItem_Update"."ItemId", "NextRevisions" = "PurchaseRequestOrderItem_Update"."NextRevisions", "ParentItemId" = "PurchaseRequestOrderItem_Update"."ParentItemId", "Position" = "PurchaseRequestOrderItem_Update"."Position", "PreviousRevisionId" = "PurchaseRequestOrderItem_Update"."PreviousRevisionId", "Price" = "PurchaseRequestOrderItem_Update"."Price", "PunchOutExternalReference" = "PurchaseRequestOrderItem_Update"."PunchOutExternalReference", "PurchaseRequestOrderId" = "PurchaseRequestOrderItem_Update"."PurchaseRequestOrderId", "Quantity" = "PurchaseRequestOrderItem_Update"."Quantity", "QuantityReceived" = "PurchaseRequestOrderItem_Update"."QuantityReceived", "TaxId" = "PurchaseRequestOrderItem_Update"."TaxId", "TaxRate" = "PurchaseRequestOrderItem_Update"."TaxRate", "UnitOfMeasure" = "PurchaseRequestOrderItem_Update"."UnitOfMeasure", "UnitOfMeasureId" = "PurchaseRequestOrderItem_Update"."UnitOfMeasureId"
        WHERE t."Id" = "PurchaseRequestOrderItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseRequestOrderItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseRequestOrderItem" t WHERE t."Id" = "PurchaseRequestOrderItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
