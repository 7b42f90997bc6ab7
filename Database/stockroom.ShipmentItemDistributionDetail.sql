-- stockroom.ShipmentItemDistributionDetail (ShipmentItemDistributionDetail) and its procedures.
CREATE TABLE stockroom."ShipmentItemDistributionDetail" (
    "Id" serial,
    "IsShipped" boolean NOT NULL,
    "LocationSectionId" integer,
    "ShipmentItemDistributionId" integer NOT NULL,
    "StockItemBatchId" integer,
    "StockItemInstanceInfoId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- What every read of ShipmentItemDistributionDetail selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, i."Booked", i."ExpirationDate" AS "ExpiryDate", i."Identifier", i."Information", i."OperatorUserId",
        i."OwnerDepartmentId", i."ServiceDate"
    FROM stockroom."ShipmentItemDistributionDetail" t
        LEFT JOIN stockroom."StockItemInstanceInfo" i ON i."Id" = t."StockItemInstanceInfoId"
$q$ $f$;

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistributionDetail_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Insert"(INOUT "Id" integer, "IsShipped" boolean, "LocationSectionId" integer, "ShipmentItemDistributionId" integer, "StockItemBatchId" integer, "StockItemInstanceInfoId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentItemDistributionDetail" ("IsShipped", "LocationSectionId", "ShipmentItemDistributionId", "StockItemBatchId", "StockItemInstanceInfoId")
        VALUES ("ShipmentItemDistributionDetail_Insert"."IsShipped", "ShipmentItemDistributionDetail_Insert"."LocationSectionId", "ShipmentItemDistributionDetail_Insert"."ShipmentItemDistributionId", "ShipmentItemDistributionDetail_Insert"."StockItemBatchId", "ShipmentItemDistributionDetail_Insert"."StockItemInstanceInfoId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Update"("Id" integer, "IsShipped" boolean, "LocationSectionId" integer, "ShipmentItemDistributionId" integer, "StockItemBatchId" integer, "StockItemInstanceInfoId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ShipmentItemDistributionDetail" t SET "IsShipped" = "ShipmentItemDistributionDetail_Update"."IsShipped", "LocationSectionId" = "ShipmentItemDistributionDetail_Update"."LocationSectionId", "ShipmentItemDistributionId" = "ShipmentItemDistributionDetail_Update"."ShipmentItemDistributionId", "StockItemBatchId" = "ShipmentItemDistributionDetail_Update"."StockItemBatchId", "StockItemInstanceInfoId" = "ShipmentItemDistributionDetail_Update"."StockItemInstanceInfoId"
        WHERE t."Id" = "ShipmentItemDistributionDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ShipmentItemDistributionDetail" t WHERE t."Id" = "ShipmentItemDistributionDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_GetByShipmentItemDistribution"("ShipmentItemDistributionId" integer, "IsShipped" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistributionDetail_Select"() || ' WHERE t."ShipmentItemDistributionId" = ($1->>''ShipmentItemDistributionId'')::integer AND (($1->>''IsShipped'')::boolean IS NULL OR t."IsShipped" = ($1->>''IsShipped'')::boolean)',
        jsonb_build_object('ShipmentItemDistributionId', "ShipmentItemDistributionId", 'IsShipped', "IsShipped"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistributionDetail_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances in a shipment's lines, shipped or not as asked (a null flag takes both).
CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_GetByShipment"("ShipmentId" integer, "IsShipped" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistributionDetail_Select"() || ' WHERE t."ShipmentItemDistributionId" IN (SELECT d."Id" FROM stockroom."ShipmentItemDistribution" d WHERE d."ShipmentId" = ($1->>''ShipmentId'')::integer) AND (($1->>''IsShipped'')::boolean IS NULL OR t."IsShipped" = ($1->>''IsShipped'')::boolean)',
        jsonb_build_object('ShipmentId', "ShipmentId", 'IsShipped', "IsShipped"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipment details that carry an instance.
CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_GetByStockItemInstanceInfo"("StockItemInstanceInfoId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistributionDetail_Select"() || ' WHERE t."StockItemInstanceInfoId" = ($1->>''StockItemInstanceInfoId'')::integer',
        jsonb_build_object('StockItemInstanceInfoId', "StockItemInstanceInfoId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances in every shipment of a requisition.
CREATE FUNCTION stockroom."ShipmentItemDistributionDetail_GetAllByStockRequisition"("StockRequisitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentItemDistributionDetail_Select"() || ' WHERE t."ShipmentItemDistributionId" IN (SELECT d."Id" FROM stockroom."ShipmentItemDistribution" d JOIN stockroom."Shipment" s ON s."Id" = d."ShipmentId" WHERE s."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer)',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
