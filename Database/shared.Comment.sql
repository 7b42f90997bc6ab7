-- shared.Comment (Comment) and its procedures.
CREATE TABLE shared."Comment" (
    "Id" serial,
    "EntityId" integer NOT NULL,
    "EntityType" integer NOT NULL,
    "UserId" integer NOT NULL,
    "CommentDate" timestamp NOT NULL,
    "Value" varchar,
    "SentTo" varchar,
    "Guid" uuid NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."Comment_Get"("Id" integer) RETURNS SETOF shared."Comment"
LANGUAGE sql AS $$
    SELECT * FROM shared."Comment" t WHERE t."Id" = "Comment_Get"."Id"
$$;

CREATE FUNCTION shared."Comment_Insert"(INOUT "Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer, "CommentDate" timestamp, "Value" varchar, "SentTo" varchar, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."Comment" ("EntityId", "EntityType", "UserId", "CommentDate", "Value", "SentTo", "Guid", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Comment_Insert"."EntityId", "Comment_Insert"."EntityType", "Comment_Insert"."UserId", "Comment_Insert"."CommentDate", "Comment_Insert"."Value", "Comment_Insert"."SentTo", "Comment_Insert"."Guid", "Comment_Insert"."CreatedBy", "Comment_Insert"."CreatedOn", "Comment_Insert"."ModifiedBy", "Comment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."Comment_Update"("Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer, "CommentDate" timestamp, "Value" varchar, "SentTo" varchar, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."Comment" t SET "EntityId" = "Comment_Update"."EntityId", "EntityType" = "Comment_Update"."EntityType", "UserId" = "Comment_Update"."UserId", "CommentDate" = "Comment_Update"."CommentDate", "Value" = "Comment_Update"."Value", "SentTo" = "Comment_Update"."SentTo", "Guid" = "Comment_Update"."Guid", "CreatedBy" = "Comment_Update"."CreatedBy", "CreatedOn" = "Comment_Update"."CreatedOn", "ModifiedBy" = "Comment_Update"."ModifiedBy", "ModifiedOn" = "Comment_Update"."ModifiedOn"
        WHERE t."Id" = "Comment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."Comment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."Comment" t WHERE t."Id" = "Comment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
