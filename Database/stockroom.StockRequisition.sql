-- stockroom.StockRequisition (StockRequisition, StockRequisitionDepartmentOrder, StockRequisitionDepartmentReturn, StockRequisitionMoveStockOrder, StockRequisitionPersonalOrder, StockRequisitionPersonalReturn, StockRequisitionPurchaseOrderReceive, StockRequisitionPurchaseOrderReturn, StockRequisitionWriteOff, StockRequisitionReceive) and its procedures.
CREATE TABLE stockroom."StockRequisition" (
    "Id" serial,
    "RequisitionNumber" varchar,
    "GroupNumber" varchar,
    "RequisitionForStockId" integer NOT NULL,
    "RequisitionFromStockId" integer NOT NULL,
    "DepartmentId" integer,
    "RequisitionedForId" integer,
    "DeliveryLocationId" integer,
    "DeliveryName" varchar,
    "DeliveryAddress" varchar,
    "DeliveryDate" timestamp NOT NULL,
    "SupplyLocationId" integer,
    "Status" integer NOT NULL,
    "Type" integer NOT NULL,
    "Reason" integer NOT NULL,
    "ReasonComment" varchar,
    "PurchaseOrderId" integer,
    "RequestedById" integer NOT NULL,
    "RequestedFirstName" varchar,
    "RequestedLastName" varchar,
    "RequestedEmail" varchar,
    "RequestedDate" timestamp NOT NULL,
    "PartiallyAuthorizedById" integer,
    "PartiallyAuthorizedFirstName" varchar,
    "PartiallyAuthorizedLastName" varchar,
    "PartiallyAuthorizedEmail" varchar,
    "PartiallyAuthorizedDate" timestamp,
    "AuthorizedById" integer,
    "AuthorizedFirstName" varchar,
    "AuthorizedLastName" varchar,
    "AuthorizedEmail" varchar,
    "AuthorizedDate" timestamp,
    "ForwardToId" integer,
    "ForwardToFirstName" varchar,
    "ForwardToLastName" varchar,
    "ForwardToEmail" varchar,
    "RejectedById" integer,
    "RejectedByFirstName" varchar,
    "RejectedByLastName" varchar,
    "RejectedByEmail" varchar,
    "RejectedDate" timestamp,
    "CancelledById" integer,
    "CancelledEmail" varchar,
    "CancelledFirstName" varchar,
    "CancelledLastName" varchar,
    "CancelledDate" timestamp,
    "EditById" integer,
    "EditPendingChangeId" integer,
    "EditParentId" integer,
    "EditRevisionNumber" integer NOT NULL,
    "EditComment" varchar,
    "EditStatus" integer NOT NULL,
    "RequisitionTotal" numeric NOT NULL,
    "CurrencyConvRate" numeric NOT NULL,
    "Comments" varchar,
    "DuplicateOfId" integer,
    "DuplicateOfNumber" varchar,
    "CompanyCode" varchar,
    "CompanyId" integer,
    "IsDeleted" boolean NOT NULL,
    "CurrentApprovalRuleStepId" integer,
    "StockQueueStatus" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of a requisition selects (t): the names of its department, locations and the
-- user it is for, its creator's e-mail, and the names the lists sort by (SlStockRequisitionCollection's
-- ORDER_BY_ values). Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."StockRequisition_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, d."Name" AS "DepartmentName", nullif(concat_ws(' ', f."User_FirstName", f."User_LastName"), '') AS "RequisitionedForName",
        dl."Name" AS "DeliveryLocationName", sl."Name" AS "SupplyLocationName", c."User_EmailId" AS "CreatedByEmail",
        dl."Address" AS "DeliveryLocationAddress", sl."Address" AS "SupplyLocationAddress",
        concat_ws(' ', t."RequestedFirstName", t."RequestedLastName") AS "RequestedFirstName + ' ' + RequestedLastName",
        concat_ws(' ', t."AuthorizedFirstName", t."AuthorizedLastName") AS "AuthorizedFirstName + ' ' + AuthorizedLastName",
        concat_ws(' ', t."ForwardToFirstName", t."ForwardToLastName") AS "ForwardToFirstName + ' ' + ForwardToLastName",
        concat_ws(' ', t."RejectedByFirstName", t."RejectedByLastName") AS "RejectedByFirstName + ' ' + RejectedByLastName"
    FROM stockroom."StockRequisition" t LEFT JOIN "Department" d ON d."Id" = t."DepartmentId"
        LEFT JOIN "User_Master" f ON f."User_Id" = t."RequisitionedForId" LEFT JOIN "User_Master" c ON c."User_Id" = t."CreatedBy"
        LEFT JOIN "DeliveryLocation" dl ON dl."Id" = t."DeliveryLocationId" LEFT JOIN "DeliveryLocation" sl ON sl."Id" = t."SupplyLocationId"
$q$ $f$;

CREATE FUNCTION stockroom."StockRequisition_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."StockRequisition_Insert"(INOUT "Id" integer, "RequisitionNumber" varchar, "GroupNumber" varchar, "RequisitionForStockId" integer, "RequisitionFromStockId" integer, "DepartmentId" integer, "RequisitionedForId" integer, "DeliveryLocationId" integer, "DeliveryName" varchar, "DeliveryAddress" varchar, "DeliveryDate" timestamp, "SupplyLocationId" integer, "Status" integer, "Type" integer, "Reason" integer, "ReasonComment" varchar, "PurchaseOrderId" integer, "RequestedById" integer, "RequestedFirstName" varchar, "RequestedLastName" varchar, "RequestedEmail" varchar, "RequestedDate" timestamp, "PartiallyAuthorizedById" integer, "PartiallyAuthorizedFirstName" varchar, "PartiallyAuthorizedLastName" varchar, "PartiallyAuthorizedEmail" varchar, "PartiallyAuthorizedDate" timestamp, "AuthorizedById" integer, "AuthorizedFirstName" varchar, "AuthorizedLastName" varchar, "AuthorizedEmail" varchar, "AuthorizedDate" timestamp, "ForwardToId" integer, "ForwardToFirstName" varchar, "ForwardToLastName" varchar, "ForwardToEmail" varchar, "RejectedById" integer, "RejectedByFirstName" varchar, "RejectedByLastName" varchar, "RejectedByEmail" varchar, "RejectedDate" timestamp, "CancelledById" integer, "CancelledEmail" varchar, "CancelledFirstName" varchar, "CancelledLastName" varchar, "CancelledDate" timestamp, "EditById" integer, "EditPendingChangeId" integer, "EditParentId" integer, "EditRevisionNumber" integer, "EditComment" varchar, "EditStatus" integer, "RequisitionTotal" numeric, "CurrencyConvRate" numeric, "Comments" varchar, "DuplicateOfId" integer, "DuplicateOfNumber" varchar, "CompanyCode" varchar, "CompanyId" integer, "IsDeleted" boolean, "CurrentApprovalRuleStepId" integer, "StockQueueStatus" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisition" ("RequisitionNumber", "GroupNumber", "RequisitionForStockId", "RequisitionFromStockId", "DepartmentId", "RequisitionedForId", "DeliveryLocationId", "DeliveryName", "DeliveryAddress", "DeliveryDate", "SupplyLocationId", "Status", "Type", "Reason", "ReasonComment", "PurchaseOrderId", "RequestedById", "RequestedFirstName", "RequestedLastName", "RequestedEmail", "RequestedDate", "PartiallyAuthorizedById", "PartiallyAuthorizedFirstName", "PartiallyAuthorizedLastName", "PartiallyAuthorizedEmail", "PartiallyAuthorizedDate", "AuthorizedById", "AuthorizedFirstName", "AuthorizedLastName", "AuthorizedEmail", "AuthorizedDate", "ForwardToId", "ForwardToFirstName", "ForwardToLastName", "ForwardToEmail", "RejectedById", "RejectedByFirstName", "RejectedByLastName", "RejectedByEmail", "RejectedDate", "CancelledById", "CancelledEmail", "CancelledFirstName", "CancelledLastName", "CancelledDate", "EditById", "EditPendingChangeId", "EditParentId", "EditRevisionNumber", "EditComment", "EditStatus", "RequisitionTotal", "CurrencyConvRate", "Comments", "DuplicateOfId", "DuplicateOfNumber", "CompanyCode", "CompanyId", "IsDeleted", "CurrentApprovalRuleStepId", "StockQueueStatus", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockRequisition_Insert"."RequisitionNumber", "StockRequisition_Insert"."GroupNumber", "StockRequisition_Insert"."RequisitionForStockId", "StockRequisition_Insert"."RequisitionFromStockId", "StockRequisition_Insert"."DepartmentId", "StockRequisition_Insert"."RequisitionedForId", "StockRequisition_Insert"."DeliveryLocationId", "StockRequisition_Insert"."DeliveryName", "StockRequisition_Insert"."DeliveryAddress", "StockRequisition_Insert"."DeliveryDate", "StockRequisition_Insert"."SupplyLocationId", "StockRequisition_Insert"."Status", "StockRequisition_Insert"."Type", "StockRequisition_Insert"."Reason", "StockRequisition_Insert"."ReasonComment", "StockRequisition_Insert"."PurchaseOrderId", "StockRequisition_Insert"."RequestedById", "StockRequisition_Insert"."RequestedFirstName", "StockRequisition_Insert"."RequestedLastName", "StockRequisition_Insert"."RequestedEmail", "StockRequisition_Insert"."RequestedDate", "StockRequisition_Insert"."PartiallyAuthorizedById", "StockRequisition_Insert"."PartiallyAuthorizedFirstName", "StockRequisition_Insert"."PartiallyAuthorizedLastName", "StockRequisition_Insert"."PartiallyAuthorizedEmail", "StockRequisition_Insert"."PartiallyAuthorizedDate", "StockRequisition_Insert"."AuthorizedById", "StockRequisition_Insert"."AuthorizedFirstName", "StockRequisition_Insert"."AuthorizedLastName", "StockRequisition_Insert"."AuthorizedEmail", "StockRequisition_Insert"."AuthorizedDate", "StockRequisition_Insert"."ForwardToId", "StockRequisition_Insert"."ForwardToFirstName", "StockRequisition_Insert"."ForwardToLastName", "StockRequisition_Insert"."ForwardToEmail", "StockRequisition_Insert"."RejectedById", "StockRequisition_Insert"."RejectedByFirstName", "StockRequisition_Insert"."RejectedByLastName", "StockRequisition_Insert"."RejectedByEmail", "StockRequisition_Insert"."RejectedDate", "StockRequisition_Insert"."CancelledById", "StockRequisition_Insert"."CancelledEmail", "StockRequisition_Insert"."CancelledFirstName", "StockRequisition_Insert"."CancelledLastName", "StockRequisition_Insert"."CancelledDate", "StockRequisition_Insert"."EditById", "StockRequisition_Insert"."EditPendingChangeId", "StockRequisition_Insert"."EditParentId", "StockRequisition_Insert"."EditRevisionNumber", "StockRequisition_Insert"."EditComment", "StockRequisition_Insert"."EditStatus", "StockRequisition_Insert"."RequisitionTotal", "StockRequisition_Insert"."CurrencyConvRate", "StockRequisition_Insert"."Comments", "StockRequisition_Insert"."DuplicateOfId", "StockRequisition_Insert"."DuplicateOfNumber", "StockRequisition_Insert"."CompanyCode", "StockRequisition_Insert"."CompanyId", "StockRequisition_Insert"."IsDeleted", "StockRequisition_Insert"."CurrentApprovalRuleStepId", "StockRequisition_Insert"."StockQueueStatus", "StockRequisition_Insert"."CreatedBy", "StockRequisition_Insert"."CreatedOn", "StockRequisition_Insert"."ModifiedBy", "StockRequisition_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisition_Update"("Id" integer, "RequisitionNumber" varchar, "GroupNumber" varchar, "RequisitionForStockId" integer, "RequisitionFromStockId" integer, "DepartmentId" integer, "RequisitionedForId" integer, "DeliveryLocationId" integer, "DeliveryName" varchar, "DeliveryAddress" varchar, "DeliveryDate" timestamp, "SupplyLocationId" integer, "Status" integer, "Type" integer, "Reason" integer, "ReasonComment" varchar, "PurchaseOrderId" integer, "RequestedById" integer, "RequestedFirstName" varchar, "RequestedLastName" varchar, "RequestedEmail" varchar, "RequestedDate" timestamp, "PartiallyAuthorizedById" integer, "PartiallyAuthorizedFirstName" varchar, "PartiallyAuthorizedLastName" varchar, "PartiallyAuthorizedEmail" varchar, "PartiallyAuthorizedDate" timestamp, "AuthorizedById" integer, "AuthorizedFirstName" varchar, "AuthorizedLastName" varchar, "AuthorizedEmail" varchar, "AuthorizedDate" timestamp, "ForwardToId" integer, "ForwardToFirstName" varchar, "ForwardToLastName" varchar, "ForwardToEmail" varchar, "RejectedById" integer, "RejectedByFirstName" varchar, "RejectedByLastName" varchar, "RejectedByEmail" varchar, "RejectedDate" timestamp, "CancelledById" integer, "CancelledEmail" varchar, "CancelledFirstName" varchar, "CancelledLastName" varchar, "CancelledDate" timestamp, "EditById" integer, "EditPendingChangeId" integer, "EditParentId" integer, "EditRevisionNumber" integer, "EditComment" varchar, "EditStatus" integer, "RequisitionTotal" numeric, "CurrencyConvRate" numeric, "Comments" varchar, "DuplicateOfId" integer, "DuplicateOfNumber" varchar, "CompanyCode" varchar, "CompanyId" integer, "IsDeleted" boolean, "CurrentApprovalRuleStepId" integer, "StockQueueStatus" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisition" t SET "RequisitionNumber" = "StockRequisition_Update"."RequisitionNumber", "GroupNumber" = "StockRequisition_Update"."GroupNumber", "RequisitionForStockId" = "StockRequisition_Update"."RequisitionForStockId", "RequisitionFromStockId" = "StockRequisition_Update"."RequisitionFromStockId", "DepartmentId" = "StockRequisition_Update"."DepartmentId", "RequisitionedForId" = "StockRequisition_Update"."RequisitionedForId", "DeliveryLocationId" = "StockRequisition_Update"."DeliveryLocationId", "DeliveryName" = "StockRequisition_Update"."DeliveryName", "DeliveryAddress" = "StockRequisition_Update"."DeliveryAddress", "DeliveryDate" = "StockRequisition_Update"."DeliveryDate", "SupplyLocationId" = "StockRequisition_Update"."SupplyLocationId", "Status" = "StockRequisition_Update"."Status", "Type" = "StockRequisition_Update"."Type", "Reason" = "StockRequisition_Update"."Reason", "ReasonComment" = "StockRequisition_Update"."ReasonComment", "PurchaseOrderId" = "StockRequisition_Update"."PurchaseOrderId", "RequestedById" = "StockRequisition_Update"."RequestedById", "RequestedFirstName" = "StockRequisition_Update"."RequestedFirstName", "RequestedLastName" = "StockRequisition_Update"."RequestedLastName", "RequestedEmail" = "StockRequisition_Update"."RequestedEmail", "RequestedDate" = "StockRequisition_Update"."RequestedDate", "PartiallyAuthorizedById" = "StockRequisition_Update"."PartiallyAuthorizedById", "PartiallyAuthorizedFirstName" = "StockRequisition_Update"."PartiallyAuthorizedFirstName", "PartiallyAuthorizedLastName" = "StockRequisition_Update"."PartiallyAuthorizedLastName", "PartiallyAuthorizedEmail" = "StockRequisition_Update"."PartiallyAuthorizedEmail", "PartiallyAuthorizedDate" = "StockRequisition_Update"."PartiallyAuthorizedDate", "AuthorizedById" = "StockRequisition_Update"."AuthorizedById", "AuthorizedFirstName" = "StockRequisition_Update"."AuthorizedFirstName", "AuthorizedLastName" = "StockRequisition_Update"."AuthorizedLastName", "AuthorizedEmail" = "StockRequisition_Update"."AuthorizedEmail", "AuthorizedDate" = "StockRequisition_Update"."AuthorizedDate", "ForwardToId" = "StockRequisition_Update"."ForwardToId", "ForwardToFirstName" = "StockRequisition_Update"."ForwardToFirstName", "ForwardToLastName" = "StockRequisition_Update"."ForwardToLastName", "ForwardToEmail" = "StockRequisition_Update"."ForwardToEmail", "RejectedById" = "StockRequisition_Update"."RejectedById", "RejectedByFirstName" = "StockRequisition_Update"."RejectedByFirstName", "RejectedByLastName" = "StockRequisition_Update"."RejectedByLastName", "RejectedByEmail" = "StockRequisition_Update"."RejectedByEmail", "RejectedDate" = "StockRequisition_Update"."RejectedDate", "CancelledById" = "StockRequisition_Update"."CancelledById", "CancelledEmail" = "StockRequisition_Update"."CancelledEmail", "CancelledFirstName" = "StockRequisition_Update"."CancelledFirstName", "CancelledLastName" = "StockRequisition_Update"."CancelledLastName", "CancelledDate" = "StockRequisition_Update"."CancelledDate", "EditById" = "StockRequisition_Update"."EditById", "EditPendingChangeId" = "StockRequisition_Update"."EditPendingChangeId", "EditParentId" = "StockRequisition_Update"."EditParentId", "EditRevisionNumber" = "StockRequisition_Update"."EditRevisionNumber", "EditComment" = "StockRequisition_Update"."EditComment", "EditStatus" = "StockRequisition_Update"."EditStatus", "RequisitionTotal" = "StockRequisition_Update"."RequisitionTotal", "CurrencyConvRate" = "StockRequisition_Update"."CurrencyConvRate", "Comments" = "StockRequisition_Update"."Comments", "DuplicateOfId" = "StockRequisition_Update"."DuplicateOfId", "DuplicateOfNumber" = "StockRequisition_Update"."DuplicateOfNumber", "CompanyCode" = "StockRequisition_Update"."CompanyCode", "CompanyId" = "StockRequisition_Update"."CompanyId", "IsDeleted" = "StockRequisition_Update"."IsDeleted", "CurrentApprovalRuleStepId" = "StockRequisition_Update"."CurrentApprovalRuleStepId", "StockQueueStatus" = "StockRequisition_Update"."StockQueueStatus", "CreatedBy" = "StockRequisition_Update"."CreatedBy", "CreatedOn" = "StockRequisition_Update"."CreatedOn", "ModifiedBy" = "StockRequisition_Update"."ModifiedBy", "ModifiedOn" = "StockRequisition_Update"."ModifiedOn"
        WHERE t."Id" = "StockRequisition_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisition_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisition" t WHERE t."Id" = "StockRequisition_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The kind of requisition (its Type), which picks the class that handles it.
CREATE FUNCTION stockroom."StockRequisition_ExGetTypeOfRequisition"("Id" integer) RETURNS integer
LANGUAGE sql AS $$
    SELECT t."Type" FROM stockroom."StockRequisition" t WHERE t."Id" = "StockRequisition_ExGetTypeOfRequisition"."Id"
$$;

-- An approved revision becomes the current one of its requisition number: the one it revised, and
-- any other revision still current, are historic from now on.
CREATE FUNCTION stockroom."StockRequisition_ExUpdateRevisions"("StockRequisitionId" integer, "ParentStockRequisitionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH revised AS (
        UPDATE stockroom."StockRequisition" r SET "EditStatus" = CASE WHEN r."Id" = "StockRequisitionId" THEN 1 ELSE 3 END
        WHERE r."Id" = "StockRequisitionId" OR r."Id" = "ParentStockRequisitionId"
            OR (r."EditStatus" IN (0, 1) AND r."RequisitionNumber" = (SELECT n."RequisitionNumber" FROM stockroom."StockRequisition" n WHERE n."Id" = "StockRequisitionId"))
        RETURNING 1)
    SELECT count(*)::integer FROM revised
$$;

-- Every requisition.
CREATE FUNCTION stockroom."StockRequisition_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE true',
        '{}'::jsonb, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The requisitions in use: not deleted, not pending, historic or rejected revisions.
CREATE FUNCTION stockroom."StockRequisition_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE NOT t."IsDeleted" AND t."EditStatus" NOT IN (2, 3, 4)',
        '{}'::jsonb, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The requisitions the user may see (their own, those they decide on, or all with the right to view
-- them all), current revisions, narrowed by each search value given.
CREATE FUNCTION stockroom."StockRequisition_GetBySearchParameters"("UserId" integer, "RequisitionNumber" varchar, "PersonName" varchar, "ProductName" varchar, "DepartmentName" varchar, "Location" varchar, "SupplyLocationId" integer, "RequisitionDateFrom" timestamp, "RequisitionDateTo" timestamp, "Status" integer, "Type" integer, "RequestedById" integer, "GetOnlyPersonalAndDepartmentRequisitions" boolean, "GetOnlyWarehouseRequisitions" boolean, "StockQueueStatus" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE NOT t."IsDeleted" AND t."EditStatus" NOT IN (2, 3, 4) AND (t."RequestedById" = ($1->>''UserId'')::integer OR t."CreatedBy" = ($1->>''UserId'')::integer
            OR EXISTS (SELECT 1 FROM stockroom."StockRequisitionApproval" a WHERE a."StockRequisitionId" = t."Id" AND a."UserId" = ($1->>''UserId'')::integer)
            OR EXISTS (SELECT 1 FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer AND u."IsSystem")
            OR EXISTS (SELECT 1 FROM "UserPermission" up WHERE up."UserId" = ($1->>''UserId'')::integer AND up."ObjectType" = 200 AND up."Operation" = 3 AND up."AccessType" IN (1, 3) AND NOT up."IsDeleted"))
            AND (($1->>''RequisitionNumber'')::text IS NULL OR t."RequisitionNumber" ILIKE ''%'' || ($1->>''RequisitionNumber'')::text || ''%'')
            AND (($1->>''PersonName'')::text IS NULL OR concat_ws('' '', t."RequestedFirstName", t."RequestedLastName") ILIKE ''%'' || ($1->>''PersonName'')::text || ''%'')
            AND (($1->>''ProductName'')::text IS NULL OR EXISTS (SELECT 1 FROM stockroom."StockRequisitionItem" i WHERE i."StockRequisitionId" = t."Id" AND i."Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%''))
            AND (($1->>''DepartmentName'')::text IS NULL OR d."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'')
            AND (($1->>''Location'')::text IS NULL OR dl."Name" ILIKE ''%'' || ($1->>''Location'')::text || ''%'')
            AND (($1->>''SupplyLocationId'')::integer IS NULL OR t."SupplyLocationId" = ($1->>''SupplyLocationId'')::integer)
            AND (($1->>''RequisitionDateFrom'')::timestamp IS NULL OR t."RequestedDate" >= ($1->>''RequisitionDateFrom'')::timestamp)
            AND (($1->>''RequisitionDateTo'')::timestamp IS NULL OR t."RequestedDate" <= ($1->>''RequisitionDateTo'')::timestamp)
            AND (($1->>''Status'')::integer IS NULL OR t."Status" = ($1->>''Status'')::integer) AND (($1->>''Type'')::integer IS NULL OR t."Type" = ($1->>''Type'')::integer)
            AND (($1->>''RequestedById'')::integer IS NULL OR t."RequestedById" = ($1->>''RequestedById'')::integer)
            AND (NOT coalesce(($1->>''GetOnlyPersonalAndDepartmentRequisitions'')::boolean, false) OR t."Type" IN (1, 9))
            AND (NOT coalesce(($1->>''GetOnlyWarehouseRequisitions'')::boolean, false) OR t."Type" IN (2, 3, 4, 5, 6, 7, 8, 10))
            AND (($1->>''StockQueueStatus'')::integer IS NULL OR t."StockQueueStatus" = ($1->>''StockQueueStatus'')::integer)',
        jsonb_build_object('UserId', "UserId", 'RequisitionNumber', "RequisitionNumber", 'PersonName', "PersonName", 'ProductName', "ProductName", 'DepartmentName', "DepartmentName", 'Location', "Location", 'SupplyLocationId', "SupplyLocationId", 'RequisitionDateFrom', "RequisitionDateFrom", 'RequisitionDateTo', "RequisitionDateTo", 'Status', "Status", 'Type', "Type", 'RequestedById', "RequestedById", 'GetOnlyPersonalAndDepartmentRequisitions', "GetOnlyPersonalAndDepartmentRequisitions", 'GetOnlyWarehouseRequisitions', "GetOnlyWarehouseRequisitions", 'StockQueueStatus', "StockQueueStatus"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'RequestedDate'), "OrderDirection") p;
END
$$;

-- The requisitions of a status the user may see, by who asked for, authorised, was forwarded or
-- rejected them (each when given).
CREATE FUNCTION stockroom."StockRequisition_GetByStatus"("UserId" integer, "RequisitionerUserId" integer, "ApproverUserId" integer, "ForwardedUserId" integer, "RejecterUserId" integer, "Status" integer, "GetOnlyPersonalAndDepartmentRequisitions" boolean, "GetOnlyWarehouseRequisitions" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE NOT t."IsDeleted" AND t."EditStatus" IN (1, 2) AND t."Status" = ($1->>''Status'')::integer AND (t."RequestedById" = ($1->>''UserId'')::integer OR t."CreatedBy" = ($1->>''UserId'')::integer
            OR EXISTS (SELECT 1 FROM stockroom."StockRequisitionApproval" a WHERE a."StockRequisitionId" = t."Id" AND a."UserId" = ($1->>''UserId'')::integer)
            OR EXISTS (SELECT 1 FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer AND u."IsSystem")
            OR EXISTS (SELECT 1 FROM "UserPermission" up WHERE up."UserId" = ($1->>''UserId'')::integer AND up."ObjectType" = 200 AND up."Operation" = 3 AND up."AccessType" IN (1, 3) AND NOT up."IsDeleted"))
            AND (($1->>''RequisitionerUserId'')::integer IS NULL OR t."RequestedById" = ($1->>''RequisitionerUserId'')::integer)
            AND (($1->>''ApproverUserId'')::integer IS NULL OR t."AuthorizedById" = ($1->>''ApproverUserId'')::integer)
            AND (($1->>''ForwardedUserId'')::integer IS NULL OR t."ForwardToId" = ($1->>''ForwardedUserId'')::integer)
            AND (($1->>''RejecterUserId'')::integer IS NULL OR t."RejectedById" = ($1->>''RejecterUserId'')::integer)
            AND (NOT coalesce(($1->>''GetOnlyPersonalAndDepartmentRequisitions'')::boolean, false) OR t."Type" IN (1, 9))
            AND (NOT coalesce(($1->>''GetOnlyWarehouseRequisitions'')::boolean, false) OR t."Type" IN (2, 3, 4, 5, 6, 7, 8, 10))',
        jsonb_build_object('UserId', "UserId", 'RequisitionerUserId', "RequisitionerUserId", 'ApproverUserId', "ApproverUserId", 'ForwardedUserId', "ForwardedUserId", 'RejecterUserId', "RejecterUserId", 'Status', "Status", 'GetOnlyPersonalAndDepartmentRequisitions', "GetOnlyPersonalAndDepartmentRequisitions", 'GetOnlyWarehouseRequisitions', "GetOnlyWarehouseRequisitions"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'RequestedDate'), "OrderDirection") p;
END
$$;

-- The revisions of a requisition: those sharing its group number (Filter.Revisions).
CREATE FUNCTION stockroom."StockRequisition_GetByStockRequisition"("GroupNumber" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE t."GroupNumber" = ($1->>''GroupNumber'')::text',
        jsonb_build_object('GroupNumber', "GroupNumber"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EditRevisionNumber'), "OrderDirection") p;
END
$$;

-- The requisitions (revisions) of a number.
CREATE FUNCTION stockroom."StockRequisition_GetByStockRequisitionNumber"("RequisitionNumber" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE t."RequisitionNumber" = ($1->>''RequisitionNumber'')::text',
        jsonb_build_object('RequisitionNumber', "RequisitionNumber"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'EditRevisionNumber'), "OrderDirection") p;
END
$$;

-- The requisitions made as duplicates of one.
CREATE FUNCTION stockroom."StockRequisition_GetDuplicates"("RequisitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE t."DuplicateOfId" = ($1->>''RequisitionId'')::integer AND NOT t."IsDeleted"',
        jsonb_build_object('RequisitionId', "RequisitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The authorised requisitions, current revisions.
CREATE FUNCTION stockroom."StockRequisition_GetAllAuthorizedBySearchParameters"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."StockRequisition_Select"() || ' WHERE NOT t."IsDeleted" AND t."EditStatus" NOT IN (2, 3, 4) AND t."AuthorizedDate" IS NOT NULL',
        '{}'::jsonb, "PageNumber", "RowsPerPage", coalesce("OrderBy", 'AuthorizedDate'), "OrderDirection") p;
END
$$;

-- Whether the user manages the stock of a location (or does another operation on it, such as View, 3):
-- a system user, or the right over all locations, over the user's own (their department's location)
-- or over a subset naming it. ($1, $2, $3: by name they would be read as the tables' columns.)
CREATE FUNCTION stockroom."StockRequisition_ManagesLocation"("UserId" integer, "LocationId" integer, "Operation" integer DEFAULT 9) RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT EXISTS (SELECT 1 FROM "User_Master" u WHERE u."User_Id" = $1 AND u."IsSystem")
        OR EXISTS (SELECT 1 FROM "UserPermission" p WHERE p."UserId" = $1 AND p."ObjectType" = 202 AND p."Operation" = $3 AND NOT p."IsDeleted"
            AND (p."AccessType" IN (1, 3)
                OR p."AccessType" = 2 AND EXISTS (SELECT 1 FROM "User_Master" u JOIN "Department" d ON d."Id" = u."User_Dept" WHERE u."User_Id" = $1 AND d."LocationId" = $2)
                OR EXISTS (SELECT 1 FROM "UserPermissionLocation" l WHERE l."UserPermissionId" = p."Id" AND l."LocationId" = $2)))
$$;

-- The shipment lists built on stock requisitions (qvShipment, qvStockRoomShipmentReceiving,
-- qvStockRoomShipmentSending): each shipment of a current requisition, with the requisition's
-- numbers, names and dates (Id is the requisition's), what the shipment's lines sent and received
-- (ItemQuantity, ItemQuantityReceived) and their last transfer. Kind picks whose rows: all the
-- requisitions the user may see (their own, those they decide on, or all with the right to view
-- them all); sending: those whose shipment is in creation or sent from a location the user
-- manages; receiving: the shipments sent, received in part or in full, of department orders for
-- the user's department (or one the user may add requisitions for), of personal orders for the user, or of
-- move-stock orders into a location the user manages. Each search value given narrows them: names
-- and numbers contain it, dates from and to, the requisition, shipment and queue status among a
-- comma-separated list, a serial number among the shipped instances', an expiry date among the
-- shipped batches'. Historic shipments only when asked for.
CREATE FUNCTION stockroom."StockRequisitionShipment_Page"("Kind" text, "Args" jsonb, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text, "OrderDirection" integer, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"($q$SELECT * FROM (SELECT t."Id", t."RequisitionNumber", t."Status", sl."Name" AS "SupplyLocationName",
            dl."Name" AS "DeliveryLocationName", d."Name" AS "DepartmentName", t."CompanyCode" AS "Company_Code", t."RequestedFirstName", t."RequestedLastName",
            concat_ws(' ', t."RequestedFirstName", t."RequestedLastName") AS "RequestedFirstName + ' ' + RequestedLastName", t."DeliveryDate",
            coalesce(q.sent, 0) AS "ItemQuantity", coalesce(q.received, 0) AS "ItemQuantityReceived", t."Comments", t."Type", t."EditRevisionNumber",
            s."ShipmentNumber", s."ShipmentTrackNumber", s."ShipmentProvider", s."ShipmentStatus", s."Id" AS "ShipmentId", s."ShipmentReceivingId",
            s."StockQueueStatus", q.transferred AS "TransferDate", t."RequestedById", t."RequisitionedForId", t."CreatedBy", t."RequestedDate",
            t."DepartmentId", t."SupplyLocationId", t."DeliveryLocationId"
        FROM stockroom."StockRequisition" t JOIN stockroom."Shipment" s ON s."StockRequisitionId" = t."Id"
            LEFT JOIN "Department" d ON d."Id" = t."DepartmentId"
            LEFT JOIN "DeliveryLocation" dl ON dl."Id" = t."DeliveryLocationId" LEFT JOIN "DeliveryLocation" sl ON sl."Id" = t."SupplyLocationId"
            LEFT JOIN LATERAL (SELECT sum(x."QuantitySent") AS sent, sum(x."QuantityReceived") AS received, max(x."TransferDate") AS transferred
                FROM stockroom."ShipmentItemDistribution" x WHERE x."ShipmentId" = s."Id") q ON true
        WHERE NOT t."IsDeleted" AND t."EditStatus" NOT IN (2, 3, 4)) t
    WHERE CASE $1->>'Kind'
            WHEN 'all' THEN t."RequestedById" = ($1->>'UserId')::integer OR t."CreatedBy" = ($1->>'UserId')::integer
                OR EXISTS (SELECT 1 FROM stockroom."StockRequisitionApproval" a WHERE a."StockRequisitionId" = t."Id" AND a."UserId" = ($1->>'UserId')::integer)
                OR EXISTS (SELECT 1 FROM "User_Master" u WHERE u."User_Id" = ($1->>'UserId')::integer AND u."IsSystem")
                OR EXISTS (SELECT 1 FROM "UserPermission" up WHERE up."UserId" = ($1->>'UserId')::integer AND up."ObjectType" = 200 AND up."Operation" = 3 AND up."AccessType" IN (1, 3) AND NOT up."IsDeleted")
            WHEN 'sending' THEN t."ShipmentStatus" IN (1, 2) AND stockroom."StockRequisition_ManagesLocation"(($1->>'UserId')::integer, t."SupplyLocationId")
            WHEN 'department' THEN t."ShipmentStatus" IN (2, 3, 4) AND t."Type" = 9
                AND (EXISTS (SELECT 1 FROM "User_Master" u WHERE u."User_Id" = ($1->>'UserId')::integer AND (u."IsSystem" OR u."User_Dept" = t."DepartmentId"))
                    OR EXISTS (SELECT 1 FROM "UserPermission" up WHERE up."UserId" = ($1->>'UserId')::integer AND up."ObjectType" = 200 AND up."Operation" = 1 AND NOT up."IsDeleted"
                        AND (up."AccessType" IN (1, 3) OR EXISTS (SELECT 1 FROM "UserPermissionDepartment" ud WHERE ud."UserPermissionId" = up."Id" AND ud."DepartmentId" = t."DepartmentId"))))
            WHEN 'personal' THEN t."ShipmentStatus" IN (2, 3, 4) AND t."Type" = 1 AND ($1->>'UserId')::integer IN (t."RequestedById", t."RequisitionedForId")
            WHEN 'relocation' THEN t."ShipmentStatus" IN (2, 3, 4) AND t."Type" = 2 AND stockroom."StockRequisition_ManagesLocation"(($1->>'UserId')::integer, t."DeliveryLocationId")
        END
        AND (coalesce(($1->>'IncludeHistoric')::boolean, false) OR t."ShipmentStatus" <> 5)
        AND (nullif($1->>'RequisitionNumber', '') IS NULL OR t."RequisitionNumber" ILIKE '%' || ($1->>'RequisitionNumber') || '%')
        AND (nullif($1->>'SupplyLocationName', '') IS NULL OR t."SupplyLocationName" ILIKE '%' || ($1->>'SupplyLocationName') || '%')
        AND (nullif($1->>'DeliveryLocationName', '') IS NULL OR t."DeliveryLocationName" ILIKE '%' || ($1->>'DeliveryLocationName') || '%')
        AND (nullif($1->>'DepartmentName', '') IS NULL OR t."DepartmentName" ILIKE '%' || ($1->>'DepartmentName') || '%')
        AND (nullif($1->>'CompanyCode', '') IS NULL OR t."Company_Code" ILIKE '%' || ($1->>'CompanyCode') || '%')
        AND (nullif($1->>'RequestedByName', '') IS NULL OR t."RequestedFirstName + ' ' + RequestedLastName" ILIKE '%' || ($1->>'RequestedByName') || '%')
        AND (nullif($1->>'ShipmentNumber', '') IS NULL OR t."ShipmentNumber" ILIKE '%' || ($1->>'ShipmentNumber') || '%')
        AND (nullif($1->>'ProductName', '') IS NULL OR EXISTS (SELECT 1 FROM stockroom."StockRequisitionItem" i WHERE i."StockRequisitionId" = t."Id" AND i."Name" ILIKE '%' || ($1->>'ProductName') || '%'))
        AND (($1->>'RequisitionDateFrom')::timestamp IS NULL OR t."RequestedDate" >= ($1->>'RequisitionDateFrom')::timestamp)
        AND (($1->>'RequisitionDateTo')::timestamp IS NULL OR t."RequestedDate" <= ($1->>'RequisitionDateTo')::timestamp)
        AND (($1->>'DueDateFrom')::timestamp IS NULL OR t."DeliveryDate" >= ($1->>'DueDateFrom')::timestamp)
        AND (($1->>'DueDateTo')::timestamp IS NULL OR t."DeliveryDate" <= ($1->>'DueDateTo')::timestamp)
        AND (nullif($1->>'Status', '') IS NULL OR t."Status" = ANY (string_to_array($1->>'Status', ',')::integer[]))
        AND (coalesce(($1->>'ShipmentStatus')::integer, 0) = 0 OR t."ShipmentStatus" = ($1->>'ShipmentStatus')::integer)
        AND (nullif($1->>'ShipmentStatusGrouped', '') IS NULL OR t."ShipmentStatus" = ANY (string_to_array($1->>'ShipmentStatusGrouped', ',')::integer[]))
        AND (nullif($1->>'StockQueueStatus', '') IS NULL OR t."StockQueueStatus" = ANY (string_to_array($1->>'StockQueueStatus', ',')::integer[]))
        AND (($1->>'RequestedById')::integer IS NULL OR t."RequestedById" = ($1->>'RequestedById')::integer)
        AND (($1->>'RequisitionType')::integer IS NULL OR t."Type" = ($1->>'RequisitionType')::integer)
        AND (nullif($1->>'SerialNumber', '') IS NULL OR EXISTS (SELECT 1 FROM stockroom."ShipmentItemDistribution" x
            JOIN stockroom."ShipmentItemDistributionDetail" y ON y."ShipmentItemDistributionId" = x."Id" JOIN stockroom."StockItemInstanceInfo" i ON i."Id" = y."StockItemInstanceInfoId"
            WHERE x."ShipmentId" = t."ShipmentId" AND i."Identifier" ILIKE '%' || ($1->>'SerialNumber') || '%'))
        AND (($1->>'ExpiryDate')::timestamp IS NULL OR EXISTS (SELECT 1 FROM stockroom."ShipmentItemDistribution" x JOIN stockroom."StockItemBatch" b ON b."Id" = x."StockItemBatchId"
            WHERE x."ShipmentId" = t."ShipmentId" AND b."BatchExpirationDate"::date = ($1->>'ExpiryDate')::date))$q$,
        "Args" || jsonb_build_object('Kind', "Kind"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'RequisitionNumber'), "OrderDirection") p;
END
$$;

-- Every shipment of the requisitions the user may see (QvShipmentCollection).
CREATE FUNCTION shared."qvShipment_GetBySearchParameters"("UserId" integer, "RequisitionNumber" varchar, "SupplyLocationName" varchar, "ProductName" varchar,
    "DepartmentName" varchar, "CompanyCode" varchar, "RequisitionDateFrom" timestamp, "RequisitionDateTo" timestamp, "DueDateFrom" timestamp, "DueDateTo" timestamp,
    "Status" varchar, "ShipmentStatus" integer, "RequestedById" integer, "RequisitionType" integer, "ShipmentNumber" varchar, "DeliveryLocationName" varchar,
    "RequestedByName" varchar, "SerialNumber" varchar, "ExpiryDate" timestamp, "IncludeHistoric" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionShipment_Page"('all', jsonb_build_object('UserId', "UserId", 'RequisitionNumber', "RequisitionNumber",
        'SupplyLocationName', "SupplyLocationName", 'ProductName', "ProductName", 'DepartmentName', "DepartmentName", 'CompanyCode', "CompanyCode",
        'RequisitionDateFrom', "RequisitionDateFrom", 'RequisitionDateTo', "RequisitionDateTo", 'DueDateFrom', "DueDateFrom", 'DueDateTo', "DueDateTo",
        'Status', "Status", 'ShipmentStatus', "ShipmentStatus", 'RequestedById', "RequestedById", 'RequisitionType', "RequisitionType",
        'ShipmentNumber', "ShipmentNumber", 'DeliveryLocationName', "DeliveryLocationName", 'RequestedByName', "RequestedByName",
        'SerialNumber', "SerialNumber", 'ExpiryDate', "ExpiryDate", 'IncludeHistoric', "IncludeHistoric"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- The shipments the user sends (QvStockRoomShipmentSendingCollection).
CREATE FUNCTION stockroom."qvStockRoomShipmentSending_GetBySearchParameters"("UserId" integer, "RequisitionNumber" varchar, "SupplyLocationName" varchar,
    "ProductName" varchar, "DepartmentName" varchar, "CompanyCode" varchar, "RequisitionDateFrom" timestamp, "RequisitionDateTo" timestamp, "DueDateFrom" timestamp,
    "DueDateTo" timestamp, "Status" varchar, "ShipmentNumber" varchar, "DeliveryLocationName" varchar, "UserName" varchar, "StockQueueStatus" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionShipment_Page"('sending', jsonb_build_object('UserId', "UserId", 'RequisitionNumber', "RequisitionNumber",
        'SupplyLocationName', "SupplyLocationName", 'ProductName', "ProductName", 'DepartmentName', "DepartmentName", 'CompanyCode', "CompanyCode",
        'RequisitionDateFrom', "RequisitionDateFrom", 'RequisitionDateTo', "RequisitionDateTo", 'DueDateFrom', "DueDateFrom", 'DueDateTo', "DueDateTo",
        'Status', "Status", 'ShipmentNumber', "ShipmentNumber", 'DeliveryLocationName', "DeliveryLocationName", 'RequestedByName', "UserName",
        'StockQueueStatus', "StockQueueStatus"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- The shipments the user receives (QvStockRoomShipmentReceivingCollection): of department orders,
-- personal orders or move-stock orders, by kind.
CREATE FUNCTION stockroom."StockRequisitionShipment_Receiving"("Kind" text, "UserId" integer, "RequisitionNumber" varchar, "SupplyLocationName" varchar,
    "ProductName" varchar, "DepartmentName" varchar, "CompanyCode" varchar, "RequisitionDateFrom" timestamp, "RequisitionDateTo" timestamp, "DueDateFrom" timestamp,
    "DueDateTo" timestamp, "Status" varchar, "ShipmentStatusGrouped" varchar, "RequestedById" integer, "RequisitionType" integer, "ShipmentNumber" varchar,
    "DeliveryLocationName" varchar, "StockQueueStatus" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionShipment_Page"("Kind", jsonb_build_object('UserId', "UserId", 'RequisitionNumber', "RequisitionNumber",
        'SupplyLocationName', "SupplyLocationName", 'ProductName', "ProductName", 'DepartmentName', "DepartmentName", 'CompanyCode', "CompanyCode",
        'RequisitionDateFrom', "RequisitionDateFrom", 'RequisitionDateTo', "RequisitionDateTo", 'DueDateFrom', "DueDateFrom", 'DueDateTo', "DueDateTo",
        'Status', "Status", 'ShipmentStatusGrouped', "ShipmentStatusGrouped", 'RequestedById', "RequestedById", 'RequisitionType', "RequisitionType",
        'ShipmentNumber', "ShipmentNumber", 'DeliveryLocationName', "DeliveryLocationName", 'StockQueueStatus', "StockQueueStatus"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION stockroom."qvStockRoomShipmentReceiving_GetDepartmentBySearchParameters"("UserId" integer, "RequisitionNumber" varchar, "SupplyLocationName" varchar,
    "ProductName" varchar, "DepartmentName" varchar, "CompanyCode" varchar, "RequisitionDateFrom" timestamp, "RequisitionDateTo" timestamp, "DueDateFrom" timestamp,
    "DueDateTo" timestamp, "Status" varchar, "ShipmentStatusGrouped" varchar, "RequestedById" integer, "RequisitionType" integer, "ShipmentNumber" varchar,
    "DeliveryLocationName" varchar, "StockQueueStatus" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM stockroom."StockRequisitionShipment_Receiving"('department', $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21) $$;

CREATE FUNCTION stockroom."qvStockRoomShipmentReceiving_GetPersonalBySearchParameters"("UserId" integer, "RequisitionNumber" varchar, "SupplyLocationName" varchar,
    "ProductName" varchar, "DepartmentName" varchar, "CompanyCode" varchar, "RequisitionDateFrom" timestamp, "RequisitionDateTo" timestamp, "DueDateFrom" timestamp,
    "DueDateTo" timestamp, "Status" varchar, "ShipmentStatusGrouped" varchar, "RequestedById" integer, "RequisitionType" integer, "ShipmentNumber" varchar,
    "DeliveryLocationName" varchar, "StockQueueStatus" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM stockroom."StockRequisitionShipment_Receiving"('personal', $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21) $$;

CREATE FUNCTION stockroom."qvStockRoomShipmentReceiving_GetStockRelocationBySearchParameters"("UserId" integer, "RequisitionNumber" varchar, "SupplyLocationName" varchar,
    "ProductName" varchar, "DepartmentName" varchar, "CompanyCode" varchar, "RequisitionDateFrom" timestamp, "RequisitionDateTo" timestamp, "DueDateFrom" timestamp,
    "DueDateTo" timestamp, "Status" varchar, "ShipmentStatusGrouped" varchar, "RequestedById" integer, "RequisitionType" integer, "ShipmentNumber" varchar,
    "DeliveryLocationName" varchar, "StockQueueStatus" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM stockroom."StockRequisitionShipment_Receiving"('relocation', $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21) $$;
