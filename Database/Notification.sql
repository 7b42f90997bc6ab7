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

CREATE FUNCTION "Notification_Get"("Id" integer) RETURNS SETOF "Notification"
LANGUAGE sql AS $$
    SELECT * FROM "Notification" t WHERE t."Id" = "Notification_Get"."Id"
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
