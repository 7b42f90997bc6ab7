-- dbo.NotificationChannel (NotificationChannel) and its procedures.
CREATE TABLE "NotificationChannel" (
    "Id" serial,
    "UserId" integer NOT NULL,
    "NotificationType" integer NOT NULL,
    "ChannelType" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "NotificationChannel_Get"("Id" integer) RETURNS SETOF "NotificationChannel"
LANGUAGE sql AS $$
    SELECT * FROM "NotificationChannel" t WHERE t."Id" = "NotificationChannel_Get"."Id"
$$;

CREATE FUNCTION "NotificationChannel_Insert"(INOUT "Id" integer, "UserId" integer, "NotificationType" integer, "ChannelType" integer, "IsActive" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "NotificationChannel" ("UserId", "NotificationType", "ChannelType", "IsActive", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("NotificationChannel_Insert"."UserId", "NotificationChannel_Insert"."NotificationType", "NotificationChannel_Insert"."ChannelType", "NotificationChannel_Insert"."IsActive", "NotificationChannel_Insert"."CreatedBy", "NotificationChannel_Insert"."CreatedOn", "NotificationChannel_Insert"."ModifiedBy", "NotificationChannel_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "NotificationChannel_Update"("Id" integer, "UserId" integer, "NotificationType" integer, "ChannelType" integer, "IsActive" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "NotificationChannel" t SET "UserId" = "NotificationChannel_Update"."UserId", "NotificationType" = "NotificationChannel_Update"."NotificationType", "ChannelType" = "NotificationChannel_Update"."ChannelType", "IsActive" = "NotificationChannel_Update"."IsActive", "CreatedBy" = "NotificationChannel_Update"."CreatedBy", "CreatedOn" = "NotificationChannel_Update"."CreatedOn", "ModifiedBy" = "NotificationChannel_Update"."ModifiedBy", "ModifiedOn" = "NotificationChannel_Update"."ModifiedOn"
        WHERE t."Id" = "NotificationChannel_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "NotificationChannel_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "NotificationChannel" t WHERE t."Id" = "NotificationChannel_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
