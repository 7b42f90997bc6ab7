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
