-- dbo.Department (Department) and its procedures.
CREATE TABLE "Department" (
    "Id" serial,
    "Name" varchar,
    "Code" varchar,
    "CompanyId" integer NOT NULL,
    "ParentId" integer,
    "LocationId" integer,
    "Location" varchar,
    "CustomLocation" varchar,
    "GeneralLedgerId" integer,
    "Type" integer NOT NULL,
    "FinancialPeriodType" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Guid" uuid NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Department_Get"("Id" integer) RETURNS SETOF "Department"
LANGUAGE sql AS $$
    SELECT * FROM "Department" t WHERE t."Id" = "Department_Get"."Id"
$$;

CREATE FUNCTION "Department_Insert"(INOUT "Id" integer, "Name" varchar, "Code" varchar, "CompanyId" integer, "ParentId" integer, "LocationId" integer, "Location" varchar, "CustomLocation" varchar, "GeneralLedgerId" integer, "Type" integer, "FinancialPeriodType" integer, "IsActive" boolean, "IsDeleted" boolean, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Department" ("Name", "Code", "CompanyId", "ParentId", "LocationId", "Location", "CustomLocation", "GeneralLedgerId", "Type", "FinancialPeriodType", "IsActive", "IsDeleted", "Guid", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Department_Insert"."Name", "Department_Insert"."Code", "Department_Insert"."CompanyId", "Department_Insert"."ParentId", "Department_Insert"."LocationId", "Department_Insert"."Location", "Department_Insert"."CustomLocation", "Department_Insert"."GeneralLedgerId", "Department_Insert"."Type", "Department_Insert"."FinancialPeriodType", "Department_Insert"."IsActive", "Department_Insert"."IsDeleted", "Department_Insert"."Guid", "Department_Insert"."CreatedBy", "Department_Insert"."CreatedOn", "Department_Insert"."ModifiedBy", "Department_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Department_Update"("Id" integer, "Name" varchar, "Code" varchar, "CompanyId" integer, "ParentId" integer, "LocationId" integer, "Location" varchar, "CustomLocation" varchar, "GeneralLedgerId" integer, "Type" integer, "FinancialPeriodType" integer, "IsActive" boolean, "IsDeleted" boolean, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Department" t SET "Name" = "Department_Update"."Name", "Code" = "Department_Update"."Code", "CompanyId" = "Department_Update"."CompanyId", "ParentId" = "Department_Update"."ParentId", "LocationId" = "Department_Update"."LocationId", "Location" = "Department_Update"."Location", "CustomLocation" = "Department_Update"."CustomLocation", "GeneralLedgerId" = "Department_Update"."GeneralLedgerId", "Type" = "Department_Update"."Type", "FinancialPeriodType" = "Department_Update"."FinancialPeriodType", "IsActive" = "Department_Update"."IsActive", "IsDeleted" = "Department_Update"."IsDeleted", "Guid" = "Department_Update"."Guid", "CreatedBy" = "Department_Update"."CreatedBy", "CreatedOn" = "Department_Update"."CreatedOn", "ModifiedBy" = "Department_Update"."ModifiedBy", "ModifiedOn" = "Department_Update"."ModifiedOn"
        WHERE t."Id" = "Department_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Department_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Department" t WHERE t."Id" = "Department_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
