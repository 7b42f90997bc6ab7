-- dbo.GroupPermissionCategory (GroupPermissionCategory) and its procedures.
CREATE TABLE "GroupPermissionCategory" (
    "Id" serial,
    "CategoryId" integer NOT NULL,
    "DepartmentId" integer,
    "GroupPermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "GroupPermissionCategory_Get"("Id" integer) RETURNS SETOF "GroupPermissionCategory"
LANGUAGE sql AS $$
    SELECT * FROM "GroupPermissionCategory" t WHERE t."Id" = "GroupPermissionCategory_Get"."Id"
$$;

CREATE FUNCTION "GroupPermissionCategory_Insert"(INOUT "Id" integer, "CategoryId" integer, "DepartmentId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "GroupPermissionCategory" ("CategoryId", "DepartmentId", "GroupPermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("GroupPermissionCategory_Insert"."CategoryId", "GroupPermissionCategory_Insert"."DepartmentId", "GroupPermissionCategory_Insert"."GroupPermissionId", "GroupPermissionCategory_Insert"."CreatedBy", "GroupPermissionCategory_Insert"."CreatedOn", "GroupPermissionCategory_Insert"."ModifiedBy", "GroupPermissionCategory_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "GroupPermissionCategory_Update"("Id" integer, "CategoryId" integer, "DepartmentId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "GroupPermissionCategory" t SET "CategoryId" = "GroupPermissionCategory_Update"."CategoryId", "DepartmentId" = "GroupPermissionCategory_Update"."DepartmentId", "GroupPermissionId" = "GroupPermissionCategory_Update"."GroupPermissionId", "CreatedBy" = "GroupPermissionCategory_Update"."CreatedBy", "CreatedOn" = "GroupPermissionCategory_Update"."CreatedOn", "ModifiedBy" = "GroupPermissionCategory_Update"."ModifiedBy", "ModifiedOn" = "GroupPermissionCategory_Update"."ModifiedOn"
        WHERE t."Id" = "GroupPermissionCategory_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "GroupPermissionCategory_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "GroupPermissionCategory" t WHERE t."Id" = "GroupPermissionCategory_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
