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

-- Every supplier item, archived ones too.
CREATE FUNCTION "SupplierItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"(),
        jsonb_build_object('OnlyValid', false), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- A supplier's items, archived ones aside (the rows of BySupplierValid).
CREATE FUNCTION "SupplierItem_GetBySupplier"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "SupplierItem_GetBySupplierValid"($1, $2, $3, $4, $5) $$;

-- The supplier items whose ids are in a comma-separated list.
CREATE FUNCTION "SupplierItem_GetByIdCollection"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "IdCollection" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"() || ' AND t."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection", 'OnlyValid', false), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- Whether a supplier item's code, description or item name holds the search text (any when none is given).
CREATE FUNCTION "SupplierItem_Matches"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT '($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Code", t."Description", i."Item_Name", i."Item_Code") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')' $f$;

-- The items of a supplier or of the placeholder supplier (a line typed in by hand), matching the
-- search text; with OnlyValid only active, not archived ones of active items.
CREATE FUNCTION "SupplierItem_GetBySupplierIncludeDummy"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierId" integer DEFAULT NULL, "SearchString" varchar DEFAULT NULL, "OnlyValid" boolean DEFAULT true,
    "UserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(replace("SupplierItem_Select"(), 't."SupplierId" = coalesce', '(s."IsDummy" OR t."SupplierId" = coalesce')
            || ') AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (t."IsActive" AND i."IsActive" AND NOT i."IsDelete")) AND ' || "SupplierItem_Matches"(),
        jsonb_build_object('SupplierId', "SupplierId", 'SearchString', "SearchString", 'OnlyValid', coalesce("OnlyValid", false)),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The items an order line can take from a supplier (all suppliers when none is given): matching
-- the search text, of a category when given; with OnlyValid only active, not archived ones of
-- active, purchasable items from active suppliers.
CREATE FUNCTION "SupplierItem_GetByOrderSearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SupplierId" integer DEFAULT NULL, "SearchString" varchar DEFAULT NULL, "OnlyValid" boolean DEFAULT true,
    "UserId" integer DEFAULT NULL, "UseExtendedApproval" boolean DEFAULT NULL, "LocationType" integer DEFAULT NULL, "CategoryId" integer DEFAULT NULL,
    "LocationId" integer DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"()
            || ' AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (t."IsActive" AND i."IsActive" AND NOT i."IsDelete" AND i."IsPurchasable" AND s."IsActive" AND NOT s."IsDeleted"))
            AND ($1->>''CategoryId'' IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = t."ItemId" AND ic."CategoryId" = ($1->>''CategoryId'')::integer))
            AND ' || "SupplierItem_Matches"(),
        jsonb_build_object('SupplierId', "SupplierId", 'SearchString', "SearchString", 'OnlyValid', coalesce("OnlyValid", false), 'CategoryId', "CategoryId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The supplier items of a works order line's item, from a supplier when given, archived ones aside.
CREATE FUNCTION "SupplierItem_GetByWorksOrderItem"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "WorksOrderItemId" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"() || ' AND t."ItemId" = (SELECT w."ItemId" FROM "WorksOrderItem" w WHERE w."Id" = ($1->>''WorksOrderItemId'')::integer)',
        jsonb_build_object('WorksOrderItemId', "WorksOrderItemId", 'SupplierId', "SupplierId", 'OnlyValid', true),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The supplier items of vehicles (items marked IsVehicle) a fleet item is made from: of a maker when
-- given, matching the search text; with OnlyValid only active, not archived ones of active items.
CREATE FUNCTION "SupplierItem_GetByFleetSearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "OnlyValid" boolean DEFAULT true, "UserId" integer DEFAULT NULL,
    "MakerId" integer DEFAULT NULL, "UseExtendedApproval" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"() || ' AND i."IsVehicle"
            AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (t."IsActive" AND i."IsActive" AND NOT i."IsDelete"))
            AND ($1->>''MakerId'' IS NULL OR coalesce(t."MakerId", i."MakerId") = ($1->>''MakerId'')::integer) AND ' || "SupplierItem_Matches"(),
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', coalesce("OnlyValid", false), 'MakerId', "MakerId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The supplier items a search finds: each given value narrows (the code, the item's name, the
-- description, the price from and to, the supplier, the item, Status as active or not); archived
-- ones only with IncludeArchived.
CREATE FUNCTION "SupplierItem_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL,
    "PriceFrom" numeric DEFAULT NULL, "PriceTo" numeric DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "ItemId" integer DEFAULT NULL,
    "Status" boolean DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("SupplierItem_Select"() || '
            AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")
            AND ($1->>''Code'' IS NULL OR t."Code" ILIKE ''%'' || ($1->>''Code'') || ''%'')
            AND ($1->>''Name'' IS NULL OR i."Item_Name" ILIKE ''%'' || ($1->>''Name'') || ''%'')
            AND ($1->>''Description'' IS NULL OR t."Description" ILIKE ''%'' || ($1->>''Description'') || ''%'')
            AND ($1->>''PriceFrom'' IS NULL OR t."Price" >= ($1->>''PriceFrom'')::numeric)
            AND ($1->>''PriceTo'' IS NULL OR t."Price" <= ($1->>''PriceTo'')::numeric)
            AND ($1->>''Status'' IS NULL OR t."IsActive" = ($1->>''Status'')::boolean)',
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Description', "Description", 'PriceFrom', "PriceFrom", 'PriceTo', "PriceTo",
            'SupplierId', "SupplierId", 'ItemId', "ItemId", 'Status', "Status", 'IncludeArchived', "IncludeArchived", 'OnlyValid', false),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Code''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;
