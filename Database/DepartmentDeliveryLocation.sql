-- dbo.DepartmentDeliveryLocation (DepartmentDeliveryLocation) and its procedures.
CREATE TABLE "DepartmentDeliveryLocation" (
    "Id" serial,
    "DefaultLocation" boolean NOT NULL,
    "DeliveryLocationId" integer NOT NULL,
    "DepartmentId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DepartmentDeliveryLocation_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "DepartmentLocation_Select"('DepartmentDeliveryLocation', 'DeliveryCompanyId') || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_Insert"(INOUT "Id" integer, "DefaultLocation" boolean, "DeliveryLocationId" integer, "DepartmentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "DepartmentDeliveryLocation" ("DefaultLocation", "DeliveryLocationId", "DepartmentId")
        VALUES ("DepartmentDeliveryLocation_Insert"."DefaultLocation", "DepartmentDeliveryLocation_Insert"."DeliveryLocationId", "DepartmentDeliveryLocation_Insert"."DepartmentId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_Update"("Id" integer, "DefaultLocation" boolean, "DeliveryLocationId" integer, "DepartmentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "DepartmentDeliveryLocation" t SET "DefaultLocation" = "DepartmentDeliveryLocation_Update"."DefaultLocation", "DeliveryLocationId" = "DepartmentDeliveryLocation_Update"."DeliveryLocationId", "DepartmentId" = "DepartmentDeliveryLocation_Update"."DepartmentId"
        WHERE t."Id" = "DepartmentDeliveryLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "DepartmentDeliveryLocation" t WHERE t."Id" = "DepartmentDeliveryLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The rows of a department's locations table ("Table": DepartmentDeliveryLocation,
-- DepartmentStoreLocation or DepartmentSupplyLocation), with their location's company (as
-- "CompanyColumn"), address and name, for "OpenPage".
CREATE FUNCTION "DepartmentLocation_Select"("Table" text, "CompanyColumn" text) RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT format('SELECT t.*, l."CompanyId" AS %I, l."Address" AS "DeliveryLocationAddress", l."Name" AS "DeliveryLocationName" '
        || 'FROM %I t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId"', "CompanyColumn", "Table")
$$;

-- The locations of departments, with their names and addresses: all, of a location, of a
-- department, and a department's default ones (CurrentUserId is who asks).
CREATE FUNCTION "DepartmentDeliveryLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentLocation_Select"('DepartmentDeliveryLocation', 'DeliveryCompanyId'),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_GetByDeliveryLocation"("DeliveryLocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentLocation_Select"('DepartmentDeliveryLocation', 'DeliveryCompanyId') || ' WHERE t."DeliveryLocationId" = ($1->>''DeliveryLocationId'')::integer',
        jsonb_build_object('DeliveryLocationId', "DeliveryLocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_GetByDepartment"("DepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentLocation_Select"('DepartmentDeliveryLocation', 'DeliveryCompanyId') || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_GetDefaultLocationByDepartment"("DepartmentId" integer, "CurrentUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentLocation_Select"('DepartmentDeliveryLocation', 'DeliveryCompanyId') || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer AND t."DefaultLocation"',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
