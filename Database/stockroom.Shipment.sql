-- stockroom.Shipment (Shipment) and its procedures.
CREATE TABLE stockroom."Shipment" (
    "Id" serial,
    "Comments" varchar,
    "EditByUserId" integer,
    "EditParentId" integer,
    "EditRevisionNumber" integer,
    "PickupDate" timestamp,
    "RequestorFullName" varchar,
    "ServiceDescription" varchar,
    "ShipmentDate" timestamp,
    "ShipmentNumber" varchar,
    "ShipmentProvider" integer NOT NULL,
    "ShipmentReceivingId" integer,
    "ShipmentStatus" integer NOT NULL,
    "ShipmentTrackNumber" varchar,
    "ShipmentTrackingData" varchar,
    "ShipmentTypeDescription" varchar,
    "ShipperNumber" varchar,
    "StockQueueStatus" integer NOT NULL,
    "StockRequisitionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."Shipment_Get"("Id" integer) RETURNS SETOF stockroom."Shipment"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."Shipment" t WHERE t."Id" = "Shipment_Get"."Id"
$$;

CREATE FUNCTION stockroom."Shipment_Insert"(INOUT "Id" integer, "Comments" varchar, "EditByUserId" integer, "EditParentId" integer, "EditRevisionNumber" integer, "PickupDate" timestamp, "RequestorFullName" varchar, "ServiceDescription" varchar, "ShipmentDate" timestamp, "ShipmentNumber" varchar, "ShipmentProvider" integer, "ShipmentReceivingId" integer, "ShipmentStatus" integer, "ShipmentTrackNumber" varchar, "ShipmentTrackingData" varchar, "ShipmentTypeDescription" varchar, "ShipperNumber" varchar, "StockQueueStatus" integer, "StockRequisitionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."Shipment" ("Comments", "EditByUserId", "EditParentId", "EditRevisionNumber", "PickupDate", "RequestorFullName", "ServiceDescription", "ShipmentDate", "ShipmentNumber", "ShipmentProvider", "ShipmentReceivingId", "ShipmentStatus", "ShipmentTrackNumber", "ShipmentTrackingData", "ShipmentTypeDescription", "ShipperNumber", "StockQueueStatus", "StockRequisitionId")
        VALUES ("Shipment_Insert"."Comments", "Shipment_Insert"."EditByUserId", "Shipment_Insert"."EditParentId", "Shipment_Insert"."EditRevisionNumber", "Shipment_Insert"."PickupDate", "Shipment_Insert"."RequestorFullName", "Shipment_Insert"."ServiceDescription", "Shipment_Insert"."ShipmentDate", "Shipment_Insert"."ShipmentNumber", "Shipment_Insert"."ShipmentProvider", "Shipment_Insert"."ShipmentReceivingId", "Shipment_Insert"."ShipmentStatus", "Shipment_Insert"."ShipmentTrackNumber", "Shipment_Insert"."ShipmentTrackingData", "Shipment_Insert"."ShipmentTypeDescription", "Shipment_Insert"."ShipperNumber", "Shipment_Insert"."StockQueueStatus", "Shipment_Insert"."StockRequisitionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."Shipment_Update"("Id" integer, "Comments" varchar, "EditByUserId" integer, "EditParentId" integer, "EditRevisionNumber" integer, "PickupDate" timestamp, "RequestorFullName" varchar, "ServiceDescription" varchar, "ShipmentDate" timestamp, "ShipmentNumber" varchar, "ShipmentProvider" integer, "ShipmentReceivingId" integer, "ShipmentStatus" integer, "ShipmentTrackNumber" varchar, "ShipmentTrackingData" varchar, "ShipmentTypeDescription" varchar, "ShipperNumber" varchar, "StockQueueStatus" integer, "StockRequisitionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."Shipment" t SET "Comments" = "Shipment_Update"."Comments", "EditByUserId" = "Shipment_Update"."EditByUserId", "EditParentId" = "Shipment_Update"."EditParentId", "EditRevisionNumber" = "Shipment_Update"."EditRevisionNumber", "PickupDate" = "Shipment_Update"."PickupDate", "RequestorFullName" = "Shipment_Update"."RequestorFullName", "ServiceDescription" = "Shipment_Update"."ServiceDescription", "ShipmentDate" = "Shipment_Update"."ShipmentDate", "ShipmentNumber" = "Shipment_Update"."ShipmentNumber", "ShipmentProvider" = "Shipment_Update"."ShipmentProvider", "ShipmentReceivingId" = "Shipment_Update"."ShipmentReceivingId", "ShipmentStatus" = "Shipment_Update"."ShipmentStatus", "ShipmentTrackNumber" = "Shipment_Update"."ShipmentTrackNumber", "ShipmentTrackingData" = "Shipment_Update"."ShipmentTrackingData", "ShipmentTypeDescription" = "Shipment_Update"."ShipmentTypeDescription", "ShipperNumber" = "Shipment_Update"."ShipperNumber", "StockQueueStatus" = "Shipment_Update"."StockQueueStatus", "StockRequisitionId" = "Shipment_Update"."StockRequisitionId"
        WHERE t."Id" = "Shipment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."Shipment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."Shipment" t WHERE t."Id" = "Shipment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The shipment going under a track number (Shipment.Load by ShipmentTrackNumber).
CREATE FUNCTION stockroom."Shipment_GetByShipmentTrackNumber"("ShipmentTrackNumber" varchar) RETURNS SETOF stockroom."Shipment"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."Shipment" t WHERE t."ShipmentTrackNumber" = "Shipment_GetByShipmentTrackNumber"."ShipmentTrackNumber"
    ORDER BY t."Id" LIMIT 1
$$;

-- The stock requisition's shipment still in creation.
CREATE FUNCTION stockroom."Shipment_GetInCreationByStockRequisition"("StockRequisition" integer) RETURNS SETOF stockroom."Shipment"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."Shipment" t
    WHERE t."StockRequisitionId" = "Shipment_GetInCreationByStockRequisition"."StockRequisition" AND t."ShipmentStatus" = 1
    ORDER BY t."Id" DESC LIMIT 1
$$;

CREATE FUNCTION stockroom."Shipment_GetByStockRequisition"("StockRequisitionId" integer, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."Shipment" t' || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."Shipment_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."Shipment" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvStockRoomShipment: each shipment (t) with each of its packages and the package's latest
-- activity. Run as dynamic SQL.
CREATE FUNCTION stockroom."qvStockRoomShipment_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", t."Id" AS "ShipmentId", t."ShipmentTrackNumber" AS "ShipmentTrackingNumber", t."ShipmentDate", t."ShipmentProvider",
        p."Id" AS "ShipmentPackageId", p."PackageWeight" AS "ShipmentPackageWeight", p."PackageWeightUOM" AS "ShipmentPackageWeightUOM",
        a."Id" AS "ShipmentPackageActivityId", a."ActivityDate" AS "LastShipmentPackageActivityDate"
    FROM stockroom."Shipment" t
        LEFT JOIN stockroom."ShipmentPackage" p ON p."ShipmentId" = t."Id"
        LEFT JOIN LATERAL (SELECT x."Id", x."ActivityDate" FROM stockroom."ShipmentPackageActivity" x WHERE x."ShipmentPackageId" = p."Id"
            ORDER BY x."ActivityDate" DESC NULLS LAST, x."Id" DESC LIMIT 1) a ON true
$q$ $f$;

CREATE FUNCTION stockroom."qvStockRoomShipment_GetBySearchParameters"("ShippedWith" integer, "ShipmentDateFrom" timestamp, "ShipmentDateTo" timestamp, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvStockRoomShipment_Select"() || ' WHERE (coalesce(($1->>''ShippedWith'')::integer, 0) = 0 OR t."ShipmentProvider" = ($1->>''ShippedWith'')::integer) AND (($1->>''ShipmentDateFrom'')::timestamp IS NULL OR t."ShipmentDate" >= ($1->>''ShipmentDateFrom'')::timestamp) AND (($1->>''ShipmentDateTo'')::timestamp IS NULL OR t."ShipmentDate" < ($1->>''ShipmentDateTo'')::timestamp + interval ''1 day'')',
        jsonb_build_object('ShippedWith', "ShippedWith", 'ShipmentDateFrom', "ShipmentDateFrom", 'ShipmentDateTo', "ShipmentDateTo"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipments (revisions) of a shipment number.
CREATE FUNCTION stockroom."Shipment_GetByShipmentNumber"("ShipmentNumber" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."Shipment" t' || ' WHERE t."ShipmentNumber" = ($1->>''ShipmentNumber'')',
        jsonb_build_object('ShipmentNumber', "ShipmentNumber"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The shipments of a requisition; each given revision, number (part of it), date range, user who made the revision (EditByUserId) and status narrows; the signed-in user is not used, as in Shipment_GetByStockRequisition.
CREATE FUNCTION stockroom."Shipment_GetByOrderSearchParameters"("StockRequisitionId" integer, "UserId" integer, "Revision" integer, "ShipmentNumber" varchar, "ShipmentDateFrom" timestamp, "ShipmentDateTo" timestamp, "UserCreatedBy" integer, "ShipmentStatus" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."Shipment" t' || ' WHERE t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer AND (($1->>''Revision'')::integer IS NULL OR t."EditRevisionNumber" = ($1->>''Revision'')::integer) AND ($1->>''ShipmentNumber'' IS NULL OR t."ShipmentNumber" ILIKE ''%'' || ($1->>''ShipmentNumber'') || ''%'') AND (($1->>''ShipmentDateFrom'')::timestamp IS NULL OR t."ShipmentDate" >= ($1->>''ShipmentDateFrom'')::timestamp) AND (($1->>''ShipmentDateTo'')::timestamp IS NULL OR t."ShipmentDate" <= ($1->>''ShipmentDateTo'')::timestamp) AND (($1->>''UserCreatedBy'')::integer IS NULL OR t."EditByUserId" = ($1->>''UserCreatedBy'')::integer) AND (($1->>''ShipmentStatus'')::integer IS NULL OR t."ShipmentStatus" = ($1->>''ShipmentStatus'')::integer)',
        jsonb_build_object('StockRequisitionId', "StockRequisitionId", 'UserId', "UserId", 'Revision', "Revision", 'ShipmentNumber', "ShipmentNumber", 'ShipmentDateFrom', "ShipmentDateFrom", 'ShipmentDateTo', "ShipmentDateTo", 'UserCreatedBy', "UserCreatedBy", 'ShipmentStatus', "ShipmentStatus"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
