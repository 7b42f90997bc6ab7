-- dbo.WorksOrder (WorksOrder) and its procedures.
CREATE TABLE "WorksOrder" (
    "Id" serial,
    "AuthorizedById" integer,
    "AuthorizedDate" timestamp,
    "CancelledById" integer,
    "CancelledDate" timestamp,
    "CompanyNameCode" varchar,
    "CurrentApprovalRuleStepId" integer,
    "DeliveryAddress" varchar,
    "DeliveryId" integer,
    "DeliveryLocationId" integer,
    "DepartmentId" integer,
    "DepartmentNameCode" varchar,
    "DuplicateOfId" integer,
    "EmailGuidForOrderAuditTrail" uuid NOT NULL,
    "ForwardedToEmail" varchar,
    "ForwardedToFullName" varchar,
    "IncludeReasonForCancelling" boolean NOT NULL,
    "IsAutomaticForward" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "IsLastApprovalInStep" boolean NOT NULL,
    "IsQuickApproval" boolean NOT NULL,
    "RejectedById" integer,
    "RejectedDate" timestamp,
    "RequestedById" integer NOT NULL,
    "RequestedDate" timestamp NOT NULL,
    "RequestedDeliveryDate" timestamp,
    "Status" integer NOT NULL,
    "WorksOrderNumber" varchar,
    PRIMARY KEY ("Id")
);

-- What every read of WorksOrder selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION "WorksOrder_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, d."CompanyId", dl."Name" AS "DeliveryName", dup."WorksOrderNumber" AS "DuplicateOfNumber",
        concat_ws(' / ', d."Name", d."Code", c."Code") AS "DepartmentNameCodeCompanyCode",
        concat_ws(' ', rq."User_FirstName", rq."User_LastName") AS "RequestedByFullName",
        concat_ws(' ', au."User_FirstName", au."User_LastName") AS "ApprovedByFullName",
        concat_ws(' ', ca."User_FirstName", ca."User_LastName") AS "CancelledByFullName",
        concat_ws(' ', rj."User_FirstName", rj."User_LastName") AS "RejectedByFullName"
    FROM "WorksOrder" t
        LEFT JOIN "Department" d ON d."Id" = t."DepartmentId"
        LEFT JOIN "Company" c ON c."Id" = d."CompanyId"
        LEFT JOIN "DeliveryLocation" dl ON dl."Id" = t."DeliveryLocationId"
        LEFT JOIN "WorksOrder" dup ON dup."Id" = t."DuplicateOfId"
        LEFT JOIN "User_Master" rq ON rq."User_Id" = t."RequestedById"
        LEFT JOIN "User_Master" au ON au."User_Id" = t."AuthorizedById"
        LEFT JOIN "User_Master" ca ON ca."User_Id" = t."CancelledById"
        LEFT JOIN "User_Master" rj ON rj."User_Id" = t."RejectedById"
$q$ $f$;

CREATE FUNCTION "WorksOrder_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION "WorksOrder_Insert"(INOUT "Id" integer, "AuthorizedById" integer, "AuthorizedDate" timestamp, "CancelledById" integer, "CancelledDate" timestamp, "CompanyNameCode" varchar, "CurrentApprovalRuleStepId" integer, "DeliveryAddress" varchar, "DeliveryId" integer, "DeliveryLocationId" integer, "DepartmentId" integer, "DepartmentNameCode" varchar, "DuplicateOfId" integer, "EmailGuidForOrderAuditTrail" uuid, "ForwardedToEmail" varchar, "ForwardedToFullName" varchar, "IncludeReasonForCancelling" boolean, "IsAutomaticForward" boolean, "IsDeleted" boolean, "IsLastApprovalInStep" boolean, "IsQuickApproval" boolean, "RejectedById" integer, "RejectedDate" timestamp, "RequestedById" integer, "RequestedDate" timestamp, "RequestedDeliveryDate" timestamp, "Status" integer, "WorksOrderNumber" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "WorksOrder" ("AuthorizedById", "AuthorizedDate", "CancelledById", "CancelledDate", "CompanyNameCode", "CurrentApprovalRuleStepId", "DeliveryAddress", "DeliveryId", "DeliveryLocationId", "DepartmentId", "DepartmentNameCode", "DuplicateOfId", "EmailGuidForOrderAuditTrail", "ForwardedToEmail", "ForwardedToFullName", "IncludeReasonForCancelling", "IsAutomaticForward", "IsDeleted", "IsLastApprovalInStep", "IsQuickApproval", "RejectedById", "RejectedDate", "RequestedById", "RequestedDate", "RequestedDeliveryDate", "Status", "WorksOrderNumber")
        VALUES ("WorksOrder_Insert"."AuthorizedById", "WorksOrder_Insert"."AuthorizedDate", "WorksOrder_Insert"."CancelledById", "WorksOrder_Insert"."CancelledDate", "WorksOrder_Insert"."CompanyNameCode", "WorksOrder_Insert"."CurrentApprovalRuleStepId", "WorksOrder_Insert"."DeliveryAddress", "WorksOrder_Insert"."DeliveryId", "WorksOrder_Insert"."DeliveryLocationId", "WorksOrder_Insert"."DepartmentId", "WorksOrder_Insert"."DepartmentNameCode", "WorksOrder_Insert"."DuplicateOfId", "WorksOrder_Insert"."EmailGuidForOrderAuditTrail", "WorksOrder_Insert"."ForwardedToEmail", "WorksOrder_Insert"."ForwardedToFullName", "WorksOrder_Insert"."IncludeReasonForCancelling", "WorksOrder_Insert"."IsAutomaticForward", "WorksOrder_Insert"."IsDeleted", "WorksOrder_Insert"."IsLastApprovalInStep", "WorksOrder_Insert"."IsQuickApproval", "WorksOrder_Insert"."RejectedById", "WorksOrder_Insert"."RejectedDate", "WorksOrder_Insert"."RequestedById", "WorksOrder_Insert"."RequestedDate", "WorksOrder_Insert"."RequestedDeliveryDate", "WorksOrder_Insert"."Status", "WorksOrder_Insert"."WorksOrderNumber")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "WorksOrder_Update"("Id" integer, "AuthorizedById" integer, "AuthorizedDate" timestamp, "CancelledById" integer, "CancelledDate" timestamp, "CompanyNameCode" varchar, "CurrentApprovalRuleStepId" integer, "DeliveryAddress" varchar, "DeliveryId" integer, "DeliveryLocationId" integer, "DepartmentId" integer, "DepartmentNameCode" varchar, "DuplicateOfId" integer, "EmailGuidForOrderAuditTrail" uuid, "ForwardedToEmail" varchar, "ForwardedToFullName" varchar, "IncludeReasonForCancelling" boolean, "IsAutomaticForward" boolean, "IsDeleted" boolean, "IsLastApprovalInStep" boolean, "IsQuickApproval" boolean, "RejectedById" integer, "RejectedDate" timestamp, "RequestedById" integer, "RequestedDate" timestamp, "RequestedDeliveryDate" timestamp, "Status" integer, "WorksOrderNumber" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "WorksOrder" t SET "AuthorizedById" = "WorksOrder_Update"."AuthorizedById", "AuthorizedDate" = "WorksOrder_Update"."AuthorizedDate", "CancelledById" = "WorksOrder_Update"."CancelledById", "CancelledDate" = "WorksOrder_Update"."CancelledDate", "CompanyNameCode" = "WorksOrder_Update"."CompanyNameCode", "CurrentApprovalRuleStepId" = "WorksOrder_Update"."CurrentApprovalRuleStepId", "DeliveryAddress" = "WorksOrder_Update"."DeliveryAddress", "DeliveryId" = "WorksOrder_Update"."DeliveryId", "DeliveryLocationId" = "WorksOrder_Update"."DeliveryLocationId", "DepartmentId" = "WorksOrder_Update"."DepartmentId", "DepartmentNameCode" = "WorksOrder_Update"."DepartmentNameCode", "DuplicateOfId" = "WorksOrder_Update"."DuplicateOfId", "EmailGuidForOrderAuditTrail" = "WorksOrder_Update"."EmailGuidForOrderAuditTrail", "ForwardedToEmail" = "WorksOrder_Update"."ForwardedToEmail", "ForwardedToFullName" = "WorksOrder_Update"."ForwardedToFullName", "IncludeReasonForCancelling" = "WorksOrder_Update"."IncludeReasonForCancelling", "IsAutomaticForward" = "WorksOrder_Update"."IsAutomaticForward", "IsDeleted" = "WorksOrder_Update"."IsDeleted", "IsLastApprovalInStep" = "WorksOrder_Update"."IsLastApprovalInStep", "IsQuickApproval" = "WorksOrder_Update"."IsQuickApproval", "RejectedById" = "WorksOrder_Update"."RejectedById", "RejectedDate" = "WorksOrder_Update"."RejectedDate", "RequestedById" = "WorksOrder_Update"."RequestedById", "RequestedDate" = "WorksOrder_Update"."RequestedDate", "RequestedDeliveryDate" = "WorksOrder_Update"."RequestedDeliveryDate", "Status" = "WorksOrder_Update"."Status", "WorksOrderNumber" = "WorksOrder_Update"."WorksOrderNumber"
        WHERE t."Id" = "WorksOrder_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "WorksOrder_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "WorksOrder" t WHERE t."Id" = "WorksOrder_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION "WorksOrder_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrder_GetMyWaitingForApproval"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE NOT t."IsDeleted" AND t."RequestedById" = ($1->>''UserId'')::integer AND t."Status" IN (1, 2)',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrder_GetBySearchParameters"("UserId" integer, "WONo" text, "RequestedById" integer, "DepartmentId" integer, "CompanyId" integer, "ItemName" text, "ItemComment" text, "Status" integer, "RequestedDeliveryDateFrom" timestamp, "RequestedDeliveryDateTo" timestamp, "RequestedDateFrom" timestamp, "RequestedDateTo" timestamp, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE (($1->>''UserId'')::integer IN (SELECT u."User_Id" FROM "User_Master" u WHERE u."IsSystem") OR t."RequestedById" = ($1->>''UserId'')::integer OR t."DepartmentId" = (SELECT u."User_Dept" FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer)) AND (($1->>''WONo'')::text IS NULL OR t."WorksOrderNumber" ILIKE ''%'' || ($1->>''WONo'')::text || ''%'') AND (($1->>''RequestedById'')::integer IS NULL OR t."RequestedById" = ($1->>''RequestedById'')::integer) AND (($1->>''DepartmentId'')::integer IS NULL OR t."DepartmentId" = ($1->>''DepartmentId'')::integer) AND (($1->>''CompanyId'')::integer IS NULL OR d."CompanyId" = ($1->>''CompanyId'')::integer) AND (($1->>''ItemName'')::text IS NULL OR EXISTS (SELECT 1 FROM "WorksOrderItem" i JOIN "Item" it ON it."Item_ID" = i."ItemId" WHERE i."WorksOrderId" = t."Id" AND it."Item_Name" ILIKE ''%'' || ($1->>''ItemName'')::text || ''%'')) AND (($1->>''ItemComment'')::text IS NULL OR EXISTS (SELECT 1 FROM "WorksOrderItem" i WHERE i."WorksOrderId" = t."Id" AND i."Comment" ILIKE ''%'' || ($1->>''ItemComment'')::text || ''%'')) AND (($1->>''Status'')::integer IS NULL OR t."Status" = ($1->>''Status'')::integer) AND (($1->>''RequestedDeliveryDateFrom'')::timestamp IS NULL OR t."RequestedDeliveryDate" >= ($1->>''RequestedDeliveryDateFrom'')::timestamp) AND (($1->>''RequestedDeliveryDateTo'')::timestamp IS NULL OR t."RequestedDeliveryDate" < ($1->>''RequestedDeliveryDateTo'')::timestamp + interval ''1 day'') AND (($1->>''RequestedDateFrom'')::timestamp IS NULL OR t."RequestedDate" >= ($1->>''RequestedDateFrom'')::timestamp) AND (($1->>''RequestedDateTo'')::timestamp IS NULL OR t."RequestedDate" < ($1->>''RequestedDateTo'')::timestamp + interval ''1 day'')',
        jsonb_build_object('UserId', "UserId", 'WONo', "WONo", 'RequestedById', "RequestedById", 'DepartmentId', "DepartmentId", 'CompanyId', "CompanyId", 'ItemName', "ItemName", 'ItemComment', "ItemComment", 'Status', "Status", 'RequestedDeliveryDateFrom', "RequestedDeliveryDateFrom", 'RequestedDeliveryDateTo', "RequestedDeliveryDateTo", 'RequestedDateFrom', "RequestedDateFrom", 'RequestedDateTo', "RequestedDateTo"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvWorksOrder: the works orders' list rows (t), with their department, company, delivery place
-- and requester's name. Run as dynamic SQL.
CREATE FUNCTION "qvWorksOrder_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", t."WorksOrderNumber" AS "WONo", dl."Name" AS "DeliveryName", t."DeliveryAddress", t."RequestedDeliveryDate",
        t."Status", t."RequestedDate", t."AuthorizedDate", t."RejectedDate", t."CancelledDate", t."RequestedDate" AS "CreatedOn",
        d."Name" AS "DepartmentName", d."Code" AS "DepartmentCode", c."Name" AS "CompanyName", c."Code" AS "CompanyCode",
        concat_ws(' ', rq."User_FirstName", rq."User_LastName") AS "RequestedByFullName",
        concat_ws(' ', rq."User_FirstName", rq."User_LastName") AS "CreatedByName",
        md."EventDate" AS "ModifiedOn", md."ModifiedByName"
    FROM "WorksOrder" t
        LEFT JOIN "Department" d ON d."Id" = t."DepartmentId"
        LEFT JOIN "Company" c ON c."Id" = d."CompanyId"
        LEFT JOIN "DeliveryLocation" dl ON dl."Id" = t."DeliveryLocationId"
        LEFT JOIN "User_Master" rq ON rq."User_Id" = t."RequestedById"
        LEFT JOIN LATERAL (SELECT a."EventDate", concat_ws(' ', mu."User_FirstName", mu."User_LastName") AS "ModifiedByName"
            FROM shared."WorksOrderAuditTrail" a LEFT JOIN "User_Master" mu ON mu."User_Id" = a."UserId"
            WHERE a."WorksOrderId" = t."Id" AND a."EventId" = 2 ORDER BY a."EventDate" DESC, a."Id" DESC LIMIT 1) md ON true
$q$ $f$;

CREATE FUNCTION "qvWorksOrder_GetBySearchParameters"("UserId" integer, "WONO" text, "RequestedById" integer, "DepartmentId" integer, "CompanyId" integer, "StatusId" integer, "ItemName" text, "ItemComment" text, "RequestedDateFrom" timestamp, "RequestedDateTo" timestamp, "RequestedDeliveryDateFrom" timestamp, "RequestedDeliveryDateTo" timestamp, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvWorksOrder_Select"() || ' WHERE (($1->>''UserId'')::integer IN (SELECT u."User_Id" FROM "User_Master" u WHERE u."IsSystem") OR t."RequestedById" = ($1->>''UserId'')::integer OR t."DepartmentId" = (SELECT u."User_Dept" FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer)) AND (($1->>''WONO'')::text IS NULL OR t."WorksOrderNumber" ILIKE ''%'' || ($1->>''WONO'')::text || ''%'') AND (($1->>''RequestedById'')::integer IS NULL OR t."RequestedById" = ($1->>''RequestedById'')::integer) AND (($1->>''DepartmentId'')::integer IS NULL OR t."DepartmentId" = ($1->>''DepartmentId'')::integer) AND (($1->>''CompanyId'')::integer IS NULL OR d."CompanyId" = ($1->>''CompanyId'')::integer) AND (($1->>''StatusId'')::integer IS NULL OR t."Status" = ($1->>''StatusId'')::integer) AND (($1->>''ItemName'')::text IS NULL OR EXISTS (SELECT 1 FROM "WorksOrderItem" i JOIN "Item" it ON it."Item_ID" = i."ItemId" WHERE i."WorksOrderId" = t."Id" AND it."Item_Name" ILIKE ''%'' || ($1->>''ItemName'')::text || ''%'')) AND (($1->>''ItemComment'')::text IS NULL OR EXISTS (SELECT 1 FROM "WorksOrderItem" i WHERE i."WorksOrderId" = t."Id" AND i."Comment" ILIKE ''%'' || ($1->>''ItemComment'')::text || ''%'')) AND (($1->>''RequestedDateFrom'')::timestamp IS NULL OR t."RequestedDate" >= ($1->>''RequestedDateFrom'')::timestamp) AND (($1->>''RequestedDateTo'')::timestamp IS NULL OR t."RequestedDate" < ($1->>''RequestedDateTo'')::timestamp + interval ''1 day'') AND (($1->>''RequestedDeliveryDateFrom'')::timestamp IS NULL OR t."RequestedDeliveryDate" >= ($1->>''RequestedDeliveryDateFrom'')::timestamp) AND (($1->>''RequestedDeliveryDateTo'')::timestamp IS NULL OR t."RequestedDeliveryDate" < ($1->>''RequestedDeliveryDateTo'')::timestamp + interval ''1 day'')',
        jsonb_build_object('UserId', "UserId", 'WONO', "WONO", 'RequestedById', "RequestedById", 'DepartmentId', "DepartmentId", 'CompanyId', "CompanyId", 'StatusId', "StatusId", 'ItemName', "ItemName", 'ItemComment', "ItemComment", 'RequestedDateFrom', "RequestedDateFrom", 'RequestedDateTo', "RequestedDateTo", 'RequestedDeliveryDateFrom', "RequestedDeliveryDateFrom", 'RequestedDeliveryDateTo', "RequestedDeliveryDateTo"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrder_GetMyApproved"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE NOT t."IsDeleted" AND t."RequestedById" = ($1->>''UserId'')::integer AND t."Status" = 3',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrder_GetMyRejected"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE NOT t."IsDeleted" AND t."RequestedById" = ($1->>''UserId'')::integer AND t."Status" = 4',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The Other* lists, as the orders' (Purchase_Request_Order_ForUser): the works orders not deleted that
-- the user was asked to approve at their current step, approved, or rejected; the My* lists above are
-- the user's own requests, in creation or approval, approved, rejected.
CREATE FUNCTION "WorksOrder_GetOtherWaitingForApproval"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE NOT t."IsDeleted" AND t."Status" = 2 AND EXISTS (SELECT 1 FROM "WorksOrderApproval" a WHERE a."WorksOrderId" = t."Id" AND a."ApprovalRuleStepId" = t."CurrentApprovalRuleStepId" AND a."UserId" = ($1->>''UserId'')::integer AND a."Status" = 0)',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrder_GetOtherApproved"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE NOT t."IsDeleted" AND EXISTS (SELECT 1 FROM "WorksOrderApproval" a WHERE a."WorksOrderId" = t."Id" AND a."UserId" = ($1->>''UserId'')::integer AND a."Status" = 1)',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "WorksOrder_GetOtherRejected"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE NOT t."IsDeleted" AND t."RejectedById" = ($1->>''UserId'')::integer AND t."Status" = 4',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The works orders not deleted (WorksOrderCollection.AllValid).
CREATE FUNCTION "WorksOrder_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("WorksOrder_Select"() || ' WHERE NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- qvWorksOrderWithItem: a row for each line of a works order, the order's list columns (as qvWorksOrder)
-- with the line's item, comment, quantity and unit.
CREATE FUNCTION "qvWorksOrderWithItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t."Id", t."WorksOrderNumber" AS "WONo", dl."Name" AS "DeliveryName", t."DeliveryAddress", t."RequestedDeliveryDate",
        t."Status", t."RequestedDate", t."AuthorizedDate", t."RejectedDate", t."CancelledDate", t."RequestedDate" AS "CreatedOn",
        d."Name" AS "DepartmentName", d."Code" AS "DepartmentCode", c."Name" AS "CompanyName", c."Code" AS "CompanyCode",
        concat_ws(' ', rq."User_FirstName", rq."User_LastName") AS "RequestedByFullName",
        concat_ws(' ', rq."User_FirstName", rq."User_LastName") AS "CreatedByName",
        it."Item_Name" AS "ItemName", wi."Comment" AS "ItemComment", wi."Quantity", u."Symbol" AS "ItemUOMSymbol", wi."Id" AS "WorksOrderItemId"
    FROM "WorksOrder" t
        JOIN "WorksOrderItem" wi ON wi."WorksOrderId" = t."Id"
        LEFT JOIN "Item" it ON it."Item_ID" = wi."ItemId"
        LEFT JOIN "UnitOfMeasure" u ON u."Id" = wi."UnitOfMeasureId"
        LEFT JOIN "Department" d ON d."Id" = t."DepartmentId"
        LEFT JOIN "Company" c ON c."Id" = d."CompanyId"
        LEFT JOIN "DeliveryLocation" dl ON dl."Id" = t."DeliveryLocationId"
        LEFT JOIN "User_Master" rq ON rq."User_Id" = t."RequestedById"
$q$ $f$;

-- The lines of the works orders the user may see, each given value narrowing (as qvWorksOrder_GetBySearchParameters;
-- item name and comment narrow the line itself).
CREATE FUNCTION "qvWorksOrderWithItem_GetBySearchParameters"("UserId" integer, "WONO" text, "RequestedById" integer, "DepartmentId" integer, "CompanyId" integer, "StatusId" integer, "ItemName" text, "ItemComment" text, "RequestedDateFrom" timestamp, "RequestedDateTo" timestamp, "RequestedDeliveryDateFrom" timestamp, "RequestedDeliveryDateTo" timestamp, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvWorksOrderWithItem_Select"() || ' WHERE ((($1->>''UserId''))::integer IN (SELECT u."User_Id" FROM "User_Master" u WHERE u."IsSystem") OR t."RequestedById" = (($1->>''UserId''))::integer OR t."DepartmentId" = (SELECT u."User_Dept" FROM "User_Master" u WHERE u."User_Id" = (($1->>''UserId''))::integer)) AND (($1->>''WONO'')::text IS NULL OR t."WorksOrderNumber" ILIKE ''%'' || ($1->>''WONO'')::text || ''%'') AND (($1->>''RequestedById'')::integer IS NULL OR t."RequestedById" = ($1->>''RequestedById'')::integer) AND (($1->>''DepartmentId'')::integer IS NULL OR t."DepartmentId" = ($1->>''DepartmentId'')::integer) AND (($1->>''CompanyId'')::integer IS NULL OR d."CompanyId" = ($1->>''CompanyId'')::integer) AND (($1->>''StatusId'')::integer IS NULL OR t."Status" = ($1->>''StatusId'')::integer) AND (($1->>''ItemName'')::text IS NULL OR it."Item_Name" ILIKE ''%'' || ($1->>''ItemName'')::text || ''%'') AND (($1->>''ItemComment'')::text IS NULL OR wi."Comment" ILIKE ''%'' || ($1->>''ItemComment'')::text || ''%'') AND (($1->>''RequestedDateFrom'')::timestamp IS NULL OR t."RequestedDate" >= ($1->>''RequestedDateFrom'')::timestamp) AND (($1->>''RequestedDateTo'')::timestamp IS NULL OR t."RequestedDate" < ($1->>''RequestedDateTo'')::timestamp + interval ''1 day'') AND (($1->>''RequestedDeliveryDateFrom'')::timestamp IS NULL OR t."RequestedDeliveryDate" >= ($1->>''RequestedDeliveryDateFrom'')::timestamp) AND (($1->>''RequestedDeliveryDateTo'')::timestamp IS NULL OR t."RequestedDeliveryDate" < ($1->>''RequestedDeliveryDateTo'')::timestamp + interval ''1 day'')',
        jsonb_build_object('UserId', "UserId", 'WONO', "WONO", 'RequestedById', "RequestedById", 'DepartmentId', "DepartmentId", 'CompanyId', "CompanyId", 'StatusId', "StatusId", 'ItemName', "ItemName", 'ItemComment', "ItemComment", 'RequestedDateFrom', "RequestedDateFrom", 'RequestedDateTo', "RequestedDateTo", 'RequestedDeliveryDateFrom', "RequestedDeliveryDateFrom", 'RequestedDeliveryDateTo', "RequestedDeliveryDateTo"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "ThenBy" => '"WorksOrderItemId"') p;
END
$$;
