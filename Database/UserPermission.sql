-- dbo.UserPermission (UserPermission) and its procedures.
CREATE TABLE "UserPermission" (
    "Id" serial,
    "AccessType" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "ObjectType" integer NOT NULL,
    "Operation" integer NOT NULL,
    "PermissionId" integer NOT NULL,
    "UserId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserPermission_Get"("Id" integer) RETURNS SETOF "UserPermission"
LANGUAGE sql AS $$
    SELECT * FROM "UserPermission" t WHERE t."Id" = "UserPermission_Get"."Id"
$$;

CREATE FUNCTION "UserPermission_Insert"(INOUT "Id" integer, "AccessType" integer, "IsActive" boolean, "IsDeleted" boolean, "ObjectType" integer, "Operation" integer, "PermissionId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserPermission" ("AccessType", "IsActive", "IsDeleted", "ObjectType", "Operation", "PermissionId", "UserId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("UserPermission_Insert"."AccessType", "UserPermission_Insert"."IsActive", "UserPermission_Insert"."IsDeleted", "UserPermission_Insert"."ObjectType", "UserPermission_Insert"."Operation", "UserPermission_Insert"."PermissionId", "UserPermission_Insert"."UserId", "UserPermission_Insert"."CreatedBy", "UserPermission_Insert"."CreatedOn", "UserPermission_Insert"."ModifiedBy", "UserPermission_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserPermission_Update"("Id" integer, "AccessType" integer, "IsActive" boolean, "IsDeleted" boolean, "ObjectType" integer, "Operation" integer, "PermissionId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserPermission" t SET "AccessType" = "UserPermission_Update"."AccessType", "IsActive" = "UserPermission_Update"."IsActive", "IsDeleted" = "UserPermission_Update"."IsDeleted", "ObjectType" = "UserPermission_Update"."ObjectType", "Operation" = "UserPermission_Update"."Operation", "PermissionId" = "UserPermission_Update"."PermissionId", "UserId" = "UserPermission_Update"."UserId", "CreatedBy" = "UserPermission_Update"."CreatedBy", "CreatedOn" = "UserPermission_Update"."CreatedOn", "ModifiedBy" = "UserPermission_Update"."ModifiedBy", "ModifiedOn" = "UserPermission_Update"."ModifiedOn"
        WHERE t."Id" = "UserPermission_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserPermission_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserPermission" t WHERE t."Id" = "UserPermission_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A user's permissions.
CREATE FUNCTION "UserPermission_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserPermission" t';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserPermission_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserPermission" t WHERE t."UserId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
