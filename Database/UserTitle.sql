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
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserTitle" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "UserTitle_GetByName"("Name" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserTitle" t WHERE t."Name" = ($1->>''Name'')::varchar',
        jsonb_build_object('Name', "Name"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;
