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

CREATE FUNCTION shared."CurrencyRateAuditTrail_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE shared."CurrencyRateAuditTrail_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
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

-- The query that CurrencyRateAuditTrail_Get and the lists below read their rows from.
CREATE FUNCTION shared."CurrencyRateAuditTrail_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Code" AS "CurrencyCode", c."Name" AS "CurrencyName", c."Symbol" AS "CurrencySymbol" FROM shared."CurrencyRateAuditTrail" t LEFT JOIN "Currency" c ON c."Id" = t."CurrencyId"'
$$;

-- The rates currencies had, by date: all, a currency's.
CREATE FUNCTION shared."CurrencyRateAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(shared."CurrencyRateAuditTrail_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Date"') p;
END
$$;

CREATE FUNCTION shared."CurrencyRateAuditTrail_GetBySearchParameters"("CurrencyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(shared."CurrencyRateAuditTrail_Select"() || ' WHERE (($1->>''CurrencyId'')::integer IS NULL OR t."CurrencyId" = ($1->>''CurrencyId'')::integer)',
        jsonb_build_object('CurrencyId', "CurrencyId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Date"') p;
END
$$;
