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
CREATE FUNCTION "ReportColumn_List"("ReportId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE
    "Query" text := 'SELECT * FROM (SELECT * FROM "ReportColumn") q WHERE $1 IS NULL OR "ReportId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || "Query" || ') n' INTO "RowCount" USING "ReportId";
    OPEN "Rows" FOR EXECUTE "Query" || format(' ORDER BY %I %s, "Id" LIMIT $2 OFFSET $3',
            coalesce("OrderBy", 'ColumnNumber'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "ReportId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "ReportColumn_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ReportColumn_List"(NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ReportColumn_GetByReport"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ReportID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ReportColumn_List"("ReportID", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ReportColumn_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ReportColumn_List"(NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
