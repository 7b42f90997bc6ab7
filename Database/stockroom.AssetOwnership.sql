-- stockroom.AssetOwnership (AssetOwnership) and its procedures.
CREATE TABLE stockroom."AssetOwnership" (
    "Id" serial,
    "DepartmentId" integer,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "LocationId" integer,
    "UserId" integer,
    PRIMARY KEY ("Id")
);

-- What every read of AssetOwnership selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."AssetOwnership_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, CASE WHEN t."UserId" IS NOT NULL THEN 1 WHEN t."DepartmentId" IS NOT NULL THEN 2 ELSE 3 END AS "Type"
    FROM stockroom."AssetOwnership" t
$q$ $f$;

CREATE FUNCTION stockroom."AssetOwnership_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."AssetOwnership_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."AssetOwnership_Insert"(INOUT "Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."AssetOwnership" ("DepartmentId", "IsActive", "IsDeleted", "LocationId", "UserId")
        VALUES ("AssetOwnership_Insert"."DepartmentId", "AssetOwnership_Insert"."IsActive", "AssetOwnership_Insert"."IsDeleted", "AssetOwnership_Insert"."LocationId", "AssetOwnership_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."AssetOwnership_Update"("Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."AssetOwnership" t SET "DepartmentId" = "AssetOwnership_Update"."DepartmentId", "IsActive" = "AssetOwnership_Update"."IsActive", "IsDeleted" = "AssetOwnership_Update"."IsDeleted", "LocationId" = "AssetOwnership_Update"."LocationId", "UserId" = "AssetOwnership_Update"."UserId"
        WHERE t."Id" = "AssetOwnership_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."AssetOwnership_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."AssetOwnership" t WHERE t."Id" = "AssetOwnership_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every ownership; by user, department or location the active ones that are not deleted (as AssetUsage_GetByUser).
CREATE FUNCTION stockroom."AssetOwnership_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetOwnership_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."AssetOwnership_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetOwnership_Select"() || ' WHERE t."UserId" = ($1->>''UserId'')::integer AND t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."AssetOwnership_GetByDepartment"("DepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetOwnership_Select"() || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer AND t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."AssetOwnership_GetByLocation"("LocationId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."AssetOwnership_Select"() || ' WHERE t."LocationId" = ($1->>''LocationId'')::integer AND t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object('LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
