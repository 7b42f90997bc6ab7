-- dbo.ReportColumn (ReportColumn) and its procedures.
CREATE TABLE "ReportColumn" (
    "Id" serial,
    "ColumnCustomHeader" varchar,
    "ColumnNumber" integer NOT NULL,
    "ColumnValue" varchar,
    "DynamicMonth" integer,
    "IsCustomAddress" boolean NOT NULL,
    "IsStatic" boolean NOT NULL,
    "PropertyName" varchar,
    "ReportId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ReportColumn_Get"("Id" integer) RETURNS SETOF "ReportColumn"
LANGUAGE sql AS $$
    SELECT * FROM "ReportColumn" t WHERE t."Id" = "ReportColumn_Get"."Id"
$$;

CREATE FUNCTION "ReportColumn_Insert"(INOUT "Id" integer, "ColumnCustomHeader" varchar, "ColumnNumber" integer, "ColumnValue" varchar, "DynamicMonth" integer, "IsCustomAddress" boolean, "IsStatic" boolean, "PropertyName" varchar, "ReportId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ReportColumn" ("ColumnCustomHeader", "ColumnNumber", "ColumnValue", "DynamicMonth", "IsCustomAddress", "IsStatic", "PropertyName", "ReportId")
        VALUES ("ReportColumn_Insert"."ColumnCustomHeader", "ReportColumn_Insert"."ColumnNumber", "ReportColumn_Insert"."ColumnValue", "ReportColumn_Insert"."DynamicMonth", "ReportColumn_Insert"."IsCustomAddress", "ReportColumn_Insert"."IsStatic", "ReportColumn_Insert"."PropertyName", "ReportColumn_Insert"."ReportId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ReportColumn_Update"("Id" integer, "ColumnCustomHeader" varchar, "ColumnNumber" integer, "ColumnValue" varchar, "DynamicMonth" integer, "IsCustomAddress" boolean, "IsStatic" boolean, "PropertyName" varchar, "ReportId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ReportColumn" t SET "ColumnCustomHeader" = "ReportColumn_Update"."ColumnCustomHeader", "ColumnNumber" = "ReportColumn_Update"."ColumnNumber", "ColumnValue" = "ReportColumn_Update"."ColumnValue", "DynamicMonth" = "ReportColumn_Update"."DynamicMonth", "IsCustomAddress" = "ReportColumn_Update"."IsCustomAddress", "IsStatic" = "ReportColumn_Update"."IsStatic", "PropertyName" = "ReportColumn_Update"."PropertyName", "ReportId" = "ReportColumn_Update"."ReportId"
        WHERE t."Id" = "ReportColumn_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ReportColumn_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ReportColumn" t WHERE t."Id" = "ReportColumn_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The columns of a report (all reports when it is null), in column order, paged.
CREATE FUNCTION "ReportColumn_GetByReport"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ReportID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ReportColumn" WHERE ($1->>''ReportId'')::integer IS NULL OR "ReportId" = ($1->>''ReportId'')::integer',
        jsonb_build_object('ReportId', "ReportID"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"ColumnNumber"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "ReportColumn_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ReportColumn_GetByReport"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", NULL)
$$;

CREATE FUNCTION "ReportColumn_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ReportColumn_GetByReport"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", NULL)
$$;
