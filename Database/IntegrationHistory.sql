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

-- IntegrationHistoryCollection.BySearchParameters: the runs of that integration, object and operation, each
-- only when given; SearchString, when given, is part of the e-mail or message. IntegrationNameLocalizedValues
-- and EntityNameLocalizedValues (the translated labels of the integrations and objects) go unread: nothing
-- in the code builds them. Newest first unless another order is asked.
CREATE FUNCTION "IntegrationHistory_GetBySearchParameters"("Integration" integer, "Object" integer, "Operation" integer,
    "SearchString" varchar, "IntegrationNameLocalizedValues" text, "EntityNameLocalizedValues" text, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "IntegrationHistory" h WHERE (($1->>''Integration'')::integer IS NULL OR h."Integration" = ($1->>''Integration'')::integer)
            AND (($1->>''Object'')::integer IS NULL OR h."Object" = ($1->>''Object'')::integer)
            AND (($1->>''Operation'')::integer IS NULL OR h."Operation" = ($1->>''Operation'')::integer)
            AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', h."Email", h."Message") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('Integration', "Integration", 'Object', "Object", 'Operation', "Operation", 'SearchString', "SearchString"),
        "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END)
$$;
