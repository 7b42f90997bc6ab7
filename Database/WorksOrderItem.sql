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

CREATE FUNCTION "WorksOrderItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderItem_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrderItem_GetByWorksOrderItem"("Id" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderItem_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrderItem_GetByItem"("ItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderItem_Select"() || ' WHERE t."ItemId" = ($1->>''ItemId'')::integer',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The items of a comma-separated list of ids.
CREATE FUNCTION "WorksOrderItem_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderItem_Select"() || ' WHERE t."Id" = ANY (string_to_array(nullif(($1->>''IdCollection'')::text, ''''), '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The items an order line is linked to (active links).
CREATE FUNCTION "WorksOrderItem_GetByPurchaseOrderItem"("PurchaseOrderItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderItem_Select"() || ' WHERE t."Id" IN (SELECT l."WorksOrderItemId" FROM "PurchaseRequestOrderItemWorksOrderItem" l WHERE l."PurchaseRequestOrderItemId" = ($1->>''PurchaseOrderItemId'')::integer AND l."IsActive" AND NOT l."IsDeleted")',
        jsonb_build_object('PurchaseOrderItemId', "PurchaseOrderItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The lines of the works orders the user may see (as WorksOrder_GetBySearchParameters), each given value
-- narrowing: the order's number, requester, department, company, status and dates, the line's item and comment.
CREATE FUNCTION "WorksOrderItem_GetBySearchParameters"("UserId" integer, "WONo" text, "RequestedById" integer, "DepartmentId" integer, "CompanyId" integer, "ItemName" text, "ItemComment" text, "Status" integer, "RequestedDeliveryDateFrom" timestamp, "RequestedDeliveryDateTo" timestamp, "RequestedDateFrom" timestamp, "RequestedDateTo" timestamp, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrderItem_Select"() || ' WHERE ((($1->>''UserId''))::integer IN (SELECT u."User_Id" FROM "User_Master" u WHERE u."IsSystem") OR w."RequestedById" = (($1->>''UserId''))::integer OR w."DepartmentId" = (SELECT u."User_Dept" FROM "User_Master" u WHERE u."User_Id" = (($1->>''UserId''))::integer)) AND (($1->>''WONo'')::text IS NULL OR w."WorksOrderNumber" ILIKE ''%'' || ($1->>''WONo'')::text || ''%'') AND (($1->>''RequestedById'')::integer IS NULL OR w."RequestedById" = ($1->>''RequestedById'')::integer) AND (($1->>''DepartmentId'')::integer IS NULL OR w."DepartmentId" = ($1->>''DepartmentId'')::integer) AND (($1->>''CompanyId'')::integer IS NULL OR d."CompanyId" = ($1->>''CompanyId'')::integer) AND (($1->>''ItemName'')::text IS NULL OR i."Item_Name" ILIKE ''%'' || ($1->>''ItemName'')::text || ''%'') AND (($1->>''ItemComment'')::text IS NULL OR t."Comment" ILIKE ''%'' || ($1->>''ItemComment'')::text || ''%'') AND (($1->>''Status'')::integer IS NULL OR w."Status" = ($1->>''Status'')::integer) AND (($1->>''RequestedDeliveryDateFrom'')::timestamp IS NULL OR w."RequestedDeliveryDate" >= ($1->>''RequestedDeliveryDateFrom'')::timestamp) AND (($1->>''RequestedDeliveryDateTo'')::timestamp IS NULL OR w."RequestedDeliveryDate" < ($1->>''RequestedDeliveryDateTo'')::timestamp + interval ''1 day'') AND (($1->>''RequestedDateFrom'')::timestamp IS NULL OR w."RequestedDate" >= ($1->>''RequestedDateFrom'')::timestamp) AND (($1->>''RequestedDateTo'')::timestamp IS NULL OR w."RequestedDate" < ($1->>''RequestedDateTo'')::timestamp + interval ''1 day'')',
        jsonb_build_object('UserId', "UserId", 'WONo', "WONo", 'RequestedById', "RequestedById", 'DepartmentId', "DepartmentId", 'CompanyId', "CompanyId", 'ItemName', "ItemName", 'ItemComment', "ItemComment", 'Status', "Status", 'RequestedDeliveryDateFrom', "RequestedDeliveryDateFrom", 'RequestedDeliveryDateTo', "RequestedDeliveryDateTo", 'RequestedDateFrom', "RequestedDateFrom", 'RequestedDateTo', "RequestedDateTo"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
