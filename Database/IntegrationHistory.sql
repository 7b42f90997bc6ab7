-- dbo.IntegrationHistory (IntegrationHistory) and its procedures.
CREATE TABLE "IntegrationHistory" (
    "Id" serial,
    "Email" varchar,
    "Integration" integer NOT NULL,
    "Message" varchar,
    "Object" integer NOT NULL,
    "Operation" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "IntegrationHistory_Get"("Id" integer) RETURNS SETOF "IntegrationHistory"
LANGUAGE sql AS $$
    SELECT * FROM "IntegrationHistory" t WHERE t."Id" = "IntegrationHistory_Get"."Id"
$$;

CREATE FUNCTION "IntegrationHistory_Insert"(INOUT "Id" integer, "Email" varchar, "Integration" integer, "Message" varchar, "Object" integer, "Operation" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "IntegrationHistory" ("Email", "Integration", "Message", "Object", "Operation")
        VALUES ("IntegrationHistory_Insert"."Email", "IntegrationHistory_Insert"."Integration", "IntegrationHistory_Insert"."Message", "IntegrationHistory_Insert"."Object", "IntegrationHistory_Insert"."Operation")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "IntegrationHistory_Update"("Id" integer, "Email" varchar, "Integration" integer, "Message" varchar, "Object" integer, "Operation" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "IntegrationHistory" t SET "Email" = "IntegrationHistory_Update"."Email", "Integration" = "IntegrationHistory_Update"."Integration", "Message" = "IntegrationHistory_Update"."Message", "Object" = "IntegrationHistory_Update"."Object", "Operation" = "IntegrationHistory_Update"."Operation"
        WHERE t."Id" = "IntegrationHistory_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "IntegrationHistory_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "IntegrationHistory" t WHERE t."Id" = "IntegrationHistory_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The integration runs, newest first unless another order is asked.
CREATE FUNCTION "IntegrationHistory_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 2, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "IntegrationHistory"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
