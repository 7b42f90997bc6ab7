-- stockroom.StockItemInstanceInfo (StockItemInstanceInfo) and its procedures.
CREATE TABLE stockroom."StockItemInstanceInfo" (
    "Id" serial,
    "Booked" boolean NOT NULL,
    "ExpirationDate" timestamp,
    "Identifier" varchar,
    "Information" varchar,
    "LocationSectionId" integer,
    "OperatorUserId" integer,
    "OwnerDepartmentId" integer,
    "ServiceDate" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of a StockItemInstanceInfo selects (t); run as dynamic SQL.
CREATE FUNCTION stockroom."StockItemInstanceInfo_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, ls."LocationId", od."Name" AS "OwnerDepartmentName",
            concat_ws(' ', op."User_FirstName", op."User_LastName") AS "OperatorUserName", sd."StockItemBatchId",
            coalesce(a."IsOwnerAvailable", false) AS "IsOwnerAvailable", coalesce(a."IsOperatorAvailable", false) AS "IsOperatorAvailable"
        FROM stockroom."StockItemInstanceInfo" t LEFT JOIN stockroom."LocationSection" ls ON ls."Id" = t."LocationSectionId"
            LEFT JOIN "Department" od ON od."Id" = t."OwnerDepartmentId" LEFT JOIN "User_Master" op ON op."User_Id" = t."OperatorUserId"
            LEFT JOIN LATERAL (SELECT d.* FROM stockroom."StockItemDistributionDetail" dd JOIN stockroom."StockItemDistribution" d ON d."Id" = dd."StockItemDistributionId"
                WHERE dd."StockItemInstanceInfoId" = t."Id" AND dd."IsActive" AND NOT dd."IsDeleted" ORDER BY dd."Id" DESC LIMIT 1) sd ON true
            LEFT JOIN "ItemAccount" a ON a."Id" = sd."ItemAccountId"
$q$ $f$;

-- One instance, with its section's location, its owner department's and operator's names, and the
-- stock item distribution that holds it now (its active detail, the latest): its batch and whether its
-- item account takes an owner and an operator.
CREATE FUNCTION stockroom."StockItemInstanceInfo_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION stockroom."StockItemInstanceInfo_Insert"(INOUT "Id" integer, "Booked" boolean, "ExpirationDate" timestamp, "Identifier" varchar, "Information" varchar, "LocationSectionId" integer, "OperatorUserId" integer, "OwnerDepartmentId" integer, "ServiceDate" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemInstanceInfo" ("Booked", "ExpirationDate", "Identifier", "Information", "LocationSectionId", "OperatorUserId", "OwnerDepartmentId", "ServiceDate")
        VALUES ("StockItemInstanceInfo_Insert"."Booked", "StockItemInstanceInfo_Insert"."ExpirationDate", "StockItemInstanceInfo_Insert"."Identifier", "StockItemInstanceInfo_Insert"."Information", "StockItemInstanceInfo_Insert"."LocationSectionId", "StockItemInstanceInfo_Insert"."OperatorUserId", "StockItemInstanceInfo_Insert"."OwnerDepartmentId", "StockItemInstanceInfo_Insert"."ServiceDate")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemInstanceInfo_Update"("Id" integer, "Booked" boolean, "ExpirationDate" timestamp, "Identifier" varchar, "Information" varchar, "LocationSectionId" integer, "OperatorUserId" integer, "OwnerDepartmentId" integer, "ServiceDate" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemInstanceInfo" t SET "Booked" = "StockItemInstanceInfo_Update"."Booked", "ExpirationDate" = "StockItemInstanceInfo_Update"."ExpirationDate", "Identifier" = "StockItemInstanceInfo_Update"."Identifier", "Information" = "StockItemInstanceInfo_Update"."Information", "LocationSectionId" = "StockItemInstanceInfo_Update"."LocationSectionId", "OperatorUserId" = "StockItemInstanceInfo_Update"."OperatorUserId", "OwnerDepartmentId" = "StockItemInstanceInfo_Update"."OwnerDepartmentId", "ServiceDate" = "StockItemInstanceInfo_Update"."ServiceDate"
        WHERE t."Id" = "StockItemInstanceInfo_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemInstanceInfo_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemInstanceInfo" t WHERE t."Id" = "StockItemInstanceInfo_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every row.
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances of a comma-separated list of ids.
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE t."Id" = ANY (string_to_array(nullif(($1->>''IdCollection'')::text, ''''), '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances a batch holds now, whose identifier holds the search string when one is given.
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetByBatch"("BatchId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE sd."StockItemBatchId" = ($1->>''BatchId'')::integer AND ($1->>''SearchString'' IS NULL OR coalesce(t."Identifier", '''') ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('BatchId', "BatchId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances a distribution holds (its active details), whose identifier holds the search string when one is given.
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetByDistribution"("StockItemDistributionId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE t."Id" IN (SELECT dd."StockItemInstanceInfoId" FROM stockroom."StockItemDistributionDetail" dd WHERE dd."StockItemDistributionId" = ($1->>''StockItemDistributionId'')::integer AND dd."IsActive" AND NOT dd."IsDeleted") AND ($1->>''SearchString'' IS NULL OR coalesce(t."Identifier", '''') ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('StockItemDistributionId', "StockItemDistributionId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances of an item held at a section of a storage location.
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetByItemAndLocationSection"("ItemId" integer, "LocationSectionId" integer, "LocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE sd."StockItemId" IN (SELECT si."Id" FROM stockroom."StockItem" si WHERE si."ItemId" = ($1->>''ItemId'')::integer) AND t."LocationSectionId" = ($1->>''LocationSectionId'')::integer AND ls."LocationId" = ($1->>''LocationId'')::integer',
        jsonb_build_object('ItemId', "ItemId", 'LocationSectionId', "LocationSectionId", 'LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances of an item a user operates.
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetByItemAndUser"("ItemId" integer, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE sd."StockItemId" IN (SELECT si."Id" FROM stockroom."StockItem" si WHERE si."ItemId" = ($1->>''ItemId'')::integer) AND t."OperatorUserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('ItemId', "ItemId", 'UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances received for a line of a purchase order (through the requisition lines that took them in).
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetByPurchaseOrderAndPurchaseRequestOrderItem"("PurchaseOrderId" integer, "PurchaseRequestOrderItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE t."Id" IN (SELECT rd."StockItemInstanceInfoId" FROM stockroom."StockRequisitionItemDistributionDetail" rd JOIN stockroom."StockRequisitionItemDistribution" r ON r."Id" = rd."StockRequisitionItemDistributionId" JOIN stockroom."StockRequisitionItem" ri ON ri."Id" = r."StockRequisitionItemId" JOIN "PurchaseRequestOrderItem" poi ON poi."Id" = ri."PurchaseRequestOrderItemId" WHERE poi."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer AND poi."Id" = ($1->>''PurchaseRequestOrderItemId'')::integer)',
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId", 'PurchaseRequestOrderItemId', "PurchaseRequestOrderItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances of an item at a storage location that can go in a shipment: not booked, or booked in that shipment; each given search string, item account and batch unit narrows.
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetByItemAndLocation"("ItemId" integer, "LocationId" integer, "SearchString" varchar, "ShipmentId" integer, "UnitOfMeasureId" integer, "ItemAccountId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE sd."StockItemId" IN (SELECT si."Id" FROM stockroom."StockItem" si WHERE si."ItemId" = ($1->>''ItemId'')::integer) AND ls."LocationId" = ($1->>''LocationId'')::integer AND ($1->>''SearchString'' IS NULL OR coalesce(t."Identifier", '''') ILIKE ''%'' || ($1->>''SearchString'') || ''%'') AND ($1->>''ItemAccountId'' IS NULL OR sd."ItemAccountId" = ($1->>''ItemAccountId'')::integer) AND ($1->>''UnitOfMeasureId'' IS NULL OR sd."StockItemBatchId" IN (SELECT b."Id" FROM stockroom."StockItemBatch" b WHERE b."UnitOfMeasureId" = ($1->>''UnitOfMeasureId'')::integer)) AND (NOT t."Booked" OR t."Id" IN (SELECT sdd."StockItemInstanceInfoId" FROM stockroom."ShipmentItemDistributionDetail" sdd JOIN stockroom."ShipmentItemDistribution" sid ON sid."Id" = sdd."ShipmentItemDistributionId" WHERE sid."ShipmentId" = ($1->>''ShipmentId'')::integer))',
        jsonb_build_object('ItemId', "ItemId", 'LocationId', "LocationId", 'SearchString', "SearchString", 'ShipmentId', "ShipmentId", 'UnitOfMeasureId', "UnitOfMeasureId", 'ItemAccountId', "ItemAccountId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances of an item under an item account at a storage location received for a purchase order, whose identifier holds the search string when one is given.
CREATE FUNCTION stockroom."StockItemInstanceInfo_GetByItemLocationAccountAndOrder"("ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "PurchaseOrderId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockItemInstanceInfo_Select"() || ' WHERE sd."StockItemId" IN (SELECT si."Id" FROM stockroom."StockItem" si WHERE si."ItemId" = ($1->>''ItemId'')::integer) AND ls."LocationId" = ($1->>''LocationId'')::integer AND sd."ItemAccountId" = ($1->>''ItemAccountId'')::integer AND t."Id" IN (SELECT rd."StockItemInstanceInfoId" FROM stockroom."StockRequisitionItemDistributionDetail" rd JOIN stockroom."StockRequisitionItemDistribution" r ON r."Id" = rd."StockRequisitionItemDistributionId" JOIN stockroom."StockRequisitionItem" ri ON ri."Id" = r."StockRequisitionItemId" JOIN "PurchaseRequestOrderItem" poi ON poi."Id" = ri."PurchaseRequestOrderItemId" WHERE poi."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer) AND ($1->>''SearchString'' IS NULL OR coalesce(t."Identifier", '''') ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId", 'PurchaseOrderId', "PurchaseOrderId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvStockItemInstanceInfo: each instance (t) with its latest detail (the active one first): the distribution
-- that holds it, read through qvStockItemDistribution (item, batch, stock, location, department, user),
-- its item account's flags, its operator's and owner department's names. Run as dynamic SQL.
CREATE FUNCTION stockroom."qvStockItemInstanceInfo_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", q."BatchIdentifier", t."Booked", q."CategoryName", d."ItemCode" AS "Code", q."DepartmentId", q."DepartmentName",
        q."ItemDescription" AS "Description", t."ExpirationDate", t."Identifier", t."Information", coalesce(dd."IsActive", false) AS "IsActive",
        coalesce(dd."IsDeleted", false) AS "IsDeleted", coalesce(a."IsExpirationDateRequired", false) AS "IsExpirationDateRequired",
        coalesce(a."IsIdentifierRequired", false) AS "IsIdentifierRequired", coalesce(a."IsOperatorAvailable", false) AS "IsOperatorAvailable",
        coalesce(a."IsOwnerAvailable", false) AS "IsOwnerAvailable", coalesce(a."IsServiceDateRequired", false) AS "IsServiceDateRequired",
        coalesce(dd."IsShipped", false) AS "IsShipped", q."LocationId" IS NOT NULL AS "IsStorageLocation", q."ItemAccountId", q."ItemAccountName",
        a."MasterItemAccountId", q."ItemId", q."MakerName" AS "ItemMake", q."ItemName", q."LocationId", q."LocationName", t."LocationSectionId", q."MakerId",
        nullif(concat_ws(' ', op."User_FirstName", op."User_LastName"), '') AS "OperatorUserFullName", t."OperatorUserId", t."OwnerDepartmentId",
        od."Name" AS "OwnerDepartmentName", q."ReceivedDate", q."RequisitionNumber", t."ServiceDate", q."StockId", q."StockItemBatchId",
        dd."StockItemDistributionId", q."StockRequisitionId", q."UnitOfMeasure", q."UnitOfMeasureId", q."UserFullName", q."UserId"
    FROM stockroom."StockItemInstanceInfo" t
        LEFT JOIN LATERAL (SELECT x.* FROM stockroom."StockItemDistributionDetail" x WHERE x."StockItemInstanceInfoId" = t."Id"
            ORDER BY x."IsActive" DESC, x."Id" DESC LIMIT 1) dd ON true
        LEFT JOIN stockroom."StockItemDistribution" d ON d."Id" = dd."StockItemDistributionId"
        LEFT JOIN ($q$ || stockroom."qvStockItemDistribution_Select"() || $q$) q ON q."Id" = dd."StockItemDistributionId"
        LEFT JOIN "ItemAccount" a ON a."Id" = q."ItemAccountId"
        LEFT JOIN "User_Master" op ON op."User_Id" = t."OperatorUserId" LEFT JOIN "Department" od ON od."Id" = t."OwnerDepartmentId"
$q$ $f$;

-- Equipment (instances) whose identifier, item name or code holds the search string when given; only valid ones (held by an active detail) when asked; of a user's stock or operated by the user, and of a department's stock or owned by it, when given.
CREATE FUNCTION stockroom."qvStockItemInstanceInfo_GetByEquipmentSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "DepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemInstanceInfo_Select"() || ') t' || ' WHERE ($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Identifier", t."ItemName", t."Code") ILIKE ''%'' || ($1->>''SearchString'') || ''%'') AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (t."IsActive" AND NOT t."IsDeleted")) AND (($1->>''UserId'')::integer IS NULL OR t."UserId" = ($1->>''UserId'')::integer OR t."OperatorUserId" = ($1->>''UserId'')::integer) AND (($1->>''DepartmentId'')::integer IS NULL OR t."DepartmentId" = ($1->>''DepartmentId'')::integer OR t."OwnerDepartmentId" = ($1->>''DepartmentId'')::integer)',
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid", 'UserId', "UserId", 'DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances each given argument narrows: stock user and department, item name and maker (part of them), category, item account, identifier, location name, service and expiration date ranges, receiving document (its requisition number), operator, master item account; written-off ones (no active detail) only when asked. The signed-in user and Attributes are not used.
CREATE FUNCTION stockroom."qvStockItemInstanceInfo_GetBySearchParameters"("UserId" integer, "StockUserId" integer, "StockDepartmentId" integer, "ItemName" varchar, "ItemMaker" varchar, "CategoryId" integer, "ItemAccountId" integer, "Identifier" varchar, "DeliveryLocationName" varchar, "ServiceDateFrom" timestamp, "ServiceDateTo" timestamp, "ExpirationDateFrom" timestamp, "ExpirationDateTo" timestamp, "StockReceivingDocument" varchar, "Attributes" varchar, "IncludeWrittenOff" boolean, "OperatorUserId" integer, "MasterItemAccountId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemInstanceInfo_Select"() || ') t' || ' WHERE (($1->>''StockUserId'')::integer IS NULL OR t."UserId" = ($1->>''StockUserId'')::integer) AND (($1->>''StockDepartmentId'')::integer IS NULL OR t."DepartmentId" = ($1->>''StockDepartmentId'')::integer) AND ($1->>''ItemName'' IS NULL OR t."ItemName" ILIKE ''%'' || ($1->>''ItemName'') || ''%'') AND ($1->>''ItemMaker'' IS NULL OR t."ItemMake" ILIKE ''%'' || ($1->>''ItemMaker'') || ''%'') AND (($1->>''CategoryId'')::integer IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = t."ItemId" AND ic."CategoryId" = ($1->>''CategoryId'')::integer)) AND (($1->>''ItemAccountId'')::integer IS NULL OR t."ItemAccountId" = ($1->>''ItemAccountId'')::integer) AND ($1->>''Identifier'' IS NULL OR t."Identifier" ILIKE ''%'' || ($1->>''Identifier'') || ''%'') AND ($1->>''DeliveryLocationName'' IS NULL OR t."LocationName" ILIKE ''%'' || ($1->>''DeliveryLocationName'') || ''%'') AND (($1->>''ServiceDateFrom'')::timestamp IS NULL OR t."ServiceDate" >= ($1->>''ServiceDateFrom'')::timestamp) AND (($1->>''ServiceDateTo'')::timestamp IS NULL OR t."ServiceDate" <= ($1->>''ServiceDateTo'')::timestamp) AND (($1->>''ExpirationDateFrom'')::timestamp IS NULL OR t."ExpirationDate" >= ($1->>''ExpirationDateFrom'')::timestamp) AND (($1->>''ExpirationDateTo'')::timestamp IS NULL OR t."ExpirationDate" <= ($1->>''ExpirationDateTo'')::timestamp) AND ($1->>''StockReceivingDocument'' IS NULL OR t."RequisitionNumber" ILIKE ''%'' || ($1->>''StockReceivingDocument'') || ''%'') AND (coalesce(($1->>''IncludeWrittenOff'')::boolean, false) OR (t."IsActive" AND NOT t."IsDeleted")) AND (($1->>''OperatorUserId'')::integer IS NULL OR t."OperatorUserId" = ($1->>''OperatorUserId'')::integer) AND (($1->>''MasterItemAccountId'')::integer IS NULL OR t."MasterItemAccountId" = ($1->>''MasterItemAccountId'')::integer)',
        jsonb_build_object('UserId', "UserId", 'StockUserId', "StockUserId", 'StockDepartmentId', "StockDepartmentId", 'ItemName', "ItemName", 'ItemMaker', "ItemMaker", 'CategoryId', "CategoryId", 'ItemAccountId', "ItemAccountId", 'Identifier', "Identifier", 'DeliveryLocationName', "DeliveryLocationName", 'ServiceDateFrom', "ServiceDateFrom", 'ServiceDateTo', "ServiceDateTo", 'ExpirationDateFrom', "ExpirationDateFrom", 'ExpirationDateTo', "ExpirationDateTo", 'StockReceivingDocument', "StockReceivingDocument", 'Attributes', "Attributes", 'IncludeWrittenOff', "IncludeWrittenOff", 'OperatorUserId', "OperatorUserId", 'MasterItemAccountId', "MasterItemAccountId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The instances of a comma-separated list of ids.
CREATE FUNCTION stockroom."qvStockItemInstanceInfo_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemInstanceInfo_Select"() || ') t' || ' WHERE t."Id" = ANY (string_to_array(nullif(($1->>''IdCollection'')::text, ''''), '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The valid instances in a user's stock, matching the search string when given.
CREATE FUNCTION stockroom."qvStockItemInstanceInfo_GetByUser"("UserId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemInstanceInfo_Select"() || ') t' || ' WHERE t."UserId" = ($1->>''UserId'')::integer AND t."IsActive" AND NOT t."IsDeleted" AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Identifier", t."ItemName", t."Code") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('UserId', "UserId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The valid instances in a department's stock, matching the search string when given.
CREATE FUNCTION stockroom."qvStockItemInstanceInfo_GetByDepartment"("DepartmentId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemInstanceInfo_Select"() || ') t' || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer AND t."IsActive" AND NOT t."IsDeleted" AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Identifier", t."ItemName", t."Code") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('DepartmentId', "DepartmentId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The valid instances of an item under an item account at a storage location received for a purchase order, matching the search string when given.
CREATE FUNCTION stockroom."qvStockItemInstanceInfo_GetByItemLocationAccountAndOrder"("ItemId" integer, "LocationId" integer, "ItemAccountId" integer, "PurchaseOrderId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || stockroom."qvStockItemInstanceInfo_Select"() || ') t' || ' WHERE t."ItemId" = ($1->>''ItemId'')::integer AND t."LocationId" = ($1->>''LocationId'')::integer AND t."ItemAccountId" = ($1->>''ItemAccountId'')::integer AND t."IsActive" AND NOT t."IsDeleted" AND t."Id" IN (SELECT rd."StockItemInstanceInfoId" FROM stockroom."StockRequisitionItemDistributionDetail" rd JOIN stockroom."StockRequisitionItemDistribution" r ON r."Id" = rd."StockRequisitionItemDistributionId" JOIN stockroom."StockRequisitionItem" ri ON ri."Id" = r."StockRequisitionItemId" JOIN "PurchaseRequestOrderItem" poi ON poi."Id" = ri."PurchaseRequestOrderItemId" WHERE poi."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer) AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Identifier", t."ItemName", t."Code") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('ItemId', "ItemId", 'LocationId', "LocationId", 'ItemAccountId', "ItemAccountId", 'PurchaseOrderId', "PurchaseOrderId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
