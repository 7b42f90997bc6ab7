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

-- qvFleets: each vehicle (t) with its asset's item, maker and supplier, owner and user, place,
-- serial number and latest licence. Run as dynamic SQL.
CREATE FUNCTION stockroom."qvFleets_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", t."Id" AS "FleetItemId", t."AssetItemId", t."IsActive", t."IsDeleted", it."Item_Name" AS "ItemName",
        it."Item_Description" AS "Description", it."HasIdentification" AS "HasIdentifier", m."Name" AS "MakerName", s."Name" AS "Supplier_Name",
        od."Name" AS "OwnerDepartmentName", od."Name" AS "Department_Name", concat_ws(' ', ou."User_FirstName", ou."User_LastName") AS "OwnerUserFullName",
        ud."Name" AS "UsageDepartmentName", concat_ws(' ', uu."User_FirstName", uu."User_LastName") AS "UsageUserFullName",
        l."Name" AS "LocationName", l."Address" AS "LocationAddress", l."Code" AS "Index", ls."Name" AS "LocationSectionName",
        ii."Id" AS "InstanceId", ii."Identifier", ii."Booked" AS "InstanceBooked", ii."ExpirationDate", ii."ServiceDate",
        concat_ws(' ', uu."User_FirstName", uu."User_LastName") AS "UserFullName", uu."User_Id" AS "UsageUserId",
        (SELECT n."Number" FROM stockroom."FleetItemLicense" n WHERE n."FleetItemId" = t."Id"
            ORDER BY n."RegistrationDate" DESC NULLS LAST, n."Id" DESC LIMIT 1) AS "LicenseNumber",
        mi."Mileage" AS "CurrentMileage", mi."UntilDate" AS "CurrentMileageDate",
        sd."Id" AS "StockItemDistributionId", sd."StockItemId", coalesce(sd."Quantity", 0) AS "LocationSectionQuantity", coalesce(sd."BookedQuantity", 0) AS "LocationSectionBooked"
    FROM stockroom."FleetItem" t
        LEFT JOIN stockroom."AssetItem" a ON a."Id" = t."AssetItemId"
        LEFT JOIN "SupplierItem" si ON si."Id" = a."SupplierItemId"
        LEFT JOIN "Item" it ON it."Item_ID" = si."ItemId"
        LEFT JOIN "ItemMaker" m ON m."Id" = coalesce(si."MakerId", it."MakerId")
        LEFT JOIN "Supplier" s ON s."Id" = si."SupplierId"
        LEFT JOIN stockroom."AssetOwnership" o ON o."Id" = a."OwnershipId"
        LEFT JOIN "Department" od ON od."Id" = o."DepartmentId"
        LEFT JOIN "User_Master" ou ON ou."User_Id" = o."UserId"
        LEFT JOIN stockroom."AssetUsage" u ON u."Id" = a."UsageId"
        LEFT JOIN "Department" ud ON ud."Id" = u."DepartmentId"
        LEFT JOIN "User_Master" uu ON uu."User_Id" = u."UserId"
        LEFT JOIN "DeliveryLocation" l ON l."Id" = a."LocationId"
        LEFT JOIN stockroom."LocationSection" ls ON ls."Id" = t."LocationSectionId"
        LEFT JOIN stockroom."StockItemInstanceInfo" ii ON ii."Id" = a."AssetItemInstanceInfoId"
        LEFT JOIN LATERAL (SELECT r."Mileage", r."UntilDate" FROM stockroom."FleetItemMileage" r WHERE r."FleetItemId" = t."Id"
            ORDER BY r."UntilDate" DESC, r."Id" DESC LIMIT 1) mi ON true
        LEFT JOIN LATERAL (SELECT d.* FROM stockroom."StockItemDistributionDetail" dd JOIN stockroom."StockItemDistribution" d ON d."Id" = dd."StockItemDistributionId"
            WHERE dd."StockItemInstanceInfoId" = ii."Id" AND dd."IsActive" AND NOT dd."IsDeleted" ORDER BY dd."Id" DESC LIMIT 1) sd ON true
$q$ $f$;

CREATE FUNCTION stockroom."qvFleets_GetBySearchParameters"("UserId" integer, "ProductName" text, "SupplierName" text, "MakerName" text, "DepartmentName" text, "UserName" text, "LocationName" text, "LocationIndex" text, "Identifier" text, "LicenseNumber" text, "IncludeArchived" boolean, "Attributes" text, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvFleets_Select"() || ' WHERE ($1->>''UserId'')::integer IS NOT NULL AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''SupplierName'')::text IS NULL OR s."Name" ILIKE ''%'' || ($1->>''SupplierName'')::text || ''%'') AND (($1->>''MakerName'')::text IS NULL OR m."Name" ILIKE ''%'' || ($1->>''MakerName'')::text || ''%'') AND (($1->>''DepartmentName'')::text IS NULL OR od."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'' OR ud."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'') AND (($1->>''UserName'')::text IS NULL OR concat_ws('' '', ou."User_FirstName", ou."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'' OR concat_ws('' '', uu."User_FirstName", uu."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''LocationName'')::text IS NULL OR l."Name" ILIKE ''%'' || ($1->>''LocationName'')::text || ''%'') AND (($1->>''LocationIndex'')::text IS NULL OR l."Code" ILIKE ''%'' || ($1->>''LocationIndex'')::text || ''%'') AND (($1->>''Identifier'')::text IS NULL OR ii."Identifier" ILIKE ''%'' || ($1->>''Identifier'')::text || ''%'') AND (($1->>''LicenseNumber'')::text IS NULL OR EXISTS (SELECT 1 FROM stockroom."FleetItemLicense" n WHERE n."FleetItemId" = t."Id" AND n."Number" ILIKE ''%'' || ($1->>''LicenseNumber'')::text || ''%'')) AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted") AND TRUE',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'SupplierName', "SupplierName", 'MakerName', "MakerName", 'DepartmentName', "DepartmentName", 'UserName', "UserName", 'LocationName', "LocationName", 'LocationIndex', "LocationIndex", 'Identifier', "Identifier", 'LicenseNumber', "LicenseNumber", 'IncludeArchived', "IncludeArchived", 'Attributes', "Attributes"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."qvFleets_GetByFleetItemId"("UserId" integer, "FleetItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvFleets_Select"() || ' WHERE ($1->>''UserId'')::integer IS NOT NULL AND t."Id" = ($1->>''FleetItemId'')::integer',
        jsonb_build_object('UserId', "UserId", 'FleetItemId', "FleetItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."qvFleets_GetByMySearchParameters"("UserId" integer, "ProductName" text, "MakerName" text, "Identifier" text, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvFleets_Select"() || ' WHERE uu."User_Id" = ($1->>''UserId'')::integer AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''MakerName'')::text IS NULL OR m."Name" ILIKE ''%'' || ($1->>''MakerName'')::text || ''%'') AND (($1->>''Identifier'')::text IS NULL OR ii."Identifier" ILIKE ''%'' || ($1->>''Identifier'')::text || ''%'') AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'MakerName', "MakerName", 'Identifier', "Identifier", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The fleet items whose asset is of that supplier item, or at that location (the asset's).
CREATE FUNCTION stockroom."FleetItem_GetBySupplierItem"("SupplierItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItem" t' || ' WHERE t."AssetItemId" IN (SELECT a."Id" FROM stockroom."AssetItem" a WHERE a."SupplierItemId" = ($1->>''SupplierItemId'')::integer)',
        jsonb_build_object('SupplierItemId', "SupplierItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetItem_GetByLocation"("LocationId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItem" t' || ' WHERE t."AssetItemId" IN (SELECT a."Id" FROM stockroom."AssetItem" a WHERE a."LocationId" = ($1->>''LocationId'')::integer)',
        jsonb_build_object('LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The fleet items in a user's use (QvFleetsByUser), each given value narrowing; UserName is the using person.
CREATE FUNCTION stockroom."qvFleets_GetByUserSearchParameters"("UserId" integer, "ProductName" text, "MakerName" text, "UserName" text, "Identifier" text, "LicenseNumber" text, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvFleets_Select"() || ' WHERE ($1->>''UserId'')::integer IS NOT NULL AND uu."User_Id" IS NOT NULL AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''MakerName'')::text IS NULL OR m."Name" ILIKE ''%'' || ($1->>''MakerName'')::text || ''%'') AND (($1->>''UserName'')::text IS NULL OR concat_ws('' '', uu."User_FirstName", uu."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''Identifier'')::text IS NULL OR ii."Identifier" ILIKE ''%'' || ($1->>''Identifier'')::text || ''%'') AND (($1->>''LicenseNumber'')::text IS NULL OR EXISTS (SELECT 1 FROM stockroom."FleetItemLicense" n WHERE n."FleetItemId" = t."Id" AND n."Number" ILIKE ''%'' || ($1->>''LicenseNumber'')::text || ''%'')) AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'MakerName', "MakerName", 'UserName', "UserName", 'Identifier', "Identifier", 'LicenseNumber', "LicenseNumber", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The fleet items of a department, in its use or owned by it (QvFleetsByDepartment), each given value narrowing.
CREATE FUNCTION stockroom."qvFleets_GetByDepartmentSearchParameters"("UserId" integer, "ProductName" text, "MakerName" text, "UserName" text, "DepartmentName" text, "DeliveryLocationName" text, "Identifier" text, "LicenseNumber" text, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvFleets_Select"() || ' WHERE ($1->>''UserId'')::integer IS NOT NULL AND coalesce(ud."Id", od."Id") IS NOT NULL AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''MakerName'')::text IS NULL OR m."Name" ILIKE ''%'' || ($1->>''MakerName'')::text || ''%'') AND (($1->>''UserName'')::text IS NULL OR concat_ws('' '', uu."User_FirstName", uu."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''DepartmentName'')::text IS NULL OR ud."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'' OR od."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'') AND (($1->>''DeliveryLocationName'')::text IS NULL OR l."Name" ILIKE ''%'' || ($1->>''DeliveryLocationName'')::text || ''%'') AND (($1->>''Identifier'')::text IS NULL OR ii."Identifier" ILIKE ''%'' || ($1->>''Identifier'')::text || ''%'') AND (($1->>''LicenseNumber'')::text IS NULL OR EXISTS (SELECT 1 FROM stockroom."FleetItemLicense" n WHERE n."FleetItemId" = t."Id" AND n."Number" ILIKE ''%'' || ($1->>''LicenseNumber'')::text || ''%'')) AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'MakerName', "MakerName", 'UserName', "UserName", 'DepartmentName', "DepartmentName", 'DeliveryLocationName', "DeliveryLocationName", 'Identifier', "Identifier", 'LicenseNumber', "LicenseNumber", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The fleet items whose user-defined field of that name (their container is named FleetItem, after the class,
-- as the attribute settings name each container) holds that value.
CREATE FUNCTION stockroom."FleetItem_GetByAttributeValue"("AttributeName" text, "AttributeValue" text, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItem" t' || ' WHERE t."Id" IN (SELECT v."ContainerId" FROM shared."AttributeValue" v JOIN shared."AttributeDefinition" d ON d."Id" = v."AttributeDefinitionId" WHERE v."ContainerType" = ''FleetItem'' AND d."Name" = ($1->>''AttributeName'')::text AND v."Value" = ($1->>''AttributeValue'')::text)',
        jsonb_build_object('AttributeName', "AttributeName", 'AttributeValue', "AttributeValue"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
