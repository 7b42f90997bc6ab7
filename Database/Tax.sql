-- dbo.Tax (Tax) and its procedures.
CREATE TABLE "Tax" (
    "Id" serial,
    "Code" varchar,
    "CompanyId" integer,
    "DefaultTax" boolean NOT NULL,
    "Description" varchar,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsArchived" boolean NOT NULL,
    "Label" varchar,
    "Rate" numeric NOT NULL,
    "TaxCodeForSage" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Tax_Get"("Id" integer) RETURNS SETOF "Tax"
LANGUAGE sql AS $$
    SELECT * FROM "Tax" t WHERE t."Id" = "Tax_Get"."Id"
$$;

CREATE FUNCTION "Tax_Insert"(INOUT "Id" integer, "Code" varchar, "CompanyId" integer, "DefaultTax" boolean, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsArchived" boolean, "Label" varchar, "Rate" numeric, "TaxCodeForSage" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Tax" ("Code", "CompanyId", "DefaultTax", "Description", "Guid", "IsActive", "IsArchived", "Label", "Rate", "TaxCodeForSage", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Tax_Insert"."Code", "Tax_Insert"."CompanyId", "Tax_Insert"."DefaultTax", "Tax_Insert"."Description", "Tax_Insert"."Guid", "Tax_Insert"."IsActive", "Tax_Insert"."IsArchived", "Tax_Insert"."Label", "Tax_Insert"."Rate", "Tax_Insert"."TaxCodeForSage", "Tax_Insert"."CreatedBy", "Tax_Insert"."CreatedOn", "Tax_Insert"."ModifiedBy", "Tax_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Tax_Update"("Id" integer, "Code" varchar, "CompanyId" integer, "DefaultTax" boolean, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsArchived" boolean, "Label" varchar, "Rate" numeric, "TaxCodeForSage" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Tax" t SET "Code" = "Tax_Update"."Code", "CompanyId" = "Tax_Update"."CompanyId", "DefaultTax" = "Tax_Update"."DefaultTax", "Description" = "Tax_Update"."Description", "Guid" = "Tax_Update"."Guid", "IsActive" = "Tax_Update"."IsActive", "IsArchived" = "Tax_Update"."IsArchived", "Label" = "Tax_Update"."Label", "Rate" = "Tax_Update"."Rate", "TaxCodeForSage" = "Tax_Update"."TaxCodeForSage", "CreatedBy" = "Tax_Update"."CreatedBy", "CreatedOn" = "Tax_Update"."CreatedOn", "ModifiedBy" = "Tax_Update"."ModifiedBy", "ModifiedOn" = "Tax_Update"."ModifiedOn"
        WHERE t."Id" = "Tax_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Tax_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Tax" t WHERE t."Id" = "Tax_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
