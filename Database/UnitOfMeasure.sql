-- dbo.UnitOfMeasure (UnitOfMeasure) and its procedures.
CREATE TABLE "UnitOfMeasure" (
    "Id" serial,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsBaseUnitOfMeasure" boolean NOT NULL,
    "IsDefault" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "RateOfConversion" numeric NOT NULL,
    "Symbol" varchar,
    "Type" integer NOT NULL,
    "UNUOM" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UnitOfMeasure_Insert"(INOUT "Id" integer, "Guid" uuid, "IsActive" boolean, "IsBaseUnitOfMeasure" boolean, "IsDefault" boolean, "IsDeleted" boolean, "Name" varchar, "RateOfConversion" numeric, "Symbol" varchar, "Type" integer, "UNUOM" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UnitOfMeasure" ("Guid", "IsActive", "IsBaseUnitOfMeasure", "IsDefault", "IsDeleted", "Name", "RateOfConversion", "Symbol", "Type", "UNUOM", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("UnitOfMeasure_Insert"."Guid", "UnitOfMeasure_Insert"."IsActive", "UnitOfMeasure_Insert"."IsBaseUnitOfMeasure", "UnitOfMeasure_Insert"."IsDefault", "UnitOfMeasure_Insert"."IsDeleted", "UnitOfMeasure_Insert"."Name", "UnitOfMeasure_Insert"."RateOfConversion", "UnitOfMeasure_Insert"."Symbol", "UnitOfMeasure_Insert"."Type", "UnitOfMeasure_Insert"."UNUOM", "UnitOfMeasure_Insert"."CreatedBy", "UnitOfMeasure_Insert"."CreatedOn", "UnitOfMeasure_Insert"."ModifiedBy", "UnitOfMeasure_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UnitOfMeasure_Update"("Id" integer, "Guid" uuid, "IsActive" boolean, "IsBaseUnitOfMeasure" boolean, "IsDefault" boolean, "IsDeleted" boolean, "Name" varchar, "RateOfConversion" numeric, "Symbol" varchar, "Type" integer, "UNUOM" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UnitOfMeasure" t SET "Guid" = "UnitOfMeasure_Update"."Guid", "IsActive" = "UnitOfMeasure_Update"."IsActive", "IsBaseUnitOfMeasure" = "UnitOfMeasure_Update"."IsBaseUnitOfMeasure", "IsDefault" = "UnitOfMeasure_Update"."IsDefault", "IsDeleted" = "UnitOfMeasure_Update"."IsDeleted", "Name" = "UnitOfMeasure_Update"."Name", "RateOfConversion" = "UnitOfMeasure_Update"."RateOfConversion", "Symbol" = "UnitOfMeasure_Update"."Symbol", "Type" = "UnitOfMeasure_Update"."Type", "UNUOM" = "UnitOfMeasure_Update"."UNUOM", "CreatedBy" = "UnitOfMeasure_Update"."CreatedBy", "CreatedOn" = "UnitOfMeasure_Update"."CreatedOn", "ModifiedBy" = "UnitOfMeasure_Update"."ModifiedBy", "ModifiedOn" = "UnitOfMeasure_Update"."ModifiedOn"
        WHERE t."Id" = "UnitOfMeasure_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UnitOfMeasure_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UnitOfMeasure" t WHERE t."Id" = "UnitOfMeasure_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Units, each with the base unit of its type and the type's name.
CREATE FUNCTION "UnitOfMeasure_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, coalesce(b."Id", t."Id") AS "BaseUnitOfMeasureId", coalesce(b."Symbol", t."Symbol") AS "BaseUnitOfMeasureSymbol",
            ty."Name" AS "TypeName"
        FROM "UnitOfMeasure" t LEFT JOIN "UnitOfMeasureType" ty ON ty."Id" = t."Type" LEFT JOIN LATERAL (SELECT u."Id", u."Symbol" FROM "UnitOfMeasure" u
            WHERE u."Type" = t."Type" AND u."IsBaseUnitOfMeasure" AND NOT u."IsDeleted" ORDER BY u."Id" LIMIT 1) b ON true' $f$;

CREATE FUNCTION "UnitOfMeasure_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

-- The units whose ids are in a comma-separated list.
CREATE FUNCTION "UnitOfMeasure_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || '
        WHERE t."Id" = ANY (string_to_array(($1->>''IdCollection'')::varchar, '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- The unit a line takes when none is chosen: each, the base unit of counted pieces.
INSERT INTO "UnitOfMeasure" ("Guid", "IsActive", "IsBaseUnitOfMeasure", "IsDefault", "IsDeleted", "Name", "RateOfConversion", "Symbol", "Type",
        "CreatedBy", "CreatedOn")
    VALUES (gen_random_uuid(), true, true, true, false, 'Each', 1, 'ea', 1, 1, now());

CREATE FUNCTION "UnitOfMeasure_GetByDefault"(OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE t."IsDefault" AND NOT t."IsDeleted"', NULL, "RowsPerPage" => 1)
$$;

-- Every unit, archived ones too (All); the units that can be chosen: active, not archived (AllValid).
CREATE FUNCTION "UnitOfMeasure_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"(), NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "UnitOfMeasure_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted"', NULL,
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

-- The units a supplier item can be bought in: the valid units of its unit's type.
CREATE FUNCTION "UnitOfMeasure_GetBySupplierItem"("SupplierItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted" AND t."Type" = (SELECT u."Type"
            FROM "SupplierItem" si JOIN "UnitOfMeasure" u ON u."Id" = si."UnitOfMeasureId" WHERE si."Id" = ($1->>''SupplierItemId'')::integer)',
        jsonb_build_object('SupplierItemId', "SupplierItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"RateOfConversion"', "ThenBy" => '"Id"')
$$;

-- The units, not archived, of a symbol (BySymbol), of a name (ByName), of a type (ByType), or whose
-- symbol is in a comma-separated list (BySymbolCollection).
CREATE FUNCTION "UnitOfMeasure_GetBySymbol"("Symbol" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE NOT t."IsDeleted" AND t."Symbol" = $1->>''Symbol''',
        jsonb_build_object('Symbol', "Symbol"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "UnitOfMeasure_GetByName"("Name" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE NOT t."IsDeleted" AND t."Name" = $1->>''Name''',
        jsonb_build_object('Name', "Name"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "UnitOfMeasure_GetByType"("UnitOfMeasureType" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE NOT t."IsDeleted" AND t."Type" = ($1->>''UnitOfMeasureType'')::integer',
        jsonb_build_object('UnitOfMeasureType', "UnitOfMeasureType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"RateOfConversion"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "UnitOfMeasure_GetBySymbolCollection"("SymbolCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE NOT t."IsDeleted"
            AND t."Symbol" = ANY (SELECT trim(s) FROM unnest(string_to_array($1->>''SymbolCollection'', '','')) s)',
        jsonb_build_object('SymbolCollection', "SymbolCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- The units list's search: each given value narrows (search text in name or symbol, status as
-- active or not, name, symbol, type); archived units only with IncludeArchived.
CREATE FUNCTION "UnitOfMeasure_GetBySearchParameters"("SearchString" varchar, "IncludeArchived" boolean, "Status" boolean,
    "Name" varchar, "Symbol" varchar, "UnitOfMeasureType" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")
            AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Name", t."Symbol") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')
            AND ($1->>''Status'' IS NULL OR t."IsActive" = ($1->>''Status'')::boolean)
            AND ($1->>''Name'' IS NULL OR t."Name" ILIKE ''%'' || ($1->>''Name'') || ''%'')
            AND ($1->>''Symbol'' IS NULL OR t."Symbol" ILIKE ''%'' || ($1->>''Symbol'') || ''%'')
            AND ($1->>''UnitOfMeasureType'' IS NULL OR t."Type" = ($1->>''UnitOfMeasureType'')::integer)',
        jsonb_build_object('SearchString', "SearchString", 'IncludeArchived', "IncludeArchived", 'Status', "Status", 'Name', "Name",
            'Symbol', "Symbol", 'UnitOfMeasureType', "UnitOfMeasureType"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

-- The units an order line can take: valid, name or symbol matching the search text (if any).
CREATE FUNCTION "UnitOfMeasure_GetByOrderSearchParameters"("SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted"
            AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Name", t."Symbol") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

-- The valid units of a type, base units or the others, name or symbol matching the search text (if any).
CREATE FUNCTION "UnitOfMeasure_GetAllByTypeAndIsBaseUnitOfMeasure"("Type" integer, "IsBaseUnitOfMeasure" boolean, "SearchString" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("UnitOfMeasure_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted"
            AND ($1->>''Type'' IS NULL OR t."Type" = ($1->>''Type'')::integer)
            AND ($1->>''IsBaseUnitOfMeasure'' IS NULL OR t."IsBaseUnitOfMeasure" = ($1->>''IsBaseUnitOfMeasure'')::boolean)
            AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Name", t."Symbol") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('Type', "Type", 'IsBaseUnitOfMeasure', "IsBaseUnitOfMeasure", 'SearchString', "SearchString"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;
