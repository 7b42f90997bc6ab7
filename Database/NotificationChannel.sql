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
LANGUAGE plpgsql AS $$
BEGIN
    SELECT count(*) INTO "RowCount" FROM "NotificationChannel";
    OPEN "Rows" FOR EXECUTE format('SELECT * FROM (SELECT c.*, u."User_EmailId" AS "UserEmail" FROM "NotificationChannel" c
            LEFT JOIN "User_Master" u ON u."User_Id" = c."UserId") q ORDER BY %I %s LIMIT $1 OFFSET $2',
            coalesce("OrderBy", 'Id'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

-- The rows of a user, notification type, channel type and state; a null argument matches any.
CREATE FUNCTION "NotificationChannel_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "NotificationType" integer DEFAULT NULL,
    "ChannelType" integer DEFAULT NULL, "IsActive" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE
    "Query" text := 'SELECT * FROM (SELECT c.*, u."User_EmailId" AS "UserEmail" FROM "NotificationChannel" c
            LEFT JOIN "User_Master" u ON u."User_Id" = c."UserId") q
        WHERE ($1 IS NULL OR "UserId" = $1) AND ($2 IS NULL OR "NotificationType" = $2)
            AND ($3 IS NULL OR "ChannelType" = $3) AND ($4 IS NULL OR "IsActive" = $4)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || "Query" || ') n' INTO "RowCount"
        USING "UserId", "NotificationType", "ChannelType", "IsActive";
    OPEN "Rows" FOR EXECUTE format("Query" || ' ORDER BY %I %s LIMIT $5 OFFSET $6',
            coalesce("OrderBy", 'Id'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", "NotificationType", "ChannelType", "IsActive", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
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
