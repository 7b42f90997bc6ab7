-- dbo.ItemBundleItemSupplierItem (ItemBundleItemSupplierItem) and its procedures.
CREATE TABLE "ItemBundleItemSupplierItem" (
    "Id" serial,
    "ItemBundleId" integer NOT NULL,
    "ItemId" integer,
    "SupplierItemId" integer,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ItemBundleItemSupplierItem_Get"("Id" integer) RETURNS SETOF "ItemBundleItemSupplierItem"
LANGUAGE sql AS $$
    SELECT * FROM "ItemBundleItemSupplierItem" t WHERE t."Id" = "ItemBundleItemSupplierItem_Get"."Id"
$$;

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
