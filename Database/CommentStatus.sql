-- dbo.CommentStatus (CommentStatus) and its procedures.
CREATE TABLE "CommentStatus" (
    "Id" serial,
    "CommentId" integer NOT NULL,
    "NotificationId" integer,
    "Seen" boolean NOT NULL,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "CommentStatus_Get"("Id" integer) RETURNS SETOF "CommentStatus"
LANGUAGE sql AS $$
    SELECT * FROM "CommentStatus" t WHERE t."Id" = "CommentStatus_Get"."Id"
$$;

CREATE FUNCTION "CommentStatus_Insert"(INOUT "Id" integer, "CommentId" integer, "NotificationId" integer, "Seen" boolean, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "CommentStatus" ("CommentId", "NotificationId", "Seen", "UserId")
        VALUES ("CommentStatus_Insert"."CommentId", "CommentStatus_Insert"."NotificationId", "CommentStatus_Insert"."Seen", "CommentStatus_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "CommentStatus_Update"("Id" integer, "CommentId" integer, "NotificationId" integer, "Seen" boolean, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "CommentStatus" t SET "CommentId" = "CommentStatus_Update"."CommentId", "NotificationId" = "CommentStatus_Update"."NotificationId", "Seen" = "CommentStatus_Update"."Seen", "UserId" = "CommentStatus_Update"."UserId"
        WHERE t."Id" = "CommentStatus_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "CommentStatus_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "CommentStatus" t WHERE t."Id" = "CommentStatus_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
