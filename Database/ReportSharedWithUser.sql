-- dbo.ReportSharedWithUser (ReportSharedWithUser) and its procedures.
CREATE TABLE "ReportSharedWithUser" (
    "Id" serial,
    "ReportId" integer NOT NULL,
    "UserId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- A sharing with the user's full name: the query the procedures of this file read through.
CREATE FUNCTION "ReportSharedWithUser_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT s.*, trim(concat(u."User_FirstName", '' '', u."User_LastName")) AS "UserFullName"
    FROM "ReportSharedWithUser" s LEFT JOIN "User_Master" u ON u."User_Id" = s."UserId"' $f$;

CREATE FUNCTION "ReportSharedWithUser_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ReportSharedWithUser_Select"() || ' WHERE s."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ReportSharedWithUser_Insert"(INOUT "Id" integer, "ReportId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ReportSharedWithUser" ("ReportId", "UserId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ReportSharedWithUser_Insert"."ReportId", "ReportSharedWithUser_Insert"."UserId", "ReportSharedWithUser_Insert"."CreatedBy", "ReportSharedWithUser_Insert"."CreatedOn", "ReportSharedWithUser_Insert"."ModifiedBy", "ReportSharedWithUser_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ReportSharedWithUser_Update"("Id" integer, "ReportId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ReportSharedWithUser" t SET "ReportId" = "ReportSharedWithUser_Update"."ReportId", "UserId" = "ReportSharedWithUser_Update"."UserId", "CreatedBy" = "ReportSharedWithUser_Update"."CreatedBy", "CreatedOn" = "ReportSharedWithUser_Update"."CreatedOn", "ModifiedBy" = "ReportSharedWithUser_Update"."ModifiedBy", "ModifiedOn" = "ReportSharedWithUser_Update"."ModifiedOn"
        WHERE t."Id" = "ReportSharedWithUser_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ReportSharedWithUser_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ReportSharedWithUser" t WHERE t."Id" = "ReportSharedWithUser_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The users a report is shared with (all reports when it is null), with their names, paged.
CREATE FUNCTION "ReportSharedWithUser_GetByReport"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ReportID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM (' || "ReportSharedWithUser_Select"() || ') q WHERE ($1->>''ReportId'')::integer IS NULL OR "ReportId" = ($1->>''ReportId'')::integer',
        jsonb_build_object('ReportId', "ReportID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"UserFullName"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "ReportSharedWithUser_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ReportSharedWithUser_GetByReport"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", NULL)
$$;
