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

CREATE FUNCTION "UserPermissionLocation_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "UserPermissionLocation_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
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

-- The query that UserPermissionLocation_Get and the lists below read their rows from.
CREATE FUNCTION "UserPermissionLocation_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, l."Name" AS "DeliveryLocationName" FROM "UserPermissionLocation" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."LocationId"'
$$;

-- The locations a user's permissions of specific reach (SpecificSubset) cover: all, a user's, one permission's.
CREATE FUNCTION "UserPermissionLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionLocation_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermissionLocation_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionLocation_Select"() || ' WHERE t."UserPermissionId" IN (SELECT p."Id" FROM "UserPermission" p WHERE p."UserId" = ($1->>''UserId'')::integer)',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermissionLocation_GetByUserPermission"("UserPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("UserPermissionLocation_Select"() || ' WHERE t."UserPermissionId" = ($1->>''UserPermissionId'')::integer',
        jsonb_build_object('UserPermissionId', "UserPermissionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
