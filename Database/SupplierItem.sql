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

-- A supplier item with the names its entity reads beside the row (item, supplier, tax, general ledger
-- code).
CREATE FUNCTION "SupplierItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN "Rows" FOR SELECT t.*, i."Item_Name" AS "ItemName", s."Name" AS "SupplierName",
            s."Name" || coalesce(' (' || s."Code" || ')', '') AS "SupplierNameCode", x."Code" AS "TaxCode", gl."Code" AS "GLCodeName"
        FROM "SupplierItem" t JOIN "Item" i ON i."Item_ID" = t."ItemId" JOIN "Supplier" s ON s."Id" = t."SupplierId"
            LEFT JOIN "Tax" x ON x."Id" = t."TaxId" LEFT JOIN "GeneralLedger" gl ON gl."Id" = t."GeneralLedgerId"
        WHERE t."Id" = "Id";
END
$$;

-- The supplier items of an item or of a supplier (null: any), all of them or only those not
-- deleted, a page of them in the order asked for (by code by default).
CREATE FUNCTION "SupplierItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, i."Item_Name" AS "ItemName", s."Name" AS "SupplierName",
            s."Name" || coalesce('' ('' || s."Code" || '')'', '''') AS "SupplierNameCode", x."Code" AS "TaxCode", gl."Code" AS "GLCodeName"
        FROM "SupplierItem" t JOIN "Item" i ON i."Item_ID" = t."ItemId" JOIN "Supplier" s ON s."Id" = t."SupplierId"
            LEFT JOIN "Tax" x ON x."Id" = t."TaxId" LEFT JOIN "GeneralLedger" gl ON gl."Id" = t."GeneralLedgerId"
        WHERE t."ItemId" = coalesce(($1->>''ItemId'')::integer, t."ItemId") AND t."SupplierId" = coalesce(($1->>''SupplierId'')::integer, t."SupplierId") AND NOT (($1->>''OnlyValid'')::boolean AND t."IsDeleted")' $f$;

CREATE FUNCTION "SupplierItem_GetByItem"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ItemId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"(),
        jsonb_build_object('ItemId', "ItemId", 'OnlyValid', false), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "SupplierItem_GetByItemValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ItemId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"(),
        jsonb_build_object('ItemId', "ItemId", 'OnlyValid', true), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "SupplierItem_GetAllBySupplier"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"(),
        jsonb_build_object('SupplierId', "SupplierId", 'OnlyValid', false), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "SupplierItem_GetBySupplierValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"(),
        jsonb_build_object('SupplierId', "SupplierId", 'OnlyValid', true), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;
