-- dbo.Report (Report) and its procedures.
CREATE TABLE "Report" (
    "Id" serial,
    "DefaultExportFormat" integer NOT NULL,
    "Description" varchar,
    "IncludeAuditTrail" boolean NOT NULL,
    "IncludeGraph" boolean NOT NULL,
    "IncludeHeader" boolean NOT NULL,
    "IncludeTitle" boolean NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsCustomizable" boolean NOT NULL,
    "IsDefault" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "IsExport" boolean NOT NULL,
    "Name" varchar,
    "Placeholder" integer NOT NULL,
    "ReportEntityTypeId" integer NOT NULL,
    "SharedWithAllUsers" boolean,
    "SharedWithSpecificUsers" boolean,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Report_Insert"(INOUT "Id" integer, "DefaultExportFormat" integer, "Description" varchar, "IncludeAuditTrail" boolean, "IncludeGraph" boolean, "IncludeHeader" boolean, "IncludeTitle" boolean, "IsActive" boolean, "IsCustomizable" boolean, "IsDefault" boolean, "IsDeleted" boolean, "IsExport" boolean, "Name" varchar, "Placeholder" integer, "ReportEntityTypeId" integer, "SharedWithAllUsers" boolean, "SharedWithSpecificUsers" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Report" ("DefaultExportFormat", "Description", "IncludeAuditTrail", "IncludeGraph", "IncludeHeader", "IncludeTitle", "IsActive", "IsCustomizable", "IsDefault", "IsDeleted", "IsExport", "Name", "Placeholder", "ReportEntityTypeId", "SharedWithAllUsers", "SharedWithSpecificUsers")
        VALUES ("Report_Insert"."DefaultExportFormat", "Report_Insert"."Description", "Report_Insert"."IncludeAuditTrail", "Report_Insert"."IncludeGraph", "Report_Insert"."IncludeHeader", "Report_Insert"."IncludeTitle", "Report_Insert"."IsActive", "Report_Insert"."IsCustomizable", "Report_Insert"."IsDefault", "Report_Insert"."IsDeleted", "Report_Insert"."IsExport", "Report_Insert"."Name", "Report_Insert"."Placeholder", "Report_Insert"."ReportEntityTypeId", "Report_Insert"."SharedWithAllUsers", "Report_Insert"."SharedWithSpecificUsers")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Report_Update"("Id" integer, "DefaultExportFormat" integer, "Description" varchar, "IncludeAuditTrail" boolean, "IncludeGraph" boolean, "IncludeHeader" boolean, "IncludeTitle" boolean, "IsActive" boolean, "IsCustomizable" boolean, "IsDefault" boolean, "IsDeleted" boolean, "IsExport" boolean, "Name" varchar, "Placeholder" integer, "ReportEntityTypeId" integer, "SharedWithAllUsers" boolean, "SharedWithSpecificUsers" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Report" t SET "DefaultExportFormat" = "Report_Update"."DefaultExportFormat", "Description" = "Report_Update"."Description", "IncludeAuditTrail" = "Report_Update"."IncludeAuditTrail", "IncludeGraph" = "Report_Update"."IncludeGraph", "IncludeHeader" = "Report_Update"."IncludeHeader", "IncludeTitle" = "Report_Update"."IncludeTitle", "IsActive" = "Report_Update"."IsActive", "IsCustomizable" = "Report_Update"."IsCustomizable", "IsDefault" = "Report_Update"."IsDefault", "IsDeleted" = "Report_Update"."IsDeleted", "IsExport" = "Report_Update"."IsExport", "Name" = "Report_Update"."Name", "Placeholder" = "Report_Update"."Placeholder", "ReportEntityTypeId" = "Report_Update"."ReportEntityTypeId", "SharedWithAllUsers" = "Report_Update"."SharedWithAllUsers", "SharedWithSpecificUsers" = "Report_Update"."SharedWithSpecificUsers"
        WHERE t."Id" = "Report_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Report_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Report" t WHERE t."Id" = "Report_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The report lists below, for "OpenPage": each report with what it is to the user UserId
-- (IsInFavorite: in the user's favourites; SharedOnlyWithMe: shared with that user alone; Visible: a
-- default report, or shared with all users or with that user), with SearchString (name or
-- description) if given, and then each list's condition; by name unless asked otherwise.
CREATE FUNCTION "Report_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT * FROM (SELECT r.*,
            EXISTS (SELECT 1 FROM "ReportFavorite" f WHERE f."ReportId" = r."Id" AND f."UserId" = ($1->>''UserId'')::integer) AS "IsInFavorite",
            r."SharedWithSpecificUsers" IS TRUE AND EXISTS (SELECT 1 FROM "ReportSharedWithUser" s WHERE s."ReportId" = r."Id" AND s."UserId" = ($1->>''UserId'')::integer)
                AND NOT EXISTS (SELECT 1 FROM "ReportSharedWithUser" s WHERE s."ReportId" = r."Id" AND s."UserId" <> ($1->>''UserId'')::integer) AS "SharedOnlyWithMe",
            r."IsDefault" OR r."SharedWithAllUsers" IS TRUE
                OR EXISTS (SELECT 1 FROM "ReportSharedWithUser" s WHERE s."ReportId" = r."Id" AND s."UserId" = ($1->>''UserId'')::integer) AS "Visible"
        FROM "Report" r) q
        WHERE (($1->>''SearchString'')::varchar IS NULL OR strpos(lower(concat_ws('' '', "Name", "Description")), lower(($1->>''SearchString'')::varchar)) > 0) AND ' $f$;

CREATE FUNCTION "Report_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT r.*, false AS "IsInFavorite" FROM "Report" r WHERE r."Id" = "Report_Get"."Id";
END
$$;

CREATE FUNCTION "Report_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Report_Select"() || 'true',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "Report_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Report_Select"() || '"IsActive" AND NOT "IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

-- Valid reports with item lines (SlReport.IsWithItemReport's entity types) or without.
CREATE FUNCTION "Report_GetWithLineItems"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "WithLineItems" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Report_Select"() || '"IsActive" AND NOT "IsDeleted" AND ("ReportEntityTypeId" IN (2, 4, 6, 8, 18)) = ($1->>''Flag'')::boolean',
        jsonb_build_object('Flag', "WithLineItems"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "Report_GetEntityType"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "EntityType" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Report_Select"() || 'NOT "IsDeleted" AND "ReportEntityTypeId" = ($1->>''EntityType'')::integer',
        jsonb_build_object('EntityType', "EntityType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "Report_GetPlaceholderEntityType"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Placeholder" integer DEFAULT NULL, "EntityType" integer DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Report_Select"() || '"Visible" AND NOT "IsDeleted" AND "Placeholder" = ($1->>''Placeholder'')::integer AND "ReportEntityTypeId" = ($1->>''EntityType'')::integer',
        jsonb_build_object('UserId', "UserId", 'Placeholder', "Placeholder", 'EntityType', "EntityType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

-- ReportType: ReportCollection.ReportType, 0 reports and 1 exports.
CREATE FUNCTION "Report_GetAllByType"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ReportType" integer DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Report_Select"() || '"Visible" AND NOT "IsDeleted" AND "IsExport" = ($1->>''Flag'')::boolean',
        jsonb_build_object('UserId', "UserId", 'Flag', "ReportType" = 1), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "Report_GetPlaceholder"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Placeholder" integer DEFAULT NULL, "SearchString" varchar DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Report_Select"() || '"Visible" AND NOT "IsDeleted" AND "Placeholder" = ($1->>''Placeholder'')::integer',
        jsonb_build_object('UserId', "UserId", 'SearchString', "SearchString", 'Placeholder', "Placeholder"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "Report_GetFavoriteByUser"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Report_Select"() || '"IsInFavorite" AND "Visible" AND NOT "IsDeleted"',
        jsonb_build_object('UserId', "UserId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

-- Another report (not Id) that is not deleted and has the name, in any case (Report's name check).
CREATE FUNCTION "Report_GetByName"("Name" varchar, "Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT r.*, false AS "IsInFavorite" FROM "Report" r
        WHERE lower(r."Name") = lower("Report_GetByName"."Name") AND r."Id" <> coalesce("Report_GetByName"."Id", 0) AND NOT r."IsDeleted";
END
$$;
