-- dbo.Category (Category) and its procedures.
CREATE TABLE "Category" (
    "Id" serial,
    "Code" varchar,
    "Description" varchar,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "IsRootCategory" boolean NOT NULL,
    "ItemTemplateId" integer,
    "Name" varchar,
    "ParentCategoryName" varchar,
    "ParentId" integer,
    "TemplateId" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Category_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Category_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

-- The category of a code (case aside), archived ones aside (Category.Load by code).
CREATE FUNCTION "Category_GetByCode"("Code" varchar, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "Category_Select"() || ' WHERE lower(t."Code") = lower($1) AND NOT t."IsDeleted"' USING "Code";
END
$$;

CREATE FUNCTION "Category_Insert"(INOUT "Id" integer, "Code" varchar, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "IsRootCategory" boolean, "ItemTemplateId" integer, "Name" varchar, "ParentCategoryName" varchar, "ParentId" integer, "TemplateId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Category" ("Code", "Description", "Guid", "IsActive", "IsDeleted", "IsRootCategory", "ItemTemplateId", "Name", "ParentCategoryName", "ParentId", "TemplateId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Category_Insert"."Code", "Category_Insert"."Description", "Category_Insert"."Guid", "Category_Insert"."IsActive", "Category_Insert"."IsDeleted", "Category_Insert"."IsRootCategory", "Category_Insert"."ItemTemplateId", "Category_Insert"."Name", "Category_Insert"."ParentCategoryName", "Category_Insert"."ParentId", "Category_Insert"."TemplateId", "Category_Insert"."CreatedBy", "Category_Insert"."CreatedOn", "Category_Insert"."ModifiedBy", "Category_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Category_Update"("Id" integer, "Code" varchar, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "IsRootCategory" boolean, "ItemTemplateId" integer, "Name" varchar, "ParentCategoryName" varchar, "ParentId" integer, "TemplateId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Category" t SET "Code" = "Category_Update"."Code", "Description" = "Category_Update"."Description", "Guid" = "Category_Update"."Guid", "IsActive" = "Category_Update"."IsActive", "IsDeleted" = "Category_Update"."IsDeleted", "IsRootCategory" = "Category_Update"."IsRootCategory", "ItemTemplateId" = "Category_Update"."ItemTemplateId", "Name" = "Category_Update"."Name", "ParentCategoryName" = "Category_Update"."ParentCategoryName", "ParentId" = "Category_Update"."ParentId", "TemplateId" = "Category_Update"."TemplateId", "CreatedBy" = "Category_Update"."CreatedBy", "CreatedOn" = "Category_Update"."CreatedOn", "ModifiedBy" = "Category_Update"."ModifiedBy", "ModifiedOn" = "Category_Update"."ModifiedOn"
        WHERE t."Id" = "Category_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Category_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Category" t WHERE t."Id" = "Category_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that Category_Get and the lists below read their rows from.
CREATE FUNCTION "Category_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'WITH RECURSIVE tree AS (SELECT x."Id", 0 AS "Level" FROM "Category" x WHERE x."ParentId" IS NULL OR x."ParentId" = 0 UNION ALL SELECT x."Id", tree."Level" + 1 FROM "Category" x JOIN tree ON x."ParentId" = tree."Id" WHERE tree."Level" < 100) SELECT t.*, tree."Level", p."Code" AS "ParentCategoryCode" FROM "Category" t LEFT JOIN tree ON tree."Id" = t."Id" LEFT JOIN "Category" p ON p."Id" = t."ParentId"'
$$;

-- Categories with their level in the tree and parent's code: all, those in use.
CREATE FUNCTION "Category_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Category_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Category_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("Category_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;
