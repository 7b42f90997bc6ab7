-- stockroom.StockQueueDistributionDetails (StockQueueDistributionDetails) and its procedures.
CREATE TABLE stockroom."StockQueueDistributionDetails" (
    "Id" serial,
    "EventSystemComment" varchar,
    "StockItemInstanceInfoId" integer NOT NULL,
    "StockQueueDistributionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockQueueDistributionDetails_Get"("Id" integer) RETURNS SETOF stockroom."StockQueueDistributionDetails"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockQueueDistributionDetails" t WHERE t."Id" = "StockQueueDistributionDetails_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockQueueDistributionDetails_Insert"(INOUT "Id" integer, "EventSystemComment" varchar, "StockItemInstanceInfoId" integer, "StockQueueDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockQueueDistributionDetails" ("EventSystemComment", "StockItemInstanceInfoId", "StockQueueDistributionId")
        VALUES ("StockQueueDistributionDetails_Insert"."EventSystemComment", "StockQueueDistributionDetails_Insert"."StockItemInstanceInfoId", "StockQueueDistributionDetails_Insert"."StockQueueDistributionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockQueueDistributionDetails_Update"("Id" integer, "EventSystemComment" varchar, "StockItemInstanceInfoId" integer, "StockQueueDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockQueueDistributionDetails" t SET "EventSystemComment" = "StockQueueDistributionDetails_Update"."EventSystemComment", "StockItemInstanceInfoId" = "StockQueueDistributionDetails_Update"."StockItemInstanceInfoId", "StockQueueDistributionId" = "StockQueueDistributionDetails_Update"."StockQueueDistributionId"
        WHERE t."Id" = "StockQueueDistributionDetails_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockQueueDistributionDetails_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockQueueDistributionDetails" t WHERE t."Id" = "StockQueueDistributionDetails_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every row.
CREATE FUNCTION stockroom."StockQueueDistributionDetails_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockQueueDistributionDetails" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
