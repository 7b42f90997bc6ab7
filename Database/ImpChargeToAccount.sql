-- dbo.ImpChargeToAccount (ImpChargeToAccount) and its procedures.
CREATE TABLE "ImpChargeToAccount" (
    "Id" serial,
    "ChargeName" varchar,
    "CompanyCode" varchar,
    "CompanyName" varchar,
    "DeliveryLocationName" varchar,
    "Description" varchar,
    "ErrorMessage" varchar,
    "ImpAction" varchar,
    "IsActive" varchar,
    "IsArchive" varchar,
    "IsValidated" boolean NOT NULL,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid: no error message, as the import lists give it.
CREATE FUNCTION "ImpChargeToAccount_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpChargeToAccount" i WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpChargeToAccount_Insert"(INOUT "Id" integer, "ChargeName" varchar, "CompanyCode" varchar, "CompanyName" varchar, "DeliveryLocationName" varchar, "Description" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpChargeToAccount" ("ChargeName", "CompanyCode", "CompanyName", "DeliveryLocationName", "Description", "ErrorMessage", "ImpAction", "IsActive", "IsArchive", "IsValidated")
        VALUES ("ImpChargeToAccount_Insert"."ChargeName", "ImpChargeToAccount_Insert"."CompanyCode", "ImpChargeToAccount_Insert"."CompanyName", "ImpChargeToAccount_Insert"."DeliveryLocationName", "ImpChargeToAccount_Insert"."Description", "ImpChargeToAccount_Insert"."ErrorMessage", "ImpChargeToAccount_Insert"."ImpAction", "ImpChargeToAccount_Insert"."IsActive", "ImpChargeToAccount_Insert"."IsArchive", "ImpChargeToAccount_Insert"."IsValidated")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpChargeToAccount_Update"("Id" integer, "ChargeName" varchar, "CompanyCode" varchar, "CompanyName" varchar, "DeliveryLocationName" varchar, "Description" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpChargeToAccount" t SET "ChargeName" = "ImpChargeToAccount_Update"."ChargeName", "CompanyCode" = "ImpChargeToAccount_Update"."CompanyCode", "CompanyName" = "ImpChargeToAccount_Update"."CompanyName", "DeliveryLocationName" = "ImpChargeToAccount_Update"."DeliveryLocationName", "Description" = "ImpChargeToAccount_Update"."Description", "ErrorMessage" = "ImpChargeToAccount_Update"."ErrorMessage", "ImpAction" = "ImpChargeToAccount_Update"."ImpAction", "IsActive" = "ImpChargeToAccount_Update"."IsActive", "IsArchive" = "ImpChargeToAccount_Update"."IsArchive", "IsValidated" = "ImpChargeToAccount_Update"."IsValidated"
        WHERE t."Id" = "ImpChargeToAccount_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpChargeToAccount_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpChargeToAccount" t WHERE t."Id" = "ImpChargeToAccount_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
