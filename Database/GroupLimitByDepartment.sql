-- dbo.GroupLimitByDepartment (GroupLimitByDepartment) and its procedures.
CREATE TABLE "GroupLimitByDepartment" (
    "Id" serial,
    "DepartmentId" integer NOT NULL,
    "GroupId" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "LowerLimit" numeric,
    "PeriodicLimit" numeric NOT NULL,
    "TransactionLimit" numeric NOT NULL,
    "UserId" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "GroupLimitByDepartment_Get"("Id" integer) RETURNS SETOF "GroupLimitByDepartment"
LANGUAGE sql AS $$
    SELECT * FROM "GroupLimitByDepartment" t WHERE t."Id" = "GroupLimitByDepartment_Get"."Id"
$$;

CREATE FUNCTION "GroupLimitByDepartment_Insert"(INOUT "Id" integer, "DepartmentId" integer, "GroupId" integer, "IsActive" boolean, "IsDeleted" boolean, "LowerLimit" numeric, "PeriodicLimit" numeric, "TransactionLimit" numeric, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "GroupLimitByDepartment" ("DepartmentId", "GroupId", "IsActive", "IsDeleted", "LowerLimit", "PeriodicLimit", "TransactionLimit", "UserId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("GroupLimitByDepartment_Insert"."DepartmentId", "GroupLimitByDepartment_Insert"."GroupId", "GroupLimitByDepartment_Insert"."IsActive", "GroupLimitByDepartment_Insert"."IsDeleted", "GroupLimitByDepartment_Insert"."LowerLimit", "GroupLimitByDepartment_Insert"."PeriodicLimit", "GroupLimitByDepartment_Insert"."TransactionLimit", "GroupLimitByDepartment_Insert"."UserId", "GroupLimitByDepartment_Insert"."CreatedBy", "GroupLimitByDepartment_Insert"."CreatedOn", "GroupLimitByDepartment_Insert"."ModifiedBy", "GroupLimitByDepartment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "GroupLimitByDepartment_Update"("Id" integer, "DepartmentId" integer, "GroupId" integer, "IsActive" boolean, "IsDeleted" boolean, "LowerLimit" numeric, "PeriodicLimit" numeric, "TransactionLimit" numeric, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "GroupLimitByDepartment" t SET "DepartmentId" = "GroupLimitByDepartment_Update"."DepartmentId", "GroupId" = "GroupLimitByDepartment_Update"."GroupId", "IsActive" = "GroupLimitByDepartment_Update"."IsActive", "IsDeleted" = "GroupLimitByDepartment_Update"."IsDeleted", "LowerLimit" = "GroupLimitByDepartment_Update"."LowerLimit", "PeriodicLimit" = "GroupLimitByDepartment_Update"."PeriodicLimit", "TransactionLimit" = "GroupLimitByDepartment_Update"."TransactionLimit", "UserId" = "GroupLimitByDepartment_Update"."UserId", "CreatedBy" = "GroupLimitByDepartment_Update"."CreatedBy", "CreatedOn" = "GroupLimitByDepartment_Update"."CreatedOn", "ModifiedBy" = "GroupLimitByDepartment_Update"."ModifiedBy", "ModifiedOn" = "GroupLimitByDepartment_Update"."ModifiedOn"
        WHERE t."Id" = "GroupLimitByDepartment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "GroupLimitByDepartment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "GroupLimitByDepartment" t WHERE t."Id" = "GroupLimitByDepartment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Groups' spending limits in departments: all, those in force, a group's in force.
CREATE FUNCTION "GroupLimitByDepartment_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "GroupLimitByDepartment" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupLimitByDepartment_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "GroupLimitByDepartment" t WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "GroupLimitByDepartment_GetValidByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "GroupLimitByDepartment" t WHERE t."GroupId" = ($1->>''GroupId'')::integer AND t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object('GroupId', "GroupId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
