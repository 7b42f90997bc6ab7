-- stockroom.StockRequisitionItemDistribution (StockRequisitionItemDistribution) and its procedures.
CREATE TABLE stockroom."StockRequisitionItemDistribution" (
    "Id" serial,
    "BatchComment" varchar,
    "BatchExpirationDate" timestamp,
    "BatchIdentifier" varchar,
    "ItemAccountId" integer NOT NULL,
    "ItemCode" varchar,
    "ItemName" varchar,
    "LocationSectionId" integer,
    "Quantity" numeric NOT NULL,
    "StockItemDistributionId" integer,
    "StockRequisitionItemId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of a line's distribution selects (t): the names of its item account and location
-- section, and its line's requisition and item. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, a."Name" AS "ItemAccountName", l."Name" AS "LocationSectionName", i."StockRequisitionId", i."ItemId"
    FROM stockroom."StockRequisitionItemDistribution" t LEFT JOIN "ItemAccount" a ON a."Id" = t."ItemAccountId"
        LEFT JOIN stockroom."LocationSection" l ON l."Id" = t."LocationSectionId"
        LEFT JOIN stockroom."StockRequisitionItem" i ON i."Id" = t."StockRequisitionItemId"
$q$ $f$;

CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistribution_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Insert"(INOUT "Id" integer, "BatchComment" varchar, "BatchExpirationDate" timestamp, "BatchIdentifier" varchar, "ItemAccountId" integer, "ItemCode" varchar, "ItemName" varchar, "LocationSectionId" integer, "Quantity" numeric, "StockItemDistributionId" integer, "StockRequisitionItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionItemDistribution" ("BatchComment", "BatchExpirationDate", "BatchIdentifier", "ItemAccountId", "ItemCode", "ItemName", "LocationSectionId", "Quantity", "StockItemDistributionId", "StockRequisitionItemId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockRequisitionItemDistribution_Insert"."BatchComment", "StockRequisitionItemDistribution_Insert"."BatchExpirationDate", "StockRequisitionItemDistribution_Insert"."BatchIdentifier", "StockRequisitionItemDistribution_Insert"."ItemAccountId", "StockRequisitionItemDistribution_Insert"."ItemCode", "StockRequisitionItemDistribution_Insert"."ItemName", "StockRequisitionItemDistribution_Insert"."LocationSectionId", "StockRequisitionItemDistribution_Insert"."Quantity", "StockRequisitionItemDistribution_Insert"."StockItemDistributionId", "StockRequisitionItemDistribution_Insert"."StockRequisitionItemId", "StockRequisitionItemDistribution_Insert"."CreatedBy", "StockRequisitionItemDistribution_Insert"."CreatedOn", "StockRequisitionItemDistribution_Insert"."ModifiedBy", "StockRequisitionItemDistribution_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Update"("Id" integer, "BatchComment" varchar, "BatchExpirationDate" timestamp, "BatchIdentifier" varchar, "ItemAccountId" integer, "ItemCode" varchar, "ItemName" varchar, "LocationSectionId" integer, "Quantity" numeric, "StockItemDistributionId" integer, "StockRequisitionItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionItemDistribution" t SET "BatchComment" = "StockRequisitionItemDistribution_Update"."BatchComment", "BatchExpirationDate" = "StockRequisitionItemDistribution_Update"."BatchExpirationDate", "BatchIdentifier" = "StockRequisitionItemDistribution_Update"."BatchIdentifier", "ItemAccountId" = "StockRequisitionItemDistribution_Update"."ItemAccountId", "ItemCode" = "StockRequisitionItemDistribution_Update"."ItemCode", "ItemName" = "StockRequisitionItemDistribution_Update"."ItemName", "LocationSectionId" = "StockRequisitionItemDistribution_Update"."LocationSectionId", "Quantity" = "StockRequisitionItemDistribution_Update"."Quantity", "StockItemDistributionId" = "StockRequisitionItemDistribution_Update"."StockItemDistributionId", "StockRequisitionItemId" = "StockRequisitionItemDistribution_Update"."StockRequisitionItemId", "CreatedBy" = "StockRequisitionItemDistribution_Update"."CreatedBy", "CreatedOn" = "StockRequisitionItemDistribution_Update"."CreatedOn", "ModifiedBy" = "StockRequisitionItemDistribution_Update"."ModifiedBy", "ModifiedOn" = "StockRequisitionItemDistribution_Update"."ModifiedOn"
        WHERE t."Id" = "StockRequisitionItemDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionItemDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionItemDistribution" t WHERE t."Id" = "StockRequisitionItemDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The distributions of a requisition line.
CREATE FUNCTION stockroom."StockRequisitionItemDistribution_GetByStockRequisitionItem"("StockRequisitionItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistribution_Select"() || ' WHERE t."StockRequisitionItemId" = ($1->>''StockRequisitionItemId'')::integer',
        jsonb_build_object('StockRequisitionItemId', "StockRequisitionItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of the lines of a requisition.
CREATE FUNCTION stockroom."StockRequisitionItemDistribution_GetByStockRequisition"("StockRequisitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistribution_Select"() || ' WHERE i."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of the requisition lines of an item.
CREATE FUNCTION stockroom."StockRequisitionItemDistribution_GetByItem"("ItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistribution_Select"() || ' WHERE i."ItemId" = ($1->>''ItemId'')::integer',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."StockRequisitionItemDistribution_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistribution_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of a requisition line sent in one transfer (its number and date); one that names the stock it takes, only if the transfer took from it.
CREATE FUNCTION stockroom."StockRequisitionItemDistribution_GetByTransfer"("StockRequisitionItemId" integer, "TransferNumber" varchar, "TransferDate" timestamp, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisitionItemDistribution_Select"() || ' WHERE t."StockRequisitionItemId" = ($1->>''StockRequisitionItemId'')::integer AND EXISTS (SELECT 1 FROM stockroom."ShipmentItemDistribution" sd WHERE sd."StockRequisitionItemId" = t."StockRequisitionItemId" AND (t."StockItemDistributionId" IS NULL OR sd."StockItemDistributionId" = t."StockItemDistributionId") AND sd."TransferNumber" = ($1->>''TransferNumber'') AND sd."TransferDate" = ($1->>''TransferDate'')::timestamp)',
        jsonb_build_object('StockRequisitionItemId', "StockRequisitionItemId", 'TransferNumber', "TransferNumber", 'TransferDate', "TransferDate"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
