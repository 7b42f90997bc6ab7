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

-- qvFleetFuelCosts: each fuel purchase (t) with the vehicle it went to: the vehicle's item and
-- maker, owner and user, place, serial number and latest licence. Run as dynamic SQL.
CREATE FUNCTION stockroom."qvFleetFuelCosts_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", t."TransactionDate", t."TransactionId", t."Quantity", t."Price", t."Cost", t."Location", t."InputType",
        t."ImportNumber", fi."Id" AS "FleetItemId", fi."AssetItemId", fi."IsActive", fi."IsDeleted",
        it."Item_Name" AS "ItemName", m."Name" AS "MakerName", od."Name" AS "OwnerDepartmentName", ud."Name" AS "UsageDepartmentName",
        concat_ws(' ', ou."User_FirstName", ou."User_LastName") AS "OwnerUserFullName",
        concat_ws(' ', uu."User_FirstName", uu."User_LastName") AS "UsageUserFullName",
        l."Name" AS "LocationName", ls."Name" AS "LocationSectionName", ii."Id" AS "InstanceId", ii."Identifier",
        (SELECT n."Number" FROM stockroom."FleetItemLicense" n WHERE n."FleetItemId" = fi."Id"
            ORDER BY n."RegistrationDate" DESC NULLS LAST, n."Id" DESC LIMIT 1) AS "LicenseNumber"
    FROM stockroom."FleetItemFuelCost" t
        JOIN stockroom."FleetItem" fi ON fi."Id" = t."FleetItemId"
        LEFT JOIN stockroom."AssetItem" a ON a."Id" = fi."AssetItemId"
        LEFT JOIN "SupplierItem" si ON si."Id" = a."SupplierItemId"
        LEFT JOIN "Item" it ON it."Item_ID" = si."ItemId"
        LEFT JOIN "ItemMaker" m ON m."Id" = si."MakerId"
        LEFT JOIN stockroom."AssetOwnership" o ON o."Id" = a."OwnershipId"
        LEFT JOIN "Department" od ON od."Id" = o."DepartmentId"
        LEFT JOIN "User_Master" ou ON ou."User_Id" = o."UserId"
        LEFT JOIN stockroom."AssetUsage" u ON u."Id" = a."UsageId"
        LEFT JOIN "Department" ud ON ud."Id" = u."DepartmentId"
        LEFT JOIN "User_Master" uu ON uu."User_Id" = u."UserId"
        LEFT JOIN "DeliveryLocation" l ON l."Id" = a."LocationId"
        LEFT JOIN stockroom."LocationSection" ls ON ls."Id" = fi."LocationSectionId"
        LEFT JOIN stockroom."StockItemInstanceInfo" ii ON ii."Id" = a."AssetItemInstanceInfoId"
$q$ $f$;

CREATE FUNCTION stockroom."qvFleetFuelCosts_GetBySearchParameters"("UserId" integer, "ProductName" text, "MakerName" text, "DepartmentName" text, "UserName" text, "LocationName" text, "Identifier" text, "LicenseNumber" text, "Attributes" text, "TransactionDateFrom" timestamp, "TransactionDateTo" timestamp, "TransactionId" text, "Location" text, "InputType" integer, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."qvFleetFuelCosts_Select"() || ' WHERE ($1->>''UserId'')::integer IS NOT NULL AND (($1->>''ProductName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'') AND (($1->>''MakerName'')::text IS NULL OR m."Name" ILIKE ''%'' || ($1->>''MakerName'')::text || ''%'') AND (($1->>''DepartmentName'')::text IS NULL OR od."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'' OR ud."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'') AND (($1->>''UserName'')::text IS NULL OR concat_ws('' '', ou."User_FirstName", ou."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'' OR concat_ws('' '', uu."User_FirstName", uu."User_LastName") ILIKE ''%'' || ($1->>''UserName'')::text || ''%'') AND (($1->>''LocationName'')::text IS NULL OR l."Name" ILIKE ''%'' || ($1->>''LocationName'')::text || ''%'') AND (($1->>''Identifier'')::text IS NULL OR ii."Identifier" ILIKE ''%'' || ($1->>''Identifier'')::text || ''%'') AND (($1->>''LicenseNumber'')::text IS NULL OR EXISTS (SELECT 1 FROM stockroom."FleetItemLicense" n WHERE n."FleetItemId" = fi."Id" AND n."Number" ILIKE ''%'' || ($1->>''LicenseNumber'')::text || ''%'')) AND TRUE AND (($1->>''TransactionDateFrom'')::timestamp IS NULL OR t."TransactionDate" >= ($1->>''TransactionDateFrom'')::timestamp) AND (($1->>''TransactionDateTo'')::timestamp IS NULL OR t."TransactionDate" < ($1->>''TransactionDateTo'')::timestamp + interval ''1 day'') AND (($1->>''TransactionId'')::text IS NULL OR t."TransactionId" ILIKE ''%'' || ($1->>''TransactionId'')::text || ''%'') AND (($1->>''Location'')::text IS NULL OR t."Location" ILIKE ''%'' || ($1->>''Location'')::text || ''%'') AND (coalesce(($1->>''InputType'')::integer, 0) = 0 OR t."InputType" = ($1->>''InputType'')::integer) AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT fi."IsDeleted")',
        jsonb_build_object('UserId', "UserId", 'ProductName', "ProductName", 'MakerName', "MakerName", 'DepartmentName', "DepartmentName", 'UserName', "UserName", 'LocationName', "LocationName", 'Identifier', "Identifier", 'LicenseNumber', "LicenseNumber", 'Attributes', "Attributes", 'TransactionDateFrom', "TransactionDateFrom", 'TransactionDateTo', "TransactionDateTo", 'TransactionId', "TransactionId", 'Location', "Location", 'InputType', "InputType", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetItemFuelCost_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemFuelCost" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
