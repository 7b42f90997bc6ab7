-- dbo.PurchaseOrderItemDetails (PurchaseOrderItemDetails) and its procedures.
CREATE TABLE "PurchaseOrderItemDetails" (
    "Id" serial,
    "PurchaseOrderId" integer NOT NULL,
    "PurchaseOrderItemId" integer NOT NULL,
    "QtyReceivedInvoiced" numeric NOT NULL,
    "QtyReceivedNotInvoiced" numeric NOT NULL,
    "TotaInvoiced" numeric NOT NULL,
    "TotalNotInvoiced" numeric NOT NULL,
    "TotalReceivedNotInvoiced" numeric NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "PurchaseOrderItemDetails_Get"("Id" integer) RETURNS SETOF "PurchaseOrderItemDetails"
LANGUAGE sql AS $$
    SELECT * FROM "PurchaseOrderItemDetails" t WHERE t."Id" = "PurchaseOrderItemDetails_Get"."Id"
$$;

CREATE FUNCTION "PurchaseOrderItemDetails_Insert"(INOUT "Id" integer, "PurchaseOrderId" integer, "PurchaseOrderItemId" integer, "QtyReceivedInvoiced" numeric, "QtyReceivedNotInvoiced" numeric, "TotaInvoiced" numeric, "TotalNotInvoiced" numeric, "TotalReceivedNotInvoiced" numeric, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseOrderItemDetails" ("PurchaseOrderId", "PurchaseOrderItemId", "QtyReceivedInvoiced", "QtyReceivedNotInvoiced", "TotaInvoiced", "TotalNotInvoiced", "TotalReceivedNotInvoiced")
        VALUES ("PurchaseOrderItemDetails_Insert"."PurchaseOrderId", "PurchaseOrderItemDetails_Insert"."PurchaseOrderItemId", "PurchaseOrderItemDetails_Insert"."QtyReceivedInvoiced", "PurchaseOrderItemDetails_Insert"."QtyReceivedNotInvoiced", "PurchaseOrderItemDetails_Insert"."TotaInvoiced", "PurchaseOrderItemDetails_Insert"."TotalNotInvoiced", "PurchaseOrderItemDetails_Insert"."TotalReceivedNotInvoiced")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseOrderItemDetails_Update"("Id" integer, "PurchaseOrderId" integer, "PurchaseOrderItemId" integer, "QtyReceivedInvoiced" numeric, "QtyReceivedNotInvoiced" numeric, "TotaInvoiced" numeric, "TotalNotInvoiced" numeric, "TotalReceivedNotInvoiced" numeric, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseOrderItemDetails" t SET "PurchaseOrderId" = "PurchaseOrderItemDetails_Update"."PurchaseOrderId", "PurchaseOrderItemId" = "PurchaseOrderItemDetails_Update"."PurchaseOrderItemId", "QtyReceivedInvoiced" = "PurchaseOrderItemDetails_Update"."QtyReceivedInvoiced", "QtyReceivedNotInvoiced" = "PurchaseOrderItemDetails_Update"."QtyReceivedNotInvoiced", "TotaInvoiced" = "PurchaseOrderItemDetails_Update"."TotaInvoiced", "TotalNotInvoiced" = "PurchaseOrderItemDetails_Update"."TotalNotInvoiced", "TotalReceivedNotInvoiced" = "PurchaseOrderItemDetails_Update"."TotalReceivedNotInvoiced"
        WHERE t."Id" = "PurchaseOrderItemDetails_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseOrderItemDetails_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseOrderItemDetails" t WHERE t."Id" = "PurchaseOrderItemDetails_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every order line's invoiced and received figures (All).
CREATE FUNCTION "PurchaseOrderItemDetails_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "PurchaseOrderItemDetails" t', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
