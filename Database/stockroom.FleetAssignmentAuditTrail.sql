-- stockroom.FleetAssignmentAuditTrail (FleetAssignmentAuditTrail) and its procedures.
CREATE TABLE stockroom."FleetAssignmentAuditTrail" (
    "FleetAssignmentId" integer NOT NULL,
    "EventOrder" integer NOT NULL,
    "FleetAssignmentEventId" integer NOT NULL,
    "EventDate" timestamp NOT NULL,
    "EventUserComment" varchar,
    "EventSystemComment" varchar,
    "TransRefNumber" varchar,
    "UserId" integer NOT NULL,
    "UserName" varchar,
    "SecondaryUserId" integer,
    "SecondaryUserName" varchar,
    PRIMARY KEY ("FleetAssignmentId", "EventOrder")
);

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_Get"("FleetAssignmentId" integer, "EventOrder" integer) RETURNS SETOF stockroom."FleetAssignmentAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetAssignmentAuditTrail" t WHERE t."FleetAssignmentId" = "FleetAssignmentAuditTrail_Get"."FleetAssignmentId" AND t."EventOrder" = "FleetAssignmentAuditTrail_Get"."EventOrder"
$$;

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_Insert"(INOUT "FleetAssignmentId" integer, INOUT "EventOrder" integer, "FleetAssignmentEventId" integer, "EventDate" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "TransRefNumber" varchar, "UserId" integer, "UserName" varchar, "SecondaryUserId" integer, "SecondaryUserName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetAssignmentAuditTrail" ("FleetAssignmentId", "EventOrder", "FleetAssignmentEventId", "EventDate", "EventUserComment", "EventSystemComment", "TransRefNumber", "UserId", "UserName", "SecondaryUserId", "SecondaryUserName")
        VALUES ("FleetAssignmentAuditTrail_Insert"."FleetAssignmentId",
            -- Unless one is given, the event takes the next place in the assignment's trail.
            CASE WHEN coalesce("FleetAssignmentAuditTrail_Insert"."EventOrder", 0) = 0
                THEN (SELECT coalesce(max(a."EventOrder"), 0) + 1 FROM stockroom."FleetAssignmentAuditTrail" a WHERE a."FleetAssignmentId" = "FleetAssignmentAuditTrail_Insert"."FleetAssignmentId")
                ELSE "FleetAssignmentAuditTrail_Insert"."EventOrder" END, "FleetAssignmentAuditTrail_Insert"."FleetAssignmentEventId", "FleetAssignmentAuditTrail_Insert"."EventDate", "FleetAssignmentAuditTrail_Insert"."EventUserComment", "FleetAssignmentAuditTrail_Insert"."EventSystemComment", "FleetAssignmentAuditTrail_Insert"."TransRefNumber", "FleetAssignmentAuditTrail_Insert"."UserId", "FleetAssignmentAuditTrail_Insert"."UserName", "FleetAssignmentAuditTrail_Insert"."SecondaryUserId", "FleetAssignmentAuditTrail_Insert"."SecondaryUserName")
        RETURNING "FleetAssignmentId", "EventOrder", 1
$$;

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_Update"("FleetAssignmentId" integer, "EventOrder" integer, "FleetAssignmentEventId" integer, "EventDate" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "TransRefNumber" varchar, "UserId" integer, "UserName" varchar, "SecondaryUserId" integer, "SecondaryUserName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetAssignmentAuditTrail" t SET "FleetAssignmentEventId" = "FleetAssignmentAuditTrail_Update"."FleetAssignmentEventId", "EventDate" = "FleetAssignmentAuditTrail_Update"."EventDate", "EventUserComment" = "FleetAssignmentAuditTrail_Update"."EventUserComment", "EventSystemComment" = "FleetAssignmentAuditTrail_Update"."EventSystemComment", "TransRefNumber" = "FleetAssignmentAuditTrail_Update"."TransRefNumber", "UserId" = "FleetAssignmentAuditTrail_Update"."UserId", "UserName" = "FleetAssignmentAuditTrail_Update"."UserName", "SecondaryUserId" = "FleetAssignmentAuditTrail_Update"."SecondaryUserId", "SecondaryUserName" = "FleetAssignmentAuditTrail_Update"."SecondaryUserName"
        WHERE t."FleetAssignmentId" = "FleetAssignmentAuditTrail_Update"."FleetAssignmentId" AND t."EventOrder" = "FleetAssignmentAuditTrail_Update"."EventOrder" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_Delete"("FleetAssignmentId" integer, "EventOrder" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetAssignmentAuditTrail" t WHERE t."FleetAssignmentId" = "FleetAssignmentAuditTrail_Delete"."FleetAssignmentId" AND t."EventOrder" = "FleetAssignmentAuditTrail_Delete"."EventOrder" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_GetByFleetAssignment"("FleetAssignmentId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetAssignmentAuditTrail" t' || ' WHERE t."FleetAssignmentId" = ($1->>''FleetAssignmentId'')::integer',
        jsonb_build_object('FleetAssignmentId', "FleetAssignmentId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventOrder'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetAssignmentAuditTrail" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_GetByEvent"("EventId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetAssignmentAuditTrail" t' || ' WHERE t."FleetAssignmentEventId" = ($1->>''EventId'')::integer',
        jsonb_build_object('EventId', "EventId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetAssignmentAuditTrail" t' || ' WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentAuditTrail_GetBySecondaryUser"("SecondaryUserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetAssignmentAuditTrail" t' || ' WHERE t."SecondaryUserId" = ($1->>''SecondaryUserId'')::integer',
        jsonb_build_object('SecondaryUserId', "SecondaryUserId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;
