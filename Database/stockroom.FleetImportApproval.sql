-- stockroom.FleetImportApproval (FleetImportApproval) and its procedures.
CREATE TABLE stockroom."FleetImportApproval" (
    "Id" serial,
    "ApprovalType" integer NOT NULL,
    "Date" timestamp NOT NULL,
    "FleetImportId" integer NOT NULL,
    "Notes" varchar,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

-- What every read of FleetImportApproval selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."FleetImportApproval_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, u."User_EmailId" AS "UserEmail", concat_ws(' ', u."User_FirstName", u."User_LastName") AS "UserFullName"
    FROM stockroom."FleetImportApproval" t
        LEFT JOIN "User_Master" u ON u."User_Id" = t."UserId"
$q$ $f$;

CREATE FUNCTION stockroom."FleetImportApproval_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."FleetImportApproval_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."FleetImportApproval_Insert"(INOUT "Id" integer, "ApprovalType" integer, "Date" timestamp, "FleetImportId" integer, "Notes" varchar, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetImportApproval" ("ApprovalType", "Date", "FleetImportId", "Notes", "UserId")
        VALUES ("FleetImportApproval_Insert"."ApprovalType", "FleetImportApproval_Insert"."Date", "FleetImportApproval_Insert"."FleetImportId", "FleetImportApproval_Insert"."Notes", "FleetImportApproval_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetImportApproval_Update"("Id" integer, "ApprovalType" integer, "Date" timestamp, "FleetImportId" integer, "Notes" varchar, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetImportApproval" t SET "ApprovalType" = "FleetImportApproval_Update"."ApprovalType", "Date" = "FleetImportApproval_Update"."Date", "FleetImportId" = "FleetImportApproval_Update"."FleetImportId", "Notes" = "FleetImportApproval_Update"."Notes", "UserId" = "FleetImportApproval_Update"."UserId"
        WHERE t."Id" = "FleetImportApproval_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetImportApproval_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetImportApproval" t WHERE t."Id" = "FleetImportApproval_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetImportApproval_GetByFleetImport"("FleetImportId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImportApproval_Select"() || ' WHERE t."FleetImportId" = ($1->>''FleetImportId'')::integer',
        jsonb_build_object('FleetImportId', "FleetImportId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetImportApproval_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImportApproval_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetImportApproval_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetImportApproval_Select"() || ' WHERE t."UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
