-- dbo.ImpGeneralLedger (ImpGeneralLedger) and its procedures.
CREATE TABLE "ImpGeneralLedger" (
    "Id" serial,
    "Code" varchar,
    "CompanyCode" varchar,
    "Description" varchar,
    "ErrorMessage" varchar,
    "ImpAction" varchar,
    "IsActive" varchar,
    "IsArchive" varchar,
    "IsValidated" boolean NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ImpGeneralLedger_Get"("Id" integer) RETURNS SETOF "ImpGeneralLedger"
LANGUAGE sql AS $$
    SELECT * FROM "ImpGeneralLedger" t WHERE t."Id" = "ImpGeneralLedger_Get"."Id"
$$;

CREATE FUNCTION "ImpGeneralLedger_Insert"(INOUT "Id" integer, "Code" varchar, "CompanyCode" varchar, "Description" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpGeneralLedger" ("Code", "CompanyCode", "Description", "ErrorMessage", "ImpAction", "IsActive", "IsArchive", "IsValidated")
        VALUES ("ImpGeneralLedger_Insert"."Code", "ImpGeneralLedger_Insert"."CompanyCode", "ImpGeneralLedger_Insert"."Description", "ImpGeneralLedger_Insert"."ErrorMessage", "ImpGeneralLedger_Insert"."ImpAction", "ImpGeneralLedger_Insert"."IsActive", "ImpGeneralLedger_Insert"."IsArchive", "ImpGeneralLedger_Insert"."IsValidated")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpGeneralLedger_Update"("Id" integer, "Code" varchar, "CompanyCode" varchar, "Description" varchar, "ErrorMessage" varchar, "ImpAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpGeneralLedger" t SET "Code" = "ImpGeneralLedger_Update"."Code", "CompanyCode" = "ImpGeneralLedger_Update"."CompanyCode", "Description" = "ImpGeneralLedger_Update"."Description", "ErrorMessage" = "ImpGeneralLedger_Update"."ErrorMessage", "ImpAction" = "ImpGeneralLedger_Update"."ImpAction", "IsActive" = "ImpGeneralLedger_Update"."IsActive", "IsArchive" = "ImpGeneralLedger_Update"."IsArchive", "IsValidated" = "ImpGeneralLedger_Update"."IsValidated"
        WHERE t."Id" = "ImpGeneralLedger_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpGeneralLedger_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpGeneralLedger" t WHERE t."Id" = "ImpGeneralLedger_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
