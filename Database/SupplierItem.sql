-- dbo.SupplierItem (SupplierItem) and its procedures.
CREATE TABLE "SupplierItem" (
    "Id" serial,
    "Code" varchar,
    "Description" varchar,
    "GeneralLedgerId" integer,
    "IdentifiableDistributionSize" integer,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "ItemId" integer NOT NULL,
    "MakerId" integer,
    "Price" numeric,
    "SupplierId" integer NOT NULL,
    "TaxId" integer,
    "UnitOfMeasure" varchar,
    "UnitOfMeasureId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "SupplierItem_Get"("Id" integer) RETURNS SETOF "SupplierItem"
LANGUAGE sql AS $$
    SELECT * FROM "SupplierItem" t WHERE t."Id" = "SupplierItem_Get"."Id"
$$;

CREATE FUNCTION "SupplierItem_Insert"(INOUT "Id" integer, "Code" varchar, "Description" varchar, "GeneralLedgerId" integer, "IdentifiableDistributionSize" integer, "IsActive" boolean, "IsDeleted" boolean, "ItemId" integer, "MakerId" integer, "Price" numeric, "SupplierId" integer, "TaxId" integer, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "SupplierItem" ("Code", "Description", "GeneralLedgerId", "IdentifiableDistributionSize", "IsActive", "IsDeleted", "ItemId", "MakerId", "Price", "SupplierId", "TaxId", "UnitOfMeasure", "UnitOfMeasureId")
        VALUES ("SupplierItem_Insert"."Code", "SupplierItem_Insert"."Description", "SupplierItem_Insert"."GeneralLedgerId", "SupplierItem_Insert"."IdentifiableDistributionSize", "SupplierItem_Insert"."IsActive", "SupplierItem_Insert"."IsDeleted", "SupplierItem_Insert"."ItemId", "SupplierItem_Insert"."MakerId", "SupplierItem_Insert"."Price", "SupplierItem_Insert"."SupplierId", "SupplierItem_Insert"."TaxId", "SupplierItem_Insert"."UnitOfMeasure", "SupplierItem_Insert"."UnitOfMeasureId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "SupplierItem_Update"("Id" integer, "Code" varchar, "Description" varchar, "GeneralLedgerId" integer, "IdentifiableDistributionSize" integer, "IsActive" boolean, "IsDeleted" boolean, "ItemId" integer, "MakerId" integer, "Price" numeric, "SupplierId" integer, "TaxId" integer, "UnitOfMeasure" varchar, "UnitOfMeasureId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "SupplierItem" t SET "Code" = "SupplierItem_Update"."Code", "Description" = "SupplierItem_Update"."Description", "GeneralLedgerId" = "SupplierItem_Update"."GeneralLedgerId", "IdentifiableDistributionSize" = "SupplierItem_Update"."IdentifiableDistributionSize", "IsActive" = "SupplierItem_Update"."IsActive", "IsDeleted" = "SupplierItem_Update"."IsDeleted", "ItemId" = "SupplierItem_Update"."ItemId", "MakerId" = "SupplierItem_Update"."MakerId", "Price" = "SupplierItem_Update"."Price", "SupplierId" = "SupplierItem_Update"."SupplierId", "TaxId" = "SupplierItem_Update"."TaxId", "UnitOfMeasure" = "SupplierItem_Update"."UnitOfMeasure", "UnitOfMeasureId" = "SupplierItem_Update"."UnitOfMeasureId"
        WHERE t."Id" = "SupplierItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "SupplierItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "SupplierItem" t WHERE t."Id" = "SupplierItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
