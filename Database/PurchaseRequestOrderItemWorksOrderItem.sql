-- dbo.PurchaseRequestOrderItemWorksOrderItem (PurchaseRequestOrderItemWorksOrderItem) and its procedures.
CREATE TABLE "PurchaseRequestOrderItemWorksOrderItem" (
    "Id" serial,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "PurchaseRequestOrderItemId" integer NOT NULL,
    "WorksOrderItemId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- A link with the order of its line, as the lists below give it.
CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT l.*, i."PurchaseRequestOrderId" FROM "PurchaseRequestOrderItemWorksOrderItem" l
            LEFT JOIN "PurchaseRequestOrderItem" i ON i."Id" = l."PurchaseRequestOrderItemId" WHERE l."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_Insert"(INOUT "Id" integer, "IsActive" boolean, "IsDeleted" boolean, "PurchaseRequestOrderItemId" integer, "WorksOrderItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseRequestOrderItemWorksOrderItem" ("IsActive", "IsDeleted", "PurchaseRequestOrderItemId", "WorksOrderItemId")
        VALUES ("PurchaseRequestOrderItemWorksOrderItem_Insert"."IsActive", "PurchaseRequestOrderItemWorksOrderItem_Insert"."IsDeleted", "PurchaseRequestOrderItemWorksOrderItem_Insert"."PurchaseRequestOrderItemId", "PurchaseRequestOrderItemWorksOrderItem_Insert"."WorksOrderItemId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_Update"("Id" integer, "IsActive" boolean, "IsDeleted" boolean, "PurchaseRequestOrderItemId" integer, "WorksOrderItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseRequestOrderItemWorksOrderItem" t SET "IsActive" = "PurchaseRequestOrderItemWorksOrderItem_Update"."IsActive", "IsDeleted" = "PurchaseRequestOrderItemWorksOrderItem_Update"."IsDeleted", "PurchaseRequestOrderItemId" = "PurchaseRequestOrderItemWorksOrderItem_Update"."PurchaseRequestOrderItemId", "WorksOrderItemId" = "PurchaseRequestOrderItemWorksOrderItem_Update"."WorksOrderItemId"
        WHERE t."Id" = "PurchaseRequestOrderItemWorksOrderItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseRequestOrderItemWorksOrderItem" t WHERE t."Id" = "PurchaseRequestOrderItemWorksOrderItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The works-order links of an order line (ByPurchaseOrderItem) and the order lines linked to a
-- works-order line (ByWorksOrderItem), with the order of the line, all of them by Id.
CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_GetByPurchaseOrderItem"("PurchaseOrderItemId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT l.*, i."PurchaseRequestOrderId" FROM "PurchaseRequestOrderItemWorksOrderItem" l
            LEFT JOIN "PurchaseRequestOrderItem" i ON i."Id" = l."PurchaseRequestOrderItemId" WHERE l."PurchaseRequestOrderItemId" = ($1->>''PurchaseOrderItemId'')::integer',
        jsonb_build_object('PurchaseOrderItemId', "PurchaseOrderItemId"))
$$;

CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_GetByWorksOrderItem"("WorksOrderItemId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT l.*, i."PurchaseRequestOrderId" FROM "PurchaseRequestOrderItemWorksOrderItem" l
            LEFT JOIN "PurchaseRequestOrderItem" i ON i."Id" = l."PurchaseRequestOrderItemId" WHERE l."WorksOrderItemId" = ($1->>''WorksOrderItemId'')::integer',
        jsonb_build_object('WorksOrderItemId', "WorksOrderItemId"))
$$;

-- Every works-order link of the order lines (All), with the order of the line.
CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT l.*, i."PurchaseRequestOrderId" FROM "PurchaseRequestOrderItemWorksOrderItem" l
            LEFT JOIN "PurchaseRequestOrderItem" i ON i."Id" = l."PurchaseRequestOrderItemId"', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
