-- dbo.GroupPermission (GroupPermission) and its procedures.
CREATE TABLE "GroupPermission" (
    "Id" serial,
    "AccessType" integer NOT NULL,
    "GroupId" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "ObjectType" integer NOT NULL,
    "Operation" integer NOT NULL,
    "PermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "GroupPermission_Get"("Id" integer) RETURNS SETOF "GroupPermission"
LANGUAGE sql AS $$
    SELECT * FROM "GroupPermission" t WHERE t."Id" = "GroupPermission_Get"."Id"
$$;

CREATE FUNCTION "GroupPermission_Insert"(INOUT "Id" integer, "AccessType" integer, "GroupId" integer, "IsActive" boolean, "IsDeleted" boolean, "ObjectType" integer, "Operation" integer, "PermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "GroupPermission" ("AccessType", "GroupId", "IsActive", "IsDeleted", "ObjectType", "Operation", "PermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("GroupPermission_Insert"."AccessType", "GroupPermission_Insert"."GroupId", "GroupPermission_Insert"."IsActive", "GroupPermission_Insert"."IsDeleted", "GroupPermission_Insert"."ObjectType", "GroupPermission_Insert"."Operation", "GroupPermission_Insert"."PermissionId", "GroupPermission_Insert"."CreatedBy", "GroupPermission_Insert"."CreatedOn", "GroupPermission_Insert"."ModifiedBy", "GroupPermission_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "GroupPermission_Update"("Id" integer, "AccessType" integer, "GroupId" integer, "IsActive" boolean, "IsDeleted" boolean, "ObjectType" integer, "Operation" integer, "PermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "GroupPermission" t SET "AccessType" = "GroupPermission_Update"."AccessType", "GroupId" = "GroupPermission_Update"."GroupId", "IsActive" = "GroupPermission_Update"."IsActive", "IsDeleted" = "GroupPermission_Update"."IsDeleted", "ObjectType" = "GroupPermission_Update"."ObjectType", "Operation" = "GroupPermission_Update"."Operation", "PermissionId" = "GroupPermission_Update"."PermissionId", "CreatedBy" = "GroupPermission_Update"."CreatedBy", "CreatedOn" = "GroupPermission_Update"."CreatedOn", "ModifiedBy" = "GroupPermission_Update"."ModifiedBy", "ModifiedOn" = "GroupPermission_Update"."ModifiedOn"
        WHERE t."Id" = "GroupPermission_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "GroupPermission_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "GroupPermission" t WHERE t."Id" = "GroupPermission_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A group's permissions.
CREATE FUNCTION "GroupPermission_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "GroupPermission" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupPermission_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "GroupPermission" t WHERE t."GroupId" = ($1->>''GroupId'')::integer',
        jsonb_build_object('GroupId', "GroupId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
