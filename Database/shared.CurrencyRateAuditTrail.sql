-- shared.CurrencyRateAuditTrail (CurrencyRateAuditTrail) and its procedures.
CREATE TABLE shared."CurrencyRateAuditTrail" (
    "Id" serial,
    "CurrencyId" integer NOT NULL,
    "Date" timestamp NOT NULL,
    "Rate" numeric,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."CurrencyRateAuditTrail_Get"("Id" integer) RETURNS SETOF shared."CurrencyRateAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM shared."CurrencyRateAuditTrail" t WHERE t."Id" = "CurrencyRateAuditTrail_Get"."Id"
$$;

CREATE FUNCTION shared."CurrencyRateAuditTrail_Insert"(INOUT "Id" integer, "CurrencyId" integer, "Date" timestamp, "Rate" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."CurrencyRateAuditTrail" ("CurrencyId", "Date", "Rate", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("CurrencyRateAuditTrail_Insert"."CurrencyId", "CurrencyRateAuditTrail_Insert"."Date", "CurrencyRateAuditTrail_Insert"."Rate", "CurrencyRateAuditTrail_Insert"."CreatedBy", "CurrencyRateAuditTrail_Insert"."CreatedOn", "CurrencyRateAuditTrail_Insert"."ModifiedBy", "CurrencyRateAuditTrail_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."CurrencyRateAuditTrail_Update"("Id" integer, "CurrencyId" integer, "Date" timestamp, "Rate" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."CurrencyRateAuditTrail" t SET "CurrencyId" = "CurrencyRateAuditTrail_Update"."CurrencyId", "Date" = "CurrencyRateAuditTrail_Update"."Date", "Rate" = "CurrencyRateAuditTrail_Update"."Rate", "CreatedBy" = "CurrencyRateAuditTrail_Update"."CreatedBy", "CreatedOn" = "CurrencyRateAuditTrail_Update"."CreatedOn", "ModifiedBy" = "CurrencyRateAuditTrail_Update"."ModifiedBy", "ModifiedOn" = "CurrencyRateAuditTrail_Update"."ModifiedOn"
        WHERE t."Id" = "CurrencyRateAuditTrail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."CurrencyRateAuditTrail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."CurrencyRateAuditTrail" t WHERE t."Id" = "CurrencyRateAuditTrail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The rates currencies had, by date: all, a currency's.
CREATE FUNCTION shared."CurrencyRateAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CurrencyCode", c."Name" AS "CurrencyName", c."Symbol" AS "CurrencySymbol" FROM shared."CurrencyRateAuditTrail" t LEFT JOIN "Currency" c ON c."Id" = t."CurrencyId"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Date'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION shared."CurrencyRateAuditTrail_GetBySearchParameters"("CurrencyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CurrencyCode", c."Name" AS "CurrencyName", c."Symbol" AS "CurrencySymbol" FROM shared."CurrencyRateAuditTrail" t LEFT JOIN "Currency" c ON c."Id" = t."CurrencyId" WHERE ($1 IS NULL OR t."CurrencyId" = $1)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "CurrencyId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Date'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "CurrencyId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
