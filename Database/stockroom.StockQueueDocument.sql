-- stockroom.StockQueueDocument (StockQueueDocument) and its procedures.
CREATE TABLE stockroom."StockQueueDocument" (
    "Id" serial,
    "DocumentType" integer NOT NULL,
    "GroupGID" uuid,
    "IsMainDocument" boolean NOT NULL,
    "ObjectId" integer,
    "ObjectType" integer,
    "StockQueueAction" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockQueueDocument_Get"("Id" integer) RETURNS SETOF stockroom."StockQueueDocument"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockQueueDocument" t WHERE t."Id" = "StockQueueDocument_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockQueueDocument_Insert"(INOUT "Id" integer, "DocumentType" integer, "GroupGID" uuid, "IsMainDocument" boolean, "ObjectId" integer, "ObjectType" integer, "StockQueueAction" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockQueueDocument" ("DocumentType", "GroupGID", "IsMainDocument", "ObjectId", "ObjectType", "StockQueueAction", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockQueueDocument_Insert"."DocumentType", "StockQueueDocument_Insert"."GroupGID", "StockQueueDocument_Insert"."IsMainDocument", "StockQueueDocument_Insert"."ObjectId", "StockQueueDocument_Insert"."ObjectType", "StockQueueDocument_Insert"."StockQueueAction", "StockQueueDocument_Insert"."CreatedBy", "StockQueueDocument_Insert"."CreatedOn", "StockQueueDocument_Insert"."ModifiedBy", "StockQueueDocument_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockQueueDocument_Update"("Id" integer, "DocumentType" integer, "GroupGID" uuid, "IsMainDocument" boolean, "ObjectId" integer, "ObjectType" integer, "StockQueueAction" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockQueueDocument" t SET "DocumentType" = "StockQueueDocument_Update"."DocumentType", "GroupGID" = "StockQueueDocument_Update"."GroupGID", "IsMainDocument" = "StockQueueDocument_Update"."IsMainDocument", "ObjectId" = "StockQueueDocument_Update"."ObjectId", "ObjectType" = "StockQueueDocument_Update"."ObjectType", "StockQueueAction" = "StockQueueDocument_Update"."StockQueueAction", "CreatedBy" = "StockQueueDocument_Update"."CreatedBy", "CreatedOn" = "StockQueueDocument_Update"."CreatedOn", "ModifiedBy" = "StockQueueDocument_Update"."ModifiedBy", "ModifiedOn" = "StockQueueDocument_Update"."ModifiedOn"
        WHERE t."Id" = "StockQueueDocument_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockQueueDocument_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockQueueDocument" t WHERE t."Id" = "StockQueueDocument_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The stock queue job runs on each document when the transaction that queued it commits (see
-- stockroom.StockQueue).
CREATE FUNCTION stockroom."StockQueueDocument_Queued"() RETURNS trigger
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM stockroom."StockQueueDocument_Process"(NEW."Id");
    RETURN NULL;
END
$$;

CREATE CONSTRAINT TRIGGER "StockQueueDocument_Queued" AFTER INSERT ON stockroom."StockQueueDocument"
    DEFERRABLE INITIALLY DEFERRED FOR EACH ROW EXECUTE FUNCTION stockroom."StockQueueDocument_Queued"();

-- What the lists of queued documents select (t).
CREATE FUNCTION stockroom."StockQueueDocument_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.* FROM stockroom."StockQueueDocument" t
$q$ $f$;

-- Every queued document.
CREATE FUNCTION stockroom."StockQueueDocument_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockQueueDocument_Select"() || ' WHERE true',
        '{}'::jsonb, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
