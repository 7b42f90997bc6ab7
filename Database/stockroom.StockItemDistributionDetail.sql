-- stockroom.StockItemDistributionDetail (StockItemDistributionDetail) and its procedures.
CREATE TABLE stockroom."StockItemDistributionDetail" (
    "Id" serial,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "IsShipped" boolean NOT NULL,
    "StockItemDistributionId" integer NOT NULL,
    "StockItemInstanceInfoId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockItemDistributionDetail_Get"("Id" integer) RETURNS SETOF stockroom."StockItemDistributionDetail"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockItemDistributionDetail" t WHERE t."Id" = "StockItemDistributionDetail_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockItemDistributionDetail_Insert"(INOUT "Id" integer, "IsActive" boolean, "IsDeleted" boolean, "IsShipped" boolean, "StockItemDistributionId" integer, "StockItemInstanceInfoId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemDistributionDetail" ("IsActive", "IsDeleted", "IsShipped", "StockItemDistributionId", "StockItemInstanceInfoId")
        VALUES ("StockItemDistributionDetail_Insert"."IsActive", "StockItemDistributionDetail_Insert"."IsDeleted", "StockItemDistributionDetail_Insert"."IsShipped", "StockItemDistributionDetail_Insert"."StockItemDistributionId", "StockItemDistributionDetail_Insert"."StockItemInstanceInfoId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemDistributionDetail_Update"("Id" integer, "IsActive" boolean, "IsDeleted" boolean, "IsShipped" boolean, "StockItemDistributionId" integer, "StockItemInstanceInfoId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemDistributionDetail" t SET "IsActive" = "StockItemDistributionDetail_Update"."IsActive", "IsDeleted" = "StockItemDistributionDetail_Update"."IsDeleted", "IsShipped" = "StockItemDistributionDetail_Update"."IsShipped", "StockItemDistributionId" = "StockItemDistributionDetail_Update"."StockItemDistributionId", "StockItemInstanceInfoId" = "StockItemDistributionDetail_Update"."StockItemInstanceInfoId"
        WHERE t."Id" = "StockItemDistributionDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemDistributionDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemDistributionDetail" t WHERE t."Id" = "StockItemDistributionDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
