-- dbo.Tax (Tax) and its procedures.
CREATE TABLE "Tax" (
    "Id" serial,
    "Code" varchar,
    "CompanyId" integer,
    "DefaultTax" boolean NOT NULL,
    "Description" varchar,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsArchived" boolean NOT NULL,
    "Label" varchar,
    "Rate" numeric NOT NULL,
    "TaxCodeForSage" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Tax_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Tax_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

-- The tax of a code (case aside) in a company (no company: those of none), archived ones aside.
CREATE FUNCTION "Tax_GetByCodeAndCompany"("Code" varchar, "CompanyId" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Tax_Select"() || ' WHERE lower(t."Code") = lower($1) AND t."CompanyId" IS NOT DISTINCT FROM $2 AND NOT t."IsArchived"' USING "Code", "CompanyId";
END
$$;

CREATE FUNCTION "Tax_Insert"(INOUT "Id" integer, "Code" varchar, "CompanyId" integer, "DefaultTax" boolean, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsArchived" boolean, "Label" varchar, "Rate" numeric, "TaxCodeForSage" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Tax" ("Code", "CompanyId", "DefaultTax", "Description", "Guid", "IsActive", "IsArchived", "Label", "Rate", "TaxCodeForSage", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Tax_Insert"."Code", "Tax_Insert"."CompanyId", "Tax_Insert"."DefaultTax", "Tax_Insert"."Description", "Tax_Insert"."Guid", "Tax_Insert"."IsActive", "Tax_Insert"."IsArchived", "Tax_Insert"."Label", "Tax_Insert"."Rate", "Tax_Insert"."TaxCodeForSage", "Tax_Insert"."CreatedBy", "Tax_Insert"."CreatedOn", "Tax_Insert"."ModifiedBy", "Tax_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Tax_Update"("Id" integer, "Code" varchar, "CompanyId" integer, "DefaultTax" boolean, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsArchived" boolean, "Label" varchar, "Rate" numeric, "TaxCodeForSage" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Tax" t SET "Code" = "Tax_Update"."Code", "CompanyId" = "Tax_Update"."CompanyId", "DefaultTax" = "Tax_Update"."DefaultTax", "Description" = "Tax_Update"."Description", "Guid" = "Tax_Update"."Guid", "IsActive" = "Tax_Update"."IsActive", "IsArchived" = "Tax_Update"."IsArchived", "Label" = "Tax_Update"."Label", "Rate" = "Tax_Update"."Rate", "TaxCodeForSage" = "Tax_Update"."TaxCodeForSage", "CreatedBy" = "Tax_Update"."CreatedBy", "CreatedOn" = "Tax_Update"."CreatedOn", "ModifiedBy" = "Tax_Update"."ModifiedBy", "ModifiedOn" = "Tax_Update"."ModifiedOn"
        WHERE t."Id" = "Tax_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Tax_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Tax" t WHERE t."Id" = "Tax_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that Tax_Get and the lists below read their rows from.
CREATE FUNCTION "Tax_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName", concat_ws('' - '', t."Code", c."Code") AS "CodeCompanyCode" FROM "Tax" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"'
$$;

-- Taxes with their company: all, those in use by a company (or shared by all companies), a
-- company's by name (archived ones with IncludeArchived).
CREATE FUNCTION "Tax_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Tax_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Code"') p;
END
$$;

CREATE FUNCTION "Tax_GetAllValid"("CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Tax_Select"() || ' WHERE t."IsActive" AND NOT t."IsArchived" AND (($1->>''CompanyId'')::integer IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = ($1->>''CompanyId'')::integer)',
        jsonb_build_object('CompanyId', "CompanyId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Code"') p;
END
$$;

CREATE FUNCTION "Tax_GetByCompany"("Name" varchar, "CompanyId" integer, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Tax_Select"() || ' WHERE (($1->>''CompanyId'')::integer IS NULL OR t."CompanyId" = ($1->>''CompanyId'')::integer) AND (($1->>''Name'')::varchar IS NULL OR concat_ws('' '', t."Code", t."Description") ILIKE ''%'' || ($1->>''Name'')::varchar || ''%'') AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsArchived")',
        jsonb_build_object('CompanyId', "CompanyId", 'Name', "Name", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Code"') p;
END
$$;

-- A page of the taxes whose ids are given (the lists below choose the ids).
CREATE FUNCTION "Tax_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Tax_Select"() || ' WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Code"')
$$;

-- Whether a tax's code, label or description holds the search string (a null one matches all).
CREATE FUNCTION "Tax_Matches"(x "Tax", "SearchString" varchar) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT $2 IS NULL OR concat_ws(' ', x."Code", x."Label", x."Description") ILIKE '%' || $2 || '%'
$$;

-- The taxes a user created, and those a user last changed.
CREATE FUNCTION "Tax_GetByUserCreated"("CreatedByUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Tax_Page"(ARRAY(SELECT t."Id" FROM "Tax" t WHERE t."CreatedBy" = $1), $2, $3, $4, $5)
$$;

CREATE FUNCTION "Tax_GetByUserUpdated"("UpdatedByUserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Tax_Page"(ARRAY(SELECT t."Id" FROM "Tax" t WHERE t."ModifiedBy" = $1), $2, $3, $4, $5)
$$;

-- The active taxes a search finds; archived ones only with IncludeArchived. The second list keeps
-- those of the companies in a comma-separated list of ids (and those of no company).
CREATE FUNCTION "Tax_GetBySearchParameters"("SearchString" varchar, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Tax_Page"(ARRAY(SELECT t."Id" FROM "Tax" t WHERE t."IsActive" AND "Tax_Matches"(t, $1)
        AND (coalesce($2, false) OR NOT t."IsArchived")), $3, $4, $5, $6)
$$;

CREATE FUNCTION "Tax_GetBySearchParametersAndCompanyIdList"("SearchString" varchar, "IncludeArchived" boolean, "CompanyIdList" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Tax_Page"(ARRAY(SELECT t."Id" FROM "Tax" t WHERE t."IsActive" AND "Tax_Matches"(t, $1)
        AND (coalesce($2, false) OR NOT t."IsArchived")
        AND (t."CompanyId" IS NULL OR t."CompanyId" = ANY (string_to_array($3, ',')::integer[]))), $4, $5, $6, $7)
$$;

-- The taxes a search finds, active or not: the search string; the code as a part; the rate; the
-- company; Status 1 the active, 2 the inactive; archived ones only with IncludeArchived.
-- ImportedStatus and Attributes narrow nothing here.
CREATE FUNCTION "Tax_GetBySearchParametersIncludingInactive"("SearchString" varchar, "IncludeArchived" boolean, "Status" integer, "TaxCode" varchar,
    "TaxRate" numeric, "CompanyId" integer, "ImportedStatus" integer, "Attributes" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "Tax_Page"(ARRAY(SELECT t."Id" FROM "Tax" t
        WHERE "Tax_Matches"(t, "SearchString") AND ("TaxCode" IS NULL OR t."Code" ILIKE '%' || "TaxCode" || '%')
            AND ("TaxRate" IS NULL OR t."Rate" = "TaxRate") AND ("CompanyId" IS NULL OR t."CompanyId" = "CompanyId")
            AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsArchived")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;

-- The taxes an order may take: those in use of its company (or of none) that the search finds
-- (OnlyValid false lets in the inactive and archived; UserId is who asks). ByPurchaseOrder adds the
-- taxes the order's lines already carry.
CREATE FUNCTION "Tax_GetByOrderSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "CompanyId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Tax_Page"(ARRAY(SELECT t."Id" FROM "Tax" t WHERE "Tax_Matches"(t, $1)
        AND (NOT coalesce($2, true) OR t."IsActive" AND NOT t."IsArchived")
        AND ($4 IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = $4)), $5, $6, $7, $8)
$$;

CREATE FUNCTION "Tax_GetByPurchaseOrder"("OrderId" integer, "SearchString" varchar, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "Tax_Page"(ARRAY(SELECT t."Id" FROM "Tax" t WHERE "Tax_Matches"(t, $2)
        AND (t."IsActive" AND NOT t."IsArchived" AND ($3 IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = $3)
            OR EXISTS (SELECT 1 FROM "PurchaseRequestOrderItem" i WHERE i."PurchaseRequestOrderId" = $1 AND i."TaxId" = t."Id"))), $4, $5, $6, $7);
END
$$;

-- The company's rows, not archived, that an integration run (its history's details' objects) did
-- not hold.
CREATE FUNCTION "Tax_GetIntegrationNotExisting"("IntegrationHistoryId" integer, "CompanyCode" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "Tax_Page"(ARRAY(SELECT t."Id" FROM "Tax" t JOIN "Company" c ON c."Id" = t."CompanyId"
        WHERE c."Code" = $2 AND NOT t."IsArchived"
            AND NOT EXISTS (SELECT 1 FROM "IntegrationHistoryDetail" d WHERE d."IntegrationHistoryId" = $1 AND d."ObjectId" = t."Id")), $3, $4, $5, $6);
END
$$;
