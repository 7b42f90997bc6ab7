-- dbo.DepartmentSupplyLocation (DepartmentSupplyLocation) and its procedures.
CREATE TABLE "DepartmentSupplyLocation" (
    "Id" serial,
    "DefaultLocation" boolean NOT NULL,
    "DepartmentId" integer NOT NULL,
    "LocationId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DepartmentSupplyLocation_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "DepartmentSupplyLocation_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "DepartmentSupplyLocation_Insert"(INOUT "Id" integer, "DefaultLocation" boolean, "DepartmentId" integer, "LocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "DepartmentSupplyLocation" ("DefaultLocation", "DepartmentId", "LocationId")
        VALUES ("DepartmentSupplyLocation_Insert"."DefaultLocation", "DepartmentSupplyLocation_Insert"."DepartmentId", "DepartmentSupplyLocation_Insert"."LocationId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "DepartmentSupplyLocation_Update"("Id" integer, "DefaultLocation" boolean, "DepartmentId" integer, "LocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "DepartmentSupplyLocation" t SET "DefaultLocation" = "DepartmentSupplyLocation_Update"."DefaultLocation", "DepartmentId" = "DepartmentSupplyLocation_Update"."DepartmentId", "LocationId" = "DepartmentSupplyLocation_Update"."LocationId"
        WHERE t."Id" = "DepartmentSupplyLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "DepartmentSupplyLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "DepartmentSupplyLocation" t WHERE t."Id" = "DepartmentSupplyLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that DepartmentSupplyLocation_Get and the lists below read their rows from.
CREATE FUNCTION "DepartmentSupplyLocation_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, l."CompanyId" AS "DeliveryCompanyId", l."Address" AS "LocationAddress", l."Name" AS "LocationName" FROM "DepartmentSupplyLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."LocationId"'
$$;

-- The locations of departments, with their names and addresses: all, of a location, of a
-- department, and a department's default ones (CurrentUserId is who asks).
CREATE FUNCTION "DepartmentSupplyLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentSupplyLocation_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentSupplyLocation_GetBySupplyLocation"("LocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentSupplyLocation_Select"() || ' WHERE t."LocationId" = ($1->>''LocationId'')::integer',
        jsonb_build_object('LocationId', "LocationId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentSupplyLocation_GetByDepartment"("DepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentSupplyLocation_Select"() || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "DepartmentSupplyLocation_GetDefaultLocationByDepartment"("DepartmentId" integer, "CurrentUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DepartmentSupplyLocation_Select"() || ' WHERE t."DepartmentId" = ($1->>''DepartmentId'')::integer AND t."DefaultLocation"',
        jsonb_build_object('DepartmentId', "DepartmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
