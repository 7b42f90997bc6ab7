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
    "IsInFavorite" boolean NOT NULL,
    "Name" varchar,
    "Placeholder" integer NOT NULL,
    "ReportEntityTypeId" integer NOT NULL,
    "SharedWithAllUsers" boolean,
    "SharedWithSpecificUsers" boolean,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Report_Get"("Id" integer) RETURNS SETOF "Report"
LANGUAGE sql AS $$
    SELECT * FROM "Report" t WHERE t."Id" = "Report_Get"."Id"
$$;

CREATE FUNCTION "Report_Insert"(INOUT "Id" integer, "DefaultExportFormat" integer, "Description" varchar, "IncludeAuditTrail" boolean, "IncludeGraph" boolean, "IncludeHeader" boolean, "IncludeTitle" boolean, "IsActive" boolean, "IsCustomizable" boolean, "IsDefault" boolean, "IsDeleted" boolean, "IsExport" boolean, "IsInFavorite" boolean, "Name" varchar, "Placeholder" integer, "ReportEntityTypeId" integer, "SharedWithAllUsers" boolean, "SharedWithSpecificUsers" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Report" ("DefaultExportFormat", "Description", "IncludeAuditTrail", "IncludeGraph", "IncludeHeader", "IncludeTitle", "IsActive", "IsCustomizable", "IsDefault", "IsDeleted", "IsExport", "IsInFavorite", "Name", "Placeholder", "ReportEntityTypeId", "SharedWithAllUsers", "SharedWithSpecificUsers")
        VALUES ("Report_Insert"."DefaultExportFormat", "Report_Insert"."Description", "Report_Insert"."IncludeAuditTrail", "Report_Insert"."IncludeGraph", "Report_Insert"."IncludeHeader", "Report_Insert"."IncludeTitle", "Report_Insert"."IsActive", "Report_Insert"."IsCustomizable", "Report_Insert"."IsDefault", "Report_Insert"."IsDeleted", "Report_Insert"."IsExport", "Report_Insert"."IsInFavorite", "Report_Insert"."Name", "Report_Insert"."Placeholder", "Report_Insert"."ReportEntityTypeId", "Report_Insert"."SharedWithAllUsers", "Report_Insert"."SharedWithSpecificUsers")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Report_Update"("Id" integer, "DefaultExportFormat" integer, "Description" varchar, "IncludeAuditTrail" boolean, "IncludeGraph" boolean, "IncludeHeader" boolean, "IncludeTitle" boolean, "IsActive" boolean, "IsCustomizable" boolean, "IsDefault" boolean, "IsDeleted" boolean, "IsExport" boolean, "IsInFavorite" boolean, "Name" varchar, "Placeholder" integer, "ReportEntityTypeId" integer, "SharedWithAllUsers" boolean, "SharedWithSpecificUsers" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Report" t SET "DefaultExportFormat" = "Report_Update"."DefaultExportFormat", "Description" = "Report_Update"."Description", "IncludeAuditTrail" = "Report_Update"."IncludeAuditTrail", "IncludeGraph" = "Report_Update"."IncludeGraph", "IncludeHeader" = "Report_Update"."IncludeHeader", "IncludeTitle" = "Report_Update"."IncludeTitle", "IsActive" = "Report_Update"."IsActive", "IsCustomizable" = "Report_Update"."IsCustomizable", "IsDefault" = "Report_Update"."IsDefault", "IsDeleted" = "Report_Update"."IsDeleted", "IsExport" = "Report_Update"."IsExport", "IsInFavorite" = "Report_Update"."IsInFavorite", "Name" = "Report_Update"."Name", "Placeholder" = "Report_Update"."Placeholder", "ReportEntityTypeId" = "Report_Update"."ReportEntityTypeId", "SharedWithAllUsers" = "Report_Update"."SharedWithAllUsers", "SharedWithSpecificUsers" = "Report_Update"."SharedWithSpecificUsers"
        WHERE t."Id" = "Report_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Report_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Report" t WHERE t."Id" = "Report_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
