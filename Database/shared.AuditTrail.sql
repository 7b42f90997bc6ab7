-- shared.AuditTrail (009's ShAuditTrail, ShAuditTrailCollection) and its procedures. Rows are
-- write-once: the ORM inserts and reads them only. userFullName is the user's name (User_Master).
CREATE TABLE shared."AuditTrail" (
    "Id" serial PRIMARY KEY,
    "EntityId" integer NOT NULL,
    "EntityType" integer NOT NULL,
    "UserId" integer NOT NULL,
    "Timestamp" timestamp NOT NULL,
    "Value" varchar,
    "OldValue" varchar,
    "Action" integer NOT NULL
);

-- The records with their user's name.
CREATE TYPE shared."AuditTrailRow" AS ("Id" integer, "EntityId" integer, "EntityType" integer,
    "UserId" integer, "Timestamp" timestamp, "Value" varchar, "OldValue" varchar, "Action" integer, "userFullName" text);

CREATE FUNCTION shared."AuditTrail_Rows"() RETURNS SETOF shared."AuditTrailRow"
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT a.*, concat_ws(' ', u."User_FirstName", u."User_LastName")
        FROM shared."AuditTrail" a LEFT JOIN "User_Master" u ON u."User_Id" = a."UserId";
END
$$;

CREATE FUNCTION shared."AuditTrail_Insert"(INOUT "Id" integer, "EntityId" integer, "EntityType" integer,
    "UserId" integer, "Timestamp" timestamp, "Value" varchar, "OldValue" varchar, "Action" integer,
    OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."AuditTrail" ("EntityId", "EntityType", "UserId", "Timestamp", "Value", "OldValue", "Action")
        VALUES ("AuditTrail_Insert"."EntityId", "AuditTrail_Insert"."EntityType", "AuditTrail_Insert"."UserId", "AuditTrail_Insert"."Timestamp",
            "AuditTrail_Insert"."Value", "AuditTrail_Insert"."OldValue", "AuditTrail_Insert"."Action")
        RETURNING "Id", 1
$$;

-- The newest record a user's token was written to (as OldValue).
CREATE FUNCTION shared."AuditTrail_GetByUserAuthToken"("UserId" integer, "OldValue" varchar)
    RETURNS SETOF shared."AuditTrailRow"
LANGUAGE sql AS $$
    SELECT * FROM shared."AuditTrail_Rows"() a
    WHERE a."UserId" = "AuditTrail_GetByUserAuthToken"."UserId" AND a."OldValue" = "AuditTrail_GetByUserAuthToken"."OldValue"
    ORDER BY a."Id" DESC LIMIT 1
$$;

-- The collection's pages (arguments as in shared.Schedule_GetAll), newest first when no order is
-- given. Each filter's arguments narrow the rows; a null argument narrows nothing.
CREATE FUNCTION shared."AuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AuditTrail_Rows"() a',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END)
$$;

CREATE FUNCTION shared."AuditTrail_GetByEntityType"("EntityType" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AuditTrail_Rows"() a WHERE a."EntityType" = ($1->>''EntityType'')::integer',
        jsonb_build_object('EntityType', "EntityType"), "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END)
$$;

CREATE FUNCTION shared."AuditTrail_GetByUserId"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AuditTrail_Rows"() a WHERE a."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END)
$$;

-- One entity's trail; SearchString, when given, matches the new or old value or the user's name.
-- ActionLocalizedValues and LogInProxyLocalizedValues (by their names, the translated labels of
-- AuditableAction and LoginProxy) go unread: the code's callers pass null and nothing builds them.
CREATE FUNCTION shared."AuditTrail_GetByEntityTypeAndEntityId"("EntityType" integer, "EntityId" integer,
    "SearchString" text, "ActionLocalizedValues" text, "LogInProxyLocalizedValues" text,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AuditTrail_Rows"() a WHERE a."EntityType" = ($1->>''EntityType'')::integer AND a."EntityId" = ($1->>''EntityId'')::integer
            AND ($1->>''Pattern'' = ''%%'' OR a."Value" ILIKE $1->>''Pattern'' OR a."OldValue" ILIKE $1->>''Pattern'' OR a."userFullName" ILIKE $1->>''Pattern'')',
        jsonb_build_object('EntityType', "EntityType", 'EntityId', "EntityId", 'Pattern', '%' || coalesce("SearchString", '') || '%'), "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END)
$$;

CREATE FUNCTION shared."AuditTrail_Get"("Id" integer)
RETURNS TABLE ("Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer, "Timestamp" timestamp,
    "Value" varchar, "OldValue" varchar, "Action" integer, "userFullName" text)
LANGUAGE sql AS $$
    SELECT a.*, concat_ws(' ', u."User_FirstName", u."User_LastName")
        FROM shared."AuditTrail" a LEFT JOIN "User_Master" u ON u."User_Id" = a."UserId"
        WHERE a."Id" = "AuditTrail_Get"."Id"
$$;
