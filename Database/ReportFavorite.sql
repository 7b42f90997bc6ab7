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
