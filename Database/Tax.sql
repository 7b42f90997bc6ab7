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

CREATE FUNCTION "Tax_Get"("Id" integer) RETURNS SETOF "Tax"
LANGUAGE sql AS $$
    SELECT * FROM "Tax" t WHERE t."Id" = "Tax_Get"."Id"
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

-- Taxes with their company: all, those in use by a company (or shared by all companies), a
-- company's by name (archived ones with IncludeArchived).
CREATE FUNCTION "Tax_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName", concat_ws('' - '', t."Code", c."Code") AS "CodeCompanyCode" FROM "Tax" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Code'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "Tax_GetAllValid"("CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName", concat_ws('' - '', t."Code", c."Code") AS "CodeCompanyCode" FROM "Tax" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE t."IsActive" AND NOT t."IsArchived" AND ($1 IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = $1)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "CompanyId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Code'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "CompanyId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "Tax_GetByCompany"("Name" varchar, "CompanyId" integer, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName", concat_ws('' - '', t."Code", c."Code") AS "CodeCompanyCode" FROM "Tax" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE ($2 IS NULL OR t."CompanyId" = $2) AND ($1 IS NULL OR concat_ws('' '', t."Code", t."Description") ILIKE ''%'' || $1 || ''%'') AND (coalesce($3, false) OR NOT t."IsArchived")';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "Name", "CompanyId", "IncludeArchived";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $4 OFFSET $5', coalesce("OrderBy", 'Code'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "Name", "CompanyId", "IncludeArchived", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
