-- dbo.ReportSharedWithUser (ReportSharedWithUser) and its procedures.
CREATE TABLE "ReportSharedWithUser" (
    "Id" serial,
    "ReportId" integer NOT NULL,
    "UserId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ReportSharedWithUser_Get"("Id" integer) RETURNS SETOF "ReportSharedWithUser"
LANGUAGE sql AS $$
    SELECT * FROM "ReportSharedWithUser" t WHERE t."Id" = "ReportSharedWithUser_Get"."Id"
$$;

CREATE FUNCTION "ReportSharedWithUser_Insert"(INOUT "Id" integer, "ReportId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ReportSharedWithUser" ("ReportId", "UserId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ReportSharedWithUser_Insert"."ReportId", "ReportSharedWithUser_Insert"."UserId", "ReportSharedWithUser_Insert"."CreatedBy", "ReportSharedWithUser_Insert"."CreatedOn", "ReportSharedWithUser_Insert"."ModifiedBy", "ReportSharedWithUser_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ReportSharedWithUser_Update"("Id" integer, "ReportId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ReportSharedWithUser" t SET "ReportId" = "ReportSharedWithUser_Update"."ReportId", "UserId" = "ReportSharedWithUser_Update"."UserId", "CreatedBy" = "ReportSharedWithUser_Update"."CreatedBy", "CreatedOn" = "ReportSharedWithUser_Update"."CreatedOn", "ModifiedBy" = "ReportSharedWithUser_Update"."ModifiedBy", "ModifiedOn" = "ReportSharedWithUser_Update"."ModifiedOn"
        WHERE t."Id" = "ReportSharedWithUser_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ReportSharedWithUser_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ReportSharedWithUser" t WHERE t."Id" = "ReportSharedWithUser_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
