-- dbo.ReportFavorite (ReportFavorite) and its procedures.
CREATE TABLE "ReportFavorite" (
    "Id" serial,
    "ReportId" integer NOT NULL,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ReportFavorite_Get"("Id" integer) RETURNS SETOF "ReportFavorite"
LANGUAGE sql AS $$
    SELECT * FROM "ReportFavorite" t WHERE t."Id" = "ReportFavorite_Get"."Id"
$$;

CREATE FUNCTION "ReportFavorite_Insert"(INOUT "Id" integer, "ReportId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ReportFavorite" ("ReportId", "UserId")
        VALUES ("ReportFavorite_Insert"."ReportId", "ReportFavorite_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ReportFavorite_Update"("Id" integer, "ReportId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ReportFavorite" t SET "ReportId" = "ReportFavorite_Update"."ReportId", "UserId" = "ReportFavorite_Update"."UserId"
        WHERE t."Id" = "ReportFavorite_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ReportFavorite_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ReportFavorite" t WHERE t."Id" = "ReportFavorite_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The favourite marks of a report (all reports when it is null), paged.
CREATE FUNCTION "ReportFavorite_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ReportFavorite"', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "ReportFavorite_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ReportFavorite_GetAll"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- The user's favourite mark of the report, if the user has one.
CREATE FUNCTION "ReportFavorite_GetByReportAndUser"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ReportID" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT count(*) INTO "RowCount" FROM "ReportFavorite" f WHERE f."ReportId" = "ReportID" AND f."UserId" = "ReportFavorite_GetByReportAndUser"."UserId";
    OPEN "Rows" FOR SELECT * FROM "ReportFavorite" f WHERE f."ReportId" = "ReportID" AND f."UserId" = "ReportFavorite_GetByReportAndUser"."UserId" ORDER BY f."Id";
END
$$;
