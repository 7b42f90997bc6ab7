-- dbo.DepartmentStoreLocation (DepartmentStoreLocation) and its procedures.
CREATE TABLE "DepartmentStoreLocation" (
    "Id" serial,
    "DefaultLocation" boolean NOT NULL,
    "DeliveryLocationId" integer NOT NULL,
    "DepartmentId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DepartmentStoreLocation_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "DepartmentLocation_Select"('DepartmentStoreLocation', 'CompanyId') || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "DepartmentStoreLocation_Insert"(INOUT "Id" integer, "DefaultLocation" boolean, "DeliveryLocationId" integer, "DepartmentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "DepartmentStoreLocation" ("DefaultLocation", "DeliveryLocationId", "DepartmentId")
        VALUES ("DepartmentStoreLocation_Insert"."DefaultLocation", "DepartmentStoreLocation_Insert"."DeliveryLocationId", "DepartmentStoreLocation_Insert"."DepartmentId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "DepartmentStoreLocation_Update"("Id" integer, "DefaultLocation" boolean, "DeliveryLocationId" integer, "DepartmentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "DepartmentStoreLocation" t SET "DefaultLocation" = "DepartmentStoreLocation_Update"."DefaultLocation", "DeliveryLocationId" = "DepartmentStoreLocation_Update"."DeliveryLocationId", "DepartmentId" = "DepartmentStoreLocation_Update"."DepartmentId"
        WHERE t."Id" = "DepartmentStoreLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "DepartmentStoreLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "DepartmentStoreLocation" t WHERE t."Id" = "DepartmentStoreLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The locations of departments, with their names and addresses: all, of a location, of a
-- department, and a department's default ones (CurrentUserId is who asks).
CREATE FUNCTION "DepartmentStoreLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentLocation_Select"('DepartmentStoreLocation', 'CompanyId'),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentStoreLocation_GetByStoreLocation"("DeliveryLocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentLocation_Select"('DepartmentStoreLocation', 'CompanyId') || ' WHERE t."DeliveryLocationId" = ($1->>''DeliveryLocationId'')::integer',
        jsonb_build_object('DeliveryLocationId', "DeliveryLocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentStoreLocation_GetByDepartment"("DepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentLocation_Select"('DepartmentStoreLocation', 'CompanyId') || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentStoreLocation_GetDefaultLocationByDepartment"("DepartmentId" integer, "CurrentUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentLocation_Select"('DepartmentStoreLocation', 'CompanyId') || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer AND t."DefaultLocation"',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
