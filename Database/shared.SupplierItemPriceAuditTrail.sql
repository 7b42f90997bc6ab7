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
