-- dbo.DepartmentDeliveryLocation (DepartmentDeliveryLocation) and its procedures.
CREATE TABLE "DepartmentDeliveryLocation" (
    "Id" serial,
    "DefaultLocation" boolean NOT NULL,
    "DeliveryLocationId" integer NOT NULL,
    "DepartmentId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DepartmentDeliveryLocation_Get"("Id" integer) RETURNS SETOF "DepartmentDeliveryLocation"
LANGUAGE sql AS $$
    SELECT * FROM "DepartmentDeliveryLocation" t WHERE t."Id" = "DepartmentDeliveryLocation_Get"."Id"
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

-- The locations of departments, with their names and addresses: all, of a location, of a
-- department, and a department's default ones (CurrentUserId is who asks).
CREATE FUNCTION "DepartmentDeliveryLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, l."CompanyId" AS "DeliveryCompanyId", l."Address" AS "DeliveryLocationAddress", l."Name" AS "DeliveryLocationName" FROM "DepartmentDeliveryLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_GetByDeliveryLocation"("DeliveryLocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, l."CompanyId" AS "DeliveryCompanyId", l."Address" AS "DeliveryLocationAddress", l."Name" AS "DeliveryLocationName" FROM "DepartmentDeliveryLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId" WHERE t."DeliveryLocationId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "DeliveryLocationId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "DeliveryLocationId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_GetByDepartment"("DepartmentId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, l."CompanyId" AS "DeliveryCompanyId", l."Address" AS "DeliveryLocationAddress", l."Name" AS "DeliveryLocationName" FROM "DepartmentDeliveryLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId" WHERE t."DepartmentId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "DepartmentId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "DepartmentId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_GetDefaultLocationByDepartment"("DepartmentId" integer, "CurrentUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, l."CompanyId" AS "DeliveryCompanyId", l."Address" AS "DeliveryLocationAddress", l."Name" AS "DeliveryLocationName" FROM "DepartmentDeliveryLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId" WHERE t."DepartmentId" = $1 AND t."DefaultLocation"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "DepartmentId", "CurrentUserId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $3 OFFSET $4', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "DepartmentId", "CurrentUserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
