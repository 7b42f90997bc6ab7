-- dbo.Order_AuditTrail (OrderAuditTrail) and its procedures.
CREATE TABLE "Order_AuditTrail" (
    "Purchase_Request_Order_ID" integer NOT NULL,
    "Order_Event" integer NOT NULL,
    "User_ID" integer NOT NULL,
    "Event_ID" integer NOT NULL,
    "Event_Date" timestamp NOT NULL,
    "Event_UserComment" varchar,
    "Event_SystemComment" varchar,
    "Seccondary_User_ID" integer,
    "TransRefNumber" varchar,
    "User_Name" varchar,
    "Seccondary_User_Name" varchar,
    PRIMARY KEY ("Purchase_Request_Order_ID", "Order_Event")
);

CREATE FUNCTION "Order_AuditTrail_Get"("Purchase_Request_Order_ID" integer, "Order_Event" integer) RETURNS SETOF "Order_AuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM "Order_AuditTrail" t WHERE t."Purchase_Request_Order_ID" = "Order_AuditTrail_Get"."Purchase_Request_Order_ID" AND t."Order_Event" = "Order_AuditTrail_Get"."Order_Event"
$$;

CREATE FUNCTION "Order_AuditTrail_Insert"(INOUT "Purchase_Request_Order_ID" integer, INOUT "Order_Event" integer, "User_ID" integer, "Event_ID" integer, "Event_Date" timestamp, "Event_UserComment" varchar, "Event_SystemComment" varchar, "Seccondary_User_ID" integer, "TransRefNumber" varchar, "User_Name" varchar, "Seccondary_User_Name" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Order_AuditTrail" ("Purchase_Request_Order_ID", "Order_Event", "User_ID", "Event_ID", "Event_Date", "Event_UserComment", "Event_SystemComment", "Seccondary_User_ID", "TransRefNumber", "User_Name", "Seccondary_User_Name")
        VALUES ("Order_AuditTrail_Insert"."Purchase_Request_Order_ID", "Order_AuditTrail_Insert"."Order_Event", "Order_AuditTrail_Insert"."User_ID", "Order_AuditTrail_Insert"."Event_ID", "Order_AuditTrail_Insert"."Event_Date", "Order_AuditTrail_Insert"."Event_UserComment", "Order_AuditTrail_Insert"."Event_SystemComment", "Order_AuditTrail_Insert"."Seccondary_User_ID", "Order_AuditTrail_Insert"."TransRefNumber", "Order_AuditTrail_Insert"."User_Name", "Order_AuditTrail_Insert"."Seccondary_User_Name")
        RETURNING "Purchase_Request_Order_ID", "Order_Event", 1
$$;

CREATE FUNCTION "Order_AuditTrail_Update"("Purchase_Request_Order_ID" integer, "Order_Event" integer, "User_ID" integer, "Event_ID" integer, "Event_Date" timestamp, "Event_UserComment" varchar, "Event_SystemComment" varchar, "Seccondary_User_ID" integer, "TransRefNumber" varchar, "User_Name" varchar, "Seccondary_User_Name" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Order_AuditTrail" t SET "User_ID" = "Order_AuditTrail_Update"."User_ID", "Event_ID" = "Order_AuditTrail_Update"."Event_ID", "Event_Date" = "Order_AuditTrail_Update"."Event_Date", "Event_UserComment" = "Order_AuditTrail_Update"."Event_UserComment", "Event_SystemComment" = "Order_AuditTrail_Update"."Event_SystemComment", "Seccondary_User_ID" = "Order_AuditTrail_Update"."Seccondary_User_ID", "TransRefNumber" = "Order_AuditTrail_Update"."TransRefNumber", "User_Name" = "Order_AuditTrail_Update"."User_Name", "Seccondary_User_Name" = "Order_AuditTrail_Update"."Seccondary_User_Name"
        WHERE t."Purchase_Request_Order_ID" = "Order_AuditTrail_Update"."Purchase_Request_Order_ID" AND t."Order_Event" = "Order_AuditTrail_Update"."Order_Event" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Order_AuditTrail_Delete"("Purchase_Request_Order_ID" integer, "Order_Event" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Order_AuditTrail" t WHERE t."Purchase_Request_Order_ID" = "Order_AuditTrail_Delete"."Purchase_Request_Order_ID" AND t."Order_Event" = "Order_AuditTrail_Delete"."Order_Event" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
