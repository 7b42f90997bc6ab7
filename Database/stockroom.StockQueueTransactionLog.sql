-- stockroom.StockQueueTransactionLog (StockQueueTransactionLog) and its procedures.
CREATE TABLE stockroom."StockQueueTransactionLog" (
    "Id" serial,
    "BaseUOMId" integer NOT NULL,
    "BookedDistributionTotal" numeric NOT NULL,
    "BookedQuantity" numeric NOT NULL,
    "BookedTotal" numeric NOT NULL,
    "CreatedBy" integer NOT NULL,
    "DistributionTotal" numeric NOT NULL,
    "DocumentType" integer NOT NULL,
    "ErrorCode" integer NOT NULL,
    "ErrorMessage" varchar,
    "ErrorParameters" varchar,
    "FromAdjustment" boolean NOT NULL,
    "IsValid" boolean NOT NULL,
    "ObjectId" integer NOT NULL,
    "ObjectLineItemid" integer NOT NULL,
    "ObjectType" integer NOT NULL,
    "Quantity" numeric NOT NULL,
    "QuantityTotal" numeric NOT NULL,
    "ReferredObjectId" integer NOT NULL,
    "RequestedByQuantity" numeric NOT NULL,
    "RequestedByTotal" numeric NOT NULL,
    "RequestedFromQuantity" numeric NOT NULL,
    "RequestedFromTotal" numeric NOT NULL,
    "SentToQuantity" numeric,
    "SentToTotal" numeric,
    "StockId" integer NOT NULL,
    "StockItemDistributionId" integer NOT NULL,
    "StockItemId" integer NOT NULL,
    "StockQueueAction" integer NOT NULL,
    "StockQueueDocumentTransactionLogId" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of a StockQueueTransactionLog selects (t); run as dynamic SQL.
CREATE FUNCTION stockroom."StockQueueTransactionLog_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, uom."Name" AS "UOMName", coalesce(r."RequisitionNumber", sh."ShipmentNumber") AS "DocumentName",
            coalesce(r."EditRevisionNumber", sh."EditRevisionNumber", 0) AS "EditRevisionNumber"
        FROM stockroom."StockQueueTransactionLog" t LEFT JOIN "UnitOfMeasure" uom ON uom."Id" = t."BaseUOMId"
            LEFT JOIN stockroom."StockQueueDocumentTransactionLog" dl ON dl."Id" = t."StockQueueDocumentTransactionLogId"
            LEFT JOIN stockroom."StockRequisition" r ON dl."ObjectType" = 24 AND r."Id" = dl."ObjectId"
            LEFT JOIN stockroom."Shipment" sh ON dl."ObjectType" = 53 AND sh."Id" = dl."ObjectId"
$q$ $f$;

-- One log line, with the name of its base unit and the document it moved stock for: the object of its
-- document's log (a requisition or a shipment), by number and revision.
CREATE FUNCTION stockroom."StockQueueTransactionLog_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"(stockroom."StockQueueTransactionLog_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION stockroom."StockQueueTransactionLog_Insert"(INOUT "Id" integer, "BaseUOMId" integer, "BookedDistributionTotal" numeric, "BookedQuantity" numeric, "BookedTotal" numeric, "CreatedBy" integer, "DistributionTotal" numeric, "DocumentType" integer, "ErrorCode" integer, "ErrorMessage" varchar, "ErrorParameters" varchar, "FromAdjustment" boolean, "IsValid" boolean, "ObjectId" integer, "ObjectLineItemid" integer, "ObjectType" integer, "Quantity" numeric, "QuantityTotal" numeric, "ReferredObjectId" integer, "RequestedByQuantity" numeric, "RequestedByTotal" numeric, "RequestedFromQuantity" numeric, "RequestedFromTotal" numeric, "SentToQuantity" numeric, "SentToTotal" numeric, "StockId" integer, "StockItemDistributionId" integer, "StockItemId" integer, "StockQueueAction" integer, "StockQueueDocumentTransactionLogId" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockQueueTransactionLog" ("BaseUOMId", "BookedDistributionTotal", "BookedQuantity", "BookedTotal", "CreatedBy", "DistributionTotal", "DocumentType", "ErrorCode", "ErrorMessage", "ErrorParameters", "FromAdjustment", "IsValid", "ObjectId", "ObjectLineItemid", "ObjectType", "Quantity", "QuantityTotal", "ReferredObjectId", "RequestedByQuantity", "RequestedByTotal", "RequestedFromQuantity", "RequestedFromTotal", "SentToQuantity", "SentToTotal", "StockId", "StockItemDistributionId", "StockItemId", "StockQueueAction", "StockQueueDocumentTransactionLogId", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockQueueTransactionLog_Insert"."BaseUOMId", "StockQueueTransactionLog_Insert"."BookedDistributionTotal", "StockQueueTransactionLog_Insert"."BookedQuantity", "StockQueueTransactionLog_Insert"."BookedTotal", "StockQueueTransactionLog_Insert"."CreatedBy", "StockQueueTransactionLog_Insert"."DistributionTotal", "StockQueueTransactionLog_Insert"."DocumentType", "StockQueueTransactionLog_Insert"."ErrorCode", "StockQueueTransactionLog_Insert"."ErrorMessage", "StockQueueTransactionLog_Insert"."ErrorParameters", "StockQueueTransactionLog_Insert"."FromAdjustment", "StockQueueTransactionLog_Insert"."IsValid", "StockQueueTransactionLog_Insert"."ObjectId", "StockQueueTransactionLog_Insert"."ObjectLineItemid", "StockQueueTransactionLog_Insert"."ObjectType", "StockQueueTransactionLog_Insert"."Quantity", "StockQueueTransactionLog_Insert"."QuantityTotal", "StockQueueTransactionLog_Insert"."ReferredObjectId", "StockQueueTransactionLog_Insert"."RequestedByQuantity", "StockQueueTransactionLog_Insert"."RequestedByTotal", "StockQueueTransactionLog_Insert"."RequestedFromQuantity", "StockQueueTransactionLog_Insert"."RequestedFromTotal", "StockQueueTransactionLog_Insert"."SentToQuantity", "StockQueueTransactionLog_Insert"."SentToTotal", "StockQueueTransactionLog_Insert"."StockId", "StockQueueTransactionLog_Insert"."StockItemDistributionId", "StockQueueTransactionLog_Insert"."StockItemId", "StockQueueTransactionLog_Insert"."StockQueueAction", "StockQueueTransactionLog_Insert"."StockQueueDocumentTransactionLogId", "StockQueueTransactionLog_Insert"."CreatedOn", "StockQueueTransactionLog_Insert"."ModifiedBy", "StockQueueTransactionLog_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockQueueTransactionLog_Update"("Id" integer, "BaseUOMId" integer, "BookedDistributionTotal" numeric, "BookedQuantity" numeric, "BookedTotal" numeric, "CreatedBy" integer, "DistributionTotal" numeric, "DocumentType" integer, "ErrorCode" integer, "ErrorMessage" varchar, "ErrorParameters" varchar, "FromAdjustment" boolean, "IsValid" boolean, "ObjectId" integer, "ObjectLineItemid" integer, "ObjectType" integer, "Quantity" numeric, "QuantityTotal" numeric, "ReferredObjectId" integer, "RequestedByQuantity" numeric, "RequestedByTotal" numeric, "RequestedFromQuantity" numeric, "RequestedFromTotal" numeric, "SentToQuantity" numeric, "SentToTotal" numeric, "StockId" integer, "StockItemDistributionId" integer, "StockItemId" integer, "StockQueueAction" integer, "StockQueueDocumentTransactionLogId" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockQueueTransactionLog" t SET "BaseUOMId" = "StockQueueTransactionLog_Update"."BaseUOMId", "BookedDistributionTotal" = "StockQueueTransactionLog_Update"."BookedDistributionTotal", "BookedQuantity" = "StockQueueTransactionLog_Update"."BookedQuantity", "BookedTotal" = "StockQueueTransactionLog_Update"."BookedTotal", "CreatedBy" = "StockQueueTransactionLog_Update"."CreatedBy", "DistributionTotal" = "StockQueueTransactionLog_Update"."DistributionTotal", "DocumentType" = "StockQueueTransactionLog_Update"."DocumentType", "ErrorCode" = "StockQueueTransactionLog_Update"."ErrorCode", "ErrorMessage" = "StockQueueTransactionLog_Update"."ErrorMessage", "ErrorParameters" = "StockQueueTransactionLog_Update"."ErrorParameters", "FromAdjustment" = "StockQueueTransactionLog_Update"."FromAdjustment", "IsValid" = "StockQueueTransactionLog_Update"."IsValid", "ObjectId" = "StockQueueTransactionLog_Update"."ObjectId", "ObjectLineItemid" = "StockQueueTransactionLog_Update"."ObjectLineItemid", "ObjectType" = "StockQueueTransactionLog_Update"."ObjectType", "Quantity" = "StockQueueTransactionLog_Update"."Quantity", "QuantityTotal" = "StockQueueTransactionLog_Update"."QuantityTotal", "ReferredObjectId" = "StockQueueTransactionLog_Update"."ReferredObjectId", "RequestedByQuantity" = "StockQueueTransactionLog_Update"."RequestedByQuantity", "RequestedByTotal" = "StockQueueTransactionLog_Update"."RequestedByTotal", "RequestedFromQuantity" = "StockQueueTransactionLog_Update"."RequestedFromQuantity", "RequestedFromTotal" = "StockQueueTransactionLog_Update"."RequestedFromTotal", "SentToQuantity" = "StockQueueTransactionLog_Update"."SentToQuantity", "SentToTotal" = "StockQueueTransactionLog_Update"."SentToTotal", "StockId" = "StockQueueTransactionLog_Update"."StockId", "StockItemDistributionId" = "StockQueueTransactionLog_Update"."StockItemDistributionId", "StockItemId" = "StockQueueTransactionLog_Update"."StockItemId", "StockQueueAction" = "StockQueueTransactionLog_Update"."StockQueueAction", "StockQueueDocumentTransactionLogId" = "StockQueueTransactionLog_Update"."StockQueueDocumentTransactionLogId", "CreatedOn" = "StockQueueTransactionLog_Update"."CreatedOn", "ModifiedBy" = "StockQueueTransactionLog_Update"."ModifiedBy", "ModifiedOn" = "StockQueueTransactionLog_Update"."ModifiedOn"
        WHERE t."Id" = "StockQueueTransactionLog_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockQueueTransactionLog_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockQueueTransactionLog" t WHERE t."Id" = "StockQueueTransactionLog_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every row.
CREATE FUNCTION stockroom."StockQueueTransactionLog_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockQueueTransactionLog_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
