-- stockroom.LocationSection (LocationSection) and its procedures.
CREATE TABLE stockroom."LocationSection" (
    "Id" serial,
    "Coordinate1" integer,
    "Coordinate2" integer,
    "Coordinate3" integer,
    "Description" varchar,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "IsRoot" boolean NOT NULL,
    "LocationId" integer NOT NULL,
    "Name" varchar,
    "NumberOfCoordinates" integer,
    "ParentLocationSectionId" integer,
    "Type" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."LocationSection_Get"("Id" integer) RETURNS SETOF stockroom."LocationSection"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."LocationSection" t WHERE t."Id" = "LocationSection_Get"."Id"
$$;

CREATE FUNCTION stockroom."LocationSection_Insert"(INOUT "Id" integer, "Coordinate1" integer, "Coordinate2" integer, "Coordinate3" integer, "Description" varchar, "IsActive" boolean, "IsDeleted" boolean, "IsRoot" boolean, "LocationId" integer, "Name" varchar, "NumberOfCoordinates" integer, "ParentLocationSectionId" integer, "Type" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."LocationSection" ("Coordinate1", "Coordinate2", "Coordinate3", "Description", "IsActive", "IsDeleted", "IsRoot", "LocationId", "Name", "NumberOfCoordinates", "ParentLocationSectionId", "Type")
        VALUES ("LocationSection_Insert"."Coordinate1", "LocationSection_Insert"."Coordinate2", "LocationSection_Insert"."Coordinate3", "LocationSection_Insert"."Description", "LocationSection_Insert"."IsActive", "LocationSection_Insert"."IsDeleted", "LocationSection_Insert"."IsRoot", "LocationSection_Insert"."LocationId", "LocationSection_Insert"."Name", "LocationSection_Insert"."NumberOfCoordinates", "LocationSection_Insert"."ParentLocationSectionId", "LocationSection_Insert"."Type")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."LocationSection_Update"("Id" integer, "Coordinate1" integer, "Coordinate2" integer, "Coordinate3" integer, "Description" varchar, "IsActive" boolean, "IsDeleted" boolean, "IsRoot" boolean, "LocationId" integer, "Name" varchar, "NumberOfCoordinates" integer, "ParentLocationSectionId" integer, "Type" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."LocationSection" t SET "Coordinate1" = "LocationSection_Update"."Coordinate1", "Coordinate2" = "LocationSection_Update"."Coordinate2", "Coordinate3" = "LocationSection_Update"."Coordinate3", "Description" = "LocationSection_Update"."Description", "IsActive" = "LocationSection_Update"."IsActive", "IsDeleted" = "LocationSection_Update"."IsDeleted", "IsRoot" = "LocationSection_Update"."IsRoot", "LocationId" = "LocationSection_Update"."LocationId", "Name" = "LocationSection_Update"."Name", "NumberOfCoordinates" = "LocationSection_Update"."NumberOfCoordinates", "ParentLocationSectionId" = "LocationSection_Update"."ParentLocationSectionId", "Type" = "LocationSection_Update"."Type"
        WHERE t."Id" = "LocationSection_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."LocationSection_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."LocationSection" t WHERE t."Id" = "LocationSection_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- What the lists of location sections select (t).
CREATE FUNCTION stockroom."LocationSection_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.* FROM stockroom."LocationSection" t
$q$ $f$;

-- The sections of a storage location, not archived.
CREATE FUNCTION stockroom."LocationSection_GetByLocation"("LocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."LocationSection_Select"() || ' WHERE t."LocationId" = ($1->>''LocationId'')::integer AND NOT t."IsDeleted"',
        jsonb_build_object('LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The sections within a section, not archived.
CREATE FUNCTION stockroom."LocationSection_GetByParentLocationSection"("ParentLocationSectionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."LocationSection_Select"() || ' WHERE t."ParentLocationSectionId" = ($1->>''ParentLocationSectionId'')::integer AND NOT t."IsDeleted"',
        jsonb_build_object('ParentLocationSectionId', "ParentLocationSectionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."LocationSection_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."LocationSection_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The sections of a storage location that hold an item, not archived.
CREATE FUNCTION stockroom."LocationSection_GetByLocationAndItem"("LocationId" integer, "ItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."LocationSection_Select"() || ' WHERE t."LocationId" = ($1->>''LocationId'')::integer AND NOT t."IsDeleted" AND EXISTS (SELECT 1 FROM stockroom."StockItemDistribution" d JOIN stockroom."StockItem" si ON si."Id" = d."StockItemId" WHERE d."LocationSectionId" = t."Id" AND si."ItemId" = ($1->>''ItemId'')::integer)',
        jsonb_build_object('LocationId', "LocationId", 'ItemId', "ItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The sections of a storage location that hold stock, not archived, whose name holds the search string when one is given.
CREATE FUNCTION stockroom."LocationSection_GetByLocationAndFilled"("LocationId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."LocationSection_Select"() || ' WHERE t."LocationId" = ($1->>''LocationId'')::integer AND NOT t."IsDeleted" AND EXISTS (SELECT 1 FROM stockroom."StockItemDistribution" d WHERE d."LocationSectionId" = t."Id" AND d."Quantity" > 0) AND ($1->>''SearchString'' IS NULL OR t."Name" ILIKE ''%'' || ($1->>''SearchString'') || ''%'')',
        jsonb_build_object('LocationId', "LocationId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
