-- The database of VelneNix, for PostgreSQL. SQL Server runs nowhere here: the stand-in in
-- stubs/SqlServer runs each stored procedure the code calls as the function of the same name in
-- these files (README, "Database"). Files load in name order, into a fresh database.
CREATE SCHEMA shared;
CREATE SCHEMA stockroom;

-- A page of a query's rows for the collections' paged lists: "Query" reads its values from the
-- jsonb $1 ("Args"); PageNumber from 1, RowsPerPage -1 (or 0) for all rows, OrderBy a column (Id
-- when null), OrderDirection 1 ascending or 2 descending; RowCount is every row of the query.
CREATE FUNCTION public."OpenPage"("Query" text, "Args" jsonb, "PageNumber" integer DEFAULT 1,
    "RowsPerPage" integer DEFAULT -1, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || "Query" || ') q' INTO "RowCount" USING "Args";
    OPEN "Rows" FOR EXECUTE format('SELECT * FROM (%s) q ORDER BY %I %s LIMIT $2 OFFSET $3', "Query",
            coalesce("OrderBy", 'Id'), CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "Args", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN (coalesce("PageNumber", 1) - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
