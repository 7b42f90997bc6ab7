-- dbo.ItemBundle (ItemBundle) and its procedures.
CREATE TABLE "ItemBundle" (
    "Id" serial,
    "IsActive" boolean NOT NULL,
    "IsDelete" boolean NOT NULL,
    "ItemBundleItemSupplierItems" varchar /*ItemBundleItemSupplierItemCollection*/,
    "Name" varchar,
    "SupplierId" integer,
    "Type" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ItemBundle_Get"("Id" integer) RETURNS SETOF "ItemBundle"
LANGUAGE sql AS $$
    SELECT * FROM "ItemBundle" t WHERE t."Id" = "ItemBundle_Get"."Id"
$$;

CREATE FUNCTION "ItemBundle_Insert"(INOUT "Id" integer, "IsActive" boolean, "IsDelete" boolean, "ItemBundleItemSupplierItems" varchar, "Name" varchar, "SupplierId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ItemBundle" ("IsActive", "IsDelete", "ItemBundleItemSupplierItems", "Name", "SupplierId", "Type", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ItemBundle_Insert"."IsActive", "ItemBundle_Insert"."IsDelete", "ItemBundle_Insert"."ItemBundleItemSupplierItems", "ItemBundle_Insert"."Name", "ItemBundle_Insert"."SupplierId", "ItemBundle_Insert"."Type", "ItemBundle_Insert"."CreatedBy", "ItemBundle_Insert"."CreatedOn", "ItemBundle_Insert"."ModifiedBy", "ItemBundle_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ItemBundle_Update"("Id" integer, "IsActive" boolean, "IsDelete" boolean, "ItemBundleItemSupplierItems" varchar, "Name" varchar, "SupplierId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ItemBundle" t SET "IsActive" = "ItemBundle_Update"."IsActive", "IsDelete" = "ItemBundle_Update"."IsDelete", "ItemBundleItemSupplierItems" = "ItemBundle_Update"."ItemBundleItemSupplierItems", "Name" = "ItemBundle_Update"."Name", "SupplierId" = "ItemBundle_Update"."SupplierId", "Type" = "ItemBundle_Update"."Type", "CreatedBy" = "ItemBundle_Update"."CreatedBy", "CreatedOn" = "ItemBundle_Update"."CreatedOn", "ModifiedBy" = "ItemBundle_Update"."ModifiedBy", "ModifiedOn" = "ItemBundle_Update"."ModifiedOn"
        WHERE t."Id" = "ItemBundle_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ItemBundle_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ItemBundle" t WHERE t."Id" = "ItemBundle_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
