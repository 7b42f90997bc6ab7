-- dbo.Currency (Currency) and its procedures.
CREATE TABLE "Currency" (
    "Id" serial,
    "Code" integer,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "Rate" numeric,
    "Symbol" varchar,
    "ThreeLetterCode" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Currency_Get"("Id" integer) RETURNS SETOF "Currency"
LANGUAGE sql AS $$
    SELECT * FROM "Currency" t WHERE t."Id" = "Currency_Get"."Id"
$$;

CREATE FUNCTION "Currency_Insert"(INOUT "Id" integer, "Code" integer, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Rate" numeric, "Symbol" varchar, "ThreeLetterCode" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Currency" ("Code", "Guid", "IsActive", "IsDeleted", "Name", "Rate", "Symbol", "ThreeLetterCode", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Currency_Insert"."Code", "Currency_Insert"."Guid", "Currency_Insert"."IsActive", "Currency_Insert"."IsDeleted", "Currency_Insert"."Name", "Currency_Insert"."Rate", "Currency_Insert"."Symbol", "Currency_Insert"."ThreeLetterCode", "Currency_Insert"."CreatedBy", "Currency_Insert"."CreatedOn", "Currency_Insert"."ModifiedBy", "Currency_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Currency_Update"("Id" integer, "Code" integer, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Rate" numeric, "Symbol" varchar, "ThreeLetterCode" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Currency" t SET "Code" = "Currency_Update"."Code", "Guid" = "Currency_Update"."Guid", "IsActive" = "Currency_Update"."IsActive", "IsDeleted" = "Currency_Update"."IsDeleted", "Name" = "Currency_Update"."Name", "Rate" = "Currency_Update"."Rate", "Symbol" = "Currency_Update"."Symbol", "ThreeLetterCode" = "Currency_Update"."ThreeLetterCode", "CreatedBy" = "Currency_Update"."CreatedBy", "CreatedOn" = "Currency_Update"."CreatedOn", "ModifiedBy" = "Currency_Update"."ModifiedBy", "ModifiedOn" = "Currency_Update"."ModifiedOn"
        WHERE t."Id" = "Currency_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Currency_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Currency" t WHERE t."Id" = "Currency_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Currencies: all, those in use.
CREATE FUNCTION "Currency_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "Currency" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Currency_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM "Currency" t WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;
