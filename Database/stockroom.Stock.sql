-- stockroom.Stock (Stock) and its procedures.
CREATE TABLE stockroom."Stock" (
    "Id" serial,
    "DepartmentId" integer,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "LocationId" integer,
    "UserId" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."Stock_Get"("Id" integer) RETURNS SETOF stockroom."Stock"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."Stock" t WHERE t."Id" = "Stock_Get"."Id"
$$;

CREATE FUNCTION stockroom."Stock_Insert"(INOUT "Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."Stock" ("DepartmentId", "IsActive", "IsDeleted", "LocationId", "UserId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Stock_Insert"."DepartmentId", "Stock_Insert"."IsActive", "Stock_Insert"."IsDeleted", "Stock_Insert"."LocationId", "Stock_Insert"."UserId", "Stock_Insert"."CreatedBy", "Stock_Insert"."CreatedOn", "Stock_Insert"."ModifiedBy", "Stock_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."Stock_Update"("Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."Stock" t SET "DepartmentId" = "Stock_Update"."DepartmentId", "IsActive" = "Stock_Update"."IsActive", "IsDeleted" = "Stock_Update"."IsDeleted", "LocationId" = "Stock_Update"."LocationId", "UserId" = "Stock_Update"."UserId", "CreatedBy" = "Stock_Update"."CreatedBy", "CreatedOn" = "Stock_Update"."CreatedOn", "ModifiedBy" = "Stock_Update"."ModifiedBy", "ModifiedOn" = "Stock_Update"."ModifiedOn"
        WHERE t."Id" = "Stock_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."Stock_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."Stock" t WHERE t."Id" = "Stock_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The stock of a department, of a location or of a user (the one not archived).
CREATE FUNCTION stockroom."Stock_GetByDepartment"("DepartmentId" integer) RETURNS SETOF stockroom."Stock"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."Stock" t WHERE t."DepartmentId" = "Stock_GetByDepartment"."DepartmentId" AND NOT t."IsDeleted" ORDER BY t."Id" LIMIT 1
$$;

CREATE FUNCTION stockroom."Stock_GetByLocation"("LocationId" integer) RETURNS SETOF stockroom."Stock"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."Stock" t WHERE t."LocationId" = "Stock_GetByLocation"."LocationId" AND NOT t."IsDeleted" ORDER BY t."Id" LIMIT 1
$$;

CREATE FUNCTION stockroom."Stock_GetByUser"("UserId" integer) RETURNS SETOF stockroom."Stock"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."Stock" t WHERE t."UserId" = "Stock_GetByUser"."UserId" AND NOT t."IsDeleted" ORDER BY t."Id" LIMIT 1
$$;
