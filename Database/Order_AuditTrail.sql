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

-- An order's events are numbered in turn (Order_Event, with the order the key); the number the
-- caller sends is not used: the entry takes the next one and hands it back.
CREATE FUNCTION "Order_AuditTrail_Insert"(INOUT "Purchase_Request_Order_ID" integer, INOUT "Order_Event" integer, "User_ID" integer, "Event_ID" integer, "Event_Date" timestamp, "Event_UserComment" varchar, "Event_SystemComment" varchar, "Seccondary_User_ID" integer, "TransRefNumber" varchar, "User_Name" varchar, "Seccondary_User_Name" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Order_AuditTrail" ("Purchase_Request_Order_ID", "Order_Event", "User_ID", "Event_ID", "Event_Date", "Event_UserComment", "Event_SystemComment", "Seccondary_User_ID", "TransRefNumber", "User_Name", "Seccondary_User_Name")
        VALUES ("Order_AuditTrail_Insert"."Purchase_Request_Order_ID",
            (SELECT coalesce(max(t."Order_Event"), 0) + 1 FROM "Order_AuditTrail" t WHERE t."Purchase_Request_Order_ID" = "Order_AuditTrail_Insert"."Purchase_Request_Order_ID"),
            "Order_AuditTrail_Insert"."User_ID", "Order_AuditTrail_Insert"."Event_ID", "Order_AuditTrail_Insert"."Event_Date", "Order_AuditTrail_Insert"."Event_UserComment", "Order_AuditTrail_Insert"."Event_SystemComment", "Order_AuditTrail_Insert"."Seccondary_User_ID", "Order_AuditTrail_Insert"."TransRefNumber", "Order_AuditTrail_Insert"."User_Name", "Order_AuditTrail_Insert"."Seccondary_User_Name")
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

-- An order's trail (ByPurchaseOrder), a user's entries, as the one acting (ByUser) or the one
-- addressed (BySecondaryUser), and the entries of one event (ByEvent): in the order they were
-- written unless another order is asked for.
CREATE FUNCTION "Order_AuditTrail_GetByPurchaseOrder"("PurchaseOrderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "Order_AuditTrail" t WHERE t."Purchase_Request_Order_ID" = ($1->>''PurchaseOrderId'')::integer',
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Event_Date"', "ThenBy" => '"Purchase_Request_Order_ID", "Order_Event"')
$$;

CREATE FUNCTION "Order_AuditTrail_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "Order_AuditTrail" t WHERE t."User_ID" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Event_Date"', "ThenBy" => '"Purchase_Request_Order_ID", "Order_Event"')
$$;

CREATE FUNCTION "Order_AuditTrail_GetBySecondaryUser"("SecondaryUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "Order_AuditTrail" t WHERE t."Seccondary_User_ID" = ($1->>''SecondaryUserId'')::integer',
        jsonb_build_object('SecondaryUserId', "SecondaryUserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Event_Date"', "ThenBy" => '"Purchase_Request_Order_ID", "Order_Event"')
$$;

CREATE FUNCTION "Order_AuditTrail_GetByEvent"("EventId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "Order_AuditTrail" t WHERE t."Event_ID" = ($1->>''EventId'')::integer',
        jsonb_build_object('EventId', "EventId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Event_Date"', "ThenBy" => '"Purchase_Request_Order_ID", "Order_Event"')
$$;

-- OrderAuditTrailCollection.All: every order's entries, in the order they were written unless another order is asked for.
CREATE FUNCTION "Order_AuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "Order_AuditTrail" t', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"Event_Date"', "ThenBy" => '"Purchase_Request_Order_ID", "Order_Event"')
$$;

-- qvOrderAuditTrail (QvOrderAuditTrail), BySearchParameters: a row per event of each current, not
-- deleted order the user may see (Purchase_Request_Order_Visible), newest first, narrowed by
-- Purchase_Request_Order_Filter: its order's row (qvOrder_Select) and the event's comments, date,
-- user and name (OrderAuditTrail.OrderEvent). Attributes narrow nothing here.
-- Plpgsql, as the tables and functions it reads load after this file.
CREATE FUNCTION "qvOrderAuditTrail_GetBySearchParameters"("UserId" integer, "OrderNumber" varchar, "RequisitionNumber" varchar,
    "PersonName" varchar, "ProductName" varchar, "ProductCode" varchar, "ChargeToName" varchar, "SupplierName" varchar,
    "DepartmentName" varchar, "DeliveryLocationName" varchar, "CompanyName" varchar, "OrderDateFrom" timestamp, "OrderDateTo" timestamp,
    "OrderTotalFrom" numeric, "OrderTotalTo" numeric, "Status" integer, "InternalComments" varchar, "SupplierComments" varchar,
    "FSRC" integer, "AllApproversInclude" boolean, "Recipient" varchar, "RequestedBy" integer, "AuthorizedBy" integer, "Attributes" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvOrder_Select"(', e."Event_SystemComment", e."Event_UserComment", e."Event_Date", e."User_Name", e."Order_Event",
            CASE WHEN e."Event_ID" BETWEEN 1 AND 27 THEN (ARRAY[''Created'', ''Updated'', ''Forwarded'', ''Reviewed'', ''Approved'', ''Rejected'',
                ''Printed'', ''Emailed'', ''Cancelled'', ''Edited'', ''Closed'', ''ClosedIncomplete'', ''GoodsReceived'', ''GoodsReturned'',
                ''PendingChangesApproved'', ''PendingChangesRejected'', ''Reopened'', ''PendingChangesForwarded'', ''DocumentUploaded'',
                ''DocumentDownloaded'', ''DocumentUpdated'', ''DocumentDeleted'', ''PendingChangesAuthorised'', ''OrderAuthorised'',
                ''SendWithEmail'', ''NotSendWithEmail'', ''IncreaseDepartmentBudget''])[e."Event_ID"]
                WHEN e."Event_ID" BETWEEN 40 AND 52 THEN (ARRAY[''NotificationSent'', ''PrintedSent'', ''CompleteInvoicing'', ''OpenInvoicing'',
                ''ViewedBySupplier'', ''SupplierDownloadedPDF'', ''BatchCloseReceiving'', ''BatchCloseInvoicing'', ''BatchArchive'',
                ''AcceptedBySupplier'', ''RejectedBySupplier'', ''SentBackToRequester'', ''PendingChangesSentBackToRequester''])[e."Event_ID" - 39]
                ELSE ''SystemComment'' END AS "OrderEvent_Name"',
            ' JOIN "Order_AuditTrail" e ON e."Purchase_Request_Order_ID" = o."Purchase_Request_Order_ID"') || '
        WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4) AND ' || "Purchase_Request_Order_Visible"() || '
            AND ' || "Purchase_Request_Order_Filter"(),
        jsonb_build_object('UserId', "UserId", 'OrderNumber', "OrderNumber", 'RequisitionNumber', "RequisitionNumber", 'PersonName', "PersonName",
            'ProductName', "ProductName", 'ProductCode', "ProductCode", 'ChargeToName', "ChargeToName", 'SupplierName', "SupplierName",
            'DepartmentName', "DepartmentName", 'DeliveryLocationName', "DeliveryLocationName", 'CompanyName', "CompanyName",
            'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo", 'OrderTotalFrom', "OrderTotalFrom", 'OrderTotalTo', "OrderTotalTo",
            'StatusGroup', "Status", 'InternalComments', "InternalComments", 'SupplierComments', "SupplierComments", 'FSRC', "FSRC",
            'AllApproversInclude', "AllApproversInclude", 'Recipient', "Recipient", 'RequestedBy', "RequestedBy", 'AuthorizedBy', "AuthorizedBy"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Event_Date" DESC, "Purchase_Request_Order_ID" DESC, "Order_Event"') p;
END
$$;
