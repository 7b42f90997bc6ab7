-- The database of VelneNix, for PostgreSQL. SQL Server runs nowhere here: the stand-in in
-- stubs/SqlServer runs each stored procedure the code calls as the function of the same name in
-- these files (README, "Database"). Files load in name order, into a fresh database.
CREATE SCHEMA shared;
CREATE SCHEMA stockroom;

-- A page of a query's rows for the collections' paged lists: "Query" reads its values from the
-- jsonb $1 ("Args"); PageNumber from 1, RowsPerPage -1 (or 0) for all rows, OrderBy a column of the
-- query ("DefaultOrder", an expression over its columns, when null), OrderDirection 1 ascending or 2
-- descending, then "ThenBy" (an ORDER BY list) if given; "OrderKey" is how OrderBy orders: %I by the
-- column's value, or 'to_jsonb(q) -> %L' by its JSON value (nulls first, a name that is no column as
-- null). RowCount is every row of the query.
CREATE FUNCTION public."OpenPage"("Query" text, "Args" jsonb, "PageNumber" integer DEFAULT 1,
    "RowsPerPage" integer DEFAULT -1, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "DefaultOrder" text DEFAULT '"Id"', "ThenBy" text DEFAULT NULL, "OrderKey" text DEFAULT '%I',
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || "Query" || ') q' INTO "RowCount" USING "Args";
    OPEN "Rows" FOR EXECUTE format('SELECT * FROM (%s) q ORDER BY %s %s%s LIMIT $2 OFFSET $3', "Query",
            CASE WHEN "OrderBy" IS NULL THEN "DefaultOrder" ELSE format("OrderKey", "OrderBy") END,
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END, ', ' || "ThenBy")
        USING "Args", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN (coalesce("PageNumber", 1) - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
