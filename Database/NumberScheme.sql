-- dbo.NumberScheme (NumberScheme) and its procedures.
CREATE TABLE "NumberScheme" (
    "Id" serial,
    "Type" integer NOT NULL,
    "TableName" varchar,
    "Prefix" varchar,
    "Suffix" varchar,
    "StartValue" numeric NOT NULL,
    "CurrentValue" numeric NOT NULL,
    "Padding" numeric NOT NULL,
    "IsCompanyCodeIncluded" boolean NOT NULL,
    "IsDepartmentCodeIncluded" boolean NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "CompanyId" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "NumberScheme_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "NumberScheme_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "NumberScheme_Insert"(INOUT "Id" integer, "Type" integer, "TableName" varchar, "Prefix" varchar, "Suffix" varchar, "StartValue" numeric, "CurrentValue" numeric, "Padding" numeric, "IsCompanyCodeIncluded" boolean, "IsDepartmentCodeIncluded" boolean, "IsActive" boolean, "IsDeleted" boolean, "CompanyId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "NumberScheme" ("Type", "TableName", "Prefix", "Suffix", "StartValue", "CurrentValue", "Padding", "IsCompanyCodeIncluded", "IsDepartmentCodeIncluded", "IsActive", "IsDeleted", "CompanyId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("NumberScheme_Insert"."Type", "NumberScheme_Insert"."TableName", "NumberScheme_Insert"."Prefix", "NumberScheme_Insert"."Suffix", "NumberScheme_Insert"."StartValue", "NumberScheme_Insert"."CurrentValue", "NumberScheme_Insert"."Padding", "NumberScheme_Insert"."IsCompanyCodeIncluded", "NumberScheme_Insert"."IsDepartmentCodeIncluded", "NumberScheme_Insert"."IsActive", "NumberScheme_Insert"."IsDeleted", "NumberScheme_Insert"."CompanyId", "NumberScheme_Insert"."CreatedBy", "NumberScheme_Insert"."CreatedOn", "NumberScheme_Insert"."ModifiedBy", "NumberScheme_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "NumberScheme_Update"("Id" integer, "Type" integer, "TableName" varchar, "Prefix" varchar, "Suffix" varchar, "StartValue" numeric, "CurrentValue" numeric, "Padding" numeric, "IsCompanyCodeIncluded" boolean, "IsDepartmentCodeIncluded" boolean, "IsActive" boolean, "IsDeleted" boolean, "CompanyId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "NumberScheme" t SET "Type" = "NumberScheme_Update"."Type", "TableName" = "NumberScheme_Update"."TableName", "Prefix" = "NumberScheme_Update"."Prefix", "Suffix" = "NumberScheme_Update"."Suffix", "StartValue" = "NumberScheme_Update"."StartValue", "CurrentValue" = "NumberScheme_Update"."CurrentValue", "Padding" = "NumberScheme_Update"."Padding", "IsCompanyCodeIncluded" = "NumberScheme_Update"."IsCompanyCodeIncluded", "IsDepartmentCodeIncluded" = "NumberScheme_Update"."IsDepartmentCodeIncluded", "IsActive" = "NumberScheme_Update"."IsActive", "IsDeleted" = "NumberScheme_Update"."IsDeleted", "CompanyId" = "NumberScheme_Update"."CompanyId", "CreatedBy" = "NumberScheme_Update"."CreatedBy", "CreatedOn" = "NumberScheme_Update"."CreatedOn", "ModifiedBy" = "NumberScheme_Update"."ModifiedBy", "ModifiedOn" = "NumberScheme_Update"."ModifiedOn"
        WHERE t."Id" = "NumberScheme_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "NumberScheme_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "NumberScheme" t WHERE t."Id" = "NumberScheme_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that NumberScheme_Get and the lists below read their rows from.
CREATE FUNCTION "NumberScheme_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Name" AS "CompanyName" FROM "NumberScheme" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"'
$$;

-- Number schemes with their company's name: all, those in use, those of a table (or of none, made for every table) for a
-- company (and those shared by all companies), and those with the same prefix and suffix as another (NotEqualToId).
CREATE FUNCTION "NumberScheme_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("NumberScheme_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "NumberScheme_GetByTableName"("TableName" varchar, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("NumberScheme_Select"() || ' WHERE (t."TableName" IS NULL OR t."TableName" = ($1->>''TableName'')::varchar) AND (t."CompanyId" IS NULL OR t."CompanyId" = ($1->>''CompanyId'')::integer)',
        jsonb_build_object('TableName', "TableName", 'CompanyId', "CompanyId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "NumberScheme_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("NumberScheme_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION "NumberScheme_GetByPrefixAndSuffix"("Prefix" varchar, "Suffix" varchar, "NotEqualToId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("NumberScheme_Select"() || ' WHERE t."Prefix" IS NOT DISTINCT FROM ($1->>''Prefix'')::varchar AND t."Suffix" IS NOT DISTINCT FROM ($1->>''Suffix'')::varchar AND t."Id" <> coalesce(($1->>''NotEqualToId'')::integer, 0)',
        jsonb_build_object('Prefix', "Prefix", 'Suffix', "Suffix", 'NotEqualToId', "NotEqualToId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The number schemes a search finds: the search string in the table name, prefix or suffix; the
-- prefix, suffix and table name as parts; the company (or none); Status 1 the active, 2 the
-- inactive; deleted ones only with IncludeArchived. The modules' visibility flags and the localized
-- names narrow nothing here: nothing in the code says which table names belong to which module, nor
-- how the localized values are written.
CREATE FUNCTION "NumberScheme_GetBySearchParameters"("SearchString" varchar, "IncludeArchived" boolean, "IsVelneNixVisible" boolean,
    "IsStockRoomVisible" boolean, "IsAssetManagerVisible" boolean, "IsFleetManagerVisible" boolean, "IsWorksOrderVisible" boolean,
    "Status" integer, "CompanyId" integer, "Prefix" varchar, "Suffix" varchar, "TableName" varchar, "NumberSchemeLocalizedValues" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE ids integer[];
BEGIN
    ids := ARRAY(SELECT t."Id" FROM "NumberScheme" t
        WHERE ("SearchString" IS NULL OR concat_ws(' ', t."TableName", t."Prefix", t."Suffix") ILIKE '%' || "SearchString" || '%')
            AND ("Prefix" IS NULL OR t."Prefix" ILIKE '%' || "Prefix" || '%') AND ("Suffix" IS NULL OR t."Suffix" ILIKE '%' || "Suffix" || '%')
            AND ("TableName" IS NULL OR t."TableName" ILIKE '%' || "TableName" || '%')
            AND ("CompanyId" IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = "CompanyId")
            AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDeleted"));
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("NumberScheme_Select"() || ' WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(ids), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"TableName"') p;
END
$$;
