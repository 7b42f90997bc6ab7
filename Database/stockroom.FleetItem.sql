-- stockroom.FleetItem (FleetItem) and its procedures.
CREATE TABLE stockroom."FleetItem" (
    "Id" serial,
    "AssetItemId" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "LocationSectionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetItem_Get"("Id" integer) RETURNS SETOF stockroom."FleetItem"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetItem" t WHERE t."Id" = "FleetItem_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetItem_Insert"(INOUT "Id" integer, "AssetItemId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationSectionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetItem" ("AssetItemId", "IsActive", "IsDeleted", "LocationSectionId")
        VALUES ("FleetItem_Insert"."AssetItemId", "FleetItem_Insert"."IsActive", "FleetItem_Insert"."IsDeleted", "FleetItem_Insert"."LocationSectionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetItem_Update"("Id" integer, "AssetItemId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationSectionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetItem" t SET "AssetItemId" = "FleetItem_Update"."AssetItemId", "IsActive" = "FleetItem_Update"."IsActive", "IsDeleted" = "FleetItem_Update"."IsDeleted", "LocationSectionId" = "FleetItem_Update"."LocationSectionId"
        WHERE t."Id" = "FleetItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetItem" t WHERE t."Id" = "FleetItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetItem_GetByLicenseNumber"("LicenseNumber" text, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItem" t' || ' WHERE t."Id" IN (SELECT l."FleetItemId" FROM stockroom."FleetItemLicense" l WHERE l."Number" = ($1->>''LicenseNumber'')::text)',
        jsonb_build_object('LicenseNumber', "LicenseNumber"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItem" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
