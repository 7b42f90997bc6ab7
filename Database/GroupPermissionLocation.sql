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
