-- dbo.AddressCountryCode (AddressCountryCode) and its procedures.
CREATE TABLE "AddressCountryCode" (
    "Id" serial,
    "Alpha2Code" varchar,
    "Alpha3Code" varchar,
    "CountryCode" varchar,
    "DropDownDisplayName" varchar,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "AddressCountryCode_Get"("Id" integer) RETURNS SETOF "AddressCountryCode"
LANGUAGE sql AS $$
    SELECT * FROM "AddressCountryCode" t WHERE t."Id" = "AddressCountryCode_Get"."Id"
$$;

CREATE FUNCTION "AddressCountryCode_Insert"(INOUT "Id" integer, "Alpha2Code" varchar, "Alpha3Code" varchar, "CountryCode" varchar, "DropDownDisplayName" varchar, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "AddressCountryCode" ("Alpha2Code", "Alpha3Code", "CountryCode", "DropDownDisplayName", "IsActive", "IsDeleted", "Name", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("AddressCountryCode_Insert"."Alpha2Code", "AddressCountryCode_Insert"."Alpha3Code", "AddressCountryCode_Insert"."CountryCode", "AddressCountryCode_Insert"."DropDownDisplayName", "AddressCountryCode_Insert"."IsActive", "AddressCountryCode_Insert"."IsDeleted", "AddressCountryCode_Insert"."Name", "AddressCountryCode_Insert"."CreatedBy", "AddressCountryCode_Insert"."CreatedOn", "AddressCountryCode_Insert"."ModifiedBy", "AddressCountryCode_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "AddressCountryCode_Update"("Id" integer, "Alpha2Code" varchar, "Alpha3Code" varchar, "CountryCode" varchar, "DropDownDisplayName" varchar, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "AddressCountryCode" t SET "Alpha2Code" = "AddressCountryCode_Update"."Alpha2Code", "Alpha3Code" = "AddressCountryCode_Update"."Alpha3Code", "CountryCode" = "AddressCountryCode_Update"."CountryCode", "DropDownDisplayName" = "AddressCountryCode_Update"."DropDownDisplayName", "IsActive" = "AddressCountryCode_Update"."IsActive", "IsDeleted" = "AddressCountryCode_Update"."IsDeleted", "Name" = "AddressCountryCode_Update"."Name", "CreatedBy" = "AddressCountryCode_Update"."CreatedBy", "CreatedOn" = "AddressCountryCode_Update"."CreatedOn", "ModifiedBy" = "AddressCountryCode_Update"."ModifiedBy", "ModifiedOn" = "AddressCountryCode_Update"."ModifiedOn"
        WHERE t."Id" = "AddressCountryCode_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "AddressCountryCode_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "AddressCountryCode" t WHERE t."Id" = "AddressCountryCode_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- AddressCountryCodeCollection: every country (All), or by AllValidBySearchParameters those whose name, codes
-- or drop-down name hold SearchString (all when null) and, with OnlyValid, only the active ones not deleted;
-- by name unless another order is given; paging as in shared.Schedule_GetAll.
CREATE FUNCTION "AddressCountryCode_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "AddressCountryCode" c', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"Name"')
$$;

CREATE FUNCTION "AddressCountryCode_GetAllValidBySearchParameters"("SearchString" varchar, "OnlyValid" boolean, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "AddressCountryCode" c WHERE ($1->>''SearchString'' IS NULL
                OR concat_ws('' '', c."Name", c."Alpha2Code", c."Alpha3Code", c."CountryCode", c."DropDownDisplayName") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')
            AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR c."IsActive" AND NOT c."IsDeleted")',
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"Name"')
$$;
