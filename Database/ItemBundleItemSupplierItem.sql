-- dbo.ItemBundleItemSupplierItem (ItemBundleItemSupplierItem) and its procedures.
CREATE TABLE "ItemBundleItemSupplierItem" (
    "Id" serial,
    "ItemBundleId" integer NOT NULL,
    "ItemId" integer,
    "SupplierItemId" integer,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ItemBundleItemSupplierItem_Insert"(INOUT "Id" integer, "ItemBundleId" integer, "ItemId" integer, "SupplierItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ItemBundleItemSupplierItem" ("ItemBundleId", "ItemId", "SupplierItemId")
        VALUES ("ItemBundleItemSupplierItem_Insert"."ItemBundleId", "ItemBundleItemSupplierItem_Insert"."ItemId", "ItemBundleItemSupplierItem_Insert"."SupplierItemId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ItemBundleItemSupplierItem_Update"("Id" integer, "ItemBundleId" integer, "ItemId" integer, "SupplierItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ItemBundleItemSupplierItem" t SET "ItemBundleId" = "ItemBundleItemSupplierItem_Update"."ItemBundleId", "ItemId" = "ItemBundleItemSupplierItem_Update"."ItemId", "SupplierItemId" = "ItemBundleItemSupplierItem_Update"."SupplierItemId"
        WHERE t."Id" = "ItemBundleItemSupplierItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ItemBundleItemSupplierItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ItemBundleItemSupplierItem" t WHERE t."Id" = "ItemBundleItemSupplierItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Bundle lines with the name of their item: those of one bundle, or those of bundles not archived
-- that hold an item (Item.Create/Update/Archive refuse to retire an item a bundle uses).
CREATE FUNCTION "ItemBundleItemSupplierItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, i."Item_Name" AS "ItemName"
            FROM "ItemBundleItemSupplierItem" t JOIN "ItemBundle" b ON b."Id" = t."ItemBundleId" LEFT JOIN "Item" i ON i."Item_ID" = t."ItemId"
            WHERE t."ItemBundleId" = coalesce(($1->>''ItemBundleId'')::integer, t."ItemBundleId") AND (($1->>''ItemId'')::integer IS NULL OR t."ItemId" = ($1->>''ItemId'')::integer AND NOT b."IsDelete")' $f$;

CREATE FUNCTION "ItemBundleItemSupplierItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ItemBundleItemSupplierItem_Select"() || ' AND t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ItemBundleItemSupplierItem_GetByItemBundle"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ItemBundleId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundleItemSupplierItem_Select"(),
        jsonb_build_object('ItemBundleId', "ItemBundleId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "ItemBundleItemSupplierItem_GetByItem"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ItemId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundleItemSupplierItem_Select"(),
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- Every bundle line.
CREATE FUNCTION "ItemBundleItemSupplierItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundleItemSupplierItem_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The lines of bundles not archived that hold a supplier item (as ByItem does for an item).
CREATE FUNCTION "ItemBundleItemSupplierItem_GetBySupplierItem"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierItemId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundleItemSupplierItem_Select"() || ' AND t."SupplierItemId" = ($1->>''SupplierItemId'')::integer AND NOT b."IsDelete"',
        jsonb_build_object('SupplierItemId', "SupplierItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;
