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

CREATE FUNCTION "ChargeTo_Get"("Id" integer) RETURNS SETOF "ChargeTo"
LANGUAGE sql AS $$
    SELECT * FROM "ChargeTo" t WHERE t."Id" = "ChargeTo_Get"."Id"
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
