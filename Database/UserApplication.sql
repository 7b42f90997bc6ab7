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
DECLARE query text := 'SELECT * FROM "UserApplication" t';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserApplication_GetAllActive"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserApplication" t WHERE t."IsActive"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserApplication_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserApplication" t WHERE t."UserId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
