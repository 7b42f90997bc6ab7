-- shared.SupplierItemPriceAuditTrail (SupplierItemPriceAuditTrail) and its procedures.
CREATE TABLE shared."SupplierItemPriceAuditTrail" (
    "Id" serial,
    "Date" timestamp NOT NULL,
    "Price" numeric,
    "SupplierItemId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."SupplierItemPriceAuditTrail_Insert"(INOUT "Id" integer, "Date" timestamp, "Price" numeric, "SupplierItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."SupplierItemPriceAuditTrail" ("Date", "Price", "SupplierItemId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("SupplierItemPriceAuditTrail_Insert"."Date", "SupplierItemPriceAuditTrail_Insert"."Price", "SupplierItemPriceAuditTrail_Insert"."SupplierItemId", "SupplierItemPriceAuditTrail_Insert"."CreatedBy", "SupplierItemPriceAuditTrail_Insert"."CreatedOn", "SupplierItemPriceAuditTrail_Insert"."ModifiedBy", "SupplierItemPriceAuditTrail_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."SupplierItemPriceAuditTrail_Update"("Id" integer, "Date" timestamp, "Price" numeric, "SupplierItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."SupplierItemPriceAuditTrail" t SET "Date" = "SupplierItemPriceAuditTrail_Update"."Date", "Price" = "SupplierItemPriceAuditTrail_Update"."Price", "SupplierItemId" = "SupplierItemPriceAuditTrail_Update"."SupplierItemId", "CreatedBy" = "SupplierItemPriceAuditTrail_Update"."CreatedBy", "CreatedOn" = "SupplierItemPriceAuditTrail_Update"."CreatedOn", "ModifiedBy" = "SupplierItemPriceAuditTrail_Update"."ModifiedBy", "ModifiedOn" = "SupplierItemPriceAuditTrail_Update"."ModifiedOn"
        WHERE t."Id" = "SupplierItemPriceAuditTrail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."SupplierItemPriceAuditTrail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."SupplierItemPriceAuditTrail" t WHERE t."Id" = "SupplierItemPriceAuditTrail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Prices with their supplier item's code and its supplier's name.
CREATE FUNCTION shared."SupplierItemPriceAuditTrail_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, si."Code", s."Name" AS "SupplierName"
        FROM shared."SupplierItemPriceAuditTrail" t LEFT JOIN "SupplierItem" si ON si."Id" = t."SupplierItemId" LEFT JOIN "Supplier" s ON s."Id" = si."SupplierId"' $f$;

CREATE FUNCTION shared."SupplierItemPriceAuditTrail_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"(shared."SupplierItemPriceAuditTrail_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

-- The price history of an item's supplier item, found by the item, the supplier item's code and
-- its supplier, newest first unless another order is asked for.
CREATE FUNCTION shared."SupplierItemPriceAuditTrail_GetByItemCodeAndSupplier"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "ItemId" integer DEFAULT NULL, "Code" varchar DEFAULT NULL,
    "SupplierId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."SupplierItemPriceAuditTrail_Select"() || '
        WHERE si."ItemId" = ($1->>''ItemId'')::integer AND si."Code" IS NOT DISTINCT FROM ($1->>''Code'')::varchar AND si."SupplierId" = ($1->>''SupplierId'')::integer',
        jsonb_build_object('ItemId', "ItemId", 'Code', "Code", 'SupplierId', "SupplierId"), "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END, "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- Every price change, newest first unless another order is asked for.
CREATE FUNCTION shared."SupplierItemPriceAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."SupplierItemPriceAuditTrail_Select"(), NULL, "PageNumber", "RowsPerPage", "OrderBy",
        CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END, "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The price history's search: each given value narrows (the supplier item's code and description,
-- its item's name, the price from and to, the supplier, the item, Status as the supplier item active
-- or not); archived supplier items' changes only with IncludeArchived. Newest first unless asked otherwise.
CREATE FUNCTION shared."SupplierItemPriceAuditTrail_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL,
    "Description" varchar DEFAULT NULL, "PriceFrom" numeric DEFAULT NULL, "PriceTo" numeric DEFAULT NULL, "SupplierId" integer DEFAULT NULL,
    "ItemId" integer DEFAULT NULL, "Status" boolean DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."SupplierItemPriceAuditTrail_Select"() || '
        WHERE (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT si."IsDeleted")
            AND ($1->>''Code'' IS NULL OR si."Code" ILIKE ''%'' || ($1->>''Code'') || ''%'')
            AND ($1->>''Name'' IS NULL OR EXISTS (SELECT 1 FROM "Item" i WHERE i."Item_ID" = si."ItemId" AND i."Item_Name" ILIKE ''%'' || ($1->>''Name'') || ''%''))
            AND ($1->>''Description'' IS NULL OR si."Description" ILIKE ''%'' || ($1->>''Description'') || ''%'')
            AND ($1->>''PriceFrom'' IS NULL OR t."Price" >= ($1->>''PriceFrom'')::numeric)
            AND ($1->>''PriceTo'' IS NULL OR t."Price" <= ($1->>''PriceTo'')::numeric)
            AND ($1->>''SupplierId'' IS NULL OR si."SupplierId" = ($1->>''SupplierId'')::integer)
            AND ($1->>''ItemId'' IS NULL OR si."ItemId" = ($1->>''ItemId'')::integer)
            AND ($1->>''Status'' IS NULL OR si."IsActive" = ($1->>''Status'')::boolean)',
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Description', "Description", 'PriceFrom', "PriceFrom", 'PriceTo', "PriceTo",
            'SupplierId', "SupplierId", 'ItemId', "ItemId", 'Status', "Status", 'IncludeArchived', "IncludeArchived"),
        "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END, "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- qvSupplierItemPriceAuditTrailExport: each price change of a supplier item, with the item and
-- supplier columns of the items export (Item_ExportSelect), the price it was changed to and who
-- changed it when; all of them, or those whose item the items export's search finds.
CREATE FUNCTION shared."qvSupplierItemPriceAuditTrailExport_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT e."Item_ID", e."Item_Name", e."Item_Description", e."IsActive", e."IsDelete", e."sageimported", e."UseAssigneeLocation",
            e."IsAsset", e."IsStockable", e."IsPurchasable", e."IsVehicle", e."MakerId", e."GLDescription", e."ItemCategoryName", e."ItemCategoryCode",
            e."ItemMasterCategoryName", e."ItemMasterCategoryCode", e."CategoryId", e."MakerName", e."GLCodeName", e."SupplierName", e."SupplierDefaultCode",
            e."Supplier_Address", e."Supplier_Phone", e."Supplier_Email", e."Supplier_Fax", e."Supplier_Contact_Name", e."Supplier_Contact_Email",
            e."Supp_Currency", e."Supplier_Contact_Phone", e."Supplier_Comment", e."Currency_Name", e."CurrencyThreeLetterCode", e."Currency_Symbol",
            e."SupplierItemCode", e."SupplierItemDescription", e."TaxCode", p."Price" AS "SupplierItemPrice", e."SupplierItemUnitOfMeasure",
            e."SupplierItemDistributionSize", e."CompanyCode", concat_ws('' '', u."User_FirstName", u."User_LastName") AS "CreatedByName", p."CreatedOn", p."Id"
        FROM (' || "Item_ExportSelect"() || ' WHERE ' || "Item_ExportSearch"() || ') e JOIN shared."SupplierItemPriceAuditTrail" p ON p."SupplierItemId" = e."SupplierItemId"
            LEFT JOIN "User_Master" u ON u."User_Id" = p."CreatedBy"' $f$;

CREATE FUNCTION shared."qvSupplierItemPriceAuditTrailExport_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."qvSupplierItemPriceAuditTrailExport_Select"(), jsonb_build_object('IncludeArchived', true), "PageNumber", "RowsPerPage", "OrderBy",
        "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Item_Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION shared."qvSupplierItemPriceAuditTrailExport_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL,
    "CategoryId" integer DEFAULT NULL, "Status" boolean DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, "SupplierId" integer DEFAULT NULL,
    "MakerId" integer DEFAULT NULL, "ItemAccountId" integer DEFAULT NULL, "IsPurchasable" boolean DEFAULT NULL, "IsStockable" boolean DEFAULT NULL,
    "Attributes" varchar DEFAULT NULL, "MasterCategoryId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."qvSupplierItemPriceAuditTrailExport_Select"(),
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Description', "Description", 'CategoryId', "CategoryId", 'Status', "Status",
            'IncludeArchived', "IncludeArchived", 'SupplierId', "SupplierId", 'MakerId', "MakerId", 'ItemAccountId', "ItemAccountId",
            'IsPurchasable', "IsPurchasable", 'IsStockable', "IsStockable", 'MasterCategoryId', "MasterCategoryId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Item_Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;
