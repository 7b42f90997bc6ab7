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

-- The lines, with what a line shows beside its own columns: its order's numbers and supplier, what
-- is still to come, what has been invoiced (invoices not deleted) and accrued (received but not
-- invoiced), and its item's, charge-to's and tax's details. The lists below take them all, in their
-- positions.
CREATE FUNCTION "PurchaseRequestOrderItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT i.*, o."PO_No" AS "OrderNumber", o."PR_No" AS "RequisitionNumber", o."Supplier_ID" AS "SupplierId",
            s."IsDummy" AS "IsDummySupplier", greatest(i."Quantity" - i."QuantityReceived", 0) AS "QuantityRemaining",
            inv.quantity AS "InvoicedQuantity", inv.total AS "InvoicedTotal", inv.quantity IS NOT NULL AS "IsInvoiced",
            greatest(i."QuantityReceived" - coalesce(inv.quantity, 0), 0) * i."Price" * (100 - i."Discount") / 100 AS "TotalAccrued",
            coalesce(it."IsStockable", false) AS "IsStockable", it."MakerId" AS "ItemMakerId", it."ItemAccountId",
            ia."Name" AS "ItemAccountName", coalesce(ia."GeneralLedgerId", it."GeneralLedgerId") AS "GeneralLedgerId",
            ct."Name" AS "ChargeToName", t."Code" AS "TaxCode",
            EXISTS (SELECT FROM "SupplierItem" si WHERE si."ItemId" = i."ItemId" AND si."SupplierId" = o."Supplier_ID" AND NOT si."IsDeleted") AS "ItemPriceIsSetInCP"
        FROM "PurchaseRequestOrderItem" i
        JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = i."PurchaseRequestOrderId"
        LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN "Item" it ON it."Item_ID" = i."ItemId"
        LEFT JOIN "ItemAccount" ia ON ia."Id" = it."ItemAccountId"
        LEFT JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
        LEFT JOIN "Tax" t ON t."Id" = i."TaxId"
        LEFT JOIN LATERAL (SELECT sum(ii."Quantity") AS quantity, sum(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100) AS total
            FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId" WHERE ii."PurchaseRequestOrderItemId" = i."Id" AND NOT v."IsDeleted") inv ON true' $f$;

CREATE FUNCTION "PurchaseRequestOrderItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("PurchaseRequestOrderItem_Select"() || ' WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "PurchaseRequestOrderItem_Insert"(INOUT "Id" integer, "ChargeToId" integer, "Code" varchar, "DateAuthorized" timestamp, "Description" varchar, "Discount" numeric, "FromDuplicateOrder" boolean, "ItemId" integer, "ParentItemId" integer, "Position" integer, "PreviousRevisionId" integer, "Price" numeric, "PunchOutExternalReference" varchar, "PurchaseRequestOrderId" integer, "Quantity" numeric, "QuantityReceived" numeric, "TaxId" integer, "TaxRate" numeric, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseRequestOrderItem" ("ChargeToId", "Code", "DateAuthorized", "Description", "Discount", "FromDuplicateOrder", "ItemId", "ParentItemId", "Position", "PreviousRevisionId", "Price", "PunchOutExternalReference", "PurchaseRequestOrderId", "Quantity", "QuantityReceived", "TaxId", "TaxRate", "UnitOfMeasure", "UnitOfMeasureId")
        VALUES ("PurchaseRequestOrderItem_Insert"."ChargeToId", "PurchaseRequestOrderItem_Insert"."Code", "PurchaseRequestOrderItem_Insert"."DateAuthorized", "PurchaseRequestOrderItem_Insert"."Description", "PurchaseRequestOrderItem_Insert"."Discount", "PurchaseRequestOrderItem_Insert"."FromDuplicateOrder", "PurchaseRequestOrderItem_Insert"."ItemId", "PurchaseRequestOrderItem_Insert"."ParentItemId", "PurchaseRequestOrderItem_Insert"."Position", "PurchaseRequestOrderItem_Insert"."PreviousRevisionId", "PurchaseRequestOrderItem_Insert"."Price", "PurchaseRequestOrderItem_Insert"."PunchOutExternalReference", "PurchaseRequestOrderItem_Insert"."PurchaseRequestOrderId", "PurchaseRequestOrderItem_Insert"."Quantity", "PurchaseRequestOrderItem_Insert"."QuantityReceived", "PurchaseRequestOrderItem_Insert"."TaxId", "PurchaseRequestOrderItem_Insert"."TaxRate", "PurchaseRequestOrderItem_Insert"."UnitOfMeasure", "PurchaseRequestOrderItem_Insert"."UnitOfMeasureId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseRequestOrderItem_Update"("Id" integer, "ChargeToId" integer, "Code" varchar, "DateAuthorized" timestamp, "Description" varchar, "Discount" numeric, "FromDuplicateOrder" boolean, "ItemId" integer, "ParentItemId" integer, "Position" integer, "PreviousRevisionId" integer, "Price" numeric, "PunchOutExternalReference" varchar, "PurchaseRequestOrderId" integer, "Quantity" numeric, "QuantityReceived" numeric, "TaxId" integer, "TaxRate" numeric, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseRequestOrderItem" t SET "ChargeToId" = "PurchaseRequestOrderItem_Update"."ChargeToId", "Code" = "PurchaseRequestOrderItem_Update"."Code", "DateAuthorized" = "PurchaseRequestOrderItem_Update"."DateAuthorized", "Description" = "PurchaseRequestOrderItem_Update"."Description", "Discount" = "PurchaseRequestOrderItem_Update"."Discount", "FromDuplicateOrder" = "PurchaseRequestOrderItem_Update"."FromDuplicateOrder", "ItemId" = "PurchaseRequestOrderItem_Update"."ItemId", "ParentItemId" = "PurchaseRequestOrderItem_Update"."ParentItemId", "Position" = "PurchaseRequestOrderItem_Update"."Position", "PreviousRevisionId" = "PurchaseRequestOrderItem_Update"."PreviousRevisionId", "Price" = "PurchaseRequestOrderItem_Update"."Price", "PunchOutExternalReference" = "PurchaseRequestOrderItem_Update"."PunchOutExternalReference", "PurchaseRequestOrderId" = "PurchaseRequestOrderItem_Update"."PurchaseRequestOrderId", "Quantity" = "PurchaseRequestOrderItem_Update"."Quantity", "QuantityReceived" = "PurchaseRequestOrderItem_Update"."QuantityReceived", "TaxId" = "PurchaseRequestOrderItem_Update"."TaxId", "TaxRate" = "PurchaseRequestOrderItem_Update"."TaxRate", "UnitOfMeasure" = "PurchaseRequestOrderItem_Update"."UnitOfMeasure", "UnitOfMeasureId" = "PurchaseRequestOrderItem_Update"."UnitOfMeasureId"
        WHERE t."Id" = "PurchaseRequestOrderItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseRequestOrderItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseRequestOrderItem" t WHERE t."Id" = "PurchaseRequestOrderItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- An order's lines (ByPurchaseOrder), in their positions.
CREATE FUNCTION "PurchaseRequestOrderItem_GetByPurchaseOrder"("PurchaseOrderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseRequestOrderItem_Select"() || ' WHERE i."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer',
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId"), "DefaultOrder" => 'ROW("Position", "Id")')
$$;

-- One line by its id (ByPurchaseOrderItem).
CREATE FUNCTION "PurchaseRequestOrderItem_GetByPurchaseOrderItem"("PurchaseOrderItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseRequestOrderItem_Select"() || ' WHERE i."Id" = ($1->>''PurchaseOrderItemId'')::integer',
        jsonb_build_object('PurchaseOrderItemId', "PurchaseOrderItemId"), "DefaultOrder" => 'ROW("Position", "Id")')
$$;

-- The lines of an item (ByItem).
CREATE FUNCTION "PurchaseRequestOrderItem_GetByItem"("ItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseRequestOrderItem_Select"() || ' WHERE i."ItemId" = ($1->>''ItemId'')::integer',
        jsonb_build_object('ItemId', "ItemId"), "DefaultOrder" => 'ROW("Position", "Id")')
$$;

-- The lines an invoice bills (ByInvoice).
CREATE FUNCTION "PurchaseRequestOrderItem_GetByInvoice"("InvoiceId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseRequestOrderItem_Select"() || ' WHERE i."Id" IN (SELECT ii."PurchaseRequestOrderItemId" FROM "InvoiceItem" ii WHERE ii."InvoiceId" = ($1->>''InvoiceId'')::integer)',
        jsonb_build_object('InvoiceId', "InvoiceId"), "DefaultOrder" => 'ROW("Position", "Id")')
$$;

-- The lines of every revision of an order number (ByPurchaseOrderNumber).
CREATE FUNCTION "PurchaseRequestOrderItem_GetByPurchaseOrderNumber"("OrderNumber" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseRequestOrderItem_Select"() || ' WHERE o."PO_No" = $1->>''OrderNumber''',
        jsonb_build_object('OrderNumber', "OrderNumber"), "DefaultOrder" => 'ROW("Position", "Id")')
$$;

-- The order's lines among those of a comma-separated id list (ItemIdList) that are of a stockable
-- item (Stockable), in their positions.
CREATE FUNCTION "PurchaseRequestOrderItem_GetStockable"("PurchaseOrderId" integer, "ItemIdList" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseRequestOrderItem_Select"() || ' WHERE i."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer
            AND it."IsStockable" AND i."Id" = ANY (string_to_array($1->>''ItemIdList'', '','')::integer[])',
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId", 'ItemIdList', "ItemIdList"), "DefaultOrder" => 'ROW("Position", "Id")')
$$;

-- Every order line (All).
CREATE FUNCTION "PurchaseRequestOrderItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseRequestOrderItem_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("PurchaseRequestOrderId", "Position", "Id")')
$$;

-- The order lines whose ids are in a comma-separated list (ByIdCollection).
CREATE FUNCTION "PurchaseRequestOrderItem_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseRequestOrderItem_Select"() || ' WHERE i."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("PurchaseRequestOrderId", "Position", "Id")')
$$;

-- qvPurchaseRequestOrderItems (QvPurchaseRequestOrderItem), ByIdCollection: the order lines whose ids
-- are in a comma-separated list, with their order's number and supplier, the quantity on invoices not
-- deleted, the charge-to, the tax and general ledger of the line's item and of its order's department,
-- the general ledger a line is booked to being its item account's, else its item's, else its department's.
CREATE FUNCTION "qvPurchaseRequestOrderItems_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT o."Purchase_Request_Order_ID", i."Id" AS "Item_Detail_ID", o."PO_No", i."Code" AS "Item_Code",
            i."Description" AS "Item_Description", i."Price" AS "Item_Price", i."Quantity" AS "Item_Qty", i."Discount" AS "Item_Discount",
            i."QuantityReceived" AS "Item_Qty_Received", i."UnitOfMeasure", i."UnitOfMeasureId", o."Supplier_ID",
            coalesce((SELECT sum(ii."Quantity") FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
                WHERE ii."PurchaseRequestOrderItemId" = i."Id" AND NOT v."IsDeleted"), 0) AS "QtyInvoiced",
            coalesce(gia."Code", git."Code", gd."Code") AS "GLCode", i."TaxId", coalesce(gia."Id", git."Id", gd."Id") AS "GeneralLedgerId",
            git."Code" AS "GLCodeItem", gd."Id" AS "GeneralLedgerIdDepartment", gd."Code" AS "GLCodeDepartment", it."TaxId" AS "TaxIdItem",
            git."Id" AS "GeneralLedgerIdItem", i."ChargeToId", ct."Name" AS "ChargeToName", i."Position"
        FROM "PurchaseRequestOrderItem" i
        JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = i."PurchaseRequestOrderId"
        LEFT JOIN "Item" it ON it."Item_ID" = i."ItemId"
        LEFT JOIN "ItemAccount" ia ON ia."Id" = it."ItemAccountId"
        LEFT JOIN "GeneralLedger" gia ON gia."Id" = ia."GeneralLedgerId"
        LEFT JOIN "GeneralLedger" git ON git."Id" = it."GeneralLedgerId"
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        LEFT JOIN "GeneralLedger" gd ON gd."Id" = d."GeneralLedgerId"
        LEFT JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
        WHERE i."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'ROW("Purchase_Request_Order_ID", "Position", "Item_Detail_ID")')
$$;
