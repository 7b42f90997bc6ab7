-- stockroom.FleetItemMileage (FleetItemMileage) and its procedures.
CREATE TABLE stockroom."FleetItemMileage" (
    "Id" serial,
    "FleetItemId" integer NOT NULL,
    "FromDate" timestamp,
    "Mileage" numeric NOT NULL,
    "UntilDate" timestamp NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetItemMileage_Get"("Id" integer) RETURNS SETOF stockroom."FleetItemMileage"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetItemMileage" t WHERE t."Id" = "FleetItemMileage_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetItemMileage_Insert"(INOUT "Id" integer, "FleetItemId" integer, "FromDate" timestamp, "Mileage" numeric, "UntilDate" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetItemMileage" ("FleetItemId", "FromDate", "Mileage", "UntilDate")
        VALUES ("FleetItemMileage_Insert"."FleetItemId", "FleetItemMileage_Insert"."FromDate", "FleetItemMileage_Insert"."Mileage", "FleetItemMileage_Insert"."UntilDate")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetItemMileage_Update"("Id" integer, "FleetItemId" integer, "FromDate" timestamp, "Mileage" numeric, "UntilDate" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetItemMileage" t SET "FleetItemId" = "FleetItemMileage_Update"."FleetItemId", "FromDate" = "FleetItemMileage_Update"."FromDate", "Mileage" = "FleetItemMileage_Update"."Mileage", "UntilDate" = "FleetItemMileage_Update"."UntilDate"
        WHERE t."Id" = "FleetItemMileage_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetItemMileage_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetItemMileage" t WHERE t."Id" = "FleetItemMileage_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetItemMileage_GetByFleetItem"("FleetItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemMileage" t' || ' WHERE t."FleetItemId" = ($1->>''FleetItemId'')::integer',
        jsonb_build_object('FleetItemId', "FleetItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetItemMileage_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemMileage" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
