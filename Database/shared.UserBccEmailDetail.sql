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
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM shared."UserBccEmailDetail" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION shared."UserBccEmailDetail_GetByHeader"("HeaderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM shared."UserBccEmailDetail" t WHERE t."HeaderId" = ($1->>''HeaderId'')::integer',
        jsonb_build_object('HeaderId', "HeaderId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
