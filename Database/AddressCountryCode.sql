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
