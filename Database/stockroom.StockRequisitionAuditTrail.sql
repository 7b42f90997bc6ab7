-- stockroom.StockRequisitionAuditTrail (StockRequisitionAuditTrail) and its procedures.
CREATE TABLE stockroom."StockRequisitionAuditTrail" (
    "StockRequisitionId" integer NOT NULL,
    "EventOrder" integer NOT NULL,
    "StockRequisitionEventId" integer NOT NULL,
    "EventDate" timestamp NOT NULL,
    "EventUserComment" varchar,
    "EventSystemComment" varchar,
    "TransRefNumber" varchar,
    "UserId" integer NOT NULL,
    "UserName" varchar,
    "SecondaryUserId" integer,
    "SecondaryUserName" varchar,
    PRIMARY KEY ("StockRequisitionId", "EventOrder")
);

CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Get"("StockRequisitionId" integer, "EventOrder" integer) RETURNS SETOF stockroom."StockRequisitionAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionAuditTrail" t WHERE t."StockRequisitionId" = "StockRequisitionAuditTrail_Get"."StockRequisitionId" AND t."EventOrder" = "StockRequisitionAuditTrail_Get"."EventOrder"
$$;

-- The event takes the next number among the requisition's events.
CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Insert"(INOUT "StockRequisitionId" integer, INOUT "EventOrder" integer, "StockRequisitionEventId" integer, "EventDate" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "TransRefNumber" varchar, "UserId" integer, "UserName" varchar, "SecondaryUserId" integer, "SecondaryUserName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionAuditTrail" ("StockRequisitionId", "EventOrder", "StockRequisitionEventId", "EventDate", "EventUserComment", "EventSystemComment", "TransRefNumber", "UserId", "UserName", "SecondaryUserId", "SecondaryUserName")
        VALUES ("StockRequisitionAuditTrail_Insert"."StockRequisitionId", (SELECT coalesce(max(a."EventOrder"), 0) + 1 FROM stockroom."StockRequisitionAuditTrail" a WHERE a."StockRequisitionId" = "StockRequisitionAuditTrail_Insert"."StockRequisitionId"), "StockRequisitionAuditTrail_Insert"."StockRequisitionEventId", "StockRequisitionAuditTrail_Insert"."EventDate", "StockRequisitionAuditTrail_Insert"."EventUserComment", "StockRequisitionAuditTrail_Insert"."EventSystemComment", "StockRequisitionAuditTrail_Insert"."TransRefNumber", "StockRequisitionAuditTrail_Insert"."UserId", "StockRequisitionAuditTrail_Insert"."UserName", "StockRequisitionAuditTrail_Insert"."SecondaryUserId", "StockRequisitionAuditTrail_Insert"."SecondaryUserName")
        RETURNING "StockRequisitionId", "EventOrder", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Update"("StockRequisitionId" integer, "EventOrder" integer, "StockRequisitionEventId" integer, "EventDate" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "TransRefNumber" varchar, "UserId" integer, "UserName" varchar, "SecondaryUserId" integer, "SecondaryUserName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionAuditTrail" t SET "StockRequisitionEventId" = "StockRequisitionAuditTrail_Update"."StockRequisitionEventId", "EventDate" = "StockRequisitionAuditTrail_Update"."EventDate", "EventUserComment" = "StockRequisitionAuditTrail_Update"."EventUserComment", "EventSystemComment" = "StockRequisitionAuditTrail_Update"."EventSystemComment", "TransRefNumber" = "StockRequisitionAuditTrail_Update"."TransRefNumber", "UserId" = "StockRequisitionAuditTrail_Update"."UserId", "UserName" = "StockRequisitionAuditTrail_Update"."UserName", "SecondaryUserId" = "StockRequisitionAuditTrail_Update"."SecondaryUserId", "SecondaryUserName" = "StockRequisitionAuditTrail_Update"."SecondaryUserName"
        WHERE t."StockRequisitionId" = "StockRequisitionAuditTrail_Update"."StockRequisitionId" AND t."EventOrder" = "StockRequisitionAuditTrail_Update"."EventOrder" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionAuditTrail_Delete"("StockRequisitionId" integer, "EventOrder" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionAuditTrail" t WHERE t."StockRequisitionId" = "StockRequisitionAuditTrail_Delete"."StockRequisitionId" AND t."EventOrder" = "StockRequisitionAuditTrail_Delete"."EventOrder" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
