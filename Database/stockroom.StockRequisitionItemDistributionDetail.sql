-- stockroom.StockRequisitionItemDistributionDetail (StockRequisitionItemDistributionDetail) and its procedures.
CREATE TABLE stockroom."StockRequisitionItemDistributionDetail" (
    "Id" serial,
    "StockItemInstanceInfoId" integer NOT NULL,
    "StockRequisitionItemDistributionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- What every read of a distribution's detail selects (t): what its item instance tells of it. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, i."Booked", i."Identifier", i."Information", i."OperatorUserId", i."OwnerDepartmentId", i."ServiceDate"
    FROM stockroom."StockRequisitionItemDistributionDetail" t LEFT JOIN stockroom."StockItemInstanceInfo" i ON i."Id" = t."StockItemInstanceInfoId"
$q$ $f$;

CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistributionDetail_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Insert"(INOUT "Id" integer, "StockItemInstanceInfoId" integer, "StockRequisitionItemDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionItemDistributionDetail" ("StockItemInstanceInfoId", "StockRequisitionItemDistributionId")
        VALUES ("StockRequisitionItemDistributionDetail_Insert"."StockItemInstanceInfoId", "StockRequisitionItemDistributionDetail_Insert"."StockRequisitionItemDistributionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Update"("Id" integer, "StockItemInstanceInfoId" integer, "StockRequisitionItemDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionItemDistributionDetail" t SET "StockItemInstanceInfoId" = "StockRequisitionItemDistributionDetail_Update"."StockItemInstanceInfoId", "StockRequisitionItemDistributionId" = "StockRequisitionItemDistributionDetail_Update"."StockRequisitionItemDistributionId"
        WHERE t."Id" = "StockRequisitionItemDistributionDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionItemDistributionDetail" t WHERE t."Id" = "StockRequisitionItemDistributionDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The item instances of a requisition line's distribution.
CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_GetByStockRequisitionItemDistribution"("StockRequisitionItemDistributionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistributionDetail_Select"() || ' WHERE t."StockRequisitionItemDistributionId" = ($1->>''StockRequisitionItemDistributionId'')::integer',
        jsonb_build_object('StockRequisitionItemDistributionId', "StockRequisitionItemDistributionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."StockRequisitionItemDistributionDetail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistributionDetail_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvStockRequisitionItemInstanceInfo: each instance (i) a requisition line's distribution takes (t, one unit each),
-- with its line's item and unit, the distribution's item account and batch. Run as dynamic SQL.
CREATE FUNCTION stockroom."qvStockRequisitionItemInstanceInfo_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", coalesce(r."BatchIdentifier", b."BatchIdentifier") AS "BatchIdentifier",
        (SELECT string_agg(c."Name", ', ') FROM "ItemCategory" ic JOIN "Category" c ON c."Id" = ic."CategoryId" WHERE ic."ItemId" = ri."ItemId") AS "CategoryName",
        i."ExpirationDate", i."Identifier", i."Id" AS "IdentifierId", i."Information", r."ItemAccountId", a."Name" AS "ItemAccountName", ri."ItemId",
        m."Name" AS "ItemMaker", it."Item_Name" AS "ItemName", it."MakerId", 1::numeric AS "Quantity", i."ServiceDate", d."StockItemBatchId",
        r."StockItemDistributionId", ri."StockRequisitionId", ri."UnitOfMeasure", ri."UnitOfMeasureId"
    FROM stockroom."StockRequisitionItemDistributionDetail" t JOIN stockroom."StockItemInstanceInfo" i ON i."Id" = t."StockItemInstanceInfoId"
        JOIN stockroom."StockRequisitionItemDistribution" r ON r."Id" = t."StockRequisitionItemDistributionId"
        JOIN stockroom."StockRequisitionItem" ri ON ri."Id" = r."StockRequisitionItemId"
        LEFT JOIN stockroom."StockItemDistribution" d ON d."Id" = r."StockItemDistributionId" LEFT JOIN stockroom."StockItemBatch" b ON b."Id" = d."StockItemBatchId"
        LEFT JOIN "Item" it ON it."Item_ID" = ri."ItemId" LEFT JOIN "ItemMaker" m ON m."Id" = it."MakerId" LEFT JOIN "ItemAccount" a ON a."Id" = r."ItemAccountId"
$q$ $f$;

-- The instances a requisition's lines take.
CREATE FUNCTION stockroom."qvStockRequisitionItemInstanceInfo_GetByStockRequisition"("StockRequisitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockRequisitionItemInstanceInfo_Select"() || ') t' || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
