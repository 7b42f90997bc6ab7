-- dbo.GroupPermissionLocation (GroupPermissionLocation) and its procedures.
CREATE TABLE "GroupPermissionLocation" (
    "Id" serial,
    "DepartmentId" integer,
    "GroupPermissionId" integer NOT NULL,
    "LocationId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "GroupPermissionLocation_Get"("Id" integer) RETURNS SETOF "GroupPermissionLocation"
LANGUAGE sql AS $$
    SELECT * FROM "GroupPermissionLocation" t WHERE t."Id" = "GroupPermissionLocation_Get"."Id"
$$;

CREATE FUNCTION "GroupPermissionLocation_Insert"(INOUT "Id" integer, "DepartmentId" integer, "GroupPermissionId" integer, "LocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "GroupPermissionLocation" ("DepartmentId", "GroupPermissionId", "LocationId")
        VALUES ("GroupPermissionLocation_Insert"."DepartmentId", "GroupPermissionLocation_Insert"."GroupPermissionId", "GroupPermissionLocation_Insert"."LocationId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "GroupPermissionLocation_Update"("Id" integer, "DepartmentId" integer, "GroupPermissionId" integer, "LocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "GroupPermissionLocation" t SET "DepartmentId" = "GroupPermissionLocation_Update"."DepartmentId", "GroupPermissionId" = "GroupPermissionLocation_Update"."GroupPermissionId", "LocationId" = "GroupPermissionLocation_Update"."LocationId"
        WHERE t."Id" = "GroupPermissionLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "GroupPermissionLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "GroupPermissionLocation" t WHERE t."Id" = "GroupPermissionLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The locations a group's permissions of specific reach cover: all, a group's, one permission's.
CREATE FUNCTION "GroupPermissionLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.* FROM "GroupPermissionLocation" t';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "GroupPermissionLocation_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.* FROM "GroupPermissionLocation" t WHERE t."GroupPermissionId" IN (SELECT p."Id" FROM "GroupPermission" p WHERE p."GroupId" = $1)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "GroupId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "GroupId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "GroupPermissionLocation_GetByGroupPermission"("GroupPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.* FROM "GroupPermissionLocation" t WHERE t."GroupPermissionId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "GroupPermissionId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "GroupPermissionId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
