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

-- Marks every comment on the entity as seen by the user: a row for each comment the user has none
-- for, and Seen on the rows there are (ExCommentStatus.ExSetCommentsAsSeen).
CREATE FUNCTION "CommentStatus_ExSetCommentsAsSeen"("UserId" integer, "EntityId" integer, "EntityType" integer, OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
DECLARE
    "Marked" integer;
BEGIN
    UPDATE "CommentStatus" s SET "Seen" = true FROM shared."Comment" c
        WHERE s."CommentId" = c."Id" AND s."UserId" = "CommentStatus_ExSetCommentsAsSeen"."UserId" AND NOT s."Seen"
            AND c."EntityId" = "CommentStatus_ExSetCommentsAsSeen"."EntityId" AND c."EntityType" = "CommentStatus_ExSetCommentsAsSeen"."EntityType";
    GET DIAGNOSTICS "Marked" = ROW_COUNT;
    INSERT INTO "CommentStatus" ("CommentId", "Seen", "UserId")
        SELECT c."Id", true, "CommentStatus_ExSetCommentsAsSeen"."UserId" FROM shared."Comment" c
        WHERE c."EntityId" = "CommentStatus_ExSetCommentsAsSeen"."EntityId" AND c."EntityType" = "CommentStatus_ExSetCommentsAsSeen"."EntityType"
            AND NOT EXISTS (SELECT 1 FROM "CommentStatus" s WHERE s."CommentId" = c."Id" AND s."UserId" = "CommentStatus_ExSetCommentsAsSeen"."UserId");
    GET DIAGNOSTICS "RowsAffected" = ROW_COUNT;
    "RowsAffected" := "RowsAffected" + "Marked";
END
$$;

-- qvNumberOfUnseenComments: the comments on the entity, by others, that the user has not seen.
CREATE FUNCTION "qvNumberOfUnseenComments_GetBySearchParameters"("UserId" integer, "EntityId" integer, "EntityType" integer,
    OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT count(*)::integer AS "NumberOfUnseenComments" FROM shared."Comment" c
        WHERE c."EntityId" = "qvNumberOfUnseenComments_GetBySearchParameters"."EntityId"
            AND c."EntityType" = "qvNumberOfUnseenComments_GetBySearchParameters"."EntityType"
            AND c."UserId" <> "qvNumberOfUnseenComments_GetBySearchParameters"."UserId"
            AND NOT EXISTS (SELECT 1 FROM "CommentStatus" s WHERE s."CommentId" = c."Id" AND s."Seen"
                AND s."UserId" = "qvNumberOfUnseenComments_GetBySearchParameters"."UserId");
END
$$;

-- CommentStatusCollection.All: every comment status; paging as in shared.Schedule_GetAll.
CREATE FUNCTION "CommentStatus_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "CommentStatus" s', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
