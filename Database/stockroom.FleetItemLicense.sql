-- stockroom.FleetItemLicense (FleetItemLicense) and its procedures.
CREATE TABLE stockroom."FleetItemLicense" (
    "Id" serial,
    "ExpirationDate" timestamp,
    "FleetItemId" integer NOT NULL,
    "Number" varchar,
    "RegistrationDate" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetItemLicense_Get"("Id" integer) RETURNS SETOF stockroom."FleetItemLicense"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetItemLicense" t WHERE t."Id" = "FleetItemLicense_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetItemLicense_Insert"(INOUT "Id" integer, "ExpirationDate" timestamp, "FleetItemId" integer, "Number" varchar, "RegistrationDate" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetItemLicense" ("ExpirationDate", "FleetItemId", "Number", "RegistrationDate")
        VALUES ("FleetItemLicense_Insert"."ExpirationDate", "FleetItemLicense_Insert"."FleetItemId", "FleetItemLicense_Insert"."Number", "FleetItemLicense_Insert"."RegistrationDate")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetItemLicense_Update"("Id" integer, "ExpirationDate" timestamp, "FleetItemId" integer, "Number" varchar, "RegistrationDate" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetItemLicense" t SET "ExpirationDate" = "FleetItemLicense_Update"."ExpirationDate", "FleetItemId" = "FleetItemLicense_Update"."FleetItemId", "Number" = "FleetItemLicense_Update"."Number", "RegistrationDate" = "FleetItemLicense_Update"."RegistrationDate"
        WHERE t."Id" = "FleetItemLicense_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetItemLicense_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetItemLicense" t WHERE t."Id" = "FleetItemLicense_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetItemLicense_GetByFleetItem"("FleetItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemLicense" t' || ' WHERE t."FleetItemId" = ($1->>''FleetItemId'')::integer',
        jsonb_build_object('FleetItemId', "FleetItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetItemLicense_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemLicense" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
