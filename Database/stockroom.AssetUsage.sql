-- stockroom.AssetUsage (AssetUsage) and its procedures.
CREATE TABLE stockroom."AssetUsage" (
    "Id" serial,
    "DepartmentId" integer,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "LocationId" integer,
    "UserId" integer,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."AssetUsage_Get"("Id" integer) RETURNS SETOF stockroom."AssetUsage"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."AssetUsage" t WHERE t."Id" = "AssetUsage_Get"."Id"
$$;

CREATE FUNCTION stockroom."AssetUsage_Insert"(INOUT "Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."AssetUsage" ("DepartmentId", "IsActive", "IsDeleted", "LocationId", "UserId")
        VALUES ("AssetUsage_Insert"."DepartmentId", "AssetUsage_Insert"."IsActive", "AssetUsage_Insert"."IsDeleted", "AssetUsage_Insert"."LocationId", "AssetUsage_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."AssetUsage_Update"("Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."AssetUsage" t SET "DepartmentId" = "AssetUsage_Update"."DepartmentId", "IsActive" = "AssetUsage_Update"."IsActive", "IsDeleted" = "AssetUsage_Update"."IsDeleted", "LocationId" = "AssetUsage_Update"."LocationId", "UserId" = "AssetUsage_Update"."UserId"
        WHERE t."Id" = "AssetUsage_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."AssetUsage_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."AssetUsage" t WHERE t."Id" = "AssetUsage_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The assets a user uses (User.Archive refuses while there are any).
CREATE FUNCTION stockroom."AssetUsage_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."AssetUsage" t WHERE t."UserId" = ($1->>''UserId'')::integer AND t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every usage; by department or location the active ones that are not deleted, as by user.
CREATE FUNCTION stockroom."AssetUsage_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."AssetUsage" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."AssetUsage_GetByDepartment"("DepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."AssetUsage" t' || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer AND t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."AssetUsage_GetByLocation"("LocationId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."AssetUsage" t' || ' WHERE t."LocationId" = ($1->>''LocationId'')::integer AND t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object('LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The usages a search lists: the given user narrows (a null one does not), the inactive ones included, the deleted ones left out.
CREATE FUNCTION stockroom."AssetUsage_GetByUserSearchParameters"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."AssetUsage" t' || ' WHERE (($1->>''UserId'')::integer IS NULL OR t."UserId" = ($1->>''UserId'')::integer) AND NOT t."IsDeleted"',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
