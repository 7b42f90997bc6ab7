-- dbo.UserApplication (UserApplication) and its procedures.
CREATE TABLE "UserApplication" (
    "Id" serial,
    "UserId" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserApplication_Get"("Id" integer) RETURNS SETOF "UserApplication"
LANGUAGE sql AS $$
    SELECT * FROM "UserApplication" t WHERE t."Id" = "UserApplication_Get"."Id"
$$;

CREATE FUNCTION "UserApplication_Insert"(INOUT "Id" integer, "UserId" integer, "IsActive" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserApplication" ("UserId", "IsActive")
        VALUES ("UserApplication_Insert"."UserId", "UserApplication_Insert"."IsActive")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserApplication_Update"("Id" integer, "UserId" integer, "IsActive" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserApplication" t SET "UserId" = "UserApplication_Update"."UserId", "IsActive" = "UserApplication_Update"."IsActive"
        WHERE t."Id" = "UserApplication_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserApplication_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserApplication" t WHERE t."Id" = "UserApplication_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The applications users may use: all, those in force, a user's.
CREATE FUNCTION "UserApplication_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserApplication" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserApplication_GetAllActive"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserApplication" t WHERE t."IsActive"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserApplication_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserApplication" t WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
