-- stockroom.StockItemStockRequisitionItemDistribution (StockItemStockRequisitionItemDistribution) and its procedures.
CREATE TABLE stockroom."StockItemStockRequisitionItemDistribution" (
    "Id" serial,
    "StockItemDistributionId" integer NOT NULL,
    "StockRequisitionItemDistributionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- What every read of the link between a requisition line's distribution and the stock it takes
-- selects (t): the quantities, batch and section of that stock. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, d."Quantity" - d."BookedQuantity" AS "AvailableQuantity", b."BatchExpirationDate", b."BatchIdentifier", d."BookedQuantity",
        d."LocationSectionId", d."Quantity"
    FROM stockroom."StockItemStockRequisitionItemDistribution" t JOIN stockroom."StockItemDistribution" d ON d."Id" = t."StockItemDistributionId"
        LEFT JOIN stockroom."StockItemBatch" b ON b."Id" = d."StockItemBatchId"
$q$ $f$;

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockItemStockRequisitionItemDistribution_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Insert"(INOUT "Id" integer, "StockItemDistributionId" integer, "StockRequisitionItemDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemStockRequisitionItemDistribution" ("StockItemDistributionId", "StockRequisitionItemDistributionId")
        VALUES ("StockItemStockRequisitionItemDistribution_Insert"."StockItemDistributionId", "StockItemStockRequisitionItemDistribution_Insert"."StockRequisitionItemDistributionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Update"("Id" integer, "StockItemDistributionId" integer, "StockRequisitionItemDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemStockRequisitionItemDistribution" t SET "StockItemDistributionId" = "StockItemStockRequisitionItemDistribution_Update"."StockItemDistributionId", "StockRequisitionItemDistributionId" = "StockItemStockRequisitionItemDistribution_Update"."StockRequisitionItemDistributionId"
        WHERE t."Id" = "StockItemStockRequisitionItemDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemStockRequisitionItemDistribution" t WHERE t."Id" = "StockItemStockRequisitionItemDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The link of a requisition line's distribution, and the first of a stock item distribution.
CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_GetByStockRequisitionDistribution"("StockRequisitionDistribution" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockItemStockRequisitionItemDistribution_Select"() || ' WHERE t."StockRequisitionItemDistributionId" = ($1->>''StockRequisitionDistribution'')::integer',
        jsonb_build_object('StockRequisitionDistribution', "StockRequisitionDistribution"), 1, 1) p;
END
$$;

CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_GetByItemDistribution"("ItemDistribution" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockItemStockRequisitionItemDistribution_Select"() || ' WHERE t."StockItemDistributionId" = ($1->>''ItemDistribution'')::integer',
        jsonb_build_object('ItemDistribution', "ItemDistribution"), 1, 1) p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."StockItemStockRequisitionItemDistribution_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemStockRequisitionItemDistribution_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
