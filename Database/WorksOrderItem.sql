-- dbo.WorksOrderItem (WorksOrderItem) and its procedures.
CREATE TABLE "WorksOrderItem" (
    "Id" serial,
    "Comment" varchar,
    "ConnectedToPOItem" boolean,
    "CurrentWorksOrderId" integer,
    "IsAuthorized" boolean NOT NULL,
    "IsRejected" boolean NOT NULL,
    "ItemId" integer,
    "Quantity" numeric NOT NULL,
    "QuantityReceived" numeric,
    "RejectedById" integer,
    "RejectedDate" timestamp,
    "UnitOfMeasureId" integer NOT NULL,
    "WorksOrderId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- What every read of WorksOrderItem selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION "WorksOrderItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, w."WorksOrderNumber", w."Status", w."RequestedDeliveryDate",
        t."Quantity" - coalesce(t."QuantityReceived", 0) AS "QuantityRemaining",
        i."Item_Name" AS "ItemName", u."Symbol" AS "UnitOfMeasureSymbol",
        concat_ws(' ', rq."User_FirstName", rq."User_LastName") AS "RequestedByFullName",
        concat_ws(' ', rq."User_FirstName", rq."User_LastName") AS "FullName",
        concat_ws(' / ', d."Name", d."Code", c."Code") AS "DepartmentNameCodeCompanyCode",
        po."Price", po."PO_No" AS "PurchaseOrderNumber", po."Name" AS "SupplierName"
    FROM "WorksOrderItem" t
        JOIN "WorksOrder" w ON w."Id" = t."WorksOrderId"
        LEFT JOIN "Item" i ON i."Item_ID" = t."ItemId"
        LEFT JOIN "UnitOfMeasure" u ON u."Id" = t."UnitOfMeasureId"
        LEFT JOIN "User_Master" rq ON rq."User_Id" = w."RequestedById"
        LEFT JOIN "Department" d ON d."Id" = w."DepartmentId"
        LEFT JOIN "Company" c ON c."Id" = d."CompanyId"
        LEFT JOIN LATERAL (SELECT oi."Price", o."PO_No", s."Name" FROM "PurchaseRequestOrderItemWorksOrderItem" l
            JOIN "PurchaseRequestOrderItem" oi ON oi."Id" = l."PurchaseRequestOrderItemId"
            JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = oi."PurchaseRequestOrderId"
            LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
            WHERE l."WorksOrderItemId" = t."Id" AND l."IsActive" AND NOT l."IsDeleted" ORDER BY l."Id" DESC LIMIT 1) po ON true
$q$ $f$;

CREATE FUNCTION "WorksOrderItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"("WorksOrderItem_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION "WorksOrderItem_Insert"(INOUT "Id" integer, "Comment" varchar, "ConnectedToPOItem" boolean, "CurrentWorksOrderId" integer, "IsAuthorized" boolean, "IsRejected" boolean, "ItemId" integer, "Quantity" numeric, "QuantityReceived" numeric, "RejectedById" integer, "RejectedDate" timestamp, "UnitOfMeasureId" integer, "WorksOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "WorksOrderItem" ("Comment", "ConnectedToPOItem", "CurrentWorksOrderId", "IsAuthorized", "IsRejected", "ItemId", "Quantity", "QuantityReceived", "RejectedById", "RejectedDate", "UnitOfMeasureId", "WorksOrderId")
        VALUES ("WorksOrderItem_Insert"."Comment", "WorksOrderItem_Insert"."ConnectedToPOItem", "WorksOrderItem_Insert"."CurrentWorksOrderId", "WorksOrderItem_Insert"."IsAuthorized", "WorksOrderItem_Insert"."IsRejected", "WorksOrderItem_Insert"."ItemId", "WorksOrderItem_Insert"."Quantity", "WorksOrderItem_Insert"."QuantityReceived", "WorksOrderItem_Insert"."RejectedById", "WorksOrderItem_Insert"."RejectedDate", "WorksOrderItem_Insert"."UnitOfMeasureId", "WorksOrderItem_Insert"."WorksOrderId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "WorksOrderItem_Update"("Id" integer, "Comment" varchar, "ConnectedToPOItem" boolean, "CurrentWorksOrderId" integer, "IsAuthorized" boolean, "IsRejected" boolean, "ItemId" integer, "Quantity" numeric, "QuantityReceived" numeric, "RejectedById" integer, "RejectedDate" timestamp, "UnitOfMeasureId" integer, "WorksOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "WorksOrderItem" t SET "Comment" = "WorksOrderItem_Update"."Comment", "ConnectedToPOItem" = "WorksOrderItem_Update"."ConnectedToPOItem", "CurrentWorksOrderId" = "WorksOrderItem_Update"."CurrentWorksOrderId", "IsAuthorized" = "WorksOrderItem_Update"."IsAuthorized", "IsRejected" = "WorksOrderItem_Update"."IsRejected", "ItemId" = "WorksOrderItem_Update"."ItemId", "Quantity" = "WorksOrderItem_Update"."Quantity", "QuantityReceived" = "WorksOrderItem_Update"."QuantityReceived", "RejectedById" = "WorksOrderItem_Update"."RejectedById", "RejectedDate" = "WorksOrderItem_Update"."RejectedDate", "UnitOfMeasureId" = "WorksOrderItem_Update"."UnitOfMeasureId", "WorksOrderId" = "WorksOrderItem_Update"."WorksOrderId"
        WHERE t."Id" = "WorksOrderItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "WorksOrderItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "WorksOrderItem" t WHERE t."Id" = "WorksOrderItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION "WorksOrderItem_GetByWorksOrder"("WorksOrderId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderItem_Select"() || ' WHERE t."WorksOrderId" = ($1->>''WorksOrderId'')::integer',
        jsonb_build_object('WorksOrderId', "WorksOrderId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
