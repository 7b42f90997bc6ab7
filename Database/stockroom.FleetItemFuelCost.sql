-- stockroom.FleetItemFuelCost (FleetItemFuelCost) and its procedures.
CREATE TABLE stockroom."FleetItemFuelCost" (
    "Id" serial,
    "CardNumber" varchar,
    "Cost" numeric NOT NULL,
    "Description" varchar,
    "FleetItemId" integer NOT NULL,
    "ImportNumber" varchar,
    "InputType" integer NOT NULL,
    "LicenseNumber" varchar,
    "Location" varchar,
    "Odometer" numeric NOT NULL,
    "Price" numeric NOT NULL,
    "Product" varchar,
    "Quantity" numeric NOT NULL,
    "TransactionDate" timestamp NOT NULL,
    "TransactionId" varchar,
    "TransactionTime" timestamp NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetItemFuelCost_Get"("Id" integer) RETURNS SETOF stockroom."FleetItemFuelCost"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetItemFuelCost" t WHERE t."Id" = "FleetItemFuelCost_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetItemFuelCost_Insert"(INOUT "Id" integer, "CardNumber" varchar, "Cost" numeric, "Description" varchar, "FleetItemId" integer, "ImportNumber" varchar, "InputType" integer, "LicenseNumber" varchar, "Location" varchar, "Odometer" numeric, "Price" numeric, "Product" varchar, "Quantity" numeric, "TransactionDate" timestamp, "TransactionId" varchar, "TransactionTime" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetItemFuelCost" ("CardNumber", "Cost", "Description", "FleetItemId", "ImportNumber", "InputType", "LicenseNumber", "Location", "Odometer", "Price", "Product", "Quantity", "TransactionDate", "TransactionId", "TransactionTime")
        VALUES ("FleetItemFuelCost_Insert"."CardNumber", "FleetItemFuelCost_Insert"."Cost", "FleetItemFuelCost_Insert"."Description", "FleetItemFuelCost_Insert"."FleetItemId", "FleetItemFuelCost_Insert"."ImportNumber", "FleetItemFuelCost_Insert"."InputType", "FleetItemFuelCost_Insert"."LicenseNumber", "FleetItemFuelCost_Insert"."Location", "FleetItemFuelCost_Insert"."Odometer", "FleetItemFuelCost_Insert"."Price", "FleetItemFuelCost_Insert"."Product", "FleetItemFuelCost_Insert"."Quantity", "FleetItemFuelCost_Insert"."TransactionDate", "FleetItemFuelCost_Insert"."TransactionId", "FleetItemFuelCost_Insert"."TransactionTime")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetItemFuelCost_Update"("Id" integer, "CardNumber" varchar, "Cost" numeric, "Description" varchar, "FleetItemId" integer, "ImportNumber" varchar, "InputType" integer, "LicenseNumber" varchar, "Location" varchar, "Odometer" numeric, "Price" numeric, "Product" varchar, "Quantity" numeric, "TransactionDate" timestamp, "TransactionId" varchar, "TransactionTime" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetItemFuelCost" t SET "CardNumber" = "FleetItemFuelCost_Update"."CardNumber", "Cost" = "FleetItemFuelCost_Update"."Cost", "Description" = "FleetItemFuelCost_Update"."Description", "FleetItemId" = "FleetItemFuelCost_Update"."FleetItemId", "ImportNumber" = "FleetItemFuelCost_Update"."ImportNumber", "InputType" = "FleetItemFuelCost_Update"."InputType", "LicenseNumber" = "FleetItemFuelCost_Update"."LicenseNumber", "Location" = "FleetItemFuelCost_Update"."Location", "Odometer" = "FleetItemFuelCost_Update"."Odometer", "Price" = "FleetItemFuelCost_Update"."Price", "Product" = "FleetItemFuelCost_Update"."Product", "Quantity" = "FleetItemFuelCost_Update"."Quantity", "TransactionDate" = "FleetItemFuelCost_Update"."TransactionDate", "TransactionId" = "FleetItemFuelCost_Update"."TransactionId", "TransactionTime" = "FleetItemFuelCost_Update"."TransactionTime"
        WHERE t."Id" = "FleetItemFuelCost_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetItemFuelCost_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetItemFuelCost" t WHERE t."Id" = "FleetItemFuelCost_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetItemFuelCost_GetByFleetItem"("FleetItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemFuelCost" t' || ' WHERE t."FleetItemId" = ($1->>''FleetItemId'')::integer',
        jsonb_build_object('FleetItemId', "FleetItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
