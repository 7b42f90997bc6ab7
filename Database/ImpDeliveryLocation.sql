-- dbo.ImpDeliveryLocation (ImpDeliveryLocation) and its procedures.
CREATE TABLE "ImpDeliveryLocation" (
    "Id" serial,
    "CompanyCode" varchar,
    "CompanyName" varchar,
    "DeliveryLocation_Address" varchar,
    "DeliveryLocation_Name" varchar,
    "DeliveryLocation_Phone" varchar,
    "ErrorMessage" varchar,
    "ImpAction" varchar,
    "IsActive" varchar,
    "IsArchive" varchar,
    "IsValidated" boolean NOT NULL,
    "UseSpecialPermission" varchar,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid: no error message, as the import lists give it.
CREATE FUNCTION "ImpDeliveryLocation_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpDeliveryLocation" i WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpDeliveryLocation_Insert"(INOUT "Id" integer, "CompanyCode" varchar, "CompanyName" varchar, "DeliveryLocation_Address" varchar, "DeliveryLocation_Name" varchar, "DeliveryLocation_Phone" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, "UseSpecialPermission" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpDeliveryLocation" ("CompanyCode", "CompanyName", "DeliveryLocation_Address", "DeliveryLocation_Name", "DeliveryLocation_Phone", "ErrorMessage", "ImpAction", "IsActive", "IsArchive", "IsValidated", "UseSpecialPermission")
        VALUES ("ImpDeliveryLocation_Insert"."CompanyCode", "ImpDeliveryLocation_Insert"."CompanyName", "ImpDeliveryLocation_Insert"."DeliveryLocation_Address", "ImpDeliveryLocation_Insert"."DeliveryLocation_Name", "ImpDeliveryLocation_Insert"."DeliveryLocation_Phone", "ImpDeliveryLocation_Insert"."ErrorMessage", "ImpDeliveryLocation_Insert"."ImpAction", "ImpDeliveryLocation_Insert"."IsActive", "ImpDeliveryLocation_Insert"."IsArchive", "ImpDeliveryLocation_Insert"."IsValidated", "ImpDeliveryLocation_Insert"."UseSpecialPermission")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpDeliveryLocation_Update"("Id" integer, "CompanyCode" varchar, "CompanyName" varchar, "DeliveryLocation_Address" varchar, "DeliveryLocation_Name" varchar, "DeliveryLocation_Phone" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, "UseSpecialPermission" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpDeliveryLocation" t SET "CompanyCode" = "ImpDeliveryLocation_Update"."CompanyCode", "CompanyName" = "ImpDeliveryLocation_Update"."CompanyName", "DeliveryLocation_Address" = "ImpDeliveryLocation_Update"."DeliveryLocation_Address", "DeliveryLocation_Name" = "ImpDeliveryLocation_Update"."DeliveryLocation_Name", "DeliveryLocation_Phone" = "ImpDeliveryLocation_Update"."DeliveryLocation_Phone", "ErrorMessage" = "ImpDeliveryLocation_Update"."ErrorMessage", "ImpAction" = "ImpDeliveryLocation_Update"."ImpAction", "IsActive" = "ImpDeliveryLocation_Update"."IsActive", "IsArchive" = "ImpDeliveryLocation_Update"."IsArchive", "IsValidated" = "ImpDeliveryLocation_Update"."IsValidated", "UseSpecialPermission" = "ImpDeliveryLocation_Update"."UseSpecialPermission"
        WHERE t."Id" = "ImpDeliveryLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpDeliveryLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpDeliveryLocation" t WHERE t."Id" = "ImpDeliveryLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
