-- dbo.UserTitle (UserTitle) and its procedures.
CREATE TABLE "UserTitle" (
    "Id" serial,
    "Name" varchar,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserTitle_Get"("Id" integer) RETURNS SETOF "UserTitle"
LANGUAGE sql AS $$
    SELECT * FROM "UserTitle" t WHERE t."Id" = "UserTitle_Get"."Id"
$$;

CREATE FUNCTION "UserTitle_Insert"(INOUT "Id" integer, "Name" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserTitle" ("Name")
        VALUES ("UserTitle_Insert"."Name")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserTitle_Update"("Id" integer, "Name" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserTitle" t SET "Name" = "UserTitle_Update"."Name"
        WHERE t."Id" = "UserTitle_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserTitle_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserTitle" t WHERE t."Id" = "UserTitle_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The titles, all or by name.
CREATE FUNCTION "UserTitle_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserTitle" t';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserTitle_GetByName"("Name" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserTitle" t WHERE t."Name" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "Name";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Name'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "Name", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
