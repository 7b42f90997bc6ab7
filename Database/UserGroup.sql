-- dbo.UserGroup (UserGroup) and its procedures.
CREATE TABLE "UserGroup" (
    "Id" serial,
    "UserId" integer NOT NULL,
    "GroupId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserGroup_Get"("Id" integer) RETURNS SETOF "UserGroup"
LANGUAGE sql AS $$
    SELECT * FROM "UserGroup" t WHERE t."Id" = "UserGroup_Get"."Id"
$$;

CREATE FUNCTION "UserGroup_Insert"(INOUT "Id" integer, "UserId" integer, "GroupId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserGroup" ("UserId", "GroupId")
        VALUES ("UserGroup_Insert"."UserId", "UserGroup_Insert"."GroupId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserGroup_Update"("Id" integer, "UserId" integer, "GroupId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserGroup" t SET "UserId" = "UserGroup_Update"."UserId", "GroupId" = "UserGroup_Update"."GroupId"
        WHERE t."Id" = "UserGroup_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserGroup_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserGroup" t WHERE t."Id" = "UserGroup_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Users' links to groups: all, a group's, a user's.
CREATE FUNCTION "UserGroup_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserGroup" t';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserGroup_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserGroup" t WHERE t."GroupId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "GroupId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "GroupId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserGroup_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM "UserGroup" t WHERE t."UserId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
