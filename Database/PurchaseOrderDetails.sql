-- dbo.PurchaseOrderDetails (PurchaseOrderDetails) and its procedures.
CREATE TABLE "PurchaseOrderDetails" (
    "Id" serial,
    "PurchaseOrderId" integer NOT NULL,
    "Qty" numeric NOT NULL,
    "QtyReceived" numeric NOT NULL,
    "QtyReceivedInvoiced" numeric NOT NULL,
    "QtyReceivedNotInvoiced" numeric NOT NULL,
    "TotalInvoiced" numeric NOT NULL,
    "TotalInvoicedApproved" numeric NOT NULL,
    "TotalNotInvoiced" numeric NOT NULL,
    "TotalReceived" numeric NOT NULL,
    "TotalReceivedNotInvoiced" numeric NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "PurchaseOrderDetails_Get"("Id" integer) RETURNS SETOF "PurchaseOrderDetails"
LANGUAGE sql AS $$
    SELECT * FROM "PurchaseOrderDetails" t WHERE t."Id" = "PurchaseOrderDetails_Get"."Id"
$$;

CREATE FUNCTION "PurchaseOrderDetails_Insert"(INOUT "Id" integer, "PurchaseOrderId" integer, "Qty" numeric, "QtyReceived" numeric, "QtyReceivedInvoiced" numeric, "QtyReceivedNotInvoiced" numeric, "TotalInvoiced" numeric, "TotalInvoicedApproved" numeric, "TotalNotInvoiced" numeric, "TotalReceived" numeric, "TotalReceivedNotInvoiced" numeric, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseOrderDetails" ("PurchaseOrderId", "Qty", "QtyReceived", "QtyReceivedInvoiced", "QtyReceivedNotInvoiced", "TotalInvoiced", "TotalInvoicedApproved", "TotalNotInvoiced", "TotalReceived", "TotalReceivedNotInvoiced")
        VALUES ("PurchaseOrderDetails_Insert"."PurchaseOrderId", "PurchaseOrderDetails_Insert"."Qty", "PurchaseOrderDetails_Insert"."QtyReceived", "PurchaseOrderDetails_Insert"."QtyReceivedInvoiced", "PurchaseOrderDetails_Insert"."QtyReceivedNotInvoiced", "PurchaseOrderDetails_Insert"."TotalInvoiced", "PurchaseOrderDetails_Insert"."TotalInvoicedApproved", "PurchaseOrderDetails_Insert"."TotalNotInvoiced", "PurchaseOrderDetails_Insert"."TotalReceived", "PurchaseOrderDetails_Insert"."TotalReceivedNotInvoiced")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseOrderDetails_Update"("Id" integer, "PurchaseOrderId" integer, "Qty" numeric, "QtyReceived" numeric, "QtyReceivedInvoiced" numeric, "QtyReceivedNotInvoiced" numeric, "TotalInvoiced" numeric, "TotalInvoicedApproved" numeric, "TotalNotInvoiced" numeric, "TotalReceived" numeric, "TotalReceivedNotInvoiced" numeric, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseOrderDetails" t SET "PurchaseOrderId" = "PurchaseOrderDetails_Update"."PurchaseOrderId", "Qty" = "PurchaseOrderDetails_Update"."Qty", "QtyReceived" = "PurchaseOrderDetails_Update"."QtyReceived", "QtyReceivedInvoiced" = "PurchaseOrderDetails_Update"."QtyReceivedInvoiced", "QtyReceivedNotInvoiced" = "PurchaseOrderDetails_Update"."QtyReceivedNotInvoiced", "TotalInvoiced" = "PurchaseOrderDetails_Update"."TotalInvoiced", "TotalInvoicedApproved" = "PurchaseOrderDetails_Update"."TotalInvoicedApproved", "TotalNotInvoiced" = "PurchaseOrderDetails_Update"."TotalNotInvoiced", "TotalReceived" = "PurchaseOrderDetails_Update"."TotalReceived", "TotalReceivedNotInvoiced" = "PurchaseOrderDetails_Update"."TotalReceivedNotInvoiced"
        WHERE t."Id" = "PurchaseOrderDetails_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseOrderDetails_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseOrderDetails" t WHERE t."Id" = "PurchaseOrderDetails_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every order's quantity and total figures (All).
CREATE FUNCTION "PurchaseOrderDetails_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "PurchaseOrderDetails" t', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
