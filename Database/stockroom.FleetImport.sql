-- stockroom.FleetImport (FleetImport) and its procedures.
CREATE TABLE stockroom."FleetImport" (
    "Id" serial,
    "AuthorizedById" integer,
    "AuthorizedDate" timestamp,
    "CancelledById" integer,
    "CancelledDate" timestamp,
    "Comments" varchar,
    "EditById" integer,
    "EditComment" varchar,
    "EditParentId" integer,
    "EditPendingChangeId" integer,
    "EditRevisionNumber" integer NOT NULL,
    "EditStatus" integer NOT NULL,
    "FileName" varchar,
    "ForwardToId" integer,
    "ImportDate" timestamp NOT NULL,
    "ParentImportId" integer,
    "PendingChangeId" integer,
    "RejectedById" integer,
    "RejectedDate" timestamp,
    "RequestedById" integer NOT NULL,
    "RevisionNumber" integer NOT NULL,
    "Status" integer NOT NULL,
    "SubType" integer NOT NULL,
    "Type" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- What every read of FleetImport selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."FleetImport_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, t."Id"::text AS "ImportNumber", coalesce(t."EditParentId", t."Id")::text AS "GroupNumber",
        t."CreatedOn" AS "RequestedDate", t."Status" IN (7, 8) AS "IsClosed",
        rq."User_EmailId" AS "RequestedEmail", rq."User_FirstName" AS "RequestedFirstName", rq."User_LastName" AS "RequestedLastName",
        au."User_EmailId" AS "AuthorizedEmail", au."User_FirstName" AS "AuthorizedFirstName", au."User_LastName" AS "AuthorizedLastName",
        ca."User_EmailId" AS "CancelledEmail", ca."User_FirstName" AS "CancelledFirstName", ca."User_LastName" AS "CancelledLastName",
        rj."User_EmailId" AS "RejectedByEmail", rj."User_FirstName" AS "RejectedByFirstName", rj."User_LastName" AS "RejectedByLastName",
        fw."User_EmailId" AS "ForwardToEmail", fw."User_FirstName" AS "ForwardToFirstName", fw."User_LastName" AS "ForwardToLastName"
    FROM stockroom."FleetImport" t
        LEFT JOIN "User_Master" rq ON rq."User_Id" = t."RequestedById"
        LEFT JOIN "User_Master" au ON au."User_Id" = t."AuthorizedById"
        LEFT JOIN "User_Master" ca ON ca."User_Id" = t."CancelledById"
        LEFT JOIN "User_Master" rj ON rj."User_Id" = t."RejectedById"
        LEFT JOIN "User_Master" fw ON fw."User_Id" = t."ForwardToId"
$q$ $f$;

CREATE FUNCTION stockroom."FleetImport_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."FleetImport_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."FleetImport_Insert"(INOUT "Id" integer, "AuthorizedById" integer, "AuthorizedDate" timestamp, "CancelledById" integer, "CancelledDate" timestamp, "Comments" varchar, "EditById" integer, "EditComment" varchar, "EditParentId" integer, "EditPendingChangeId" integer, "EditRevisionNumber" integer, "EditStatus" integer, "FileName" varchar, "ForwardToId" integer, "ImportDate" timestamp, "ParentImportId" integer, "PendingChangeId" integer, "RejectedById" integer, "RejectedDate" timestamp, "RequestedById" integer, "RevisionNumber" integer, "Status" integer, "SubType" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetImport" ("AuthorizedById", "AuthorizedDate", "CancelledById", "CancelledDate", "Comments", "EditById", "EditComment", "EditParentId", "EditPendingChangeId", "EditRevisionNumber", "EditStatus", "FileName", "ForwardToId", "ImportDate", "ParentImportId", "PendingChangeId", "RejectedById", "RejectedDate", "RequestedById", "RevisionNumber", "Status", "SubType", "Type", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("FleetImport_Insert"."AuthorizedById", "FleetImport_Insert"."AuthorizedDate", "FleetImport_Insert"."CancelledById", "FleetImport_Insert"."CancelledDate", "FleetImport_Insert"."Comments", "FleetImport_Insert"."EditById", "FleetImport_Insert"."EditComment", "FleetImport_Insert"."EditParentId", "FleetImport_Insert"."EditPendingChangeId", "FleetImport_Insert"."EditRevisionNumber", "FleetImport_Insert"."EditStatus", "FleetImport_Insert"."FileName", "FleetImport_Insert"."ForwardToId", "FleetImport_Insert"."ImportDate", "FleetImport_Insert"."ParentImportId", "FleetImport_Insert"."PendingChangeId", "FleetImport_Insert"."RejectedById", "FleetImport_Insert"."RejectedDate", "FleetImport_Insert"."RequestedById", "FleetImport_Insert"."RevisionNumber", "FleetImport_Insert"."Status", "FleetImport_Insert"."SubType", "FleetImport_Insert"."Type", "FleetImport_Insert"."CreatedBy", "FleetImport_Insert"."CreatedOn", "FleetImport_Insert"."ModifiedBy", "FleetImport_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetImport_Update"("Id" integer, "AuthorizedById" integer, "AuthorizedDate" timestamp, "CancelledById" integer, "CancelledDate" timestamp, "Comments" varchar, "EditById" integer, "EditComment" varchar, "EditParentId" integer, "EditPendingChangeId" integer, "EditRevisionNumber" integer, "EditStatus" integer, "FileName" varchar, "ForwardToId" integer, "ImportDate" timestamp, "ParentImportId" integer, "PendingChangeId" integer, "RejectedById" integer, "RejectedDate" timestamp, "RequestedById" integer, "RevisionNumber" integer, "Status" integer, "SubType" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetImport" t SET "AuthorizedById" = "FleetImport_Update"."AuthorizedById", "AuthorizedDate" = "FleetImport_Update"."AuthorizedDate", "CancelledById" = "FleetImport_Update"."CancelledById", "CancelledDate" = "FleetImport_Update"."CancelledDate", "Comments" = "FleetImport_Update"."Comments", "EditById" = "FleetImport_Update"."EditById", "EditComment" = "FleetImport_Update"."EditComment", "EditParentId" = "FleetImport_Update"."EditParentId", "EditPendingChangeId" = "FleetImport_Update"."EditPendingChangeId", "EditRevisionNumber" = "FleetImport_Update"."EditRevisionNumber", "EditStatus" = "FleetImport_Update"."EditStatus", "FileName" = "FleetImport_Update"."FileName", "ForwardToId" = "FleetImport_Update"."ForwardToId", "ImportDate" = "FleetImport_Update"."ImportDate", "ParentImportId" = "FleetImport_Update"."ParentImportId", "PendingChangeId" = "FleetImport_Update"."PendingChangeId", "RejectedById" = "FleetImport_Update"."RejectedById", "RejectedDate" = "FleetImport_Update"."RejectedDate", "RequestedById" = "FleetImport_Update"."RequestedById", "RevisionNumber" = "FleetImport_Update"."RevisionNumber", "Status" = "FleetImport_Update"."Status", "SubType" = "FleetImport_Update"."SubType", "Type" = "FleetImport_Update"."Type", "CreatedBy" = "FleetImport_Update"."CreatedBy", "CreatedOn" = "FleetImport_Update"."CreatedOn", "ModifiedBy" = "FleetImport_Update"."ModifiedBy", "ModifiedOn" = "FleetImport_Update"."ModifiedOn"
        WHERE t."Id" = "FleetImport_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetImport_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetImport" t WHERE t."Id" = "FleetImport_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetImport_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImport_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetImport_GetBySearchParameters"("UserId" integer, "ImportNumber" text, "PersonName" text, "ImportDateFrom" timestamp, "ImportDateTo" timestamp, "Status" integer, "Type" integer, "SubType" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImport_Select"() || ' WHERE (($1->>''UserId'')::integer IN (SELECT u."User_Id" FROM "User_Master" u WHERE u."IsSystem") OR t."RequestedById" = ($1->>''UserId'')::integer) AND (($1->>''ImportNumber'')::text IS NULL OR t."Id"::text ILIKE ''%'' || ($1->>''ImportNumber'')::text || ''%'') AND (($1->>''PersonName'')::text IS NULL OR concat_ws('' '', rq."User_FirstName", rq."User_LastName") ILIKE ''%'' || ($1->>''PersonName'')::text || ''%'') AND (($1->>''ImportDateFrom'')::timestamp IS NULL OR t."ImportDate" >= ($1->>''ImportDateFrom'')::timestamp) AND (($1->>''ImportDateTo'')::timestamp IS NULL OR t."ImportDate" < ($1->>''ImportDateTo'')::timestamp + interval ''1 day'') AND (($1->>''Status'')::integer IS NULL OR t."Status" = ($1->>''Status'')::integer) AND (($1->>''Type'')::integer IS NULL OR t."Type" = ($1->>''Type'')::integer) AND (($1->>''SubType'')::integer IS NULL OR t."SubType" = ($1->>''SubType'')::integer)',
        jsonb_build_object('UserId', "UserId", 'ImportNumber', "ImportNumber", 'PersonName', "PersonName", 'ImportDateFrom', "ImportDateFrom", 'ImportDateTo', "ImportDateTo", 'Status', "Status", 'Type', "Type", 'SubType', "SubType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The current revisions (FleetImportCollection.AllValid): not pending, historic or rejected.
CREATE FUNCTION stockroom."FleetImport_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImport_Select"() || ' WHERE t."EditStatus" NOT IN (2, 3, 4)',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The import under its number: for FleetImport.Load (FleetImportNumber) and for the collection's
-- filter (ImportNumber, with the paging arguments).
CREATE FUNCTION stockroom."FleetImport_GetByFleetImportNumber"("FleetImportNumber" varchar DEFAULT NULL,
    "ImportNumber" text DEFAULT NULL, "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImport_Select"() || ' WHERE t."Id"::text = ($1->>''Number'')',
        jsonb_build_object('Number', coalesce("FleetImportNumber", "ImportNumber")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The revisions of an import (FleetImportCollection.Revisions): every row of its group.
CREATE FUNCTION stockroom."FleetImport_GetByFleetImport"("GroupNumber" text, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImport_Select"() || ' WHERE coalesce(t."EditParentId", t."Id")::text = ($1->>''GroupNumber'')::text',
        jsonb_build_object('GroupNumber', "GroupNumber"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The imports of a status (FleetImportCollection.ByStatus), not historic or rejected revisions, that
-- the user may see (the system user all; others their own or those they were asked to approve), by
-- who imported, authorised, was forwarded or rejected them, each when given.
CREATE FUNCTION stockroom."FleetImport_GetByStatus"("UserId" integer, "ImporterUserId" integer, "ApproverUserId" integer, "ForwardedUserId" integer,
    "RejecterUserId" integer, "Status" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImport_Select"() || $q$ WHERE t."EditStatus" NOT IN (3, 4) AND t."Status" = ($1->>'Status')::integer
            AND (($1->>'UserId')::integer IN (SELECT u."User_Id" FROM "User_Master" u WHERE u."IsSystem") OR t."RequestedById" = ($1->>'UserId')::integer
                OR EXISTS (SELECT 1 FROM stockroom."FleetImportApproval" a WHERE a."FleetImportId" = t."Id" AND a."UserId" = ($1->>'UserId')::integer))
            AND (($1->>'ImporterUserId')::integer IS NULL OR t."RequestedById" = ($1->>'ImporterUserId')::integer)
            AND (($1->>'ApproverUserId')::integer IS NULL OR t."AuthorizedById" = ($1->>'ApproverUserId')::integer)
            AND (($1->>'ForwardedUserId')::integer IS NULL OR t."ForwardToId" = ($1->>'ForwardedUserId')::integer)
            AND (($1->>'RejecterUserId')::integer IS NULL OR t."RejectedById" = ($1->>'RejecterUserId')::integer)$q$,
        jsonb_build_object('UserId', "UserId", 'ImporterUserId', "ImporterUserId", 'ApproverUserId', "ApproverUserId", 'ForwardedUserId', "ForwardedUserId",
            'RejecterUserId', "RejecterUserId", 'Status', "Status"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The authorised imports (FleetImportCollection.AllAuthorizedBySearchParameters, which takes no
-- argument), current revisions, last authorised last.
CREATE FUNCTION stockroom."FleetImport_GetAllAuthorizedBySearchParameters"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImport_Select"() || ' WHERE t."EditStatus" NOT IN (2, 3, 4) AND t."AuthorizedDate" IS NOT NULL',
        '{}'::jsonb, "PageNumber", "RowsPerPage", coalesce("OrderBy", 'AuthorizedDate'), "OrderDirection") p;
END
$$;
