-- stockroom.ShipmentReceivingDistribution (ShipmentReceivingDistribution) and its procedures.
CREATE TABLE stockroom."ShipmentReceivingDistribution" (
    "Id" serial,
    "Quantity" numeric NOT NULL,
    "ShipmentItemDistributionId" integer NOT NULL,
    "ShipmentReceivingId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."ShipmentReceivingDistribution_Get"("Id" integer) RETURNS SETOF stockroom."ShipmentReceivingDistribution"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."ShipmentReceivingDistribution" t WHERE t."Id" = "ShipmentReceivingDistribution_Get"."Id"
$$;

CREATE FUNCTION stockroom."ShipmentReceivingDistribution_Insert"(INOUT "Id" integer, "Quantity" numeric, "ShipmentItemDistributionId" integer, "ShipmentReceivingId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentReceivingDistribution" ("Quantity", "ShipmentItemDistributionId", "ShipmentReceivingId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ShipmentReceivingDistribution_Insert"."Quantity", "ShipmentReceivingDistribution_Insert"."ShipmentItemDistributionId", "ShipmentReceivingDistribution_Insert"."ShipmentReceivingId", "ShipmentReceivingDistribution_Insert"."CreatedBy", "ShipmentReceivingDistribution_Insert"."CreatedOn", "ShipmentReceivingDistribution_Insert"."ModifiedBy", "ShipmentReceivingDistribution_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ShipmentReceivingDistribution_Update"("Id" integer, "Quantity" numeric, "ShipmentItemDistributionId" integer, "ShipmentReceivingId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ShipmentReceivingDistribution" t SET "Quantity" = "ShipmentReceivingDistribution_Update"."Quantity", "ShipmentItemDistributionId" = "ShipmentReceivingDistribution_Update"."ShipmentItemDistributionId", "ShipmentReceivingId" = "ShipmentReceivingDistribution_Update"."ShipmentReceivingId", "CreatedBy" = "ShipmentReceivingDistribution_Update"."CreatedBy", "CreatedOn" = "ShipmentReceivingDistribution_Update"."CreatedOn", "ModifiedBy" = "ShipmentReceivingDistribution_Update"."ModifiedBy", "ModifiedOn" = "ShipmentReceivingDistribution_Update"."ModifiedOn"
        WHERE t."Id" = "ShipmentReceivingDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ShipmentReceivingDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ShipmentReceivingDistribution" t WHERE t."Id" = "ShipmentReceivingDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."ShipmentReceivingDistribution_GetByShipmentReceiving"("ShipmentReceivingId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentReceivingDistribution" t' || ' WHERE t."ShipmentReceivingId" = ($1->>''ShipmentReceivingId'')::integer',
        jsonb_build_object('ShipmentReceivingId', "ShipmentReceivingId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."ShipmentReceivingDistribution_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentReceivingDistribution" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The distributions of a receiving that receive a requisition line's shipped lines.
CREATE FUNCTION stockroom."ShipmentReceivingDistribution_GetByShipmentReceivingAndStockRequisitionItem"("ShipmentReceivingId" integer, "StockRequisitionItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentReceivingDistribution" t' || ' WHERE t."ShipmentReceivingId" = ($1->>''ShipmentReceivingId'')::integer AND t."ShipmentItemDistributionId" IN (SELECT d."Id" FROM stockroom."ShipmentItemDistribution" d WHERE d."StockRequisitionItemId" = ($1->>''StockRequisitionItemId'')::integer)',
        jsonb_build_object('ShipmentReceivingId', "ShipmentReceivingId", 'StockRequisitionItemId', "StockRequisitionItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
