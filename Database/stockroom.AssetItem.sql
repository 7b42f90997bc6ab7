-- stockroom.AssetItem (AssetItem) and its procedures.
CREATE TABLE stockroom."AssetItem" (
    "Id" serial,
    "AssetItemInstanceInfoId" integer NOT NULL,
    "DepartmentName" varchar,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "LocationId" integer NOT NULL,
    "OwnershipId" integer NOT NULL,
    "SupplierItemId" integer NOT NULL,
    "UsageId" integer,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."AssetItem_Get"("Id" integer) RETURNS SETOF stockroom."AssetItem"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."AssetItem" t WHERE t."Id" = "AssetItem_Get"."Id"
$$;

CREATE FUNCTION stockroom."AssetItem_Insert"(INOUT "Id" integer, "AssetItemInstanceInfoId" integer, "DepartmentName" varchar, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "OwnershipId" integer, "SupplierItemId" integer, "UsageId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."AssetItem" ("AssetItemInstanceInfoId", "DepartmentName", "IsActive", "IsDeleted", "LocationId", "OwnershipId", "SupplierItemId", "UsageId")
        VALUES ("AssetItem_Insert"."AssetItemInstanceInfoId", "AssetItem_Insert"."DepartmentName", "AssetItem_Insert"."IsActive", "AssetItem_Insert"."IsDeleted", "AssetItem_Insert"."LocationId", "AssetItem_Insert"."OwnershipId", "AssetItem_Insert"."SupplierItemId", "AssetItem_Insert"."UsageId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."AssetItem_Update"("Id" integer, "AssetItemInstanceInfoId" integer, "DepartmentName" varchar, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "OwnershipId" integer, "SupplierItemId" integer, "UsageId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."AssetItem" t SET "AssetItemInstanceInfoId" = "AssetItem_Update"."AssetItemInstanceInfoId", "DepartmentName" = "AssetItem_Update"."DepartmentName", "IsActive" = "AssetItem_Update"."IsActive", "IsDeleted" = "AssetItem_Update"."IsDeleted", "LocationId" = "AssetItem_Update"."LocationId", "OwnershipId" = "AssetItem_Update"."OwnershipId", "SupplierItemId" = "AssetItem_Update"."SupplierItemId", "UsageId" = "AssetItem_Update"."UsageId"
        WHERE t."Id" = "AssetItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."AssetItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."AssetItem" t WHERE t."Id" = "AssetItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."AssetItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."AssetItem" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
