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

-- The report lists below: each report with what it is to the user $1 (IsInFavorite: in the user's
-- favourites; SharedOnlyWithMe: shared with that user alone; Visible: a default report, or shared
-- with all users or with that user), meeting Condition, a fixed text of each list over $1 user,
-- $2 placeholder, $3 report entity type, $4 search string (name or description) and $5 a flag;
-- paged, by name unless asked otherwise.
CREATE FUNCTION "Report_List"("Condition" text, "UserId" integer, "Placeholder" integer, "EntityType" integer, "SearchString" varchar,
    "Flag" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE
    "Query" text := 'SELECT * FROM (SELECT r.*,
            EXISTS (SELECT 1 FROM "ReportFavorite" f WHERE f."ReportId" = r."Id" AND f."UserId" = $1) AS "IsInFavorite",
            r."SharedWithSpecificUsers" IS TRUE AND EXISTS (SELECT 1 FROM "ReportSharedWithUser" s WHERE s."ReportId" = r."Id" AND s."UserId" = $1)
                AND NOT EXISTS (SELECT 1 FROM "ReportSharedWithUser" s WHERE s."ReportId" = r."Id" AND s."UserId" <> $1) AS "SharedOnlyWithMe",
            r."IsDefault" OR r."SharedWithAllUsers" IS TRUE
                OR EXISTS (SELECT 1 FROM "ReportSharedWithUser" s WHERE s."ReportId" = r."Id" AND s."UserId" = $1) AS "Visible"
        FROM "Report" r) q
        WHERE ($4 IS NULL OR strpos(lower(concat_ws('' '', "Name", "Description")), lower($4)) > 0) AND ' || "Condition";
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || "Query" || ') n' INTO "RowCount" USING "UserId", "Placeholder", "EntityType", "SearchString", "Flag";
    OPEN "Rows" FOR EXECUTE "Query" || format(' ORDER BY %I %s, "Id" LIMIT $6 OFFSET $7',
            coalesce("OrderBy", 'Name'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", "Placeholder", "EntityType", "SearchString", "Flag", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "Report_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT r.*, false AS "IsInFavorite" FROM "Report" r WHERE r."Id" = "Report_Get"."Id";
END
$$;

CREATE FUNCTION "Report_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Report_List"('true', NULL, NULL, NULL, NULL, NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Report_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Report_List"('"IsActive" AND NOT "IsDeleted"', NULL, NULL, NULL, NULL, NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- Valid reports with item lines (SlReport.IsWithItemReport's entity types) or without.
CREATE FUNCTION "Report_GetWithLineItems"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "WithLineItems" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Report_List"('"IsActive" AND NOT "IsDeleted" AND ("ReportEntityTypeId" IN (2, 4, 6, 8, 18)) = $5',
        NULL, NULL, NULL, NULL, "WithLineItems", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Report_GetEntityType"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "EntityType" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Report_List"('NOT "IsDeleted" AND "ReportEntityTypeId" = $3',
        NULL, NULL, "EntityType", NULL, NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Report_GetPlaceholderEntityType"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Placeholder" integer DEFAULT NULL, "EntityType" integer DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Report_List"('"Visible" AND NOT "IsDeleted" AND "Placeholder" = $2 AND "ReportEntityTypeId" = $3',
        "UserId", "Placeholder", "EntityType", NULL, NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- ReportType: ReportCollection.ReportType, 0 reports and 1 exports.
CREATE FUNCTION "Report_GetAllByType"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ReportType" integer DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Report_List"('"Visible" AND NOT "IsDeleted" AND "IsExport" = $5',
        "UserId", NULL, NULL, NULL, "ReportType" = 1, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Report_GetPlaceholder"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Placeholder" integer DEFAULT NULL, "SearchString" varchar DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Report_List"('"Visible" AND NOT "IsDeleted" AND "Placeholder" = $2',
        "UserId", "Placeholder", NULL, "SearchString", NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Report_GetFavoriteByUser"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Report_List"('"IsInFavorite" AND "Visible" AND NOT "IsDeleted"',
        "UserId", NULL, NULL, "SearchString", NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- Another report (not Id) that is not deleted and has the name, in any case (Report's name check).
CREATE FUNCTION "Report_GetByName"("Name" varchar, "Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT r.*, false AS "IsInFavorite" FROM "Report" r
        WHERE lower(r."Name") = lower("Report_GetByName"."Name") AND r."Id" <> coalesce("Report_GetByName"."Id", 0) AND NOT r."IsDeleted";
END
$$;
