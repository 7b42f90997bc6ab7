-- stockroom.FleetAssignment (FleetAssignment) and its procedures.
CREATE TABLE stockroom."FleetAssignment" (
    "Id" serial,
    "AssignedForId" integer,
    "AuthorizedById" integer,
    "AuthorizedDate" timestamp,
    "CancelledById" integer,
    "CancelledDate" timestamp,
    "Comments" varchar,
    "CompanyId" integer,
    "CurrentApprovalRuleStepId" integer,
    "DeliveryDate" timestamp NOT NULL,
    "DeliveryLocationId" integer,
    "DeliveryName" varchar,
    "DepartmentId" integer,
    "EditById" integer,
    "EditComment" varchar,
    "EditParentId" integer,
    "EditPendingChangeId" integer,
    "EditRevisionNumber" integer NOT NULL,
    "EditStatus" integer NOT NULL,
    "ForwardToId" integer,
    "IsAutomaticForward" boolean NOT NULL,
    "IsClosed" boolean NOT NULL,
    "IsLastApprovalInStep" boolean NOT NULL,
    "IsOpened" boolean NOT NULL,
    "ParentAssignmentId" integer,
    "PendingChangeId" integer,
    "ReasonComment" varchar,
    "ReasonId" integer NOT NULL,
    "RejectedById" integer,
    "RejectedDate" timestamp,
    "RequestedById" integer NOT NULL,
    "Status" integer NOT NULL,
    "SupplyLocationId" integer,
    "Type" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of an assignment selects: the row (t) with the names, emails, number and totals
-- its virtual columns read. Run as dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."FleetAssignment_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, t."Id"::text AS "AssignmentNumber", coalesce(t."EditParentId", t."Id")::text AS "GroupNumber",
        t."CreatedOn" AS "RequestedDate", CASE WHEN t."AssignedForId" IS NULL THEN 2 ELSE 1 END AS "TypeOfAssignee",
        concat_ws(' ', af."User_FirstName", af."User_LastName") AS "AssignedForName",
        rq."User_EmailId" AS "RequestedEmail", rq."User_FirstName" AS "RequestedFirstName", rq."User_LastName" AS "RequestedLastName",
        concat_ws(' ', rq."User_FirstName", rq."User_LastName") AS "RequestedByFullName",
        au."User_EmailId" AS "AuthorizedEmail", au."User_FirstName" AS "AuthorizedFirstName", au."User_LastName" AS "AuthorizedLastName",
        concat_ws(' ', au."User_FirstName", au."User_LastName") AS "AuthorizedByFullName",
        ca."User_EmailId" AS "CancelledEmail", ca."User_FirstName" AS "CancelledFirstName", ca."User_LastName" AS "CancelledLastName",
        concat_ws(' ', ca."User_FirstName", ca."User_LastName") AS "CancelledByFullName",
        rj."User_EmailId" AS "RejectedByEmail", rj."User_FirstName" AS "RejectedByFirstName", rj."User_LastName" AS "RejectedByLastName",
        concat_ws(' ', rj."User_FirstName", rj."User_LastName") AS "RejectedByFullName",
        fw."User_EmailId" AS "ForwardToEmail", fw."User_FirstName" AS "ForwardToFirstName", fw."User_LastName" AS "ForwardToLastName",
        concat_ws(' ', fw."User_FirstName", fw."User_LastName") AS "ForwardToFullName",
        c."Code" AS "CompanyCode", d."Name" AS "DepartmentName", dl."Name" AS "DeliveryLocationName", sl."Name" AS "SupplyLocationName",
        coalesce(i."Ordered", 0) AS "TotalQuantityOrdered", coalesce(i."Sent", 0) AS "TotalQuantitySent",
        coalesce(i."Received", 0) AS "TotalQuantityReceived"
    FROM stockroom."FleetAssignment" t
        LEFT JOIN "User_Master" af ON af."User_Id" = t."AssignedForId"
        LEFT JOIN "User_Master" rq ON rq."User_Id" = t."RequestedById"
        LEFT JOIN "User_Master" au ON au."User_Id" = t."AuthorizedById"
        LEFT JOIN "User_Master" ca ON ca."User_Id" = t."CancelledById"
        LEFT JOIN "User_Master" rj ON rj."User_Id" = t."RejectedById"
        LEFT JOIN "User_Master" fw ON fw."User_Id" = t."ForwardToId"
        LEFT JOIN "Company" c ON c."Id" = t."CompanyId"
        LEFT JOIN "Department" d ON d."Id" = t."DepartmentId"
        LEFT JOIN "DeliveryLocation" dl ON dl."Id" = t."DeliveryLocationId"
        LEFT JOIN "DeliveryLocation" sl ON sl."Id" = t."SupplyLocationId"
        LEFT JOIN (SELECT "FleetAssignmentId", sum("Quantity") AS "Ordered", sum("QuantitySent") AS "Sent",
                sum("QuantityReceived") AS "Received"
            FROM stockroom."FleetAssignmentItem" GROUP BY "FleetAssignmentId") i ON i."FleetAssignmentId" = t."Id"
$q$ $f$;

CREATE FUNCTION stockroom."FleetAssignment_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."FleetAssignment_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignment_Insert"(INOUT "Id" integer, "AssignedForId" integer, "AuthorizedById" integer, "AuthorizedDate" timestamp, "CancelledById" integer, "CancelledDate" timestamp, "Comments" varchar, "CompanyId" integer, "CurrentApprovalRuleStepId" integer, "DeliveryDate" timestamp, "DeliveryLocationId" integer, "DeliveryName" varchar, "DepartmentId" integer, "EditById" integer, "EditComment" varchar, "EditParentId" integer, "EditPendingChangeId" integer, "EditRevisionNumber" integer, "EditStatus" integer, "ForwardToId" integer, "IsAutomaticForward" boolean, "IsClosed" boolean, "IsLastApprovalInStep" boolean, "IsOpened" boolean, "ParentAssignmentId" integer, "PendingChangeId" integer, "ReasonComment" varchar, "ReasonId" integer, "RejectedById" integer, "RejectedDate" timestamp, "RequestedById" integer, "Status" integer, "SupplyLocationId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetAssignment" ("AssignedForId", "AuthorizedById", "AuthorizedDate", "CancelledById", "CancelledDate", "Comments", "CompanyId", "CurrentApprovalRuleStepId", "DeliveryDate", "DeliveryLocationId", "DeliveryName", "DepartmentId", "EditById", "EditComment", "EditParentId", "EditPendingChangeId", "EditRevisionNumber", "EditStatus", "ForwardToId", "IsAutomaticForward", "IsClosed", "IsLastApprovalInStep", "IsOpened", "ParentAssignmentId", "PendingChangeId", "ReasonComment", "ReasonId", "RejectedById", "RejectedDate", "RequestedById", "Status", "SupplyLocationId", "Type", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("FleetAssignment_Insert"."AssignedForId", "FleetAssignment_Insert"."AuthorizedById", "FleetAssignment_Insert"."AuthorizedDate", "FleetAssignment_Insert"."CancelledById", "FleetAssignment_Insert"."CancelledDate", "FleetAssignment_Insert"."Comments", "FleetAssignment_Insert"."CompanyId", "FleetAssignment_Insert"."CurrentApprovalRuleStepId", "FleetAssignment_Insert"."DeliveryDate", "FleetAssignment_Insert"."DeliveryLocationId", "FleetAssignment_Insert"."DeliveryName", "FleetAssignment_Insert"."DepartmentId", "FleetAssignment_Insert"."EditById", "FleetAssignment_Insert"."EditComment", "FleetAssignment_Insert"."EditParentId", "FleetAssignment_Insert"."EditPendingChangeId", "FleetAssignment_Insert"."EditRevisionNumber", "FleetAssignment_Insert"."EditStatus", "FleetAssignment_Insert"."ForwardToId", "FleetAssignment_Insert"."IsAutomaticForward", "FleetAssignment_Insert"."IsClosed", "FleetAssignment_Insert"."IsLastApprovalInStep", "FleetAssignment_Insert"."IsOpened", "FleetAssignment_Insert"."ParentAssignmentId", "FleetAssignment_Insert"."PendingChangeId", "FleetAssignment_Insert"."ReasonComment", "FleetAssignment_Insert"."ReasonId", "FleetAssignment_Insert"."RejectedById", "FleetAssignment_Insert"."RejectedDate", "FleetAssignment_Insert"."RequestedById", "FleetAssignment_Insert"."Status", "FleetAssignment_Insert"."SupplyLocationId", "FleetAssignment_Insert"."Type", "FleetAssignment_Insert"."CreatedBy", "FleetAssignment_Insert"."CreatedOn", "FleetAssignment_Insert"."ModifiedBy", "FleetAssignment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetAssignment_Update"("Id" integer, "AssignedForId" integer, "AuthorizedById" integer, "AuthorizedDate" timestamp, "CancelledById" integer, "CancelledDate" timestamp, "Comments" varchar, "CompanyId" integer, "CurrentApprovalRuleStepId" integer, "DeliveryDate" timestamp, "DeliveryLocationId" integer, "DeliveryName" varchar, "DepartmentId" integer, "EditById" integer, "EditComment" varchar, "EditParentId" integer, "EditPendingChangeId" integer, "EditRevisionNumber" integer, "EditStatus" integer, "ForwardToId" integer, "IsAutomaticForward" boolean, "IsClosed" boolean, "IsLastApprovalInStep" boolean, "IsOpened" boolean, "ParentAssignmentId" integer, "PendingChangeId" integer, "ReasonComment" varchar, "ReasonId" integer, "RejectedById" integer, "RejectedDate" timestamp, "RequestedById" integer, "Status" integer, "SupplyLocationId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetAssignment" t SET "AssignedForId" = "FleetAssignment_Update"."AssignedForId", "AuthorizedById" = "FleetAssignment_Update"."AuthorizedById", "AuthorizedDate" = "FleetAssignment_Update"."AuthorizedDate", "CancelledById" = "FleetAssignment_Update"."CancelledById", "CancelledDate" = "FleetAssignment_Update"."CancelledDate", "Comments" = "FleetAssignment_Update"."Comments", "CompanyId" = "FleetAssignment_Update"."CompanyId", "CurrentApprovalRuleStepId" = "FleetAssignment_Update"."CurrentApprovalRuleStepId", "DeliveryDate" = "FleetAssignment_Update"."DeliveryDate", "DeliveryLocationId" = "FleetAssignment_Update"."DeliveryLocationId", "DeliveryName" = "FleetAssignment_Update"."DeliveryName", "DepartmentId" = "FleetAssignment_Update"."DepartmentId", "EditById" = "FleetAssignment_Update"."EditById", "EditComment" = "FleetAssignment_Update"."EditComment", "EditParentId" = "FleetAssignment_Update"."EditParentId", "EditPendingChangeId" = "FleetAssignment_Update"."EditPendingChangeId", "EditRevisionNumber" = "FleetAssignment_Update"."EditRevisionNumber", "EditStatus" = "FleetAssignment_Update"."EditStatus", "ForwardToId" = "FleetAssignment_Update"."ForwardToId", "IsAutomaticForward" = "FleetAssignment_Update"."IsAutomaticForward", "IsClosed" = "FleetAssignment_Update"."IsClosed", "IsLastApprovalInStep" = "FleetAssignment_Update"."IsLastApprovalInStep", "IsOpened" = "FleetAssignment_Update"."IsOpened", "ParentAssignmentId" = "FleetAssignment_Update"."ParentAssignmentId", "PendingChangeId" = "FleetAssignment_Update"."PendingChangeId", "ReasonComment" = "FleetAssignment_Update"."ReasonComment", "ReasonId" = "FleetAssignment_Update"."ReasonId", "RejectedById" = "FleetAssignment_Update"."RejectedById", "RejectedDate" = "FleetAssignment_Update"."RejectedDate", "RequestedById" = "FleetAssignment_Update"."RequestedById", "Status" = "FleetAssignment_Update"."Status", "SupplyLocationId" = "FleetAssignment_Update"."SupplyLocationId", "Type" = "FleetAssignment_Update"."Type", "CreatedBy" = "FleetAssignment_Update"."CreatedBy", "CreatedOn" = "FleetAssignment_Update"."CreatedOn", "ModifiedBy" = "FleetAssignment_Update"."ModifiedBy", "ModifiedOn" = "FleetAssignment_Update"."ModifiedOn"
        WHERE t."Id" = "FleetAssignment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetAssignment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetAssignment" t WHERE t."Id" = "FleetAssignment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetAssignment_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignment_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignment_GetBySearchParameters"("UserId" integer, "AssignmentNumber" text, "PersonName" text, "ProductName" text, "DepartmentName" text, "Location" text, "AssignmentDateFrom" timestamp, "AssignmentDateTo" timestamp, "Status" integer, "Type" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignment_Select"() || ' WHERE (($1->>''UserId'')::integer IN (SELECT u."User_Id" FROM "User_Master" u WHERE u."IsSystem") OR t."RequestedById" = ($1->>''UserId'')::integer OR t."DepartmentId" = (SELECT u."User_Dept" FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer) OR t."AssignedForId" = ($1->>''UserId'')::integer) AND (($1->>''AssignmentNumber'')::text IS NULL OR t."Id"::text ILIKE ''%'' || ($1->>''AssignmentNumber'')::text || ''%'') AND (($1->>''PersonName'')::text IS NULL OR concat_ws('' '', rq."User_FirstName", rq."User_LastName") ILIKE ''%'' || ($1->>''PersonName'')::text || ''%'' OR concat_ws('' '', af."User_FirstName", af."User_LastName") ILIKE ''%'' || ($1->>''PersonName'')::text || ''%'') AND (($1->>''ProductName'')::text IS NULL OR EXISTS (SELECT 1 FROM stockroom."FleetAssignmentItem" i WHERE i."FleetAssignmentId" = t."Id" AND i."Name" ILIKE ''%'' || ($1->>''ProductName'')::text || ''%'')) AND (($1->>''DepartmentName'')::text IS NULL OR d."Name" ILIKE ''%'' || ($1->>''DepartmentName'')::text || ''%'') AND (($1->>''Location'')::text IS NULL OR dl."Name" ILIKE ''%'' || ($1->>''Location'')::text || ''%'' OR sl."Name" ILIKE ''%'' || ($1->>''Location'')::text || ''%'') AND (($1->>''AssignmentDateFrom'')::timestamp IS NULL OR t."CreatedOn" >= ($1->>''AssignmentDateFrom'')::timestamp) AND (($1->>''AssignmentDateTo'')::timestamp IS NULL OR t."CreatedOn" < ($1->>''AssignmentDateTo'')::timestamp + interval ''1 day'') AND (($1->>''Status'')::integer IS NULL OR t."Status" = ($1->>''Status'')::integer) AND (($1->>''Type'')::integer IS NULL OR t."Type" = ($1->>''Type'')::integer)',
        jsonb_build_object('UserId', "UserId", 'AssignmentNumber', "AssignmentNumber", 'PersonName', "PersonName", 'ProductName', "ProductName", 'DepartmentName', "DepartmentName", 'Location', "Location", 'AssignmentDateFrom', "AssignmentDateFrom", 'AssignmentDateTo', "AssignmentDateTo", 'Status', "Status", 'Type', "Type"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;


-- The assignment under its number: for FleetAssignment.Load (FleetAssignmentNumber) and for the
-- collection's filter (AssignmentNumber, with the paging arguments).
CREATE FUNCTION stockroom."FleetAssignment_GetByFleetAssignmentNumber"("FleetAssignmentNumber" varchar DEFAULT NULL,
    "AssignmentNumber" text DEFAULT NULL, "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignment_Select"() || ' WHERE t."Id"::text = ($1->>''Number'')',
        jsonb_build_object('Number', coalesce("FleetAssignmentNumber", "AssignmentNumber")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignment_GetByFleetAssignment"("GroupNumber" text, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignment_Select"() || ' WHERE coalesce(t."EditParentId", t."Id")::text = ($1->>''GroupNumber'')::text',
        jsonb_build_object('GroupNumber', "GroupNumber"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The assignments of a status (FleetAssignmentCollection.ByStatus), not historic or rejected revisions,
-- that the user may see (the system user all; others their own, their department's, those
-- assigned to them or that they were asked to approve), by who requested (AssignerUserId),
-- authorised, was forwarded or rejected them, each when given.
CREATE FUNCTION stockroom."FleetAssignment_GetByStatus"("UserId" integer, "AssignerUserId" integer, "ApproverUserId" integer, "ForwardedUserId" integer,
    "RejecterUserId" integer, "Status" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignment_Select"() || $q$ WHERE t."EditStatus" NOT IN (3, 4) AND t."Status" = ($1->>'Status')::integer
            AND (($1->>'UserId')::integer IN (SELECT u."User_Id" FROM "User_Master" u WHERE u."IsSystem") OR t."RequestedById" = ($1->>'UserId')::integer
                OR t."DepartmentId" = (SELECT u."User_Dept" FROM "User_Master" u WHERE u."User_Id" = ($1->>'UserId')::integer) OR t."AssignedForId" = ($1->>'UserId')::integer
                OR EXISTS (SELECT 1 FROM stockroom."FleetAssignmentApproval" a WHERE a."FleetAssignmentId" = t."Id" AND a."UserId" = ($1->>'UserId')::integer))
            AND (($1->>'AssignerUserId')::integer IS NULL OR t."RequestedById" = ($1->>'AssignerUserId')::integer)
            AND (($1->>'ApproverUserId')::integer IS NULL OR t."AuthorizedById" = ($1->>'ApproverUserId')::integer)
            AND (($1->>'ForwardedUserId')::integer IS NULL OR t."ForwardToId" = ($1->>'ForwardedUserId')::integer)
            AND (($1->>'RejecterUserId')::integer IS NULL OR t."RejectedById" = ($1->>'RejecterUserId')::integer)$q$,
        jsonb_build_object('UserId', "UserId", 'AssignerUserId', "AssignerUserId", 'ApproverUserId', "ApproverUserId", 'ForwardedUserId', "ForwardedUserId",
            'RejecterUserId', "RejecterUserId", 'Status', "Status"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The authorised assignments (FleetAssignmentCollection.AllAuthorizedBySearchParameters, which
-- takes no argument), current revisions, last authorised last.
CREATE FUNCTION stockroom."FleetAssignment_GetAllAuthorizedBySearchParameters"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignment_Select"() || ' WHERE t."EditStatus" NOT IN (2, 3, 4) AND t."AuthorizedDate" IS NOT NULL',
        '{}'::jsonb, "PageNumber", "RowsPerPage", coalesce("OrderBy", 'AuthorizedDate'), "OrderDirection") p;
END
$$;

-- The current revisions (FleetAssignmentCollection.AllValid): not pending, historic or rejected.
CREATE FUNCTION stockroom."FleetAssignment_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignment_Select"() || ' WHERE t."EditStatus" NOT IN (2, 3, 4)',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
