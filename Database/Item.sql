-- dbo.Item (Item) and its procedures.
CREATE TABLE "Item" (
    "Item_ID" serial,
    "Item_Name" varchar,
    "Item_Code" varchar,
    "Item_Description" varchar,
    "IsActive" boolean NOT NULL,
    "IsDelete" boolean NOT NULL,
    "IsStockable" boolean NOT NULL,
    "IsPurchasable" boolean NOT NULL,
    "IsVehicle" boolean NOT NULL,
    "sageimported" integer NOT NULL,
    "GeneralLedgerId" integer,
    "TaxId" integer,
    "MakerId" integer,
    "BaseUnitOfMeasureId" integer,
    "ItemAccountId" integer,
    "HasIdentification" boolean NOT NULL,
    "HasExpirationDate" boolean NOT NULL,
    "HasServiceDate" boolean NOT NULL,
    "Guid" uuid NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Item_ID")
);

CREATE FUNCTION "Item_Get"("Item_ID" integer) RETURNS SETOF "Item"
LANGUAGE sql AS $$
    SELECT * FROM "Item" t WHERE t."Item_ID" = "Item_Get"."Item_ID"
$$;

CREATE FUNCTION "Item_Insert"(INOUT "Item_ID" integer, "Item_Name" varchar, "Item_Code" varchar, "Item_Description" varchar, "IsActive" boolean, "IsDelete" boolean, "IsStockable" boolean, "IsPurchasable" boolean, "IsVehicle" boolean, "sageimported" integer, "GeneralLedgerId" integer, "TaxId" integer, "MakerId" integer, "BaseUnitOfMeasureId" integer, "ItemAccountId" integer, "HasIdentification" boolean, "HasExpirationDate" boolean, "HasServiceDate" boolean, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Item" ("Item_Name", "Item_Code", "Item_Description", "IsActive", "IsDelete", "IsStockable", "IsPurchasable", "IsVehicle", "sageimported", "GeneralLedgerId", "TaxId", "MakerId", "BaseUnitOfMeasureId", "ItemAccountId", "HasIdentification", "HasExpirationDate", "HasServiceDate", "Guid", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Item_Insert"."Item_Name", "Item_Insert"."Item_Code", "Item_Insert"."Item_Description", "Item_Insert"."IsActive", "Item_Insert"."IsDelete", "Item_Insert"."IsStockable", "Item_Insert"."IsPurchasable", "Item_Insert"."IsVehicle", "Item_Insert"."sageimported", "Item_Insert"."GeneralLedgerId", "Item_Insert"."TaxId", "Item_Insert"."MakerId", "Item_Insert"."BaseUnitOfMeasureId", "Item_Insert"."ItemAccountId", "Item_Insert"."HasIdentification", "Item_Insert"."HasExpirationDate", "Item_Insert"."HasServiceDate", "Item_Insert"."Guid", "Item_Insert"."CreatedBy", "Item_Insert"."CreatedOn", "Item_Insert"."ModifiedBy", "Item_Insert"."ModifiedOn")
        RETURNING "Item_ID", 1
$$;

CREATE FUNCTION "Item_Update"("Item_ID" integer, "Item_Name" varchar, "Item_Code" varchar, "Item_Description" varchar, "IsActive" boolean, "IsDelete" boolean, "IsStockable" boolean, "IsPurchasable" boolean, "IsVehicle" boolean, "sageimported" integer, "GeneralLedgerId" integer, "TaxId" integer, "MakerId" integer, "BaseUnitOfMeasureId" integer, "ItemAccountId" integer, "HasIdentification" boolean, "HasExpirationDate" boolean, "HasServiceDate" boolean, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Item" t SET "Item_Name" = "Item_Update"."Item_Name", "Item_Code" = "Item_Update"."Item_Code", "Item_Description" = "Item_Update"."Item_Description", "IsActive" = "Item_Update"."IsActive", "IsDelete" = "Item_Update"."IsDelete", "IsStockable" = "Item_Update"."IsStockable", "IsPurchasable" = "Item_Update"."IsPurchasable", "IsVehicle" = "Item_Update"."IsVehicle", "sageimported" = "Item_Update"."sageimported", "GeneralLedgerId" = "Item_Update"."GeneralLedgerId", "TaxId" = "Item_Update"."TaxId", "MakerId" = "Item_Update"."MakerId", "BaseUnitOfMeasureId" = "Item_Update"."BaseUnitOfMeasureId", "ItemAccountId" = "Item_Update"."ItemAccountId", "HasIdentification" = "Item_Update"."HasIdentification", "HasExpirationDate" = "Item_Update"."HasExpirationDate", "HasServiceDate" = "Item_Update"."HasServiceDate", "Guid" = "Item_Update"."Guid", "CreatedBy" = "Item_Update"."CreatedBy", "CreatedOn" = "Item_Update"."CreatedOn", "ModifiedBy" = "Item_Update"."ModifiedBy", "ModifiedOn" = "Item_Update"."ModifiedOn"
        WHERE t."Item_ID" = "Item_Update"."Item_ID" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Item_Delete"("Item_ID" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Item" t WHERE t."Item_ID" = "Item_Delete"."Item_ID" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- An item of the same name and maker (Item.Create/Update when items are unique by name and maker).
CREATE FUNCTION "Item_GetByNameMaker"("Name" varchar, "Maker" integer) RETURNS SETOF "Item"
LANGUAGE sql AS $$
    SELECT * FROM "Item" t WHERE t."Item_Name" = "Item_GetByNameMaker"."Name"
        AND t."MakerId" IS NOT DISTINCT FROM "Item_GetByNameMaker"."Maker" AND NOT t."IsDelete"
    ORDER BY t."Item_ID" LIMIT 1
$$;

-- An item can be archived unless it is still held in a stock room. PL/pgSQL: the stock tables
-- load after this file.
CREATE FUNCTION "Item_ExCanBeArchived"("ItemId" integer) RETURNS integer
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN CASE WHEN EXISTS (SELECT FROM stockroom."StockItem" s WHERE s."ItemId" = "ItemId" AND s."ActualQuantity" > 0) THEN 0 ELSE 1 END;
END
$$;

-- Items with the names their entity reads beside the row (maker, item account, base unit, tax), and
-- with a supplier given (SupplierId), that supplier's name and the price of its supplier item. The
-- lists below page them by name unless asked otherwise.
CREATE FUNCTION "Item_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, m."Name" AS "MakerName", a."Name" AS "ItemAccountName", u."Symbol" AS "BaseUnitOfMeasureSymbol",
            x."Code" AS "TaxCode", s."Name" AS "SupplierName", si."Price"::text AS "Price"
        FROM "Item" t LEFT JOIN "ItemMaker" m ON m."Id" = t."MakerId" LEFT JOIN "ItemAccount" a ON a."Id" = t."ItemAccountId"
            LEFT JOIN "UnitOfMeasure" u ON u."Id" = t."BaseUnitOfMeasureId" LEFT JOIN "Tax" x ON x."Id" = t."TaxId"
            LEFT JOIN LATERAL (SELECT * FROM "SupplierItem" si WHERE si."ItemId" = t."Item_ID" AND si."SupplierId" = ($1->>''SupplierId'')::integer
                AND NOT si."IsDeleted" ORDER BY si."Id" LIMIT 1) si ON true
            LEFT JOIN "Supplier" s ON s."Id" = si."SupplierId"' $f$;

-- The items a supplier sells (a supplier item not archived), with its price.
CREATE FUNCTION "Item_GetBySupplier"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Item_Select"() || ' WHERE t."Item_ID" IN (SELECT si."ItemId" FROM "SupplierItem" si
            WHERE si."SupplierId" = ($1->>''SupplierId'')::integer AND NOT si."IsDeleted")', jsonb_build_object('SupplierId', "SupplierId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Item_Name''', "ThenBy" => '"Item_ID"',
        "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The items not archived.
CREATE FUNCTION "Item_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Item_Select"() || ' WHERE NOT t."IsDelete"', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy",
        "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Item_Name''', "ThenBy" => '"Item_ID"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The items as the exports write them: an item with each of its supplier items (archived ones with
-- IncludeArchived; the item alone when it has none), its first category and that category's parent
-- (the master category), maker, general ledger, tax, the supplier with its currency, and who made and
-- changed the item. Items hold no asset or assignee-location flag, no company and no export attributes,
-- so those columns are false or empty.
CREATE FUNCTION "Item_ExportSelect"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT i."Item_ID", i."Item_ID" AS "Item_Id", i."Item_Code", i."IsActive", i."IsDelete", i."Item_Name", i."Item_Description",
            i."sageimported", false AS "UseAssigneeLocation", false AS "IsAsset", i."IsStockable", i."IsPurchasable", i."IsVehicle",
            i."MakerId", mk."Name" AS "MakerName", gl."Code" AS "GLCodeName", gl."Code" AS "GLCode", gl."Description" AS "GLDescription",
            cat."Name" AS "ItemCategoryName", cat."Code" AS "ItemCategoryCode", cat."Id" AS "CategoryId",
            mc."Name" AS "ItemMasterCategoryName", mc."Code" AS "ItemMasterCategoryCode",
            s."Id" AS "SupplierId", s."Code" AS "SupplierCode", s."Name" AS "SupplierName", s."Code" AS "SupplierDefaultCode",
            s."Address" AS "Supplier_Address", s."Phone" AS "Supplier_Phone", s."Email" AS "Supplier_Email", s."Fax" AS "Supplier_Fax",
            s."ContactName" AS "Supplier_Contact_Name", s."ContactEmail" AS "Supplier_Contact_Email", s."ContactPhone" AS "Supplier_Contact_Phone",
            s."Comment" AS "Supplier_Comment", s."CurrencyId" AS "Supp_Currency", cu."Name" AS "Currency_Name",
            coalesce(cu."ThreeLetterCode", s."CurrencyThreeLetterCode") AS "CurrencyThreeLetterCode", cu."Symbol" AS "Currency_Symbol",
            si."Id" AS "SupplierItemId", si."Code" AS "SupplierItemCode", si."Description" AS "SupplierItemDescription", si."Price" AS "SupplierItemPrice",
            i."HasIdentification" AS "SupplierItemHasIdentifier", coalesce(u."Symbol", si."UnitOfMeasure") AS "SupplierItemUnitOfMeasure",
            si."IdentifiableDistributionSize" AS "SupplierItemDistributionSize", si."IsActive" AS "SupplierItemIsActive", si."IsDeleted" AS "SupplierItemIsDeleted",
            x."Code" AS "TaxCode", NULL::varchar AS "CompanyCode",
            i."CreatedBy", i."CreatedOn", coalesce(i."ModifiedBy", 0) AS "ModifiedBy", i."ModifiedOn",
            concat_ws('' '', c."User_FirstName", c."User_LastName") AS "CreatedByName", concat_ws('' '', m."User_FirstName", m."User_LastName") AS "ModifiedByName",
            NULL::varchar AS "ExpAtt1", NULL::varchar AS "ExpAtt2", NULL::varchar AS "ExpAtt3", NULL::varchar AS "ExpAtt4", NULL::varchar AS "ExpAtt5",
            NULL::varchar AS "ExpAtt6", NULL::varchar AS "ExpAtt7", NULL::varchar AS "ExpAtt8", NULL::varchar AS "ExpAtt9", NULL::varchar AS "ExpAtt10"
        FROM "Item" i LEFT JOIN "SupplierItem" si ON si."ItemId" = i."Item_ID" AND (NOT si."IsDeleted" OR coalesce(($1->>''IncludeArchived'')::boolean, false))
            LEFT JOIN "Supplier" s ON s."Id" = si."SupplierId" LEFT JOIN "Currency" cu ON cu."Id" = s."CurrencyId"
            LEFT JOIN "UnitOfMeasure" u ON u."Id" = si."UnitOfMeasureId" LEFT JOIN "ItemMaker" mk ON mk."Id" = i."MakerId"
            LEFT JOIN "GeneralLedger" gl ON gl."Id" = coalesce(si."GeneralLedgerId", i."GeneralLedgerId") LEFT JOIN "Tax" x ON x."Id" = coalesce(si."TaxId", i."TaxId")
            LEFT JOIN LATERAL (SELECT ca.* FROM "ItemCategory" ic JOIN "Category" ca ON ca."Id" = ic."CategoryId" WHERE ic."ItemId" = i."Item_ID" ORDER BY ic."Id" LIMIT 1) cat ON true
            LEFT JOIN "Category" mc ON mc."Id" = cat."ParentId"
            LEFT JOIN "User_Master" c ON c."User_Id" = i."CreatedBy" LEFT JOIN "User_Master" m ON m."User_Id" = i."ModifiedBy"' $f$;

-- The items export's search: each given value narrows (item code, name, description, a category of
-- the item, a master category over one, maker, Status as active or not, general ledger, supplier,
-- item account, purchasable, stockable); archived items only with IncludeArchived.
CREATE FUNCTION "Item_ExportSearch"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT '(coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT i."IsDelete")
            AND ($1->>''Code'' IS NULL OR i."Item_Code" ILIKE ''%'' || ($1->>''Code'') || ''%'')
            AND ($1->>''Name'' IS NULL OR i."Item_Name" ILIKE ''%'' || ($1->>''Name'') || ''%'')
            AND ($1->>''Description'' IS NULL OR i."Item_Description" ILIKE ''%'' || ($1->>''Description'') || ''%'')
            AND ($1->>''CategoryId'' IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = i."Item_ID" AND ic."CategoryId" = ($1->>''CategoryId'')::integer))
            AND ($1->>''MasterCategoryId'' IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic JOIN "Category" ca ON ca."Id" = ic."CategoryId"
                WHERE ic."ItemId" = i."Item_ID" AND ($1->>''MasterCategoryId'')::integer IN (ca."Id", ca."ParentId")))
            AND ($1->>''MakerId'' IS NULL OR i."MakerId" = ($1->>''MakerId'')::integer)
            AND ($1->>''Status'' IS NULL OR i."IsActive" = ($1->>''Status'')::boolean)
            AND ($1->>''GeneralLedgerId'' IS NULL OR i."GeneralLedgerId" = ($1->>''GeneralLedgerId'')::integer)
            AND ($1->>''SupplierId'' IS NULL OR si."SupplierId" = ($1->>''SupplierId'')::integer)
            AND ($1->>''ItemAccountId'' IS NULL OR i."ItemAccountId" = ($1->>''ItemAccountId'')::integer)
            AND ($1->>''IsPurchasable'' IS NULL OR i."IsPurchasable" = ($1->>''IsPurchasable'')::boolean)
            AND ($1->>''IsStockable'' IS NULL OR i."IsStockable" = ($1->>''IsStockable'')::boolean)' $f$;

-- qvItemExport: every item (All), the items not archived (AllValid), the search's (BySearchParameters).
CREATE FUNCTION "qvItemExport_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Item_ExportSelect"(), jsonb_build_object('IncludeArchived', true), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'to_jsonb(q) -> ''Item_Name''', "ThenBy" => '"Item_ID", "SupplierItemId"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "qvItemExport_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Item_ExportSelect"() || ' WHERE NOT i."IsDelete"', jsonb_build_object('IncludeArchived', false), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'to_jsonb(q) -> ''Item_Name''', "ThenBy" => '"Item_ID", "SupplierItemId"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "qvItemExport_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL,
    "CategoryId" integer DEFAULT NULL, "Status" boolean DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, "SupplierId" integer DEFAULT NULL,
    "MakerId" integer DEFAULT NULL, "ItemAccountId" integer DEFAULT NULL, "IsPurchasable" boolean DEFAULT NULL, "IsStockable" boolean DEFAULT NULL,
    "Attributes" varchar DEFAULT NULL, "MasterCategoryId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Item_ExportSelect"() || ' WHERE ' || "Item_ExportSearch"(),
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Description', "Description", 'CategoryId', "CategoryId", 'Status', "Status",
            'IncludeArchived', "IncludeArchived", 'SupplierId', "SupplierId", 'MakerId', "MakerId", 'ItemAccountId', "ItemAccountId",
            'IsPurchasable', "IsPurchasable", 'IsStockable', "IsStockable", 'MasterCategoryId', "MasterCategoryId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Item_Name''', "ThenBy" => '"Item_ID", "SupplierItemId"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- qvItemExportToCsv: every item with its supplier items (All), or the search's (BySearchParameters).
CREATE FUNCTION "qvItemExportToCsv_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "qvItemExport_GetAll"($1, $2, $3, $4) $$;

CREATE FUNCTION "qvItemExportToCsv_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL,
    "CategoryId" integer DEFAULT NULL, "MakerId" integer DEFAULT NULL, "Status" boolean DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    "GeneralLedgerId" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "ItemAccountId" integer DEFAULT NULL, "IsPurchasable" boolean DEFAULT NULL,
    "IsStockable" boolean DEFAULT NULL, "Attributes" varchar DEFAULT NULL, "MasterCategoryId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Item_ExportSelect"() || ' WHERE ' || "Item_ExportSearch"(),
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Description', "Description", 'CategoryId', "CategoryId", 'MakerId', "MakerId", 'Status', "Status",
            'IncludeArchived', "IncludeArchived", 'GeneralLedgerId', "GeneralLedgerId", 'SupplierId', "SupplierId", 'ItemAccountId', "ItemAccountId",
            'IsPurchasable', "IsPurchasable", 'IsStockable', "IsStockable", 'MasterCategoryId', "MasterCategoryId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Item_Name''', "ThenBy" => '"Item_ID", "SupplierItemId"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;
