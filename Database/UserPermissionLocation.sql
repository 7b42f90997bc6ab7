-- dbo.UserPermissionLocation (UserPermissionLocation) and its procedures.
CREATE TABLE "UserPermissionLocation" (
    "Id" serial,
    "DepartmentId" integer,
    "LocationId" integer NOT NULL,
    "UserPermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserPermissionLocation_Get"("Id" integer) RETURNS SETOF "UserPermissionLocation"
LANGUAGE sql AS $$
    SELECT * FROM "UserPermissionLocation" t WHERE t."Id" = "UserPermissionLocation_Get"."Id"
$$;

CREATE FUNCTION "UserPermissionLocation_Insert"(INOUT "Id" integer, "DepartmentId" integer, "LocationId" integer, "UserPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserPermissionLocation" ("DepartmentId", "LocationId", "UserPermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("UserPermissionLocation_Insert"."DepartmentId", "UserPermissionLocation_Insert"."LocationId", "UserPermissionLocation_Insert"."UserPermissionId", "UserPermissionLocation_Insert"."CreatedBy", "UserPermissionLocation_Insert"."CreatedOn", "UserPermissionLocation_Insert"."ModifiedBy", "UserPermissionLocation_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserPermissionLocation_Update"("Id" integer, "DepartmentId" integer, "LocationId" integer, "UserPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserPermissionLocation" t SET "DepartmentId" = "UserPermissionLocation_Update"."DepartmentId", "LocationId" = "UserPermissionLocation_Update"."LocationId", "UserPermissionId" = "UserPermissionLocation_Update"."UserPermissionId", "CreatedBy" = "UserPermissionLocation_Update"."CreatedBy", "CreatedOn" = "UserPermissionLocation_Update"."CreatedOn", "ModifiedBy" = "UserPermissionLocation_Update"."ModifiedBy", "ModifiedOn" = "UserPermissionLocation_Update"."ModifiedOn"
        WHERE t."Id" = "UserPermissionLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserPermissionLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserPermissionLocation" t WHERE t."Id" = "UserPermissionLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The locations a user's permissions of specific reach (SpecificSubset) cover: all, a user's, one permission's.
CREATE FUNCTION "UserPermissionLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, l."Name" AS "DeliveryLocationName" FROM "UserPermissionLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."LocationId"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserPermissionLocation_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, l."Name" AS "DeliveryLocationName" FROM "UserPermissionLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."LocationId" WHERE t."UserPermissionId" IN (SELECT p."Id" FROM "UserPermission" p WHERE p."UserId" = $1)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserPermissionLocation_GetByUserPermission"("UserPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, l."Name" AS "DeliveryLocationName" FROM "UserPermissionLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."LocationId" WHERE t."UserPermissionId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserPermissionId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserPermissionId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
