-- stockroom.ItemControlTag (ItemControlTag) and its procedures.
CREATE TABLE stockroom."ItemControlTag" (
    "Id" serial,
    "ItemId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."ItemControlTag_Get"("Id" integer) RETURNS SETOF stockroom."ItemControlTag"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."ItemControlTag" t WHERE t."Id" = "ItemControlTag_Get"."Id"
$$;

CREATE FUNCTION stockroom."ItemControlTag_Insert"(INOUT "Id" integer, "ItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ItemControlTag" ("ItemId")
        VALUES ("ItemControlTag_Insert"."ItemId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ItemControlTag_Update"("Id" integer, "ItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ItemControlTag" t SET "ItemId" = "ItemControlTag_Update"."ItemId"
        WHERE t."Id" = "ItemControlTag_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ItemControlTag_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ItemControlTag" t WHERE t."Id" = "ItemControlTag_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- An item's control tags (Item.Update compares them with the tags it is given).
CREATE FUNCTION stockroom."ItemControlTag_GetByItem"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ItemId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM stockroom."ItemControlTag" t WHERE t."ItemId" = ($1->>''ItemId'')::integer',
        jsonb_build_object('ItemId', "ItemId"), "PageNumber", "RowsPerPage")
$$;

-- Every item's control tag.
CREATE FUNCTION stockroom."ItemControlTag_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM stockroom."ItemControlTag" t', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
