-- shared.UserBccEmailDetail (UserBccEmailDetail) and its procedures.
CREATE TABLE shared."UserBccEmailDetail" (
    "Id" serial,
    "HeaderId" integer NOT NULL,
    "Email" varchar,
    "EventId" integer,
    "ObjectType" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."UserBccEmailDetail_Get"("Id" integer) RETURNS SETOF shared."UserBccEmailDetail"
LANGUAGE sql AS $$
    SELECT * FROM shared."UserBccEmailDetail" t WHERE t."Id" = "UserBccEmailDetail_Get"."Id"
$$;

CREATE FUNCTION shared."UserBccEmailDetail_Insert"(INOUT "Id" integer, "HeaderId" integer, "Email" varchar, "EventId" integer, "ObjectType" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."UserBccEmailDetail" ("HeaderId", "Email", "EventId", "ObjectType")
        VALUES ("UserBccEmailDetail_Insert"."HeaderId", "UserBccEmailDetail_Insert"."Email", "UserBccEmailDetail_Insert"."EventId", "UserBccEmailDetail_Insert"."ObjectType")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."UserBccEmailDetail_Update"("Id" integer, "HeaderId" integer, "Email" varchar, "EventId" integer, "ObjectType" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."UserBccEmailDetail" t SET "HeaderId" = "UserBccEmailDetail_Update"."HeaderId", "Email" = "UserBccEmailDetail_Update"."Email", "EventId" = "UserBccEmailDetail_Update"."EventId", "ObjectType" = "UserBccEmailDetail_Update"."ObjectType"
        WHERE t."Id" = "UserBccEmailDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."UserBccEmailDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."UserBccEmailDetail" t WHERE t."Id" = "UserBccEmailDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The addresses of all headers, of one header (a user's).
CREATE FUNCTION shared."UserBccEmailDetail_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM shared."UserBccEmailDetail" t';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION shared."UserBccEmailDetail_GetByHeader"("HeaderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT * FROM shared."UserBccEmailDetail" t WHERE t."HeaderId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "HeaderId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "HeaderId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
