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
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserPermission" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserPermission_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserPermission" t WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
