-- dbo.DepartmentAccount (DepartmentAccount) and its procedures.
CREATE TABLE "DepartmentAccount" (
    "Id" serial,
    "AccountId" integer NOT NULL,
    "DepartmentId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DepartmentAccount_Get"("Id" integer) RETURNS SETOF "DepartmentAccount"
LANGUAGE sql AS $$
    SELECT * FROM "DepartmentAccount" t WHERE t."Id" = "DepartmentAccount_Get"."Id"
$$;

CREATE FUNCTION "DepartmentAccount_Insert"(INOUT "Id" integer, "AccountId" integer, "DepartmentId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "DepartmentAccount" ("AccountId", "DepartmentId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("DepartmentAccount_Insert"."AccountId", "DepartmentAccount_Insert"."DepartmentId", "DepartmentAccount_Insert"."CreatedBy", "DepartmentAccount_Insert"."CreatedOn", "DepartmentAccount_Insert"."ModifiedBy", "DepartmentAccount_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "DepartmentAccount_Update"("Id" integer, "AccountId" integer, "DepartmentId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "DepartmentAccount" t SET "AccountId" = "DepartmentAccount_Update"."AccountId", "DepartmentId" = "DepartmentAccount_Update"."DepartmentId", "CreatedBy" = "DepartmentAccount_Update"."CreatedBy", "CreatedOn" = "DepartmentAccount_Update"."CreatedOn", "ModifiedBy" = "DepartmentAccount_Update"."ModifiedBy", "ModifiedOn" = "DepartmentAccount_Update"."ModifiedOn"
        WHERE t."Id" = "DepartmentAccount_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "DepartmentAccount_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "DepartmentAccount" t WHERE t."Id" = "DepartmentAccount_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The department's account for the financial year around "Now" (YearOffset 0), the one before
-- (-1) or after (1): its accounts in the order of their periods, counted from the one whose period
-- holds Now (an account without a period holds any date), else the last begun before Now, else the
-- first. NULL when there is none.
CREATE FUNCTION "DepartmentAccount_Find"("DepartmentId" integer, "YearOffset" integer, "Now" timestamp) RETURNS integer
LANGUAGE sql STABLE AS $$
    WITH a AS (SELECT x."Id", x."StartOfFinancialPeriod" s, x."EndOfFinancialPeriod" e,
                    row_number() OVER (ORDER BY x."StartOfFinancialPeriod" NULLS FIRST, x."Id") n
                FROM "DepartmentAccount" da JOIN "Account" x ON x."Id" = da."AccountId"
                WHERE da."DepartmentId" = "DepartmentAccount_Find"."DepartmentId"),
        cur AS (SELECT coalesce(
                (SELECT max(n) FROM a WHERE (s IS NULL OR s <= "Now") AND (e IS NULL OR "Now" < e + interval '1 day')),
                (SELECT max(n) FROM a WHERE s <= "Now"), 1) n)
    SELECT a."Id" FROM a, cur WHERE a.n = cur.n + "YearOffset"
$$;

CREATE FUNCTION "DepartmentAccount_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "DepartmentAccount" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
