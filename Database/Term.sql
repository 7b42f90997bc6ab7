-- dbo.Term (Term) and its procedures.
CREATE TABLE "Term" (
    "Id" serial,
    "CompanyId" integer,
    "Description" varchar,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "Value" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- A payment term with its company's code and name.
CREATE FUNCTION "Term_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName"
        FROM "Term" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE t."Id" = "Term_Get"."Id";
END
$$;

CREATE FUNCTION "Term_Insert"(INOUT "Id" integer, "CompanyId" integer, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Value" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Term" ("CompanyId", "Description", "Guid", "IsActive", "IsDeleted", "Name", "Value", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Term_Insert"."CompanyId", "Term_Insert"."Description", "Term_Insert"."Guid", "Term_Insert"."IsActive", "Term_Insert"."IsDeleted", "Term_Insert"."Name", "Term_Insert"."Value", "Term_Insert"."CreatedBy", "Term_Insert"."CreatedOn", "Term_Insert"."ModifiedBy", "Term_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Term_Update"("Id" integer, "CompanyId" integer, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Value" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Term" t SET "CompanyId" = "Term_Update"."CompanyId", "Description" = "Term_Update"."Description", "Guid" = "Term_Update"."Guid", "IsActive" = "Term_Update"."IsActive", "IsDeleted" = "Term_Update"."IsDeleted", "Name" = "Term_Update"."Name", "Value" = "Term_Update"."Value", "CreatedBy" = "Term_Update"."CreatedBy", "CreatedOn" = "Term_Update"."CreatedOn", "ModifiedBy" = "Term_Update"."ModifiedBy", "ModifiedOn" = "Term_Update"."ModifiedOn"
        WHERE t."Id" = "Term_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Term_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Term" t WHERE t."Id" = "Term_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A page of the terms whose ids are given, with their company (as Term_Get); the lists below
-- choose the ids.
CREATE FUNCTION "Term_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "Term" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"
        WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"')
$$;

-- Terms: all, those in use, those a user created.
CREATE FUNCTION "Term_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t), $1, $2, $3, $4)
$$;

CREATE FUNCTION "Term_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t WHERE t."IsActive" AND NOT t."IsDeleted"), $1, $2, $3, $4)
$$;

CREATE FUNCTION "Term_GetByUserCreated"("CreatedByUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t WHERE t."CreatedBy" = $1), $2, $3, $4, $5)
$$;

-- The terms of a name (case aside), and of a value. The term's own load (Term.Load by name or
-- value) calls them with no page and its value as "Value"; the collection sends the value as "Code".
CREATE FUNCTION "Term_GetByName"("Name" varchar, "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t WHERE lower(t."Name") = lower($1)), $2, $3, $4, $5)
$$;

CREATE FUNCTION "Term_GetByValue"("Value" integer DEFAULT NULL, "Code" varchar DEFAULT NULL, "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t WHERE t."Value" = coalesce($1, $2::integer)), $3, $4, $5, $6)
$$;

-- The terms a search finds: the search string in the name, value or description; the name and
-- value (Code) as parts; the company (or none); Status 1 the active, 2 the inactive; deleted ones
-- only with IncludeArchived. ImportedStatus narrows nothing here.
CREATE FUNCTION "Term_GetBySearchParameters"("SearchString" varchar, "IncludeArchived" boolean, "Name" varchar, "Code" varchar, "Status" integer,
    "CompanyId" integer, "ImportedStatus" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t
        WHERE ("SearchString" IS NULL OR concat_ws(' ', t."Name", t."Value", t."Description") ILIKE '%' || "SearchString" || '%')
            AND ("Name" IS NULL OR t."Name" ILIKE '%' || "Name" || '%') AND ("Code" IS NULL OR t."Value"::text ILIKE '%' || "Code" || '%')
            AND ("CompanyId" IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = "CompanyId")
            AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDeleted")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;

-- A company's terms in use (and those of no company) whose name holds the search string.
CREATE FUNCTION "Term_GetValidByCompany"("SearchString" varchar, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t WHERE t."IsActive" AND NOT t."IsDeleted"
        AND ($1 IS NULL OR t."Name" ILIKE '%' || $1 || '%') AND (t."CompanyId" IS NULL OR t."CompanyId" = $2)), $3, $4, $5, $6)
$$;

-- A company's terms whose name holds Name; archived ones only with IncludeArchived.
CREATE FUNCTION "Term_GetByCompany"("Name" varchar, "CompanyId" integer, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t WHERE t."CompanyId" = $2
        AND ($1 IS NULL OR t."Name" ILIKE '%' || $1 || '%') AND (coalesce($3, false) OR NOT t."IsDeleted")), $4, $5, $6, $7)
$$;

-- The company's rows, not archived, that an integration run (its history's details' objects) did
-- not hold.
CREATE FUNCTION "Term_GetIntegrationNotExisting"("IntegrationHistoryId" integer, "CompanyCode" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "Term_Page"(ARRAY(SELECT t."Id" FROM "Term" t JOIN "Company" c ON c."Id" = t."CompanyId"
        WHERE c."Code" = $2 AND NOT t."IsDeleted"
            AND NOT EXISTS (SELECT 1 FROM "IntegrationHistoryDetail" d WHERE d."IntegrationHistoryId" = $1 AND d."ObjectId" = t."Id")), $3, $4, $5, $6);
END
$$;
