-- dbo.ChargeTo (ChargeTo) and its procedures.
CREATE TABLE "ChargeTo" (
    "Id" serial,
    "AccountId" integer NOT NULL,
    "CompanyId" integer,
    "DeliveryLocationId" integer,
    "Description" varchar,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ChargeTo_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "ChargeTo_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "ChargeTo_Insert"(INOUT "Id" integer, "AccountId" integer, "CompanyId" integer, "DeliveryLocationId" integer, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ChargeTo" ("AccountId", "CompanyId", "DeliveryLocationId", "Description", "Guid", "IsActive", "IsDeleted", "Name", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ChargeTo_Insert"."AccountId", "ChargeTo_Insert"."CompanyId", "ChargeTo_Insert"."DeliveryLocationId", "ChargeTo_Insert"."Description", "ChargeTo_Insert"."Guid", "ChargeTo_Insert"."IsActive", "ChargeTo_Insert"."IsDeleted", "ChargeTo_Insert"."Name", "ChargeTo_Insert"."CreatedBy", "ChargeTo_Insert"."CreatedOn", "ChargeTo_Insert"."ModifiedBy", "ChargeTo_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ChargeTo_Update"("Id" integer, "AccountId" integer, "CompanyId" integer, "DeliveryLocationId" integer, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ChargeTo" t SET "AccountId" = "ChargeTo_Update"."AccountId", "CompanyId" = "ChargeTo_Update"."CompanyId", "DeliveryLocationId" = "ChargeTo_Update"."DeliveryLocationId", "Description" = "ChargeTo_Update"."Description", "Guid" = "ChargeTo_Update"."Guid", "IsActive" = "ChargeTo_Update"."IsActive", "IsDeleted" = "ChargeTo_Update"."IsDeleted", "Name" = "ChargeTo_Update"."Name", "CreatedBy" = "ChargeTo_Update"."CreatedBy", "CreatedOn" = "ChargeTo_Update"."CreatedOn", "ModifiedBy" = "ChargeTo_Update"."ModifiedBy", "ModifiedOn" = "ChargeTo_Update"."ModifiedOn"
        WHERE t."Id" = "ChargeTo_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ChargeTo_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ChargeTo" t WHERE t."Id" = "ChargeTo_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that ChargeTo_Get and the lists below read their rows from.
CREATE FUNCTION "ChargeTo_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Name" AS "CompanyName", l."Guid" AS "DeliveryLocationGuid", l."Name" AS "DeliveryLocationName", s."TotalSpend", s."SpendThisPeriod" FROM "ChargeTo" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId" LEFT JOIN LATERAL "Account_Spend"(t."AccountId", (now() AT TIME ZONE ''UTC'')::timestamp) s ON true'
$$;

-- Charge-to accounts with their company, delivery location and their account's spend (Account_Spend): all, those in use, a company's
-- by name (archived ones with IncludeArchived).
CREATE FUNCTION "ChargeTo_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("ChargeTo_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "ChargeTo_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("ChargeTo_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "ChargeTo_GetByCompany"("CompanyId" integer, "Name" varchar, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("ChargeTo_Select"() || ' WHERE t."CompanyId" = ($1->>''CompanyId'')::integer AND (($1->>''Name'')::varchar IS NULL OR t."Name" ILIKE ''%'' || ($1->>''Name'')::varchar || ''%'') AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('CompanyId', "CompanyId", 'Name', "Name", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;
