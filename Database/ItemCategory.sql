-- dbo.ItemCategory (ItemCategory) and its procedures.
CREATE TABLE "ItemCategory" (
    "Id" serial,
    "CategoryId" integer NOT NULL,
    "ItemId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ItemCategory_Get"("Id" integer) RETURNS SETOF "ItemCategory"
LANGUAGE sql AS $$
    SELECT * FROM "ItemCategory" t WHERE t."Id" = "ItemCategory_Get"."Id"
$$;

CREATE FUNCTION "ItemCategory_Insert"(INOUT "Id" integer, "CategoryId" integer, "ItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ItemCategory" ("CategoryId", "ItemId")
        VALUES ("ItemCategory_Insert"."CategoryId", "ItemCategory_Insert"."ItemId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ItemCategory_Update"("Id" integer, "CategoryId" integer, "ItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ItemCategory" t SET "CategoryId" = "ItemCategory_Update"."CategoryId", "ItemId" = "ItemCategory_Update"."ItemId"
        WHERE t."Id" = "ItemCategory_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ItemCategory_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ItemCategory" t WHERE t."Id" = "ItemCategory_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- An item's categories (Item.Update compares them with the categories it is given).
CREATE FUNCTION "ItemCategory_GetByItem"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ItemId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ItemCategory" t WHERE t."ItemId" = ($1->>''ItemId'')::integer',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage")
$$;

-- The item-category links: all of them, or those of one category.
CREATE FUNCTION "ItemCategory_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ItemCategory" t', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ItemCategory_GetByCategory"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "CategoryId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ItemCategory" t WHERE t."CategoryId" = ($1->>''CategoryId'')::integer',
        jsonb_build_object('CategoryId', "CategoryId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
