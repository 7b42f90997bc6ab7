-- shared.Template (Template) and its procedures.
CREATE TABLE shared."Template" (
    "Id" serial,
    "ContainerType" varchar,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "Path" varchar,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."Template_Get"("Id" integer) RETURNS SETOF shared."Template"
LANGUAGE sql AS $$
    SELECT * FROM shared."Template" t WHERE t."Id" = "Template_Get"."Id"
$$;

CREATE FUNCTION shared."Template_Insert"(INOUT "Id" integer, "ContainerType" varchar, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Path" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."Template" ("ContainerType", "IsActive", "IsDeleted", "Name", "Path")
        VALUES ("Template_Insert"."ContainerType", "Template_Insert"."IsActive", "Template_Insert"."IsDeleted", "Template_Insert"."Name", "Template_Insert"."Path")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."Template_Update"("Id" integer, "ContainerType" varchar, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Path" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."Template" t SET "ContainerType" = "Template_Update"."ContainerType", "IsActive" = "Template_Update"."IsActive", "IsDeleted" = "Template_Update"."IsDeleted", "Name" = "Template_Update"."Name", "Path" = "Template_Update"."Path"
        WHERE t."Id" = "Template_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."Template_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."Template" t WHERE t."Id" = "Template_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A page of the templates whose ids are given, in the order given unless OrderBy says otherwise.
CREATE FUNCTION shared."Template_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.*, array_position(ARRAY(SELECT jsonb_array_elements_text($1)::integer), t."Id") AS "HierarchyOrder"
        FROM shared."Template" t WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"HierarchyOrder"')
$$;

-- Templates: all, those in use, those of a container type.
CREATE FUNCTION shared."Template_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."Template_Page"(ARRAY(SELECT t."Id" FROM shared."Template" t ORDER BY t."Name", t."Id"), $1, $2, $3, $4)
$$;

CREATE FUNCTION shared."Template_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."Template_Page"(ARRAY(SELECT t."Id" FROM shared."Template" t WHERE t."IsActive" AND NOT t."IsDeleted"
        ORDER BY t."Name", t."Id"), $1, $2, $3, $4)
$$;

CREATE FUNCTION shared."Template_GetByContainerType"("ContainerType" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."Template_Page"(ARRAY(SELECT t."Id" FROM shared."Template" t WHERE t."ContainerType" = $1 AND t."IsActive" AND NOT t."IsDeleted"
        ORDER BY t."Name", t."Id"), $2, $3, $4, $5)
$$;

-- The templates along an item's category hierarchy, from the root categories down to the item's
-- own: each category's item template (IsItemTemplate) or its template. A supplier item's hierarchy
-- is its item's, with the categories' templates.
CREATE FUNCTION shared."Template_Hierarchy"("ItemId" integer, "IsItemTemplate" boolean) RETURNS integer[]
LANGUAGE sql STABLE AS $$
    WITH RECURSIVE up AS (
        SELECT c."Id", c."ParentId", c."TemplateId", c."ItemTemplateId", 0 AS depth
            FROM "ItemCategory" ic JOIN "Category" c ON c."Id" = ic."CategoryId" WHERE ic."ItemId" = $1
        UNION ALL
        SELECT c."Id", c."ParentId", c."TemplateId", c."ItemTemplateId", up.depth + 1
            FROM up JOIN "Category" c ON c."Id" = up."ParentId" WHERE up.depth < 50)
    SELECT ARRAY(SELECT x.id FROM (SELECT CASE WHEN coalesce($2, false) THEN up."ItemTemplateId" ELSE up."TemplateId" END AS id, max(up.depth) AS depth
        FROM up GROUP BY 1) x JOIN shared."Template" t ON t."Id" = x.id WHERE t."IsActive" AND NOT t."IsDeleted" ORDER BY x.depth DESC, x.id)
$$;

CREATE FUNCTION shared."Template_GetHierarchyFromItem"("ItemId" integer, "IsItemTemplate" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."Template_Page"(shared."Template_Hierarchy"($1, $2), $3, $4, $5, $6)
$$;

CREATE FUNCTION shared."Template_GetHierarchyFromSupplierItem"("SupplierItemId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."Template_Page"(shared."Template_Hierarchy"((SELECT s."ItemId" FROM "SupplierItem" s WHERE s."Id" = $1), false), $2, $3, $4, $5)
$$;
