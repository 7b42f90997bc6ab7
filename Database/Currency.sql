-- dbo.Currency (Currency) and its procedures.
CREATE TABLE "Currency" (
    "Id" serial,
    "Code" integer,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "Rate" numeric,
    "Symbol" varchar,
    "ThreeLetterCode" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Currency_Get"("Id" integer) RETURNS SETOF "Currency"
LANGUAGE sql AS $$
    SELECT * FROM "Currency" t WHERE t."Id" = "Currency_Get"."Id"
$$;

CREATE FUNCTION "Currency_Insert"(INOUT "Id" integer, "Code" integer, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Rate" numeric, "Symbol" varchar, "ThreeLetterCode" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Currency" ("Code", "Guid", "IsActive", "IsDeleted", "Name", "Rate", "Symbol", "ThreeLetterCode", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Currency_Insert"."Code", "Currency_Insert"."Guid", "Currency_Insert"."IsActive", "Currency_Insert"."IsDeleted", "Currency_Insert"."Name", "Currency_Insert"."Rate", "Currency_Insert"."Symbol", "Currency_Insert"."ThreeLetterCode", "Currency_Insert"."CreatedBy", "Currency_Insert"."CreatedOn", "Currency_Insert"."ModifiedBy", "Currency_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Currency_Update"("Id" integer, "Code" integer, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Rate" numeric, "Symbol" varchar, "ThreeLetterCode" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Currency" t SET "Code" = "Currency_Update"."Code", "Guid" = "Currency_Update"."Guid", "IsActive" = "Currency_Update"."IsActive", "IsDeleted" = "Currency_Update"."IsDeleted", "Name" = "Currency_Update"."Name", "Rate" = "Currency_Update"."Rate", "Symbol" = "Currency_Update"."Symbol", "ThreeLetterCode" = "Currency_Update"."ThreeLetterCode", "CreatedBy" = "Currency_Update"."CreatedBy", "CreatedOn" = "Currency_Update"."CreatedOn", "ModifiedBy" = "Currency_Update"."ModifiedBy", "ModifiedOn" = "Currency_Update"."ModifiedOn"
        WHERE t."Id" = "Currency_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Currency_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Currency" t WHERE t."Id" = "Currency_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Currencies: all, those in use.
CREATE FUNCTION "Currency_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "Currency" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Currency_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "Currency" t WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- A page of the currencies whose ids are given (the lists below choose the ids).
CREATE FUNCTION "Currency_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "Currency" t WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"')
$$;

-- The currencies a user created.
CREATE FUNCTION "Currency_GetByUserCreated"("CreatedByUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Currency_Page"(ARRAY(SELECT t."Id" FROM "Currency" t WHERE t."CreatedBy" = $1), $2, $3, $4, $5)
$$;

-- The currencies of a code, and of a name (case aside); the currency's own load (Currency.Load by
-- code or name) calls them with no page, and takes the first row.
CREATE FUNCTION "Currency_GetByCode"("Code" integer, "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Currency_Page"(ARRAY(SELECT t."Id" FROM "Currency" t WHERE t."Code" = $1), $2, $3, $4, $5)
$$;

CREATE FUNCTION "Currency_GetByName"("Name" varchar, "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Currency_Page"(ARRAY(SELECT t."Id" FROM "Currency" t WHERE lower(t."Name") = lower($1)), $2, $3, $4, $5)
$$;

-- The currencies a search finds: the search string in the name, symbol or three-letter code; the
-- name as a part; the code; Status 1 the active, 2 the inactive; deleted ones only with
-- IncludeArchived.
CREATE FUNCTION "Currency_GetBySearchParameters"("SearchString" varchar, "IncludeArchived" boolean, "Name" varchar, "Code" integer, "Status" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "Currency_Page"(ARRAY(SELECT t."Id" FROM "Currency" t
        WHERE ("SearchString" IS NULL OR concat_ws(' ', t."Name", t."Symbol", t."ThreeLetterCode") ILIKE '%' || "SearchString" || '%')
            AND ("Name" IS NULL OR t."Name" ILIKE '%' || "Name" || '%') AND ("Code" IS NULL OR t."Code" = "Code")
            AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDeleted")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;
