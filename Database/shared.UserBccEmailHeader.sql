-- shared.UserBccEmailHeader (UserBccEmailHeader) and its procedures.
CREATE TABLE shared."UserBccEmailHeader" (
    "Id" serial,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."UserBccEmailHeader_Get"("Id" integer) RETURNS SETOF shared."UserBccEmailHeader"
LANGUAGE sql AS $$
    SELECT * FROM shared."UserBccEmailHeader" t WHERE t."Id" = "UserBccEmailHeader_Get"."Id"
$$;

CREATE FUNCTION shared."UserBccEmailHeader_Insert"(INOUT "Id" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."UserBccEmailHeader" ("UserId")
        VALUES ("UserBccEmailHeader_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."UserBccEmailHeader_Update"("Id" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."UserBccEmailHeader" t SET "UserId" = "UserBccEmailHeader_Update"."UserId"
        WHERE t."Id" = "UserBccEmailHeader_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."UserBccEmailHeader_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."UserBccEmailHeader" t WHERE t."Id" = "UserBccEmailHeader_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A user's header (by "User" or "UserId", the user's id).
CREATE FUNCTION shared."UserBccEmailHeader_GetByUser"("User" integer) RETURNS SETOF shared."UserBccEmailHeader"
LANGUAGE sql AS $$
    SELECT * FROM shared."UserBccEmailHeader" t WHERE t."UserId" = "UserBccEmailHeader_GetByUser"."User"
$$;

CREATE FUNCTION shared."UserBccEmailHeader_GetByUserId"("UserId" integer) RETURNS SETOF shared."UserBccEmailHeader"
LANGUAGE sql AS $$
    SELECT * FROM shared."UserBccEmailHeader" t WHERE t."UserId" = "UserBccEmailHeader_GetByUserId"."UserId"
$$;

-- Lists of the headers: all, and those of users still in use (active, not archived).
CREATE FUNCTION shared."UserBccEmailHeader_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."UserBccEmailHeader"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."UserBccEmailHeader_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.* FROM shared."UserBccEmailHeader" t JOIN "User_Master" u ON u."User_Id" = t."UserId" WHERE u."User_IsActive" AND NOT u."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
