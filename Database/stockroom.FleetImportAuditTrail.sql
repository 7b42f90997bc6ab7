-- stockroom.FleetImportAuditTrail (FleetImportAuditTrail) and its procedures.
CREATE TABLE stockroom."FleetImportAuditTrail" (
    "FleetImportId" integer NOT NULL,
    "EventOrder" integer NOT NULL,
    "FleetImportEventId" integer NOT NULL,
    "EventDate" timestamp NOT NULL,
    "EventUserComment" varchar,
    "EventSystemComment" varchar,
    "TransRefNumber" varchar,
    "UserId" integer NOT NULL,
    "UserName" varchar,
    "SecondaryUserId" integer,
    "SecondaryUserName" varchar,
    PRIMARY KEY ("FleetImportId", "EventOrder")
);

CREATE FUNCTION stockroom."FleetImportAuditTrail_Get"("FleetImportId" integer, "EventOrder" integer) RETURNS SETOF stockroom."FleetImportAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetImportAuditTrail" t WHERE t."FleetImportId" = "FleetImportAuditTrail_Get"."FleetImportId" AND t."EventOrder" = "FleetImportAuditTrail_Get"."EventOrder"
$$;

CREATE FUNCTION stockroom."FleetImportAuditTrail_Insert"(INOUT "FleetImportId" integer, INOUT "EventOrder" integer, "FleetImportEventId" integer, "EventDate" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "TransRefNumber" varchar, "UserId" integer, "UserName" varchar, "SecondaryUserId" integer, "SecondaryUserName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetImportAuditTrail" ("FleetImportId", "EventOrder", "FleetImportEventId", "EventDate", "EventUserComment", "EventSystemComment", "TransRefNumber", "UserId", "UserName", "SecondaryUserId", "SecondaryUserName")
        VALUES ("FleetImportAuditTrail_Insert"."FleetImportId", "FleetImportAuditTrail_Insert"."EventOrder", "FleetImportAuditTrail_Insert"."FleetImportEventId", "FleetImportAuditTrail_Insert"."EventDate", "FleetImportAuditTrail_Insert"."EventUserComment", "FleetImportAuditTrail_Insert"."EventSystemComment", "FleetImportAuditTrail_Insert"."TransRefNumber", "FleetImportAuditTrail_Insert"."UserId", "FleetImportAuditTrail_Insert"."UserName", "FleetImportAuditTrail_Insert"."SecondaryUserId", "FleetImportAuditTrail_Insert"."SecondaryUserName")
        RETURNING "FleetImportId", "EventOrder", 1
$$;

CREATE FUNCTION stockroom."FleetImportAuditTrail_Update"("FleetImportId" integer, "EventOrder" integer, "FleetImportEventId" integer, "EventDate" timestamp, "EventUserComment" varchar, "EventSystemComment" varchar, "TransRefNumber" varchar, "UserId" integer, "UserName" varchar, "SecondaryUserId" integer, "SecondaryUserName" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetImportAuditTrail" t SET "FleetImportEventId" = "FleetImportAuditTrail_Update"."FleetImportEventId", "EventDate" = "FleetImportAuditTrail_Update"."EventDate", "EventUserComment" = "FleetImportAuditTrail_Update"."EventUserComment", "EventSystemComment" = "FleetImportAuditTrail_Update"."EventSystemComment", "TransRefNumber" = "FleetImportAuditTrail_Update"."TransRefNumber", "UserId" = "FleetImportAuditTrail_Update"."UserId", "UserName" = "FleetImportAuditTrail_Update"."UserName", "SecondaryUserId" = "FleetImportAuditTrail_Update"."SecondaryUserId", "SecondaryUserName" = "FleetImportAuditTrail_Update"."SecondaryUserName"
        WHERE t."FleetImportId" = "FleetImportAuditTrail_Update"."FleetImportId" AND t."EventOrder" = "FleetImportAuditTrail_Update"."EventOrder" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetImportAuditTrail_Delete"("FleetImportId" integer, "EventOrder" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetImportAuditTrail" t WHERE t."FleetImportId" = "FleetImportAuditTrail_Delete"."FleetImportId" AND t."EventOrder" = "FleetImportAuditTrail_Delete"."EventOrder" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetImportAuditTrail_GetByFleetImport"("FleetImportId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetImportAuditTrail" t' || ' WHERE t."FleetImportId" = ($1->>''FleetImportId'')::integer',
        jsonb_build_object('FleetImportId', "FleetImportId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventOrder'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetImportAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetImportAuditTrail" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetImportAuditTrail_GetByEvent"("EventId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetImportAuditTrail" t' || ' WHERE t."FleetImportEventId" = ($1->>''EventId'')::integer',
        jsonb_build_object('EventId', "EventId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetImportAuditTrail_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetImportAuditTrail" t' || ' WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetImportAuditTrail_GetBySecondaryUser"("SecondaryUserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetImportAuditTrail" t' || ' WHERE t."SecondaryUserId" = ($1->>''SecondaryUserId'')::integer',
        jsonb_build_object('SecondaryUserId', "SecondaryUserId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;
