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
