-- shared.WorksOrderAuditTrail (WorksOrderAuditTrail) and its procedures.
CREATE TABLE shared."WorksOrderAuditTrail" (
    "Id" serial,
    "CurrentWorksOrderId" integer,
    "EventDate" timestamp NOT NULL,
    "EventId" integer NOT NULL,
    "EventSystemComment" varchar,
    "EventUserComment" varchar,
    "UserId" integer NOT NULL,
    "WorksOrderId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."WorksOrderAuditTrail_Get"("Id" integer) RETURNS SETOF shared."WorksOrderAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM shared."WorksOrderAuditTrail" t WHERE t."Id" = "WorksOrderAuditTrail_Get"."Id"
$$;

CREATE FUNCTION shared."WorksOrderAuditTrail_Insert"(INOUT "Id" integer, "CurrentWorksOrderId" integer, "EventDate" timestamp, "EventId" integer, "EventSystemComment" varchar, "EventUserComment" varchar, "UserId" integer, "WorksOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."WorksOrderAuditTrail" ("CurrentWorksOrderId", "EventDate", "EventId", "EventSystemComment", "EventUserComment", "UserId", "WorksOrderId")
        VALUES ("WorksOrderAuditTrail_Insert"."CurrentWorksOrderId", "WorksOrderAuditTrail_Insert"."EventDate", "WorksOrderAuditTrail_Insert"."EventId", "WorksOrderAuditTrail_Insert"."EventSystemComment", "WorksOrderAuditTrail_Insert"."EventUserComment", "WorksOrderAuditTrail_Insert"."UserId", "WorksOrderAuditTrail_Insert"."WorksOrderId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."WorksOrderAuditTrail_Update"("Id" integer, "CurrentWorksOrderId" integer, "EventDate" timestamp, "EventId" integer, "EventSystemComment" varchar, "EventUserComment" varchar, "UserId" integer, "WorksOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."WorksOrderAuditTrail" t SET "CurrentWorksOrderId" = "WorksOrderAuditTrail_Update"."CurrentWorksOrderId", "EventDate" = "WorksOrderAuditTrail_Update"."EventDate", "EventId" = "WorksOrderAuditTrail_Update"."EventId", "EventSystemComment" = "WorksOrderAuditTrail_Update"."EventSystemComment", "EventUserComment" = "WorksOrderAuditTrail_Update"."EventUserComment", "UserId" = "WorksOrderAuditTrail_Update"."UserId", "WorksOrderId" = "WorksOrderAuditTrail_Update"."WorksOrderId"
        WHERE t."Id" = "WorksOrderAuditTrail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."WorksOrderAuditTrail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."WorksOrderAuditTrail" t WHERE t."Id" = "WorksOrderAuditTrail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION shared."WorksOrderAuditTrail_GetByWorksOrder"("WorksOrderId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM shared."WorksOrderAuditTrail" t' || ' WHERE t."WorksOrderId" = ($1->>''WorksOrderId'')::integer',
        jsonb_build_object('WorksOrderId', "WorksOrderId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION shared."WorksOrderAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM shared."WorksOrderAuditTrail" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

CREATE FUNCTION shared."WorksOrderAuditTrail_GetByEvent"("EventId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM shared."WorksOrderAuditTrail" t' || ' WHERE t."EventId" = ($1->>''EventId'')::integer',
        jsonb_build_object('EventId', "EventId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;

CREATE FUNCTION shared."WorksOrderAuditTrail_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM shared."WorksOrderAuditTrail" t' || ' WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EventDate'), "OrderDirection") p;
END
$$;
