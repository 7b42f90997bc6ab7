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

-- A channel row with its user's address (UserEmail); plpgsql, so that User_Master may load later.
CREATE FUNCTION "NotificationChannel_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT c.*, u."User_EmailId" AS "UserEmail" FROM "NotificationChannel" c
        LEFT JOIN "User_Master" u ON u."User_Id" = c."UserId" WHERE c."Id" = "NotificationChannel_Get"."Id";
END
$$;

-- Every channel row (NotificationChannel.AllNotificationChannels), paged.
CREATE FUNCTION "NotificationChannel_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM (SELECT c.*, u."User_EmailId" AS "UserEmail" FROM "NotificationChannel" c
            LEFT JOIN "User_Master" u ON u."User_Id" = c."UserId") q',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- The rows of a user, notification type, channel type and state; a null argument matches any.
CREATE FUNCTION "NotificationChannel_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "NotificationType" integer DEFAULT NULL,
    "ChannelType" integer DEFAULT NULL, "IsActive" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM (SELECT c.*, u."User_EmailId" AS "UserEmail" FROM "NotificationChannel" c
            LEFT JOIN "User_Master" u ON u."User_Id" = c."UserId") q
        WHERE (($1->>''UserId'')::integer IS NULL OR "UserId" = ($1->>''UserId'')::integer) AND (($1->>''NotificationType'')::integer IS NULL OR "NotificationType" = ($1->>''NotificationType'')::integer)
            AND (($1->>''ChannelType'')::integer IS NULL OR "ChannelType" = ($1->>''ChannelType'')::integer) AND (($1->>''IsActive'')::boolean IS NULL OR "IsActive" = ($1->>''IsActive'')::boolean)',
        jsonb_build_object('UserId', "UserId", 'NotificationType', "NotificationType", 'ChannelType', "ChannelType", 'IsActive', "IsActive"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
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
