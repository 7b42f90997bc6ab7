-- stockroom.StockQueue (StockQueue) and its procedures.
CREATE TABLE stockroom."StockQueue" (
    "Id" serial,
    "Action" integer NOT NULL,
    "BatchIdentifier" varchar,
    "FromStockId" integer NOT NULL,
    "ItemId" integer NOT NULL,
    "ObjectLineItemId" integer,
    "Quantity" numeric NOT NULL,
    "StockQueueDocumentId" integer,
    "StockRequisitionId" integer NOT NULL,
    "StockRequisitionItemId" integer,
    "ToStockId" integer NOT NULL,
    "UnitId" integer,
    "BaseQuantity" numeric,
    "BaseUnitId" integer,
    "CustomerDocumentPositionId" integer,
    "BatchExpirationDate" timestamp,
    "Costing" numeric,
    "Discount" numeric,
    "Total" numeric,
    "MovementDate" timestamp,
    "CustomerDocumentId" integer,
    "StockItemBatchId" integer,
    "VatRate" numeric,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockQueue_Get"("Id" integer) RETURNS SETOF stockroom."StockQueue"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockQueue" t WHERE t."Id" = "StockQueue_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockQueue_Insert"(INOUT "Id" integer, "Action" integer, "BatchIdentifier" varchar, "FromStockId" integer, "ItemId" integer, "ObjectLineItemId" integer, "Quantity" numeric, "StockQueueDocumentId" integer, "StockRequisitionId" integer, "StockRequisitionItemId" integer, "ToStockId" integer, "UnitId" integer, "BaseQuantity" numeric, "BaseUnitId" integer, "CustomerDocumentPositionId" integer, "BatchExpirationDate" timestamp, "Costing" numeric, "Discount" numeric, "Total" numeric, "MovementDate" timestamp, "CustomerDocumentId" integer, "StockItemBatchId" integer, "VatRate" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockQueue" ("Action", "BatchIdentifier", "FromStockId", "ItemId", "ObjectLineItemId", "Quantity", "StockQueueDocumentId", "StockRequisitionId", "StockRequisitionItemId", "ToStockId", "UnitId", "BaseQuantity", "BaseUnitId", "CustomerDocumentPositionId", "BatchExpirationDate", "Costing", "Discount", "Total", "MovementDate", "CustomerDocumentId", "StockItemBatchId", "VatRate", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockQueue_Insert"."Action", "StockQueue_Insert"."BatchIdentifier", "StockQueue_Insert"."FromStockId", "StockQueue_Insert"."ItemId", "StockQueue_Insert"."ObjectLineItemId", "StockQueue_Insert"."Quantity", "StockQueue_Insert"."StockQueueDocumentId", "StockQueue_Insert"."StockRequisitionId", "StockQueue_Insert"."StockRequisitionItemId", "StockQueue_Insert"."ToStockId", "StockQueue_Insert"."UnitId", "StockQueue_Insert"."BaseQuantity", "StockQueue_Insert"."BaseUnitId", "StockQueue_Insert"."CustomerDocumentPositionId", "StockQueue_Insert"."BatchExpirationDate", "StockQueue_Insert"."Costing", "StockQueue_Insert"."Discount", "StockQueue_Insert"."Total", "StockQueue_Insert"."MovementDate", "StockQueue_Insert"."CustomerDocumentId", "StockQueue_Insert"."StockItemBatchId", "StockQueue_Insert"."VatRate", "StockQueue_Insert"."CreatedBy", "StockQueue_Insert"."CreatedOn", "StockQueue_Insert"."ModifiedBy", "StockQueue_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockQueue_Update"("Id" integer, "Action" integer, "BatchIdentifier" varchar, "FromStockId" integer, "ItemId" integer, "ObjectLineItemId" integer, "Quantity" numeric, "StockQueueDocumentId" integer, "StockRequisitionId" integer, "StockRequisitionItemId" integer, "ToStockId" integer, "UnitId" integer, "BaseQuantity" numeric, "BaseUnitId" integer, "CustomerDocumentPositionId" integer, "BatchExpirationDate" timestamp, "Costing" numeric, "Discount" numeric, "Total" numeric, "MovementDate" timestamp, "CustomerDocumentId" integer, "StockItemBatchId" integer, "VatRate" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockQueue" t SET "Action" = "StockQueue_Update"."Action", "BatchIdentifier" = "StockQueue_Update"."BatchIdentifier", "FromStockId" = "StockQueue_Update"."FromStockId", "ItemId" = "StockQueue_Update"."ItemId", "ObjectLineItemId" = "StockQueue_Update"."ObjectLineItemId", "Quantity" = "StockQueue_Update"."Quantity", "StockQueueDocumentId" = "StockQueue_Update"."StockQueueDocumentId", "StockRequisitionId" = "StockQueue_Update"."StockRequisitionId", "StockRequisitionItemId" = "StockQueue_Update"."StockRequisitionItemId", "ToStockId" = "StockQueue_Update"."ToStockId", "UnitId" = "StockQueue_Update"."UnitId", "BaseQuantity" = "StockQueue_Update"."BaseQuantity", "BaseUnitId" = "StockQueue_Update"."BaseUnitId", "CustomerDocumentPositionId" = "StockQueue_Update"."CustomerDocumentPositionId", "BatchExpirationDate" = "StockQueue_Update"."BatchExpirationDate", "Costing" = "StockQueue_Update"."Costing", "Discount" = "StockQueue_Update"."Discount", "Total" = "StockQueue_Update"."Total", "MovementDate" = "StockQueue_Update"."MovementDate", "CustomerDocumentId" = "StockQueue_Update"."CustomerDocumentId", "StockItemBatchId" = "StockQueue_Update"."StockItemBatchId", "VatRate" = "StockQueue_Update"."VatRate", "CreatedBy" = "StockQueue_Update"."CreatedBy", "CreatedOn" = "StockQueue_Update"."CreatedOn", "ModifiedBy" = "StockQueue_Update"."ModifiedBy", "ModifiedOn" = "StockQueue_Update"."ModifiedOn"
        WHERE t."Id" = "StockQueue_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockQueue_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockQueue" t WHERE t."Id" = "StockQueue_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The stock queue job. The requisitions, shipments and purchase orders queue their stock movements
-- (a StockQueueDocument, its StockQueue lines and their StockQueueDistribution parts, in base
-- units) in the transaction that approves, cancels, sends or receives them; the job moves the
-- stock when that transaction commits (the trigger of stockroom.StockQueueDocument). By action:
-- approved orders (personal, department, storage location; with their edits) ask the stock they
-- are for (RequestedBy) of the stock they take from (RequestedFrom), and cancels take that back;
-- goods intake and purchase order receiving put the quantity in a new batch at the line's section;
-- write-offs and purchase order returns take it out of the stock item distribution given (or the
-- section's oldest batches); returns move it from the user's or department's stock into the
-- location's section, batch kept; shipments book and unbook the quantity they will send, sending
-- takes it out (it is on its way, SentTo) and receiving puts it in the stock it was asked for.
-- Item instances go with their part's batch. Each part leaves a StockAuditTrail event, each line a
-- StockQueueTransactionLog per stock it changed (its instances one each), the document a
-- StockQueueDocumentTransactionLog; the document's object gets
-- StockQueueStatus Completed, or Error (with nothing moved) when a quantity is not there.

-- The stock item of the item in the stock, and its detail for the item account, made when missing.
CREATE FUNCTION stockroom."StockQueue_StockItem"("StockId" integer, "ItemId" integer, "ItemAccountId" integer, "UserId" integer,
    OUT "StockItemId" integer, OUT "DetailId" integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT s."Id" INTO "StockItemId" FROM stockroom."StockItem" s WHERE s."StockId" = "StockQueue_StockItem"."StockId" AND s."ItemId" = "StockQueue_StockItem"."ItemId" ORDER BY s."Id" LIMIT 1;
    IF "StockItemId" IS NULL THEN
        INSERT INTO stockroom."StockItem" ("ActualQuantity", "ItemId", "MaxQuantity", "MinQuantity", "PointOfReorderQty", "RequestedByBaseUOMQuantity",
                "RequestedFromBaseUOMQuantity", "StockId", "CreatedBy", "CreatedOn")
            VALUES (0, "ItemId", 0, 0, 0, 0, 0, "StockId", "UserId", now() AT TIME ZONE 'UTC') RETURNING "Id" INTO "StockItemId";
    END IF;
    SELECT d."Id" INTO "DetailId" FROM stockroom."StockItemDetailByAccount" d WHERE d."StockItemId" = "StockQueue_StockItem"."StockItemId" AND d."ItemAccountId" = "StockQueue_StockItem"."ItemAccountId" ORDER BY d."Id" LIMIT 1;
    IF "DetailId" IS NULL THEN
        INSERT INTO stockroom."StockItemDetailByAccount" ("BaseUOMBookedQuantity", "BaseUOMId", "BaseUOMQuantity", "BaseUOMSentTo", "ItemAccountId", "MaxQty", "MinQty",
                "PointOfReorderQty", "RequestedByBaseUOMQuantity", "RequestedFromBaseUOMQuantity", "StockItemId", "CreatedBy", "CreatedOn")
            SELECT 0, i."BaseUnitOfMeasureId", 0, 0, "ItemAccountId", 0, 0, 0, 0, 0, "StockItemId", "UserId", now() AT TIME ZONE 'UTC' FROM "Item" i WHERE i."Item_ID" = "ItemId"
            RETURNING "Id" INTO "DetailId";
    END IF;
END
$$;

-- Adds to the quantities of the item in the stock (actual, asked by, asked from, booked, on its way).
CREATE FUNCTION stockroom."StockQueue_Change"("StockItemId" integer, "DetailId" integer, "Actual" numeric, "RequestedBy" numeric,
    "RequestedFrom" numeric, "Booked" numeric, "SentTo" numeric)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE stockroom."StockItem" s SET "ActualQuantity" = s."ActualQuantity" + "Actual",
            "RequestedByBaseUOMQuantity" = coalesce(s."RequestedByBaseUOMQuantity", 0) + "RequestedBy",
            "RequestedFromBaseUOMQuantity" = coalesce(s."RequestedFromBaseUOMQuantity", 0) + "RequestedFrom", "ModifiedOn" = now() AT TIME ZONE 'UTC'
        WHERE s."Id" = "StockItemId";
    UPDATE stockroom."StockItemDetailByAccount" d SET "BaseUOMQuantity" = coalesce(d."BaseUOMQuantity", 0) + "Actual",
            "RequestedByBaseUOMQuantity" = coalesce(d."RequestedByBaseUOMQuantity", 0) + "RequestedBy",
            "RequestedFromBaseUOMQuantity" = coalesce(d."RequestedFromBaseUOMQuantity", 0) + "RequestedFrom",
            "BaseUOMBookedQuantity" = coalesce(d."BaseUOMBookedQuantity", 0) + "Booked", "BaseUOMSentTo" = coalesce(d."BaseUOMSentTo", 0) + "SentTo",
            "ModifiedOn" = now() AT TIME ZONE 'UTC'
        WHERE d."Id" = "DetailId";
    IF EXISTS (SELECT 1 FROM stockroom."StockItem" s WHERE s."Id" = "StockItemId" AND s."ActualQuantity" < 0) THEN
        RAISE EXCEPTION 'StockQueue_QuantityNotInStock';
    END IF;
END
$$;

-- Puts the quantity into a batch at the section: the batch given, or a new one.
CREATE FUNCTION stockroom."StockQueue_Place"("StockItemId" integer, "ItemAccountId" integer, "LocationSectionId" integer, "BatchId" integer,
    "Quantity" numeric, q stockroom."StockQueue", OUT "DistributionId" integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    batch integer := "BatchId";
BEGIN
    IF batch IS NULL THEN
        INSERT INTO stockroom."StockItemBatch" ("BatchExpirationDate", "BatchIdentifier", "ExternalStockRequisitionItemId", "InitialDiscount", "InitialTotalValue",
                "InitialUnitPrice", "Quantity", "ReceivedDate", "UnitOfMeasureId", "CreatedBy", "CreatedOn")
            VALUES (q."BatchExpirationDate", q."BatchIdentifier", coalesce(q."StockRequisitionItemId", 0), coalesce(q."Discount", 0), coalesce(q."Total", 0),
                coalesce(q."Costing", 0), "Quantity", now() AT TIME ZONE 'UTC', coalesce(q."BaseUnitId", q."UnitId", 0), q."CreatedBy", now() AT TIME ZONE 'UTC')
            RETURNING "Id" INTO batch;
    END IF;
    SELECT d."Id" INTO "DistributionId" FROM stockroom."StockItemDistribution" d
        WHERE d."StockItemId" = "StockQueue_Place"."StockItemId" AND d."LocationSectionId" IS NOT DISTINCT FROM "StockQueue_Place"."LocationSectionId"
            AND d."StockItemBatchId" = batch AND d."ItemAccountId" = "StockQueue_Place"."ItemAccountId" ORDER BY d."Id" LIMIT 1;
    IF "DistributionId" IS NULL THEN
        INSERT INTO stockroom."StockItemDistribution" ("BaseUOMBookedQuantity", "BaseUOMId", "BaseUOMQuantity", "BookedQuantity", "ItemAccountId", "ItemCode",
                "ItemHasExpirationDate", "ItemHasIdentifier", "ItemHasServiceDate", "ItemName", "LocationSectionId", "Quantity", "StockItemBatchId", "StockItemId",
                "CreatedBy", "CreatedOn")
            SELECT 0, i."BaseUnitOfMeasureId", 0, 0, "ItemAccountId", i."Item_Code", i."HasExpirationDate", i."HasIdentification", i."HasServiceDate", i."Item_Name",
                "LocationSectionId", 0, batch, "StockItemId", q."CreatedBy", now() AT TIME ZONE 'UTC'
            FROM "Item" i WHERE i."Item_ID" = q."ItemId"
            RETURNING "Id" INTO "DistributionId";
    END IF;
    UPDATE stockroom."StockItemDistribution" d SET "Quantity" = d."Quantity" + "Quantity", "BaseUOMQuantity" = coalesce(d."BaseUOMQuantity", 0) + "Quantity",
            "ModifiedOn" = now() AT TIME ZONE 'UTC'
        WHERE d."Id" = "DistributionId";
END
$$;

-- Takes the quantity out of the stock item distribution given, or out of the item's oldest batches
-- in the stock (at the section, when one is given); the one taken from last is returned.
CREATE FUNCTION stockroom."StockQueue_Take"("StockItemId" integer, "DistributionId" integer, "LocationSectionId" integer, "Quantity" numeric,
    "Booked" numeric, OUT "TakenFromId" integer, OUT "BatchId" integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    left_to_take numeric := "Quantity";
    d record;
    part numeric;
BEGIN
    FOR d IN SELECT * FROM stockroom."StockItemDistribution" x
            WHERE x."StockItemId" = "StockQueue_Take"."StockItemId" AND ("DistributionId" IS NULL OR x."Id" = "DistributionId")
                AND ("DistributionId" IS NOT NULL OR "LocationSectionId" IS NULL OR x."LocationSectionId" = "StockQueue_Take"."LocationSectionId")
                AND x."Quantity" > 0
            ORDER BY x."Id" LOOP
        EXIT WHEN left_to_take <= 0;
        part := least(d."Quantity", left_to_take);
        UPDATE stockroom."StockItemDistribution" x SET "Quantity" = x."Quantity" - part, "BaseUOMQuantity" = coalesce(x."BaseUOMQuantity", 0) - part,
                "BookedQuantity" = greatest(x."BookedQuantity" - least("Booked", part), 0),
                "BaseUOMBookedQuantity" = greatest(coalesce(x."BaseUOMBookedQuantity", 0) - least("Booked", part), 0), "ModifiedOn" = now() AT TIME ZONE 'UTC'
            WHERE x."Id" = d."Id";
        left_to_take := left_to_take - part;
        "TakenFromId" := d."Id";
        "BatchId" := d."StockItemBatchId";
    END LOOP;
    IF left_to_take > 0 THEN
        RAISE EXCEPTION 'StockQueue_QuantityNotInStock';
    END IF;
END
$$;

-- The quantities of a stock item after a line changed them, for the line's transaction log.
CREATE FUNCTION stockroom."StockQueue_Log"(q stockroom."StockQueue", "DocumentLogId" integer, "DocumentType" integer, "ObjectType" integer,
    "StockId" integer, "StockItemId" integer, "DistributionId" integer, "Quantity" numeric, "RequestedBy" numeric, "RequestedFrom" numeric,
    "Booked" numeric, "SentTo" numeric, OUT "LogId" integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    INSERT INTO stockroom."StockQueueTransactionLog" ("BaseUOMId", "BookedDistributionTotal", "BookedQuantity", "BookedTotal", "CreatedBy", "DistributionTotal",
            "DocumentType", "ErrorCode", "FromAdjustment", "IsValid", "ObjectId", "ObjectLineItemid", "ObjectType", "Quantity", "QuantityTotal",
            "ReferredObjectId", "RequestedByQuantity", "RequestedByTotal", "RequestedFromQuantity", "RequestedFromTotal", "SentToQuantity", "SentToTotal",
            "StockId", "StockItemDistributionId", "StockItemId", "StockQueueAction", "StockQueueDocumentTransactionLogId", "CreatedOn")
        SELECT coalesce(q."BaseUnitId", 0), coalesce(dist."BookedQuantity", 0), "Booked", coalesce(detail.booked, 0), q."CreatedBy", coalesce(dist."Quantity", 0),
            "DocumentType", 0, false, true, q."StockRequisitionId", coalesce(q."ObjectLineItemId", 0), coalesce("ObjectType", 0), "Quantity", s."ActualQuantity",
            coalesce(q."CustomerDocumentId", q."StockRequisitionId"), "RequestedBy", coalesce(s."RequestedByBaseUOMQuantity", 0), "RequestedFrom",
            coalesce(s."RequestedFromBaseUOMQuantity", 0), "SentTo", coalesce(detail.sent, 0), "StockId", coalesce("DistributionId", 0), "StockItemId",
            q."Action", "DocumentLogId", now() AT TIME ZONE 'UTC'
        FROM stockroom."StockItem" s
            LEFT JOIN stockroom."StockItemDistribution" dist ON dist."Id" = "DistributionId"
            LEFT JOIN LATERAL (SELECT sum(coalesce(a."BaseUOMBookedQuantity", 0)) AS booked, sum(coalesce(a."BaseUOMSentTo", 0)) AS sent
                FROM stockroom."StockItemDetailByAccount" a WHERE a."StockItemId" = s."Id") detail ON true
        WHERE s."Id" = "StockItemId"
        RETURNING "Id" INTO "LogId";
END
$$;

-- One line of a document: each of its parts (or the whole line when it has none) moved as its
-- action says, with its audit trail event and the transaction logs of the stocks it changed.
CREATE FUNCTION stockroom."StockQueue_Apply"(q stockroom."StockQueue", "DocumentLogId" integer, "DocumentType" integer, "ObjectType" integer)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    p record;
    kind text := CASE WHEN q."Action" IN (1, 3, 4, 6, 7, 9, 23, 24, 25, 26) THEN 'request' WHEN q."Action" IN (2, 5, 8) THEN 'cancel'
        WHEN q."Action" IN (10, 12) THEN 'in' WHEN q."Action" IN (11, 13) THEN 'out' WHEN q."Action" IN (14, 15) THEN 'return'
        WHEN q."Action" = 16 THEN 'book' WHEN q."Action" = 17 THEN 'unbook' WHEN q."Action" = 18 THEN 'send'
        WHEN q."Action" IN (19, 20, 21) THEN 'receive' WHEN q."Action" = 22 THEN 'deliver' END;
    account integer;
    toItem record;
    fromItem record;
    taken_id integer;
    taken_batch integer;
    log_id integer;
    placed integer;
    qty numeric;
    number varchar;
    total numeric;
BEGIN
    IF kind IS NULL THEN
        RAISE EXCEPTION 'StockQueue_ActionNotHandled';
    END IF;
    SELECT r."RequisitionNumber" INTO number FROM stockroom."StockRequisition" r WHERE r."Id" = coalesce(nullif(q."StockRequisitionId", 0), q."CustomerDocumentId");
    FOR p IN SELECT x."Id", x."BaseUOMQuantity", x."Quantity", x."FromItemAccountId", x."LocationSectionId", x."StockItemDistributionId", x."StockItemBatchId",
                x."EventId", x."EventDate", x."EventSystemComment", x."EventUserComment", x."UserId"
            FROM stockroom."StockQueueDistribution" x WHERE x."StockQueueId" = q."Id"
        UNION ALL
        SELECT NULL, q."BaseQuantity", q."Quantity", NULL, NULL, NULL, q."StockItemBatchId", NULL, q."MovementDate", NULL, NULL, q."CreatedBy"
            WHERE NOT EXISTS (SELECT 1 FROM stockroom."StockQueueDistribution" x WHERE x."StockQueueId" = q."Id")
        ORDER BY 1 LOOP
        qty := coalesce(p."BaseUOMQuantity", p."Quantity", 0);
        SELECT coalesce(nullif(p."FromItemAccountId", 0), i."ItemAccountId", 0) INTO account FROM "Item" i WHERE i."Item_ID" = q."ItemId";
        account := coalesce(account, p."FromItemAccountId", 0);
        SELECT * INTO toItem FROM stockroom."StockQueue_StockItem"(q."ToStockId", q."ItemId", account, q."CreatedBy");
        SELECT * INTO fromItem FROM stockroom."StockQueue_StockItem"(q."FromStockId", q."ItemId", account, q."CreatedBy");
        taken_id := NULL;
        taken_batch := NULL;
        placed := NULL;
        CASE kind
            WHEN 'request', 'cancel' THEN
                PERFORM stockroom."StockQueue_Change"(toItem."StockItemId", toItem."DetailId", 0, CASE kind WHEN 'request' THEN qty ELSE -qty END, 0, 0, 0);
                PERFORM stockroom."StockQueue_Change"(fromItem."StockItemId", fromItem."DetailId", 0, 0, CASE kind WHEN 'request' THEN qty ELSE -qty END, 0, 0);
            WHEN 'in' THEN
                placed := stockroom."StockQueue_Place"(toItem."StockItemId", account, p."LocationSectionId", p."StockItemBatchId", qty, q);
                PERFORM stockroom."StockQueue_Change"(toItem."StockItemId", toItem."DetailId", qty, 0, 0, 0, 0);
            WHEN 'out' THEN
                SELECT t."TakenFromId", t."BatchId" INTO taken_id, taken_batch FROM stockroom."StockQueue_Take"(fromItem."StockItemId", p."StockItemDistributionId", p."LocationSectionId", qty, 0) t;
                PERFORM stockroom."StockQueue_Change"(fromItem."StockItemId", fromItem."DetailId", -qty, 0, 0, 0, 0);
            WHEN 'return' THEN
                SELECT t."TakenFromId", t."BatchId" INTO taken_id, taken_batch FROM stockroom."StockQueue_Take"(fromItem."StockItemId", p."StockItemDistributionId", NULL, qty, 0) t;
                PERFORM stockroom."StockQueue_Change"(fromItem."StockItemId", fromItem."DetailId", -qty, 0, 0, 0, 0);
                placed := stockroom."StockQueue_Place"(toItem."StockItemId", account, p."LocationSectionId", coalesce(p."StockItemBatchId", taken_batch), qty, q);
                PERFORM stockroom."StockQueue_Change"(toItem."StockItemId", toItem."DetailId", qty, 0, 0, 0, 0);
            WHEN 'book', 'unbook' THEN
                UPDATE stockroom."StockItemDistribution" x SET "BookedQuantity" = x."BookedQuantity" + CASE kind WHEN 'book' THEN qty ELSE -qty END,
                        "BaseUOMBookedQuantity" = coalesce(x."BaseUOMBookedQuantity", 0) + CASE kind WHEN 'book' THEN qty ELSE -qty END
                    WHERE x."Id" = p."StockItemDistributionId";
                PERFORM stockroom."StockQueue_Change"(fromItem."StockItemId", fromItem."DetailId", 0, 0, 0, CASE kind WHEN 'book' THEN qty ELSE -qty END, 0);
            WHEN 'send', 'receive', 'deliver' THEN
                IF kind <> 'receive' THEN
                    SELECT t."TakenFromId", t."BatchId" INTO taken_id, taken_batch FROM stockroom."StockQueue_Take"(fromItem."StockItemId", p."StockItemDistributionId", NULL, qty, qty) t;
                    PERFORM stockroom."StockQueue_Change"(fromItem."StockItemId", fromItem."DetailId", -qty, 0, -qty, -qty, CASE kind WHEN 'send' THEN qty ELSE 0 END);
                END IF;
                IF kind <> 'send' THEN
                    placed := stockroom."StockQueue_Place"(toItem."StockItemId", account, p."LocationSectionId", coalesce(p."StockItemBatchId", taken_batch), qty, q);
                    PERFORM stockroom."StockQueue_Change"(toItem."StockItemId", toItem."DetailId", qty, -qty, 0, 0, 0);
                    IF kind = 'receive' THEN
                        PERFORM stockroom."StockQueue_Change"(fromItem."StockItemId", fromItem."DetailId", 0, 0, 0, 0, -qty);
                    END IF;
                END IF;
        END CASE;
        SELECT s."ActualQuantity" INTO total FROM stockroom."StockItem" s
            WHERE s."Id" = CASE WHEN kind IN ('out', 'cancel', 'book', 'unbook', 'send') THEN fromItem."StockItemId" ELSE toItem."StockItemId" END;
        INSERT INTO stockroom."StockAuditTrail" ("EventDate", "InputQuantity", "InstanceId", "OutputQuantity", "Quantity", "RequisitionNumber",
                "StockItemDistributionIdFor", "StockItemDistributionIdFrom", "StockRequisitionEventId", "StockRequisitionId", "SystemComment", "TotalQuantity",
                "UserComment", "UserId")
            VALUES (coalesce(p."EventDate", now() AT TIME ZONE 'UTC'), CASE WHEN placed IS NOT NULL THEN qty ELSE 0 END, NULL,
                CASE WHEN taken_id IS NOT NULL THEN qty ELSE 0 END, qty, number, placed, taken_id, coalesce(p."EventId", q."Action"),
                coalesce(nullif(q."StockRequisitionId", 0), q."CustomerDocumentId"), p."EventSystemComment", total, p."EventUserComment", coalesce(p."UserId", q."CreatedBy"));
        -- The item instances of the part go with it: out of the batch taken from, into the one put into.
        UPDATE stockroom."StockItemDistributionDetail" x SET "IsActive" = false, "IsDeleted" = true
            WHERE x."StockItemDistributionId" = taken_id AND NOT x."IsDeleted"
                AND x."StockItemInstanceInfoId" IN (SELECT y."StockItemInstanceInfoId" FROM stockroom."StockQueueDistributionDetails" y WHERE y."StockQueueDistributionId" = p."Id");
        IF placed IS NOT NULL THEN
            INSERT INTO stockroom."StockItemDistributionDetail" ("IsActive", "IsDeleted", "IsShipped", "StockItemDistributionId", "StockItemInstanceInfoId")
                SELECT true, false, false, placed, y."StockItemInstanceInfoId" FROM stockroom."StockQueueDistributionDetails" y WHERE y."StockQueueDistributionId" = p."Id";
            UPDATE stockroom."StockItemInstanceInfo" i SET "LocationSectionId" = p."LocationSectionId"
                WHERE i."Id" IN (SELECT y."StockItemInstanceInfoId" FROM stockroom."StockQueueDistributionDetails" y WHERE y."StockQueueDistributionId" = p."Id");
        END IF;
        log_id := NULL;
        IF q."ToStockId" <> q."FromStockId" OR kind IN ('in', 'request', 'receive', 'deliver', 'return') THEN
            log_id := stockroom."StockQueue_Log"(q, "DocumentLogId", "DocumentType", "ObjectType", q."ToStockId", toItem."StockItemId", placed,
                CASE WHEN placed IS NOT NULL THEN qty ELSE 0 END, CASE kind WHEN 'request' THEN qty WHEN 'cancel' THEN -qty WHEN 'receive' THEN -qty WHEN 'deliver' THEN -qty ELSE 0 END,
                0, 0, 0);
        END IF;
        IF q."ToStockId" <> q."FromStockId" OR kind IN ('out', 'book', 'unbook', 'send') THEN
            log_id := stockroom."StockQueue_Log"(q, "DocumentLogId", "DocumentType", "ObjectType", q."FromStockId", fromItem."StockItemId", taken_id,
                CASE WHEN taken_id IS NOT NULL THEN -qty ELSE 0 END, 0,
                CASE kind WHEN 'request' THEN qty WHEN 'cancel' THEN -qty WHEN 'send' THEN -qty WHEN 'deliver' THEN -qty ELSE 0 END,
                CASE kind WHEN 'book' THEN qty WHEN 'unbook' THEN -qty WHEN 'send' THEN -qty WHEN 'deliver' THEN -qty ELSE 0 END,
                CASE kind WHEN 'send' THEN qty WHEN 'receive' THEN -qty ELSE 0 END);
        END IF;
        INSERT INTO stockroom."StockQueueInstanceTransactionLog" ("CreatedBy", "ErrorCode", "IsValid", "StockItemInstanceInfoId", "StockQueueTransactionLogId", "CreatedOn")
            SELECT q."CreatedBy", 0, true, y."StockItemInstanceInfoId", log_id, now() AT TIME ZONE 'UTC'
            FROM stockroom."StockQueueDistributionDetails" y WHERE y."StockQueueDistributionId" = p."Id" AND log_id IS NOT NULL;
    END LOOP;
END
$$;

-- A queued document processed: its lines in order, all or nothing.
CREATE FUNCTION stockroom."StockQueueDocument_Process"("DocumentId" integer) RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    d record;
    q stockroom."StockQueue";
    log_id integer;
    failure text;
BEGIN
    SELECT * INTO d FROM stockroom."StockQueueDocument" x WHERE x."Id" = "DocumentId";
    INSERT INTO stockroom."StockQueueDocumentTransactionLog" ("CreatedBy", "ErrorCode", "GroupGID", "InventoryDocumentType", "IsMainDocument", "IsValid",
            "ObjectId", "ObjectType", "StockQueueAction", "CreatedOn")
        VALUES (d."CreatedBy", 0, coalesce(d."GroupGID", '00000000-0000-0000-0000-000000000000'), d."DocumentType", d."IsMainDocument", true,
            coalesce(d."ObjectId", 0), coalesce(d."ObjectType", 0), coalesce(d."StockQueueAction", 0), now() AT TIME ZONE 'UTC')
        RETURNING "Id" INTO log_id;
    BEGIN
        FOR q IN SELECT * FROM stockroom."StockQueue" x WHERE x."StockQueueDocumentId" = d."Id" ORDER BY x."Id" LOOP
            PERFORM stockroom."StockQueue_Apply"(q, log_id, d."DocumentType", d."ObjectType");
        END LOOP;
    EXCEPTION WHEN OTHERS THEN
        failure := SQLERRM;
    END;
    IF failure IS NOT NULL THEN
        UPDATE stockroom."StockQueueDocumentTransactionLog" l SET "IsValid" = false, "ErrorCode" = 1, "ErrorMessage" = failure WHERE l."Id" = log_id;
    END IF;
    IF d."ObjectType" = 24 THEN
        UPDATE stockroom."StockRequisition" r SET "StockQueueStatus" = CASE WHEN failure IS NULL THEN 2 ELSE 3 END WHERE r."Id" = d."ObjectId";
    ELSIF d."ObjectType" = 53 THEN
        UPDATE stockroom."Shipment" s SET "StockQueueStatus" = CASE WHEN failure IS NULL THEN 2 ELSE 3 END WHERE s."Id" = d."ObjectId";
    END IF;
END
$$;

-- What the lists of queued movements select (t).
CREATE FUNCTION stockroom."StockQueue_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.* FROM stockroom."StockQueue" t
$q$ $f$;

-- Every queued movement.
CREATE FUNCTION stockroom."StockQueue_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockQueue_Select"() || ' WHERE true',
        '{}'::jsonb, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The movements a document queued.
CREATE FUNCTION stockroom."StockQueue_GetByStockQueueDocument"("StockQueueDocumentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockQueue_Select"() || ' WHERE t."StockQueueDocumentId" = ($1->>''StockQueueDocumentId'')::integer',
        jsonb_build_object('StockQueueDocumentId', "StockQueueDocumentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
