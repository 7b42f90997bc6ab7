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

-- Every row.
CREATE FUNCTION stockroom."StockItemDistributionDetail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockItemDistributionDetail" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instance details of a stock item's distributions, not deleted.
CREATE FUNCTION stockroom."StockItemDistributionDetail_GetByStockItem"("StockItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockItemDistributionDetail" t' || ' WHERE t."StockItemDistributionId" IN (SELECT d."Id" FROM stockroom."StockItemDistribution" d WHERE d."StockItemId" = ($1->>''StockItemId'')::integer) AND NOT t."IsDeleted"',
        jsonb_build_object('StockItemId', "StockItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instance details of a distribution, not deleted.
CREATE FUNCTION stockroom."StockItemDistributionDetail_GetByStockItemDistribution"("StockItemDistributionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockItemDistributionDetail" t' || ' WHERE t."StockItemDistributionId" = ($1->>''StockItemDistributionId'')::integer AND NOT t."IsDeleted"',
        jsonb_build_object('StockItemDistributionId', "StockItemDistributionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The details that hold an instance (the distributions it has been in).
CREATE FUNCTION stockroom."StockItemDistributionDetail_GetByStockItemInstanceInfo"("StockItemInstanceInfoId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockItemDistributionDetail" t' || ' WHERE t."StockItemInstanceInfoId" = ($1->>''StockItemInstanceInfoId'')::integer',
        jsonb_build_object('StockItemInstanceInfoId', "StockItemInstanceInfoId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The active instances held at a storage location of the items a requisition asks for (as qvStockItemDistribution_GetByStockRequisitionAndLocation; the user is not used).
CREATE FUNCTION stockroom."StockItemDistributionDetail_GetByStockRequisitionAndLocation"("UserId" integer, "StockRequisitionId" integer, "LocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockItemDistributionDetail" t' || ' WHERE t."IsActive" AND NOT t."IsDeleted" AND t."StockItemDistributionId" IN (SELECT d."Id" FROM stockroom."StockItemDistribution" d JOIN stockroom."StockItem" si ON si."Id" = d."StockItemId" JOIN stockroom."Stock" st ON st."Id" = si."StockId" WHERE st."LocationId" = ($1->>''LocationId'')::integer AND si."ItemId" IN (SELECT i."ItemId" FROM stockroom."StockRequisitionItem" i WHERE i."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer))',
        jsonb_build_object('UserId', "UserId", 'StockRequisitionId', "StockRequisitionId", 'LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
