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
