-- stockroom.StockQueueDocumentTransactionLog (StockQueueDocumentTransactionLog) and its procedures.
CREATE TABLE stockroom."StockQueueDocumentTransactionLog" (
    "Id" serial,
    "CreatedBy" integer NOT NULL,
    "ErrorCode" integer NOT NULL,
    "ErrorMessage" varchar,
    "ErrorParameters" varchar,
    "GroupGID" uuid NOT NULL,
    "InventoryDocumentType" integer NOT NULL,
    "IsMainDocument" boolean NOT NULL,
    "IsValid" boolean NOT NULL,
    "ObjectId" integer NOT NULL,
    "ObjectType" integer NOT NULL,
    "StockQueueAction" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockQueueDocumentTransactionLog_Get"("Id" integer) RETURNS SETOF stockroom."StockQueueDocumentTransactionLog"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockQueueDocumentTransactionLog" t WHERE t."Id" = "StockQueueDocumentTransactionLog_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockQueueDocumentTransactionLog_Insert"(INOUT "Id" integer, "CreatedBy" integer, "ErrorCode" integer, "ErrorMessage" varchar, "ErrorParameters" varchar, "GroupGID" uuid, "InventoryDocumentType" integer, "IsMainDocument" boolean, "IsValid" boolean, "ObjectId" integer, "ObjectType" integer, "StockQueueAction" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockQueueDocumentTransactionLog" ("CreatedBy", "ErrorCode", "ErrorMessage", "ErrorParameters", "GroupGID", "InventoryDocumentType", "IsMainDocument", "IsValid", "ObjectId", "ObjectType", "StockQueueAction", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockQueueDocumentTransactionLog_Insert"."CreatedBy", "StockQueueDocumentTransactionLog_Insert"."ErrorCode", "StockQueueDocumentTransactionLog_Insert"."ErrorMessage", "StockQueueDocumentTransactionLog_Insert"."ErrorParameters", "StockQueueDocumentTransactionLog_Insert"."GroupGID", "StockQueueDocumentTransactionLog_Insert"."InventoryDocumentType", "StockQueueDocumentTransactionLog_Insert"."IsMainDocument", "StockQueueDocumentTransactionLog_Insert"."IsValid", "StockQueueDocumentTransactionLog_Insert"."ObjectId", "StockQueueDocumentTransactionLog_Insert"."ObjectType", "StockQueueDocumentTransactionLog_Insert"."StockQueueAction", "StockQueueDocumentTransactionLog_Insert"."CreatedOn", "StockQueueDocumentTransactionLog_Insert"."ModifiedBy", "StockQueueDocumentTransactionLog_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockQueueDocumentTransactionLog_Update"("Id" integer, "CreatedBy" integer, "ErrorCode" integer, "ErrorMessage" varchar, "ErrorParameters" varchar, "GroupGID" uuid, "InventoryDocumentType" integer, "IsMainDocument" boolean, "IsValid" boolean, "ObjectId" integer, "ObjectType" integer, "StockQueueAction" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockQueueDocumentTransactionLog" t SET "CreatedBy" = "StockQueueDocumentTransactionLog_Update"."CreatedBy", "ErrorCode" = "StockQueueDocumentTransactionLog_Update"."ErrorCode", "ErrorMessage" = "StockQueueDocumentTransactionLog_Update"."ErrorMessage", "ErrorParameters" = "StockQueueDocumentTransactionLog_Update"."ErrorParameters", "GroupGID" = "StockQueueDocumentTransactionLog_Update"."GroupGID", "InventoryDocumentType" = "StockQueueDocumentTransactionLog_Update"."InventoryDocumentType", "IsMainDocument" = "StockQueueDocumentTransactionLog_Update"."IsMainDocument", "IsValid" = "StockQueueDocumentTransactionLog_Update"."IsValid", "ObjectId" = "StockQueueDocumentTransactionLog_Update"."ObjectId", "ObjectType" = "StockQueueDocumentTransactionLog_Update"."ObjectType", "StockQueueAction" = "StockQueueDocumentTransactionLog_Update"."StockQueueAction", "CreatedOn" = "StockQueueDocumentTransactionLog_Update"."CreatedOn", "ModifiedBy" = "StockQueueDocumentTransactionLog_Update"."ModifiedBy", "ModifiedOn" = "StockQueueDocumentTransactionLog_Update"."ModifiedOn"
        WHERE t."Id" = "StockQueueDocumentTransactionLog_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockQueueDocumentTransactionLog_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockQueueDocumentTransactionLog" t WHERE t."Id" = "StockQueueDocumentTransactionLog_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- What the lists of StockQueueDocumentTransactionLog select (t).
CREATE FUNCTION stockroom."StockQueueDocumentTransactionLog_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.* FROM stockroom."StockQueueDocumentTransactionLog" t
$q$ $f$;

-- Every record, the latest last.
CREATE FUNCTION stockroom."StockQueueDocumentTransactionLog_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockQueueDocumentTransactionLog_Select"() || ' WHERE true',
        '{}'::jsonb, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- stockroom.qvTransactionLogErrors (QvTransactionLogErrorsCollection.BySearchParameters): the errors the stock
-- queue logged for one document (Object, its object type, and ObjectId): its document logs', its lines' and
-- their instances' that are not valid, in the order they were logged unless another order is asked.
CREATE FUNCTION stockroom."qvTransactionLogErrors_GetBySearchParameters"("Object" integer, "ObjectId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('WITH docs AS (SELECT * FROM stockroom."StockQueueDocumentTransactionLog" d
                WHERE d."ObjectType" = ($1->>''Object'')::integer AND d."ObjectId" = ($1->>''ObjectId'')::integer),
            lines AS (SELECT l.* FROM stockroom."StockQueueTransactionLog" l JOIN docs ON docs."Id" = l."StockQueueDocumentTransactionLogId")
        SELECT "ErrorCode", "ErrorMessage", "ErrorParameters", "CreatedOn" FROM docs WHERE NOT "IsValid"
        UNION ALL SELECT "ErrorCode", "ErrorMessage", "ErrorParameters", "CreatedOn" FROM lines WHERE NOT "IsValid"
        UNION ALL SELECT i."ErrorCode", i."ErrorMessage", i."ErrorParameters", i."CreatedOn" FROM stockroom."StockQueueInstanceTransactionLog" i
            JOIN lines ON lines."Id" = i."StockQueueTransactionLogId" WHERE NOT i."IsValid"',
        jsonb_build_object('Object', "Object", 'ObjectId', "ObjectId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"CreatedOn"')
$$;
