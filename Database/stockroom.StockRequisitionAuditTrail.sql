-- stockroom.StockRequisitionAuditTrail (StockRequisitionAuditTrail) and its procedures.
CREATE TABLE stockroom."StockRequisitionAuditTrail" (
    "StockRequisitionId" integer NOT NULL,
    "EventOrder" integer NOT NULL,
    "StockRequisitionEventId" integer NOT NULL,
    "EventDate" timestamp NOT NULL,
    "EventUserComment" varchar,
    "EventSystemComment" varchar,
    "TransRefNumber" varchar,
    "UserId" integer NOT NULL,
    "UserName" varchar,
    "SecondaryUserId" integer,
    "SecondaryUserName" varchar,
    PRIMARY KEY ("StockRequisitionId", "EventOrder")
);

-- One event, as the lists select it (StockRequisitionAuditTrail_Select: with the requisition's number, kind and states).
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Get"("StockRequisitionId" integer, "EventOrder" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockRequisitionAuditTrail_Select"() || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer AND t."EventOrder" = ($1->>''EventOrder'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId", 'EventOrder', "EventOrder"), "DefaultOrder" => '"EventOrder"') p;
END
$$;

-- The event takes the next number among the requisition's events.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Insert"(INOUT "StockRequisitionId" integer, INOUT "EventOrder" integer, "StockRequisitionEventId" integer, "EventDate" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "TransRefNumber" varchar, "UserId" integer, "UserName" varchar, "SecondaryUserId" integer, "SecondaryUserName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionAuditTrail" ("StockRequisitionId", "EventOrder", "StockRequisitionEventId", "EventDate", "EventUserComment", "EventSystemComment", "TransRefNumber", "UserId", "UserName", "SecondaryUserId", "SecondaryUserName")
        VALUES ("StockRequisitionAuditTrail_Insert"."StockRequisitionId", (SELECT coalesce(max(a."EventOrder"), 0) + 1 FROM stockroom."StockRequisitionAuditTrail" a WHERE a."StockRequisitionId" = "StockRequisitionAuditTrail_Insert"."StockRequisitionId"), "StockRequisitionAuditTrail_Insert"."StockRequisitionEventId", "StockRequisitionAuditTrail_Insert"."EventDate", "StockRequisitionAuditTrail_Insert"."EventUserComment", "StockRequisitionAuditTrail_Insert"."EventSystemComment", "StockRequisitionAuditTrail_Insert"."TransRefNumber", "StockRequisitionAuditTrail_Insert"."UserId", "StockRequisitionAuditTrail_Insert"."UserName", "StockRequisitionAuditTrail_Insert"."SecondaryUserId", "StockRequisitionAuditTrail_Insert"."SecondaryUserName")
        RETURNING "StockRequisitionId", "EventOrder", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Update"("StockRequisitionId" integer, "EventOrder" integer, "StockRequisitionEventId" integer, "EventDate" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "TransRefNumber" varchar, "UserId" integer, "UserName" varchar, "SecondaryUserId" integer, "SecondaryUserName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionAuditTrail" t SET "StockRequisitionEventId" = "StockRequisitionAuditTrail_Update"."StockRequisitionEventId", "EventDate" = "StockRequisitionAuditTrail_Update"."EventDate", "EventUserComment" = "StockRequisitionAuditTrail_Update"."EventUserComment", "EventSystemComment" = "StockRequisitionAuditTrail_Update"."EventSystemComment", "TransRefNumber" = "StockRequisitionAuditTrail_Update"."TransRefNumber", "UserId" = "StockRequisitionAuditTrail_Update"."UserId", "UserName" = "StockRequisitionAuditTrail_Update"."UserName", "SecondaryUserId" = "StockRequisitionAuditTrail_Update"."SecondaryUserId", "SecondaryUserName" = "StockRequisitionAuditTrail_Update"."SecondaryUserName"
        WHERE t."StockRequisitionId" = "StockRequisitionAuditTrail_Update"."StockRequisitionId" AND t."EventOrder" = "StockRequisitionAuditTrail_Update"."EventOrder" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Delete"("StockRequisitionId" integer, "EventOrder" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionAuditTrail" t WHERE t."StockRequisitionId" = "StockRequisitionAuditTrail_Delete"."StockRequisitionId" AND t."EventOrder" = "StockRequisitionAuditTrail_Delete"."EventOrder" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- What the lists of a requisition's events select (t): the requisition's number, kind and states. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, t."EventDate" AS "CreatedOn", r."Type", r."RequisitionNumber", r."Status" AS "StockRequisitionStatus",
        r."StockQueueStatus" AS "StockRequisitionStockQueueStatus", r."PurchaseOrderId"
    FROM stockroom."StockRequisitionAuditTrail" t JOIN stockroom."StockRequisition" r ON r."Id" = t."StockRequisitionId"
$q$ $f$;

-- The events of a requisition, in order.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_GetByStockRequisition"("StockRequisitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionAuditTrail_Select"() || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventOrder'), "OrderDirection") p;
END
$$;

-- The events of a kind.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_GetByEvent"("EventId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionAuditTrail_Select"() || ' WHERE t."StockRequisitionEventId" = ($1->>''EventId'')::integer',
        jsonb_build_object('EventId', "EventId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The events a user caused.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionAuditTrail_Select"() || ' WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The events naming a user second (the one forwarded to).
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_GetBySecondaryUser"("SecondaryUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionAuditTrail_Select"() || ' WHERE t."SecondaryUserId" = ($1->>''SecondaryUserId'')::integer',
        jsonb_build_object('SecondaryUserId', "SecondaryUserId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The events of the requisitions of a purchase order.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_GetByPurchaseOrder"("PurchaseOrderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionAuditTrail_Select"() || ' WHERE r."PurchaseOrderId" = ($1->>''PurchaseOrderId'')::integer',
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The events of a requisition with each of its lines (ByStockRequisitionAndDistribution): the line's
-- item, quantity, unit and item account beside every event, a row for each item instance its distributions hold.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_GetByStockRequisitionAndDistribution"("StockRequisitionId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT e.*, i."Id" AS "StockRequisitionItemId", it."Item_Code" AS "StockRequisitionItemCode",
            i."Name" AS "StockRequisitionItemName", i."Quantity" AS "ItemQty", i."UnitOfMeasure", i."ItemAccountId", a."Name" AS "ItemAccountName",
            m."Name" AS "ItemMaker", e."EventOrder" * 100000 + i."Id" AS "Id", s."Id" AS "ItemInstanceInfoId", s."Identifier", s."ExpirationDate",
            s."ServiceDate", s."Information"
        FROM (' || stockroom."StockRequisitionAuditTrail_Select"() || ') e JOIN stockroom."StockRequisitionItem" i ON i."StockRequisitionId" = e."StockRequisitionId"
            LEFT JOIN "Item" it ON it."Item_ID" = i."ItemId" LEFT JOIN "ItemAccount" a ON a."Id" = i."ItemAccountId" LEFT JOIN "ItemMaker" m ON m."Id" = i."ItemMakerId"
            LEFT JOIN (stockroom."StockRequisitionItemDistribution" d JOIN stockroom."StockRequisitionItemDistributionDetail" dd ON dd."StockRequisitionItemDistributionId" = d."Id"
                JOIN stockroom."StockItemInstanceInfo" s ON s."Id" = dd."StockItemInstanceInfoId") ON d."StockRequisitionItemId" = i."Id"
        WHERE e."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Id'), "OrderDirection", "ThenBy" => '"ItemInstanceInfoId"') p;
END
$$;

-- Every event, by requisition and event order.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionAuditTrail_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", '"StockRequisitionId", "EventOrder"') p;
END
$$;
