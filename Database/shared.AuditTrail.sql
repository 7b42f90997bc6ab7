-- shared.AuditTrail (ShAuditTrail): the changes made to audited entities, and its procedures. The
-- entity marks no key, so Id goes in as a plain argument and the row takes the next number.
CREATE TABLE shared."AuditTrail" (
    "Id" serial,
    "EntityId" integer NOT NULL,
    "EntityType" integer NOT NULL,
    "UserId" integer NOT NULL,
    "Timestamp" timestamp NOT NULL,
    "Value" varchar,
    "OldValue" varchar,
    "Action" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."AuditTrail_Get"("Id" integer) RETURNS SETOF shared."AuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM shared."AuditTrail" t WHERE t."Id" = "AuditTrail_Get"."Id"
$$;

CREATE FUNCTION shared."AuditTrail_Insert"("Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer,
    "Timestamp" timestamp, "Value" varchar, "OldValue" varchar, "Action" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH added AS (INSERT INTO shared."AuditTrail" ("EntityId", "EntityType", "UserId", "Timestamp", "Value", "OldValue", "Action")
        VALUES ("EntityId", "EntityType", "UserId", "Timestamp", "Value", "OldValue", "Action") RETURNING 1)
    SELECT count(*)::integer FROM added
$$;
