-- dbo.Permission (Permission) and its procedures.
CREATE TABLE "Permission" (
    "Id" serial,
    "ObjectType" integer NOT NULL,
    "Operation" integer NOT NULL,
    "AccessType" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Permission_Get"("Id" integer) RETURNS SETOF "Permission"
LANGUAGE sql AS $$
    SELECT * FROM "Permission" t WHERE t."Id" = "Permission_Get"."Id"
$$;

CREATE FUNCTION "Permission_Insert"(INOUT "Id" integer, "ObjectType" integer, "Operation" integer, "AccessType" integer, "IsActive" boolean, "IsDeleted" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Permission" ("ObjectType", "Operation", "AccessType", "IsActive", "IsDeleted", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Permission_Insert"."ObjectType", "Permission_Insert"."Operation", "Permission_Insert"."AccessType", "Permission_Insert"."IsActive", "Permission_Insert"."IsDeleted", "Permission_Insert"."CreatedBy", "Permission_Insert"."CreatedOn", "Permission_Insert"."ModifiedBy", "Permission_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Permission_Update"("Id" integer, "ObjectType" integer, "Operation" integer, "AccessType" integer, "IsActive" boolean, "IsDeleted" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Permission" t SET "ObjectType" = "Permission_Update"."ObjectType", "Operation" = "Permission_Update"."Operation", "AccessType" = "Permission_Update"."AccessType", "IsActive" = "Permission_Update"."IsActive", "IsDeleted" = "Permission_Update"."IsDeleted", "CreatedBy" = "Permission_Update"."CreatedBy", "CreatedOn" = "Permission_Update"."CreatedOn", "ModifiedBy" = "Permission_Update"."ModifiedBy", "ModifiedOn" = "Permission_Update"."ModifiedOn"
        WHERE t."Id" = "Permission_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Permission_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Permission" t WHERE t."Id" = "Permission_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The catalogue of permissions a user or group can be granted: each object type
-- (Permission.PermissionObjectType) with each operation (PermissionOperation) at each reach
-- (PermissionAccessType: Own, All, SpecificSubset; Any only matches grants). Users' and groups'
-- permission rows point at these (User.SaveLinkedProperties looks them up).
INSERT INTO "Permission" ("ObjectType", "Operation", "AccessType", "IsActive", "IsDeleted", "CreatedBy", "CreatedOn")
    SELECT o, op, a, true, false, 1, timestamp '2020-01-01'
        FROM unnest(ARRAY[1,2,3,4,5,6,7,8,9,10,11,12,13,14,16,17,18,19,20,21,22,23,24,27,28,29,30,100,101,102,103,200,201,202,203,204,205,206,300,400,401,500,501,550,551,560,561,570,571,600,610,700,701,702,703,704,705,800,1000,1001,1020,1050,1051,1052,620,621,630,631,640,641,9998,9999]) o, generate_series(1, 9) op, generate_series(2, 4) a
        ORDER BY o, op, a;

CREATE FUNCTION "Permission_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "Permission" t WHERE NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
