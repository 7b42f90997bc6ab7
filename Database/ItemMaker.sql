-- dbo.ItemMaker (ItemMaker) and its procedures.
CREATE TABLE "ItemMaker" (
    "Id" serial,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ItemMaker_Get"("Id" integer) RETURNS SETOF "ItemMaker"
LANGUAGE sql AS $$
    SELECT * FROM "ItemMaker" t WHERE t."Id" = "ItemMaker_Get"."Id"
$$;

CREATE FUNCTION "ItemMaker_Insert"(INOUT "Id" integer, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ItemMaker" ("IsDeleted", "Name", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ItemMaker_Insert"."IsDeleted", "ItemMaker_Insert"."Name", "ItemMaker_Insert"."CreatedBy", "ItemMaker_Insert"."CreatedOn", "ItemMaker_Insert"."ModifiedBy", "ItemMaker_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ItemMaker_Update"("Id" integer, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ItemMaker" t SET "IsDeleted" = "ItemMaker_Update"."IsDeleted", "Name" = "ItemMaker_Update"."Name", "CreatedBy" = "ItemMaker_Update"."CreatedBy", "CreatedOn" = "ItemMaker_Update"."CreatedOn", "ModifiedBy" = "ItemMaker_Update"."ModifiedBy", "ModifiedOn" = "ItemMaker_Update"."ModifiedOn"
        WHERE t."Id" = "ItemMaker_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ItemMaker_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ItemMaker" t WHERE t."Id" = "ItemMaker_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The makers: all of them (All); those of a name (ByName); those whose name holds the term typed
-- into an autocomplete box (ByAutocompleteTerm). Archived makers only in All.
CREATE FUNCTION "ItemMaker_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ItemMaker" t', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "ItemMaker_GetByName"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Name" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ItemMaker" t WHERE NOT t."IsDeleted" AND t."Name" = $1->>''Name''',
        jsonb_build_object('Name', "Name"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ItemMaker_GetByAutocompleteTerm"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Term" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "ItemMaker" t WHERE NOT t."IsDeleted" AND t."Name" ILIKE ''%'' || coalesce($1->>''Term'', '''') || ''%''',
        jsonb_build_object('Term', "Term"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;
