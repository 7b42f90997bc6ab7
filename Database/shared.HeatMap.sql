-- shared.HeatMap (HeatMap) and its procedures.
CREATE TABLE shared."HeatMap" (
    "Id" serial,
    "HeatMapDots" varchar,
    "Time" timestamp NOT NULL,
    "UserId" integer NOT NULL,
    "Url" varchar,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."HeatMap_Get"("Id" integer) RETURNS SETOF shared."HeatMap"
LANGUAGE sql AS $$
    SELECT * FROM shared."HeatMap" t WHERE t."Id" = "HeatMap_Get"."Id"
$$;

CREATE FUNCTION shared."HeatMap_Insert"(INOUT "Id" integer, "HeatMapDots" varchar, "Time" timestamp, "UserId" integer, "Url" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."HeatMap" ("HeatMapDots", "Time", "UserId", "Url")
        VALUES ("HeatMap_Insert"."HeatMapDots", "HeatMap_Insert"."Time", "HeatMap_Insert"."UserId", "HeatMap_Insert"."Url")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."HeatMap_Update"("Id" integer, "HeatMapDots" varchar, "Time" timestamp, "UserId" integer, "Url" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."HeatMap" t SET "HeatMapDots" = "HeatMap_Update"."HeatMapDots", "Time" = "HeatMap_Update"."Time", "UserId" = "HeatMap_Update"."UserId", "Url" = "HeatMap_Update"."Url"
        WHERE t."Id" = "HeatMap_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."HeatMap_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."HeatMap" t WHERE t."Id" = "HeatMap_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Page heat maps in time order: all, those of a page (Url), and those of a page recorded from a
-- time on.
CREATE FUNCTION shared."HeatMap_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."HeatMap" t', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Time"')
$$;

CREATE FUNCTION shared."HeatMap_GetByUrl"("Url" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."HeatMap" t WHERE t."Url" = $1->>''Url''', jsonb_build_object('Url', "Url"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Time"')
$$;

CREATE FUNCTION shared."HeatMap_GetByUrlAndTime"("Url" varchar, "Time" timestamp, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."HeatMap" t WHERE t."Url" = $1->>''Url''
        AND (($1->>''Time'')::timestamp IS NULL OR t."Time" >= ($1->>''Time'')::timestamp)', jsonb_build_object('Url', "Url", 'Time', "Time"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Time"')
$$;
