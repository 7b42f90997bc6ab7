-- stockroom.ShipmentPackage (ShipmentPackage) and its procedures.
CREATE TABLE stockroom."ShipmentPackage" (
    "Id" serial,
    "PackageWeight" varchar,
    "PackageWeightUOM" varchar,
    "ShipmentId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."ShipmentPackage_Get"("Id" integer) RETURNS SETOF stockroom."ShipmentPackage"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."ShipmentPackage" t WHERE t."Id" = "ShipmentPackage_Get"."Id"
$$;

CREATE FUNCTION stockroom."ShipmentPackage_Insert"(INOUT "Id" integer, "PackageWeight" varchar, "PackageWeightUOM" varchar, "ShipmentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentPackage" ("PackageWeight", "PackageWeightUOM", "ShipmentId")
        VALUES ("ShipmentPackage_Insert"."PackageWeight", "ShipmentPackage_Insert"."PackageWeightUOM", "ShipmentPackage_Insert"."ShipmentId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ShipmentPackage_Update"("Id" integer, "PackageWeight" varchar, "PackageWeightUOM" varchar, "ShipmentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ShipmentPackage" t SET "PackageWeight" = "ShipmentPackage_Update"."PackageWeight", "PackageWeightUOM" = "ShipmentPackage_Update"."PackageWeightUOM", "ShipmentId" = "ShipmentPackage_Update"."ShipmentId"
        WHERE t."Id" = "ShipmentPackage_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ShipmentPackage_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ShipmentPackage" t WHERE t."Id" = "ShipmentPackage_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."ShipmentPackage_GetByShipment"("ShipmentId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentPackage" t' || ' WHERE t."ShipmentId" = ($1->>''ShipmentId'')::integer',
        jsonb_build_object('ShipmentId', "ShipmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."ShipmentPackage_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."ShipmentPackage" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
