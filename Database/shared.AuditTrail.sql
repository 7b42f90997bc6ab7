-- shared.AuditTrail (009's ShAuditTrail, ShAuditTrailCollection) and its procedures. Rows are
-- write-once: the ORM inserts and reads them only. userFullName is the shared user's name.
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

-- The records with their user's name (a function: shared."User" loads after this file).
CREATE TYPE shared."AuditTrailRow" AS ("Id" integer, "EntityId" integer, "EntityType" integer,
    "UserId" integer, "Timestamp" timestamp, "Value" varchar, "OldValue" varchar, "Action" integer, "userFullName" text);

CREATE FUNCTION shared."AuditTrail_Rows"() RETURNS SETOF shared."AuditTrailRow"
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT a.*, trim(coalesce(u."FirstName", '') || ' ' || coalesce(u."LastName", ''))
        FROM shared."AuditTrail" a LEFT JOIN shared."User" u ON u."Id" = a."UserId";
END
$$;

-- The record carries no key field, so the Id it is given is not used: the row takes the next one.
CREATE FUNCTION shared."AuditTrail_Insert"("Id" integer, "EntityId" integer, "EntityType" integer,
    "UserId" integer, "Timestamp" timestamp, "Value" varchar, "OldValue" varchar, "Action" integer,
    OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH added AS (
        INSERT INTO shared."AuditTrail" ("EntityId", "EntityType", "UserId", "Timestamp", "Value", "OldValue", "Action")
            VALUES ("EntityId", "EntityType", "UserId", "Timestamp", "Value", "OldValue", "Action")
            RETURNING 1)
    SELECT count(*)::integer FROM added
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
CREATE FUNCTION shared."AuditTrail_Page"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text,
    "OrderDirection" integer, "Where" text, "EntityType" integer, "EntityId" integer, "UserId" integer,
    "SearchString" text, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    EXECUTE 'SELECT count(*) FROM shared."AuditTrail_Rows"() a WHERE ' || "Where" INTO "RowCount"
        USING "EntityType", "EntityId", "UserId", '%' || coalesce("SearchString", '') || '%';
    OPEN "Rows" FOR EXECUTE format('SELECT * FROM shared."AuditTrail_Rows"() a WHERE %s ORDER BY %I %s LIMIT $5 OFFSET $6',
            "Where", coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 OR "OrderBy" IS NULL THEN 'DESC' ELSE 'ASC' END)
        USING "EntityType", "EntityId", "UserId", '%' || coalesce("SearchString", '') || '%',
            CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION shared."AuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."AuditTrail_Page"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", 'true',
        NULL, NULL, NULL, NULL)
$$;

CREATE FUNCTION shared."AuditTrail_GetByEntityType"("EntityType" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."AuditTrail_Page"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        'a."EntityType" = $1', "EntityType", NULL, NULL, NULL)
$$;

CREATE FUNCTION shared."AuditTrail_GetByUserId"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."AuditTrail_Page"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        'a."UserId" = $3', NULL, NULL, "UserId", NULL)
$$;

-- One entity's trail; SearchString, when given, matches the new or old value or the user's name.
CREATE FUNCTION shared."AuditTrail_GetByEntityTypeAndEntityId"("EntityType" integer, "EntityId" integer,
    "SearchString" text, "ActionLocalizedValues" text, "LogInProxyLocalizedValues" text,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."AuditTrail_Page"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        'a."EntityType" = $1 AND a."EntityId" = $2 AND ($4 = ''%%'' OR a."Value" ILIKE $4 OR a."OldValue" ILIKE $4 OR a."userFullName" ILIKE $4)',
        "EntityType", "EntityId", NULL, "SearchString")
$$;

CREATE FUNCTION shared."AuditTrail_Get"("Id" integer)
RETURNS TABLE ("Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer, "Timestamp" timestamp,
    "Value" varchar, "OldValue" varchar, "Action" integer, "userFullName" text)
LANGUAGE sql AS $$
    SELECT a.*, concat_ws(' ', u."User_FirstName", u."User_LastName")
        FROM shared."AuditTrail" a LEFT JOIN "User_Master" u ON u."User_Id" = a."UserId"
        WHERE a."Id" = "AuditTrail_Get"."Id"
$$;
