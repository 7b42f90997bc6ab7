-- shared.AuditTrail (009's ShAuditTrail): what was done to an entity or a settings file, by whom
-- and when. The entity has no key field, so the insert takes the Id it sends (0) and numbers the
-- row itself.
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

CREATE FUNCTION shared."AuditTrail_Get"("Id" integer)
RETURNS TABLE ("Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer, "Timestamp" timestamp,
    "Value" varchar, "OldValue" varchar, "Action" integer, "userFullName" text)
LANGUAGE sql AS $$
    SELECT a.*, concat_ws(' ', u."User_FirstName", u."User_LastName")
        FROM shared."AuditTrail" a LEFT JOIN "User_Master" u ON u."User_Id" = a."UserId"
        WHERE a."Id" = "AuditTrail_Get"."Id"
$$;

CREATE FUNCTION shared."AuditTrail_Insert"("Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer,
    "Timestamp" timestamp, "Value" varchar, "OldValue" varchar, "Action" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH added AS (INSERT INTO shared."AuditTrail" ("EntityId", "EntityType", "UserId", "Timestamp", "Value", "OldValue", "Action")
            VALUES ("AuditTrail_Insert"."EntityId", "AuditTrail_Insert"."EntityType", "AuditTrail_Insert"."UserId",
                "AuditTrail_Insert"."Timestamp", "AuditTrail_Insert"."Value", "AuditTrail_Insert"."OldValue", "AuditTrail_Insert"."Action")
            RETURNING 1)
    SELECT count(*)::integer FROM added
$$;

-- A session's audit row: the user's row that holds the session's token (ShAuditTrail.ByUserAuthToken).
CREATE FUNCTION shared."AuditTrail_GetByUserAuthToken"("UserId" integer, "OldValue" varchar)
RETURNS TABLE ("Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer, "Timestamp" timestamp,
    "Value" varchar, "OldValue" varchar, "Action" integer)
LANGUAGE sql AS $$
    SELECT * FROM shared."AuditTrail" a
        WHERE a."UserId" = "AuditTrail_GetByUserAuthToken"."UserId" AND a."OldValue" = "AuditTrail_GetByUserAuthToken"."OldValue"
        ORDER BY a."Id" LIMIT 1
$$;
