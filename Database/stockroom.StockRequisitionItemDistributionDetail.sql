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
