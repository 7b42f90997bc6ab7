-- stockroom.ShipmentReceivingDistributionDetail (ShipmentReceivingDistributionDetail) and its procedures.
CREATE TABLE stockroom."ShipmentReceivingDistributionDetail" (
    "Id" serial,
    "ShipmentItemDistributionDetailId" integer NOT NULL,
    "ShipmentReceivingDistributionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."ShipmentReceivingDistributionDetail_Get"("Id" integer) RETURNS SETOF stockroom."ShipmentReceivingDistributionDetail"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."ShipmentReceivingDistributionDetail" t WHERE t."Id" = "ShipmentReceivingDistributionDetail_Get"."Id"
$$;

CREATE FUNCTION stockroom."ShipmentReceivingDistributionDetail_Insert"(INOUT "Id" integer, "ShipmentItemDistributionDetailId" integer, "ShipmentReceivingDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentReceivingDistributionDetail" ("ShipmentItemDistributionDetailId", "ShipmentReceivingDistributionId")
        VALUES ("ShipmentReceivingDistributionDetail_Insert"."ShipmentItemDistributionDetailId", "ShipmentReceivingDistributionDetail_Insert"."ShipmentReceivingDistributionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ShipmentReceivingDistributionDetail_Update"("Id" integer, "ShipmentItemDistributionDetailId" integer, "ShipmentReceivingDistributionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ShipmentReceivingDistributionDetail" t SET "ShipmentItemDistributionDetailId" = "ShipmentReceivingDistributionDetail_Update"."ShipmentItemDistributionDetailId", "ShipmentReceivingDistributionId" = "ShipmentReceivingDistributionDetail_Update"."ShipmentReceivingDistributionId"
        WHERE t."Id" = "ShipmentReceivingDistributionDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ShipmentReceivingDistributionDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ShipmentReceivingDistributionDetail" t WHERE t."Id" = "ShipmentReceivingDistributionDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."ShipmentReceivingDistributionDetail_GetByShipmentReceivingDistribution"("ShipmentReceivingDistributionId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentReceivingDistributionDetail" t' || ' WHERE t."ShipmentReceivingDistributionId" = ($1->>''ShipmentReceivingDistributionId'')::integer',
        jsonb_build_object('ShipmentReceivingDistributionId', "ShipmentReceivingDistributionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."ShipmentReceivingDistributionDetail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentReceivingDistributionDetail" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The received instances of a receiving's distributions.
CREATE FUNCTION stockroom."ShipmentReceivingDistributionDetail_GetByShipmentReceiving"("ShipmentReceivingId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentReceivingDistributionDetail" t' || ' WHERE t."ShipmentReceivingDistributionId" IN (SELECT r."Id" FROM stockroom."ShipmentReceivingDistribution" r WHERE r."ShipmentReceivingId" = ($1->>''ShipmentReceivingId'')::integer)',
        jsonb_build_object('ShipmentReceivingId', "ShipmentReceivingId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
