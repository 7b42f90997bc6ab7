-- dbo.UserLimitByDepartment (UserLimitByDepartment) and its procedures.
CREATE TABLE "UserLimitByDepartment" (
    "Id" serial,
    "DepartmentId" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "LowerLimit" numeric,
    "PeriodicLimit" numeric NOT NULL,
    "TransactionLimit" numeric NOT NULL,
    "UserId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserLimitByDepartment_Get"("Id" integer) RETURNS SETOF "UserLimitByDepartment"
LANGUAGE sql AS $$
    SELECT * FROM "UserLimitByDepartment" t WHERE t."Id" = "UserLimitByDepartment_Get"."Id"
$$;

CREATE FUNCTION "UserLimitByDepartment_Insert"(INOUT "Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LowerLimit" numeric, "PeriodicLimit" numeric, "TransactionLimit" numeric, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserLimitByDepartment" ("DepartmentId", "IsActive", "IsDeleted", "LowerLimit", "PeriodicLimit", "TransactionLimit", "UserId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("UserLimitByDepartment_Insert"."DepartmentId", "UserLimitByDepartment_Insert"."IsActive", "UserLimitByDepartment_Insert"."IsDeleted", "UserLimitByDepartment_Insert"."LowerLimit", "UserLimitByDepartment_Insert"."PeriodicLimit", "UserLimitByDepartment_Insert"."TransactionLimit", "UserLimitByDepartment_Insert"."UserId", "UserLimitByDepartment_Insert"."CreatedBy", "UserLimitByDepartment_Insert"."CreatedOn", "UserLimitByDepartment_Insert"."ModifiedBy", "UserLimitByDepartment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserLimitByDepartment_Update"("Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LowerLimit" numeric, "PeriodicLimit" numeric, "TransactionLimit" numeric, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserLimitByDepartment" t SET "DepartmentId" = "UserLimitByDepartment_Update"."DepartmentId", "IsActive" = "UserLimitByDepartment_Update"."IsActive", "IsDeleted" = "UserLimitByDepartment_Update"."IsDeleted", "LowerLimit" = "UserLimitByDepartment_Update"."LowerLimit", "PeriodicLimit" = "UserLimitByDepartment_Update"."PeriodicLimit", "TransactionLimit" = "UserLimitByDepartment_Update"."TransactionLimit", "UserId" = "UserLimitByDepartment_Update"."UserId", "CreatedBy" = "UserLimitByDepartment_Update"."CreatedBy", "CreatedOn" = "UserLimitByDepartment_Update"."CreatedOn", "ModifiedBy" = "UserLimitByDepartment_Update"."ModifiedBy", "ModifiedOn" = "UserLimitByDepartment_Update"."ModifiedOn"
        WHERE t."Id" = "UserLimitByDepartment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserLimitByDepartment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserLimitByDepartment" t WHERE t."Id" = "UserLimitByDepartment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Users' spending limits in departments: all, those in force (active, not archived), a user's in force.
CREATE FUNCTION "UserLimitByDepartment_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserLimitByDepartment" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserLimitByDepartment_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserLimitByDepartment" t WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserLimitByDepartment_GetValidByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserLimitByDepartment" t WHERE t."UserId" = ($1->>''UserId'')::integer AND t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
