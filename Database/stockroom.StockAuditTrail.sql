-- stockroom.StockAuditTrail (StockAuditTrail) and its procedures.
CREATE TABLE stockroom."StockAuditTrail" (
    "Id" serial,
    "EventDate" timestamp NOT NULL,
    "InputQuantity" numeric NOT NULL,
    "InstanceId" integer,
    "OutputQuantity" numeric NOT NULL,
    "Quantity" numeric NOT NULL,
    "RequisitionNumber" varchar,
    "StockItemDistributionIdFor" integer,
    "StockItemDistributionIdFrom" integer,
    "StockRequisitionEventId" integer NOT NULL,
    "StockRequisitionId" integer,
    "SystemComment" varchar,
    "TotalQuantity" numeric NOT NULL,
    "UserComment" varchar,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- One event, as the lists select it (StockAuditTrail_Select: with the name of whoever caused it).
CREATE FUNCTION stockroom."StockAuditTrail_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockAuditTrail_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."StockAuditTrail_Insert"(INOUT "Id" integer, "EventDate" timestamp, "InputQuantity" numeric, "InstanceId" integer, "OutputQuantity" numeric, "Quantity" numeric, "RequisitionNumber" varchar, "StockItemDistributionIdFor" integer, "StockItemDistributionIdFrom" integer, "StockRequisitionEventId" integer, "StockRequisitionId" integer, "SystemComment" varchar, "TotalQuantity" numeric, "UserComment" varchar, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockAuditTrail" ("EventDate", "InputQuantity", "InstanceId", "OutputQuantity", "Quantity", "RequisitionNumber", "StockItemDistributionIdFor", "StockItemDistributionIdFrom", "StockRequisitionEventId", "StockRequisitionId", "SystemComment", "TotalQuantity", "UserComment", "UserId")
        VALUES ("StockAuditTrail_Insert"."EventDate", "StockAuditTrail_Insert"."InputQuantity", "StockAuditTrail_Insert"."InstanceId", "StockAuditTrail_Insert"."OutputQuantity", "StockAuditTrail_Insert"."Quantity", "StockAuditTrail_Insert"."RequisitionNumber", "StockAuditTrail_Insert"."StockItemDistributionIdFor", "StockAuditTrail_Insert"."StockItemDistributionIdFrom", "StockAuditTrail_Insert"."StockRequisitionEventId", "StockAuditTrail_Insert"."StockRequisitionId", "StockAuditTrail_Insert"."SystemComment", "StockAuditTrail_Insert"."TotalQuantity", "StockAuditTrail_Insert"."UserComment", "StockAuditTrail_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockAuditTrail_Update"("Id" integer, "EventDate" timestamp, "InputQuantity" numeric, "InstanceId" integer, "OutputQuantity" numeric, "Quantity" numeric, "RequisitionNumber" varchar, "StockItemDistributionIdFor" integer, "StockItemDistributionIdFrom" integer, "StockRequisitionEventId" integer, "StockRequisitionId" integer, "SystemComment" varchar, "TotalQuantity" numeric, "UserComment" varchar, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockAuditTrail" t SET "EventDate" = "StockAuditTrail_Update"."EventDate", "InputQuantity" = "StockAuditTrail_Update"."InputQuantity", "InstanceId" = "StockAuditTrail_Update"."InstanceId", "OutputQuantity" = "StockAuditTrail_Update"."OutputQuantity", "Quantity" = "StockAuditTrail_Update"."Quantity", "RequisitionNumber" = "StockAuditTrail_Update"."RequisitionNumber", "StockItemDistributionIdFor" = "StockAuditTrail_Update"."StockItemDistributionIdFor", "StockItemDistributionIdFrom" = "StockAuditTrail_Update"."StockItemDistributionIdFrom", "StockRequisitionEventId" = "StockAuditTrail_Update"."StockRequisitionEventId", "StockRequisitionId" = "StockAuditTrail_Update"."StockRequisitionId", "SystemComment" = "StockAuditTrail_Update"."SystemComment", "TotalQuantity" = "StockAuditTrail_Update"."TotalQuantity", "UserComment" = "StockAuditTrail_Update"."UserComment", "UserId" = "StockAuditTrail_Update"."UserId"
        WHERE t."Id" = "StockAuditTrail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockAuditTrail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockAuditTrail" t WHERE t."Id" = "StockAuditTrail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- What the lists of stock events select (t): the name of whoever caused them, and the item, location
-- and item account of the batch they put into (or took from). Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockAuditTrail_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, concat_ws(' ', u."User_FirstName", u."User_LastName") AS "UserName", si."ItemId", st."LocationId", d."ItemAccountId"
    FROM stockroom."StockAuditTrail" t LEFT JOIN "User_Master" u ON u."User_Id" = t."UserId"
        LEFT JOIN stockroom."StockItemDistribution" d ON d."Id" = coalesce(t."StockItemDistributionIdFor", t."StockItemDistributionIdFrom")
        LEFT JOIN stockroom."StockItem" si ON si."Id" = d."StockItemId" LEFT JOIN stockroom."Stock" st ON st."Id" = si."StockId"
$q$ $f$;

-- Every stock event.
CREATE FUNCTION stockroom."StockAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."StockAuditTrail_Select"() || ') t WHERE true',
        '{}'::jsonb, "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The stock events of a kind.
CREATE FUNCTION stockroom."StockAuditTrail_GetByEvent"("StockRequisitionEventId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."StockAuditTrail_Select"() || ') t WHERE t."StockRequisitionEventId" = ($1->>''StockRequisitionEventId'')::integer',
        jsonb_build_object('StockRequisitionEventId', "StockRequisitionEventId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The stock events a user caused.
CREATE FUNCTION stockroom."StockAuditTrail_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."StockAuditTrail_Select"() || ') t WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The stock events matching each search value given.
CREATE FUNCTION stockroom."StockAuditTrail_GetBySearchParameters"("StockRequisitionEventId" integer, "StockRequisitionId" integer, "StockItemDistributionIdFrom" integer, "StockItemDistributionIdFor" integer, "Quantity" numeric, "StockItemInstanceInfoId" integer, "EventDateFrom" timestamp, "EventDateTo" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "UserId" integer, "UserName" varchar, "RequisitionNumber" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."StockAuditTrail_Select"() || ') t WHERE (($1->>''StockRequisitionEventId'')::integer IS NULL OR t."StockRequisitionEventId" = ($1->>''StockRequisitionEventId'')::integer)
            AND (($1->>''EventDateFrom'')::timestamp IS NULL OR t."EventDate" >= ($1->>''EventDateFrom'')::timestamp) AND (($1->>''EventDateTo'')::timestamp IS NULL OR t."EventDate" <= ($1->>''EventDateTo'')::timestamp)
            AND (($1->>''UserName'')::text IS NULL OR t."UserName" ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''RequisitionNumber'')::text IS NULL OR t."RequisitionNumber" ILIKE ''%'' || ($1->>''RequisitionNumber'')::text || ''%'') AND (($1->>''StockRequisitionId'')::integer IS NULL OR t."StockRequisitionId" = ($1->>''StockRequisitionId'')::integer)
            AND (($1->>''StockItemDistributionIdFrom'')::integer IS NULL OR t."StockItemDistributionIdFrom" = ($1->>''StockItemDistributionIdFrom'')::integer)
            AND (($1->>''StockItemDistributionIdFor'')::integer IS NULL OR t."StockItemDistributionIdFor" = ($1->>''StockItemDistributionIdFor'')::integer)
            AND (($1->>''Quantity'')::numeric IS NULL OR t."Quantity" = ($1->>''Quantity'')::numeric) AND (($1->>''StockItemInstanceInfoId'')::integer IS NULL OR t."InstanceId" = ($1->>''StockItemInstanceInfoId'')::integer)
            AND (($1->>''EventUserComment'')::text IS NULL OR t."UserComment" ILIKE ''%'' || ($1->>''EventUserComment'')::text || ''%'')
            AND (($1->>''EventSystemComment'')::text IS NULL OR t."SystemComment" ILIKE ''%'' || ($1->>''EventSystemComment'')::text || ''%'')
            AND (($1->>''UserId'')::integer IS NULL OR t."UserId" = ($1->>''UserId'')::integer)',
        jsonb_build_object('StockRequisitionEventId', "StockRequisitionEventId", 'StockRequisitionId', "StockRequisitionId", 'StockItemDistributionIdFrom', "StockItemDistributionIdFrom", 'StockItemDistributionIdFor', "StockItemDistributionIdFor", 'Quantity', "Quantity", 'StockItemInstanceInfoId', "StockItemInstanceInfoId", 'EventDateFrom', "EventDateFrom", 'EventDateTo', "EventDateTo", 'EventUserComment', "EventUserComment", 'EventSystemComment', "EventSystemComment", 'UserId', "UserId", 'UserName', "UserName", 'RequisitionNumber', "RequisitionNumber"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The history of an item in a location's stock (on an item account, when given).
CREATE FUNCTION stockroom."StockAuditTrail_GetByItemLocationAndAccount"("StockRequisitionEventId" integer, "EventDateFrom" timestamp, "EventDateTo" timestamp, "UserName" varchar, "RequisitionNumber" varchar, "ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."StockAuditTrail_Select"() || ') t WHERE t."ItemId" = ($1->>''ItemId'')::integer AND t."LocationId" = ($1->>''LocationId'')::integer AND (($1->>''ItemAccountId'')::integer IS NULL OR t."ItemAccountId" = ($1->>''ItemAccountId'')::integer) AND (($1->>''StockRequisitionEventId'')::integer IS NULL OR t."StockRequisitionEventId" = ($1->>''StockRequisitionEventId'')::integer)
            AND (($1->>''EventDateFrom'')::timestamp IS NULL OR t."EventDate" >= ($1->>''EventDateFrom'')::timestamp) AND (($1->>''EventDateTo'')::timestamp IS NULL OR t."EventDate" <= ($1->>''EventDateTo'')::timestamp)
            AND (($1->>''UserName'')::text IS NULL OR t."UserName" ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''RequisitionNumber'')::text IS NULL OR t."RequisitionNumber" ILIKE ''%'' || ($1->>''RequisitionNumber'')::text || ''%'')',
        jsonb_build_object('StockRequisitionEventId', "StockRequisitionEventId", 'EventDateFrom', "EventDateFrom", 'EventDateTo', "EventDateTo", 'UserName', "UserName", 'RequisitionNumber', "RequisitionNumber", 'ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

-- The history of an item instance.
CREATE FUNCTION stockroom."StockAuditTrail_GetByInstance"("StockRequisitionEventId" integer, "EventDateFrom" timestamp, "EventDateTo" timestamp, "UserName" varchar, "RequisitionNumber" varchar, "StockItemInstanceInfoId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."StockAuditTrail_Select"() || ') t WHERE t."InstanceId" = ($1->>''StockItemInstanceInfoId'')::integer AND (($1->>''StockRequisitionEventId'')::integer IS NULL OR t."StockRequisitionEventId" = ($1->>''StockRequisitionEventId'')::integer)
            AND (($1->>''EventDateFrom'')::timestamp IS NULL OR t."EventDate" >= ($1->>''EventDateFrom'')::timestamp) AND (($1->>''EventDateTo'')::timestamp IS NULL OR t."EventDate" <= ($1->>''EventDateTo'')::timestamp)
            AND (($1->>''UserName'')::text IS NULL OR t."UserName" ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''RequisitionNumber'')::text IS NULL OR t."RequisitionNumber" ILIKE ''%'' || ($1->>''RequisitionNumber'')::text || ''%'')',
        jsonb_build_object('StockRequisitionEventId', "StockRequisitionEventId", 'EventDateFrom', "EventDateFrom", 'EventDateTo', "EventDateTo", 'UserName', "UserName", 'RequisitionNumber', "RequisitionNumber", 'StockItemInstanceInfoId', "StockItemInstanceInfoId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;
