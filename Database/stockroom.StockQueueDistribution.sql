-- stockroom.StockQueueDistribution (StockQueueDistribution) and its procedures.
CREATE TABLE stockroom."StockQueueDistribution" (
    "Id" serial,
    "BaseUOMBookedQuantity" numeric,
    "BaseUOMQuantity" numeric,
    "BaseUnitOfMeasureId" integer,
    "BookedQuantity" numeric,
    "DepartmentId" integer,
    "EventDate" timestamp,
    "EventId" integer,
    "EventSystemComment" varchar,
    "EventUserComment" varchar,
    "FromItemAccountId" integer,
    "LocationSectionId" integer NOT NULL,
    "Quantity" numeric,
    "StockItemBatchId" integer,
    "StockItemDistributionId" integer,
    "StockQueueId" integer NOT NULL,
    "UnitOfMeasureId" integer,
    "UserId" integer,
    PRIMARY KEY ("Id")
);

-- What every read of a StockQueueDistribution selects (t); run as dynamic SQL.
CREATE FUNCTION stockroom."StockQueueDistribution_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, concat_ws(' ', u."User_FirstName", u."User_LastName") AS "UserName"
        FROM stockroom."StockQueueDistribution" t LEFT JOIN "User_Master" u ON u."User_Id" = t."UserId"
$q$ $f$;

-- One part of a queued movement, with the name of the user it was queued by (UserName beside UserId, as a stock event has it).
CREATE FUNCTION stockroom."StockQueueDistribution_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"(stockroom."StockQueueDistribution_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION stockroom."StockQueueDistribution_Insert"(INOUT "Id" integer, "BaseUOMBookedQuantity" numeric, "BaseUOMQuantity" numeric, "BaseUnitOfMeasureId" integer, "BookedQuantity" numeric, "DepartmentId" integer, "EventDate" timestamp, "EventId" integer, "EventSystemComment" varchar, "EventUserComment" varchar, "FromItemAccountId" integer, "LocationSectionId" integer, "Quantity" numeric, "StockItemBatchId" integer, "StockItemDistributionId" integer, "StockQueueId" integer, "UnitOfMeasureId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockQueueDistribution" ("BaseUOMBookedQuantity", "BaseUOMQuantity", "BaseUnitOfMeasureId", "BookedQuantity", "DepartmentId", "EventDate", "EventId", "EventSystemComment", "EventUserComment", "FromItemAccountId", "LocationSectionId", "Quantity", "StockItemBatchId", "StockItemDistributionId", "StockQueueId", "UnitOfMeasureId", "UserId")
        VALUES ("StockQueueDistribution_Insert"."BaseUOMBookedQuantity", "StockQueueDistribution_Insert"."BaseUOMQuantity", "StockQueueDistribution_Insert"."BaseUnitOfMeasureId", "StockQueueDistribution_Insert"."BookedQuantity", "StockQueueDistribution_Insert"."DepartmentId", "StockQueueDistribution_Insert"."EventDate", "StockQueueDistribution_Insert"."EventId", "StockQueueDistribution_Insert"."EventSystemComment", "StockQueueDistribution_Insert"."EventUserComment", "StockQueueDistribution_Insert"."FromItemAccountId", "StockQueueDistribution_Insert"."LocationSectionId", "StockQueueDistribution_Insert"."Quantity", "StockQueueDistribution_Insert"."StockItemBatchId", "StockQueueDistribution_Insert"."StockItemDistributionId", "StockQueueDistribution_Insert"."StockQueueId", "StockQueueDistribution_Insert"."UnitOfMeasureId", "StockQueueDistribution_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockQueueDistribution_Update"("Id" integer, "BaseUOMBookedQuantity" numeric, "BaseUOMQuantity" numeric, "BaseUnitOfMeasureId" integer, "BookedQuantity" numeric, "DepartmentId" integer, "EventDate" timestamp, "EventId" integer, "EventSystemComment" varchar, "EventUserComment" varchar, "FromItemAccountId" integer, "LocationSectionId" integer, "Quantity" numeric, "StockItemBatchId" integer, "StockItemDistributionId" integer, "StockQueueId" integer, "UnitOfMeasureId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockQueueDistribution" t SET "BaseUOMBookedQuantity" = "StockQueueDistribution_Update"."BaseUOMBookedQuantity", "BaseUOMQuantity" = "StockQueueDistribution_Update"."BaseUOMQuantity", "BaseUnitOfMeasureId" = "StockQueueDistribution_Update"."BaseUnitOfMeasureId", "BookedQuantity" = "StockQueueDistribution_Update"."BookedQuantity", "DepartmentId" = "StockQueueDistribution_Update"."DepartmentId", "EventDate" = "StockQueueDistribution_Update"."EventDate", "EventId" = "StockQueueDistribution_Update"."EventId", "EventSystemComment" = "StockQueueDistribution_Update"."EventSystemComment", "EventUserComment" = "StockQueueDistribution_Update"."EventUserComment", "FromItemAccountId" = "StockQueueDistribution_Update"."FromItemAccountId", "LocationSectionId" = "StockQueueDistribution_Update"."LocationSectionId", "Quantity" = "StockQueueDistribution_Update"."Quantity", "StockItemBatchId" = "StockQueueDistribution_Update"."StockItemBatchId", "StockItemDistributionId" = "StockQueueDistribution_Update"."StockItemDistributionId", "StockQueueId" = "StockQueueDistribution_Update"."StockQueueId", "UnitOfMeasureId" = "StockQueueDistribution_Update"."UnitOfMeasureId", "UserId" = "StockQueueDistribution_Update"."UserId"
        WHERE t."Id" = "StockQueueDistribution_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockQueueDistribution_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockQueueDistribution" t WHERE t."Id" = "StockQueueDistribution_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every row.
CREATE FUNCTION stockroom."StockQueueDistribution_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockQueueDistribution_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
