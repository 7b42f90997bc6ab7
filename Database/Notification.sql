-- dbo.Notification (Notification) and its procedures.
CREATE TABLE "Notification" (
    "Id" serial,
    "UserId" integer NOT NULL,
    "FromUserId" integer NOT NULL,
    "ToUserId" integer,
    "Type" integer NOT NULL,
    "EntityId" integer,
    "EntityType" integer NOT NULL,
    "Description" varchar,
    "Link" varchar,
    "LinkLabel" varchar,
    "IsRead" boolean NOT NULL,
    "IsDelete" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- A notification with the names of the user who sent it and of the user it names (its VirtualColumns).
-- plpgsql, so that User_Master may load after this file.
CREATE FUNCTION "Notification_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT n.*, f."User_FirstName" AS "FromUserFirstName", f."User_LastName" AS "FromUserLastName",
            t."User_FirstName" AS "ToUserFirstName", t."User_LastName" AS "ToUserLastName"
        FROM "Notification" n
        LEFT JOIN "User_Master" f ON f."User_Id" = n."FromUserId"
        LEFT JOIN "User_Master" t ON t."User_Id" = n."ToUserId"
        WHERE n."Id" = "Notification_Get"."Id";
END
$$;

-- Every notification, paged.
CREATE FUNCTION "Notification_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM (SELECT n.*, f."User_FirstName" AS "FromUserFirstName", f."User_LastName" AS "FromUserLastName", t."User_FirstName" AS "ToUserFirstName", t."User_LastName" AS "ToUserLastName" FROM "Notification" n LEFT JOIN "User_Master" f ON f."User_Id" = n."FromUserId" LEFT JOIN "User_Master" t ON t."User_Id" = n."ToUserId") q',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- What the user's notification list shows: the user's notifications that are not deleted, newest first.
CREATE FUNCTION "Notification_GetByUISearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM (SELECT n.*, f."User_FirstName" AS "FromUserFirstName", f."User_LastName" AS "FromUserLastName", t."User_FirstName" AS "ToUserFirstName", t."User_LastName" AS "ToUserLastName" FROM "Notification" n LEFT JOIN "User_Master" f ON f."User_Id" = n."FromUserId" LEFT JOIN "User_Master" t ON t."User_Id" = n."ToUserId") q WHERE "UserId" = ($1->>''UserId'')::integer AND NOT "IsDelete"',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END, "DefaultOrder" => '"CreatedOn"')
$$;

-- qvNotificationCount: how many of the user's notifications are unread and not deleted.
CREATE FUNCTION "qvNotificationCount_GetBySearchParameters"("UserId" integer) RETURNS TABLE ("NotificationCount" integer)
LANGUAGE sql AS $$
    SELECT count(*)::integer FROM "Notification" n
    WHERE n."UserId" = "qvNotificationCount_GetBySearchParameters"."UserId" AND NOT n."IsRead" AND NOT n."IsDelete"
$$;

CREATE FUNCTION "Notification_Insert"(INOUT "Id" integer, "UserId" integer, "FromUserId" integer, "ToUserId" integer, "Type" integer, "EntityId" integer, "EntityType" integer, "Description" varchar, "Link" varchar, "LinkLabel" varchar, "IsRead" boolean, "IsDelete" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Notification" ("UserId", "FromUserId", "ToUserId", "Type", "EntityId", "EntityType", "Description", "Link", "LinkLabel", "IsRead", "IsDelete", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Notification_Insert"."UserId", "Notification_Insert"."FromUserId", "Notification_Insert"."ToUserId", "Notification_Insert"."Type", "Notification_Insert"."EntityId", "Notification_Insert"."EntityType", "Notification_Insert"."Description", "Notification_Insert"."Link", "Notification_Insert"."LinkLabel", "Notification_Insert"."IsRead", "Notification_Insert"."IsDelete", "Notification_Insert"."CreatedBy", "Notification_Insert"."CreatedOn", "Notification_Insert"."ModifiedBy", "Notification_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Notification_Update"("Id" integer, "UserId" integer, "FromUserId" integer, "ToUserId" integer, "Type" integer, "EntityId" integer, "EntityType" integer, "Description" varchar, "Link" varchar, "LinkLabel" varchar, "IsRead" boolean, "IsDelete" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Notification" t SET "UserId" = "Notification_Update"."UserId", "FromUserId" = "Notification_Update"."FromUserId", "ToUserId" = "Notification_Update"."ToUserId", "Type" = "Notification_Update"."Type", "EntityId" = "Notification_Update"."EntityId", "EntityType" = "Notification_Update"."EntityType", "Description" = "Notification_Update"."Description", "Link" = "Notification_Update"."Link", "LinkLabel" = "Notification_Update"."LinkLabel", "IsRead" = "Notification_Update"."IsRead", "IsDelete" = "Notification_Update"."IsDelete", "CreatedBy" = "Notification_Update"."CreatedBy", "CreatedOn" = "Notification_Update"."CreatedOn", "ModifiedBy" = "Notification_Update"."ModifiedBy", "ModifiedOn" = "Notification_Update"."ModifiedOn"
        WHERE t."Id" = "Notification_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Notification_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Notification" t WHERE t."Id" = "Notification_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
