-- stockroom.StockQueueInstanceTransactionLog (StockQueueInstanceTransactionLog) and its procedures.
CREATE TABLE stockroom."StockQueueInstanceTransactionLog" (
    "Id" serial,
    "CreatedBy" integer NOT NULL,
    "ErrorCode" integer NOT NULL,
    "ErrorMessage" varchar,
    "ErrorParameters" varchar,
    "IsValid" boolean NOT NULL,
    "StockItemInstanceInfoId" integer NOT NULL,
    "StockQueueTransactionLogId" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockQueueInstanceTransactionLog_Get"("Id" integer) RETURNS SETOF stockroom."StockQueueInstanceTransactionLog"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockQueueInstanceTransactionLog" t WHERE t."Id" = "StockQueueInstanceTransactionLog_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockQueueInstanceTransactionLog_Insert"(INOUT "Id" integer, "CreatedBy" integer, "ErrorCode" integer, "ErrorMessage" varchar, "ErrorParameters" varchar, "IsValid" boolean, "StockItemInstanceInfoId" integer, "StockQueueTransactionLogId" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockQueueInstanceTransactionLog" ("CreatedBy", "ErrorCode", "ErrorMessage", "ErrorParameters", "IsValid", "StockItemInstanceInfoId", "StockQueueTransactionLogId", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockQueueInstanceTransactionLog_Insert"."CreatedBy", "StockQueueInstanceTransactionLog_Insert"."ErrorCode", "StockQueueInstanceTransactionLog_Insert"."ErrorMessage", "StockQueueInstanceTransactionLog_Insert"."ErrorParameters", "StockQueueInstanceTransactionLog_Insert"."IsValid", "StockQueueInstanceTransactionLog_Insert"."StockItemInstanceInfoId", "StockQueueInstanceTransactionLog_Insert"."StockQueueTransactionLogId", "StockQueueInstanceTransactionLog_Insert"."CreatedOn", "StockQueueInstanceTransactionLog_Insert"."ModifiedBy", "StockQueueInstanceTransactionLog_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockQueueInstanceTransactionLog_Update"("Id" integer, "CreatedBy" integer, "ErrorCode" integer, "ErrorMessage" varchar, "ErrorParameters" varchar, "IsValid" boolean, "StockItemInstanceInfoId" integer, "StockQueueTransactionLogId" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockQueueInstanceTransactionLog" t SET "CreatedBy" = "StockQueueInstanceTransactionLog_Update"."CreatedBy", "ErrorCode" = "StockQueueInstanceTransactionLog_Update"."ErrorCode", "ErrorMessage" = "StockQueueInstanceTransactionLog_Update"."ErrorMessage", "ErrorParameters" = "StockQueueInstanceTransactionLog_Update"."ErrorParameters", "IsValid" = "StockQueueInstanceTransactionLog_Update"."IsValid", "StockItemInstanceInfoId" = "StockQueueInstanceTransactionLog_Update"."StockItemInstanceInfoId", "StockQueueTransactionLogId" = "StockQueueInstanceTransactionLog_Update"."StockQueueTransactionLogId", "CreatedOn" = "StockQueueInstanceTransactionLog_Update"."CreatedOn", "ModifiedBy" = "StockQueueInstanceTransactionLog_Update"."ModifiedBy", "ModifiedOn" = "StockQueueInstanceTransactionLog_Update"."ModifiedOn"
        WHERE t."Id" = "StockQueueInstanceTransactionLog_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockQueueInstanceTransactionLog_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockQueueInstanceTransactionLog" t WHERE t."Id" = "StockQueueInstanceTransactionLog_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- What the lists of StockQueueInstanceTransactionLog select (t).
CREATE FUNCTION stockroom."StockQueueInstanceTransactionLog_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.* FROM stockroom."StockQueueInstanceTransactionLog" t
$q$ $f$;

-- Every record, the latest last.
CREATE FUNCTION stockroom."StockQueueInstanceTransactionLog_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockQueueInstanceTransactionLog_Select"() || ' WHERE true',
        '{}'::jsonb, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
