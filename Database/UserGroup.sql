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
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserGroup" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserGroup_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserGroup" t WHERE t."GroupId" = ($1->>''GroupId'')::integer',
        jsonb_build_object('GroupId', "GroupId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "UserGroup_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "UserGroup" t WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
