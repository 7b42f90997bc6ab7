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

-- qvAssets: each asset (t) with its item, maker and supplier, owner and user, place and instance
-- information (serial number, dates). Run as dynamic SQL.
CREATE FUNCTION stockroom."qvAssets_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", t."Id" AS "AssetItemId", t."IsActive", t."IsDeleted", it."Item_Name" AS "ItemName", m."Name" AS "ItemMakerName",
        s."Name" AS "Supplier_Name", it."HasIdentification" AS "HasIdentifier", it."HasExpirationDate", it."HasServiceDate",
        od."Name" AS "OwnerDepartmentName", concat_ws(' ', ou."User_FirstName", ou."User_LastName") AS "OwnerUserFullName",
        ud."Name" AS "UsageDepartmentName", uu."User_Id" AS "UsageUserId", concat_ws(' ', uu."User_FirstName", uu."User_LastName") AS "UsageUserFullName",
        concat_ws(' ', uu."User_FirstName", uu."User_LastName") AS "UserFullName", uud."Name" AS "UserUsageDepartmentName", l."Name" AS "LocationName", l."Address" AS "LocationAddress",
        l."Name" AS "DeliveryLocation_Name", l."Address" AS "DeliveryLocation_Address", ls."Name" AS "LocationSectionName",
        ii."Id" AS "InstanceId", ii."Identifier", ii."ExpirationDate", ii."ServiceDate", ii."Information", ii."Booked" AS "InstanceBooked",
        uup."Name" AS "UserUsageParentDepartmentName", concat_ws(' ', op."User_FirstName", op."User_LastName") AS "AssetOperator",
        sd."Id" AS "StockItemDistributionId", sd."StockItemId", coalesce(sd."Quantity", 0) AS "LocationSectionQuantity", coalesce(sd."BookedQuantity", 0) AS "LocationSectionBooked"
    FROM stockroom."AssetItem" t
        LEFT JOIN "SupplierItem" si ON si."Id" = t."SupplierItemId"
        LEFT JOIN "Item" it ON it."Item_ID" = si."ItemId"
        LEFT JOIN "ItemMaker" m ON m."Id" = coalesce(si."MakerId", it."MakerId")
        LEFT JOIN "Supplier" s ON s."Id" = si."SupplierId"
        LEFT JOIN stockroom."AssetOwnership" o ON o."Id" = t."OwnershipId"
        LEFT JOIN "Department" od ON od."Id" = o."DepartmentId"
        LEFT JOIN "User_Master" ou ON ou."User_Id" = o."UserId"
        LEFT JOIN stockroom."AssetUsage" u ON u."Id" = t."UsageId"
        LEFT JOIN "Department" ud ON ud."Id" = u."DepartmentId"
        LEFT JOIN "User_Master" uu ON uu."User_Id" = u."UserId"
        LEFT JOIN "Department" uud ON uud."Id" = uu."User_Dept"
        LEFT JOIN "DeliveryLocation" l ON l."Id" = t."LocationId"
        LEFT JOIN stockroom."StockItemInstanceInfo" ii ON ii."Id" = t."AssetItemInstanceInfoId"
        LEFT JOIN stockroom."LocationSection" ls ON ls."Id" = ii."LocationSectionId"
        LEFT JOIN "Department" uup ON uup."Id" = uud."ParentId"
        LEFT JOIN "User_Master" op ON op."User_Id" = ii."OperatorUserId"
        LEFT JOIN LATERAL (SELECT d.* FROM stockroom."StockItemDistributionDetail" dd JOIN stockroom."StockItemDistribution" d ON d."Id" = dd."StockItemDistributionId"
            WHERE dd."StockItemInstanceInfoId" = ii."Id" AND dd."IsActive" AND NOT dd."IsDeleted" ORDER BY dd."Id" DESC LIMIT 1) sd ON true
$q$ $f$;

CREATE FUNCTION stockroom."qvAssets_GetBySearchParameters"("UserId" integer, "ProductName" text, "UserName" text, "DepartmentName" text, "LocationName" text, "Identifier" text, "ExpirationDateFrom" timestamp, "ExpirationDateTo" timestamp, "ServiceDateFrom" timestamp, "ServiceDateTo" timestamp, "Information" text, "CategoryId" integer, "Attributes" text, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvAssets_Select"() || ' WHERE ($1->>''UserId'')::integer IS NOT NULL AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''UserName'')::text IS NULL OR concat_ws('' '', ou."User_FirstName", ou."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'' OR concat_ws('' '', uu."User_FirstName", uu."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''DepartmentName'')::text IS NULL OR od."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'' OR ud."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'' OR t."DepartmentName" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'') AND (($1->>''LocationName'')::text IS NULL OR l."Name" ILIKE ''%'' || ($1->>''LocationName'')::text || ''%'') AND (($1->>''Identifier'')::text IS NULL OR ii."Identifier" ILIKE ''%'' || ($1->>''Identifier'')::text || ''%'') AND (($1->>''ExpirationDateFrom'')::timestamp IS NULL OR ii."ExpirationDate" >= ($1->>''ExpirationDateFrom'')::timestamp) AND (($1->>''ExpirationDateTo'')::timestamp IS NULL OR ii."ExpirationDate" < ($1->>''ExpirationDateTo'')::timestamp + interval ''1 day'') AND (($1->>''ServiceDateFrom'')::timestamp IS NULL OR ii."ServiceDate" >= ($1->>''ServiceDateFrom'')::timestamp) AND (($1->>''ServiceDateTo'')::timestamp IS NULL OR ii."ServiceDate" < ($1->>''ServiceDateTo'')::timestamp + interval ''1 day'') AND (($1->>''Information'')::text IS NULL OR ii."Information" ILIKE ''%'' || ($1->>''Information'')::text || ''%'') AND (($1->>''CategoryId'')::integer IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = it."Item_ID" AND ic."CategoryId" = ($1->>''CategoryId'')::integer)) AND TRUE AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'UserName', "UserName", 'DepartmentName', "DepartmentName", 'LocationName', "LocationName", 'Identifier', "Identifier", 'ExpirationDateFrom', "ExpirationDateFrom", 'ExpirationDateTo', "ExpirationDateTo", 'ServiceDateFrom', "ServiceDateFrom", 'ServiceDateTo', "ServiceDateTo", 'Information', "Information", 'CategoryId', "CategoryId", 'Attributes', "Attributes", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- One asset's row of qvAssets (QvAssets.Load by asset).
CREATE FUNCTION stockroom."qvAssets_GetByAssetItem"("AssetItemId" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."qvAssets_Select"() || ' WHERE t."Id" = ($1->>''AssetItemId'')::integer',
        jsonb_build_object('AssetItemId', "AssetItemId")) p;
END
$$;

CREATE FUNCTION stockroom."qvAssets_GetByMySearchParameters"("UserId" integer, "ProductName" text, "CategoryId" integer, "Attributes" text, "Identifier" text, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvAssets_Select"() || ' WHERE uu."User_Id" = ($1->>''UserId'')::integer AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''CategoryId'')::integer IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = it."Item_ID" AND ic."CategoryId" = ($1->>''CategoryId'')::integer)) AND TRUE AND (($1->>''Identifier'')::text IS NULL OR ii."Identifier" ILIKE ''%'' || ($1->>''Identifier'')::text || ''%'') AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'CategoryId', "CategoryId", 'Attributes', "Attributes", 'Identifier', "Identifier", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The assets in a user's use (QvAssetsByUser), each given value narrowing (Attributes as in qvAssets_GetBySearchParameters: not applied).
CREATE FUNCTION stockroom."qvAssets_GetByUserSearchParameters"("UserId" integer, "ProductName" text, "UserName" text, "LocationName" text, "Identifier" text, "ExpirationDateFrom" timestamp, "ExpirationDateTo" timestamp, "ServiceDateFrom" timestamp, "ServiceDateTo" timestamp, "CategoryId" integer, "Attributes" text, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvAssets_Select"() || ' WHERE ($1->>''UserId'')::integer IS NOT NULL AND uu."User_Id" IS NOT NULL AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''UserName'')::text IS NULL OR concat_ws('' '', uu."User_FirstName", uu."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''LocationName'')::text IS NULL OR l."Name" ILIKE ''%'' || ($1->>''LocationName'')::text || ''%'') AND (($1->>''Identifier'')::text IS NULL OR ii."Identifier" ILIKE ''%'' || ($1->>''Identifier'')::text || ''%'') AND (($1->>''ExpirationDateFrom'')::timestamp IS NULL OR ii."ExpirationDate" >= ($1->>''ExpirationDateFrom'')::timestamp) AND (($1->>''ExpirationDateTo'')::timestamp IS NULL OR ii."ExpirationDate" < ($1->>''ExpirationDateTo'')::timestamp + interval ''1 day'') AND (($1->>''ServiceDateFrom'')::timestamp IS NULL OR ii."ServiceDate" >= ($1->>''ServiceDateFrom'')::timestamp) AND (($1->>''ServiceDateTo'')::timestamp IS NULL OR ii."ServiceDate" < ($1->>''ServiceDateTo'')::timestamp + interval ''1 day'') AND (($1->>''CategoryId'')::integer IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = it."Item_ID" AND ic."CategoryId" = ($1->>''CategoryId'')::integer)) AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'UserName', "UserName", 'LocationName', "LocationName", 'Identifier', "Identifier", 'ExpirationDateFrom', "ExpirationDateFrom", 'ExpirationDateTo', "ExpirationDateTo", 'ServiceDateFrom', "ServiceDateFrom", 'ServiceDateTo', "ServiceDateTo", 'CategoryId', "CategoryId", 'Attributes', "Attributes", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The assets of a department, in its use or owned by it (QvAssetsByDepartment), each given value narrowing.
CREATE FUNCTION stockroom."qvAssets_GetByDepartmentSearchParameters"("UserId" integer, "ProductName" text, "UserName" text, "DepartmentName" text, "DeliveryLocationName" text, "CategoryId" integer, "Attributes" text, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvAssets_Select"() || ' WHERE ($1->>''UserId'')::integer IS NOT NULL AND coalesce(ud."Id", od."Id") IS NOT NULL AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''UserName'')::text IS NULL OR concat_ws('' '', uu."User_FirstName", uu."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''DepartmentName'')::text IS NULL OR ud."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'' OR od."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'' OR t."DepartmentName" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'') AND (($1->>''DeliveryLocationName'')::text IS NULL OR l."Name" ILIKE ''%'' || ($1->>''DeliveryLocationName'')::text || ''%'') AND (($1->>''CategoryId'')::integer IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = it."Item_ID" AND ic."CategoryId" = ($1->>''CategoryId'')::integer)) AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'UserName', "UserName", 'DepartmentName', "DepartmentName", 'DeliveryLocationName', "DeliveryLocationName", 'CategoryId', "CategoryId", 'Attributes', "Attributes", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The assets of a supplier item, and the assets at a delivery location.
CREATE FUNCTION stockroom."AssetItem_GetBySupplierItem"("SupplierItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."AssetItem" t' || ' WHERE t."SupplierItemId" = ($1->>''SupplierItemId'')::integer',
        jsonb_build_object('SupplierItemId', "SupplierItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."AssetItem_GetByLocation"("LocationId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."AssetItem" t' || ' WHERE t."LocationId" = ($1->>''LocationId'')::integer',
        jsonb_build_object('LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
