-- dbo.ReportFilter (ReportFilter) and its procedures.
CREATE TABLE "ReportFilter" (
    "Id" serial,
    "DefaultValue" varchar,
    "FilterPropertyName" varchar,
    "ReportId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ReportFilter_Get"("Id" integer) RETURNS SETOF "ReportFilter"
LANGUAGE sql AS $$
    SELECT * FROM "ReportFilter" t WHERE t."Id" = "ReportFilter_Get"."Id"
$$;

CREATE FUNCTION "ReportFilter_Insert"(INOUT "Id" integer, "DefaultValue" varchar, "FilterPropertyName" varchar, "ReportId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ReportFilter" ("DefaultValue", "FilterPropertyName", "ReportId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ReportFilter_Insert"."DefaultValue", "ReportFilter_Insert"."FilterPropertyName", "ReportFilter_Insert"."ReportId", "ReportFilter_Insert"."CreatedBy", "ReportFilter_Insert"."CreatedOn", "ReportFilter_Insert"."ModifiedBy", "ReportFilter_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ReportFilter_Update"("Id" integer, "DefaultValue" varchar, "FilterPropertyName" varchar, "ReportId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ReportFilter" t SET "DefaultValue" = "ReportFilter_Update"."DefaultValue", "FilterPropertyName" = "ReportFilter_Update"."FilterPropertyName", "ReportId" = "ReportFilter_Update"."ReportId", "CreatedBy" = "ReportFilter_Update"."CreatedBy", "CreatedOn" = "ReportFilter_Update"."CreatedOn", "ModifiedBy" = "ReportFilter_Update"."ModifiedBy", "ModifiedOn" = "ReportFilter_Update"."ModifiedOn"
        WHERE t."Id" = "ReportFilter_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ReportFilter_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ReportFilter" t WHERE t."Id" = "ReportFilter_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The filters of a report (all reports when it is null), paged.
CREATE FUNCTION "ReportFilter_GetByReport"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ReportID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ReportFilter" WHERE ($1->>''ReportId'')::integer IS NULL OR "ReportId" = ($1->>''ReportId'')::integer',
        jsonb_build_object('ReportId', "ReportID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Id"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "ReportFilter_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ReportFilter_GetByReport"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", NULL)
$$;
