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
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.* FROM "GroupPermissionLocation" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermissionLocation_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.* FROM "GroupPermissionLocation" t WHERE t."GroupPermissionId" IN (SELECT p."Id" FROM "GroupPermission" p WHERE p."GroupId" = ($1->>''GroupId'')::integer)',
        jsonb_build_object('GroupId', "GroupId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermissionLocation_GetByGroupPermission"("GroupPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.* FROM "GroupPermissionLocation" t WHERE t."GroupPermissionId" = ($1->>''GroupPermissionId'')::integer',
        jsonb_build_object('GroupPermissionId', "GroupPermissionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
