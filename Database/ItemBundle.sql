-- dbo.ItemBundle (ItemBundle) and its procedures.
CREATE TABLE "ItemBundle" (
    "Id" serial,
    "IsActive" boolean NOT NULL,
    "IsDelete" boolean NOT NULL,
    "Name" varchar,
    "SupplierId" integer,
    "Type" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ItemBundle_Insert"(INOUT "Id" integer, "IsActive" boolean, "IsDelete" boolean, "Name" varchar, "SupplierId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ItemBundle" ("IsActive", "IsDelete", "Name", "SupplierId", "Type", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ItemBundle_Insert"."IsActive", "ItemBundle_Insert"."IsDelete", "ItemBundle_Insert"."Name", "ItemBundle_Insert"."SupplierId", "ItemBundle_Insert"."Type", "ItemBundle_Insert"."CreatedBy", "ItemBundle_Insert"."CreatedOn", "ItemBundle_Insert"."ModifiedBy", "ItemBundle_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ItemBundle_Update"("Id" integer, "IsActive" boolean, "IsDelete" boolean, "Name" varchar, "SupplierId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ItemBundle" t SET "IsActive" = "ItemBundle_Update"."IsActive", "IsDelete" = "ItemBundle_Update"."IsDelete", "Name" = "ItemBundle_Update"."Name", "SupplierId" = "ItemBundle_Update"."SupplierId", "Type" = "ItemBundle_Update"."Type", "CreatedBy" = "ItemBundle_Update"."CreatedBy", "CreatedOn" = "ItemBundle_Update"."CreatedOn", "ModifiedBy" = "ItemBundle_Update"."ModifiedBy", "ModifiedOn" = "ItemBundle_Update"."ModifiedOn"
        WHERE t."Id" = "ItemBundle_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ItemBundle_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ItemBundle" t WHERE t."Id" = "ItemBundle_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Bundles with their supplier's name and code.
CREATE FUNCTION "ItemBundle_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, s."Name" AS "SupplierName", s."Code" AS "SupplierCode"
            FROM "ItemBundle" t LEFT JOIN "Supplier" s ON s."Id" = t."SupplierId"' $f$;

CREATE FUNCTION "ItemBundle_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ItemBundle_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

-- The bundle of a name, not archived (Create and Update refuse a second one).
CREATE FUNCTION "ItemBundle_GetByName"("Name" varchar, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ItemBundle_Select"() || ' WHERE t."Name" = $1->>''Name'' AND NOT t."IsDelete"',
        jsonb_build_object('Name', "Name"), "RowsPerPage" => 1)
$$;

-- The bundles not archived, with their supplier's name and code, by name unless asked otherwise.
CREATE FUNCTION "ItemBundle_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundle_Select"() || ' WHERE NOT t."IsDelete"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- Every bundle, archived ones too.
CREATE FUNCTION "ItemBundle_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundle_Select"(), NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- Whether a bundle's name or its supplier's name holds the search text (any bundle when none is given).
CREATE FUNCTION "ItemBundle_Matches"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT '($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Name", s."Name") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')' $f$;

-- The bundles that can be used, active and not archived: matching the search text
-- (AllValidBySearchParameters); for a user (AllValidByUserPermission: no permission narrows bundles,
-- so UserId is not read); the bundles a user's permissions are picked from, only valid ones with
-- OnlyValid (ForPermissions).
CREATE FUNCTION "ItemBundle_GetAllValidBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundle_Select"() || ' WHERE t."IsActive" AND NOT t."IsDelete" AND ' || "ItemBundle_Matches"(),
        jsonb_build_object('SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "ItemBundle_GetAllValidByUserPermission"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "ItemBundle_GetAllValidBySearchParameters"($1, $2, $3, $4, NULL) $$;

CREATE FUNCTION "ItemBundle_GetForPermissions"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "OnlyValid" boolean DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundle_Select"() || ' WHERE (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (t."IsActive" AND NOT t."IsDelete")) AND ' || "ItemBundle_Matches"(),
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The bundles list's search: each given value narrows (name, Status as active or not, a bundle
-- holding an item of that name, the search text); archived bundles only with IncludeArchived.
CREATE FUNCTION "ItemBundle_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Name" varchar DEFAULT NULL, "Status" boolean DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    "ItemName" varchar DEFAULT NULL, "SearchString" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundle_Select"() || ' WHERE (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDelete")
            AND ($1->>''Name'' IS NULL OR t."Name" ILIKE ''%'' || ($1->>''Name'') || ''%'')
            AND ($1->>''Status'' IS NULL OR t."IsActive" = ($1->>''Status'')::boolean)
            AND ($1->>''ItemName'' IS NULL OR EXISTS (SELECT 1 FROM "ItemBundleItemSupplierItem" b LEFT JOIN "SupplierItem" si ON si."Id" = b."SupplierItemId"
                JOIN "Item" i ON i."Item_ID" = coalesce(b."ItemId", si."ItemId") WHERE b."ItemBundleId" = t."Id" AND i."Item_Name" ILIKE ''%'' || ($1->>''ItemName'') || ''%''))
            AND ' || "ItemBundle_Matches"(),
        jsonb_build_object('Name', "Name", 'Status', "Status", 'IncludeArchived', "IncludeArchived", 'ItemName', "ItemName", 'SearchString', "SearchString"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The bundles whose ids are in a comma-separated list.
CREATE FUNCTION "ItemBundle_GetByIdCollection"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "IdCollection" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundle_Select"() || ' WHERE t."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;
