-- stockroom.FleetItemMaintenance (FleetItemMaintenance) and its procedures.
CREATE TABLE stockroom."FleetItemMaintenance" (
    "Id" serial,
    "Cost" numeric NOT NULL,
    "Description" varchar,
    "FleetItemId" integer NOT NULL,
    "MaintenanceDate" timestamp NOT NULL,
    "Mileage" numeric NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetItemMaintenance_Get"("Id" integer) RETURNS SETOF stockroom."FleetItemMaintenance"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetItemMaintenance" t WHERE t."Id" = "FleetItemMaintenance_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetItemMaintenance_Insert"(INOUT "Id" integer, "Cost" numeric, "Description" varchar, "FleetItemId" integer, "MaintenanceDate" timestamp, "Mileage" numeric, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetItemMaintenance" ("Cost", "Description", "FleetItemId", "MaintenanceDate", "Mileage")
        VALUES ("FleetItemMaintenance_Insert"."Cost", "FleetItemMaintenance_Insert"."Description", "FleetItemMaintenance_Insert"."FleetItemId", "FleetItemMaintenance_Insert"."MaintenanceDate", "FleetItemMaintenance_Insert"."Mileage")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetItemMaintenance_Update"("Id" integer, "Cost" numeric, "Description" varchar, "FleetItemId" integer, "MaintenanceDate" timestamp, "Mileage" numeric, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetItemMaintenance" t SET "Cost" = "FleetItemMaintenance_Update"."Cost", "Description" = "FleetItemMaintenance_Update"."Description", "FleetItemId" = "FleetItemMaintenance_Update"."FleetItemId", "MaintenanceDate" = "FleetItemMaintenance_Update"."MaintenanceDate", "Mileage" = "FleetItemMaintenance_Update"."Mileage"
        WHERE t."Id" = "FleetItemMaintenance_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetItemMaintenance_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetItemMaintenance" t WHERE t."Id" = "FleetItemMaintenance_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetItemMaintenance_GetByFleetItem"("FleetItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemMaintenance" t' || ' WHERE t."FleetItemId" = ($1->>''FleetItemId'')::integer',
        jsonb_build_object('FleetItemId', "FleetItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetItemMaintenance_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemMaintenance" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
