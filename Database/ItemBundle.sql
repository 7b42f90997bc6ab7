-- dbo.ItemBundle (ItemBundle) and its procedures.
CREATE TABLE "ItemBundle" (
    "Id" serial,
    "IsActive" boolean NOT NULL,
    "IsDelete" boolean NOT NULL,
    "Name" varchar,
    "SupplierId" integer,
    "Type" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ItemBundle_Insert"(INOUT "Id" integer, "IsActive" boolean, "IsDelete" boolean, "Name" varchar, "SupplierId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ItemBundle" ("IsActive", "IsDelete", "Name", "SupplierId", "Type", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ItemBundle_Insert"."IsActive", "ItemBundle_Insert"."IsDelete", "ItemBundle_Insert"."Name", "ItemBundle_Insert"."SupplierId", "ItemBundle_Insert"."Type", "ItemBundle_Insert"."CreatedBy", "ItemBundle_Insert"."CreatedOn", "ItemBundle_Insert"."ModifiedBy", "ItemBundle_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ItemBundle_Update"("Id" integer, "IsActive" boolean, "IsDelete" boolean, "Name" varchar, "SupplierId" integer, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ItemBundle" t SET "IsActive" = "ItemBundle_Update"."IsActive", "IsDelete" = "ItemBundle_Update"."IsDelete", "Name" = "ItemBundle_Update"."Name", "SupplierId" = "ItemBundle_Update"."SupplierId", "Type" = "ItemBundle_Update"."Type", "CreatedBy" = "ItemBundle_Update"."CreatedBy", "CreatedOn" = "ItemBundle_Update"."CreatedOn", "ModifiedBy" = "ItemBundle_Update"."ModifiedBy", "ModifiedOn" = "ItemBundle_Update"."ModifiedOn"
        WHERE t."Id" = "ItemBundle_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ItemBundle_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ItemBundle" t WHERE t."Id" = "ItemBundle_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Bundles with their supplier's name and code.
CREATE FUNCTION "ItemBundle_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, s."Name" AS "SupplierName", s."Code" AS "SupplierCode"
            FROM "ItemBundle" t LEFT JOIN "Supplier" s ON s."Id" = t."SupplierId"' $f$;

CREATE FUNCTION "ItemBundle_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ItemBundle_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

-- The bundle of a name, not archived (Create and Update refuse a second one).
CREATE FUNCTION "ItemBundle_GetByName"("Name" varchar, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ItemBundle_Select"() || ' WHERE t."Name" = $1->>''Name'' AND NOT t."IsDelete"',
        jsonb_build_object('Name', "Name"), "RowsPerPage" => 1)
$$;

-- The bundles not archived, with their supplier's name and code, by name unless asked otherwise.
CREATE FUNCTION "ItemBundle_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemBundle_Select"() || ' WHERE NOT t."IsDelete"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;
