-- stockroom.ShipmentPackageActivity (ShipmentPackageActivity) and its procedures.
CREATE TABLE stockroom."ShipmentPackageActivity" (
    "Id" serial,
    "ActivityDate" timestamp,
    "ActivityLocationAddress" varchar,
    "ActivityStatusCode" varchar,
    "ActivityStatusDescription" varchar,
    "ActivityStatusType" varchar,
    "ShipmentPackageId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."ShipmentPackageActivity_Get"("Id" integer) RETURNS SETOF stockroom."ShipmentPackageActivity"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."ShipmentPackageActivity" t WHERE t."Id" = "ShipmentPackageActivity_Get"."Id"
$$;

CREATE FUNCTION stockroom."ShipmentPackageActivity_Insert"(INOUT "Id" integer, "ActivityDate" timestamp, "ActivityLocationAddress" varchar, "ActivityStatusCode" varchar, "ActivityStatusDescription" varchar, "ActivityStatusType" varchar, "ShipmentPackageId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentPackageActivity" ("ActivityDate", "ActivityLocationAddress", "ActivityStatusCode", "ActivityStatusDescription", "ActivityStatusType", "ShipmentPackageId")
        VALUES ("ShipmentPackageActivity_Insert"."ActivityDate", "ShipmentPackageActivity_Insert"."ActivityLocationAddress", "ShipmentPackageActivity_Insert"."ActivityStatusCode", "ShipmentPackageActivity_Insert"."ActivityStatusDescription", "ShipmentPackageActivity_Insert"."ActivityStatusType", "ShipmentPackageActivity_Insert"."ShipmentPackageId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ShipmentPackageActivity_Update"("Id" integer, "ActivityDate" timestamp, "ActivityLocationAddress" varchar, "ActivityStatusCode" varchar, "ActivityStatusDescription" varchar, "ActivityStatusType" varchar, "ShipmentPackageId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ShipmentPackageActivity" t SET "ActivityDate" = "ShipmentPackageActivity_Update"."ActivityDate", "ActivityLocationAddress" = "ShipmentPackageActivity_Update"."ActivityLocationAddress", "ActivityStatusCode" = "ShipmentPackageActivity_Update"."ActivityStatusCode", "ActivityStatusDescription" = "ShipmentPackageActivity_Update"."ActivityStatusDescription", "ActivityStatusType" = "ShipmentPackageActivity_Update"."ActivityStatusType", "ShipmentPackageId" = "ShipmentPackageActivity_Update"."ShipmentPackageId"
        WHERE t."Id" = "ShipmentPackageActivity_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ShipmentPackageActivity_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ShipmentPackageActivity" t WHERE t."Id" = "ShipmentPackageActivity_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."ShipmentPackageActivity_GetByShipmentPackage"("ShipmentPackageId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentPackageActivity" t' || ' WHERE t."ShipmentPackageId" = ($1->>''ShipmentPackageId'')::integer',
        jsonb_build_object('ShipmentPackageId', "ShipmentPackageId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."ShipmentPackageActivity_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentPackageActivity" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
