-- dbo.ImpOrderBatchActions (ImpOrderBatchActions) and its procedures.
CREATE TABLE "ImpOrderBatchActions" (
    "Id" serial,
    "ErrorMessage" varchar,
    "IsValidated" boolean NOT NULL,
    "Number" varchar,
    "PurchaseRequestOrderId" integer,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid: no error message, as the import lists give it.
CREATE FUNCTION "ImpOrderBatchActions_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpOrderBatchActions" i WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpOrderBatchActions_Insert"(INOUT "Id" integer, "ErrorMessage" varchar, "IsValidated" boolean, "Number" varchar, "PurchaseRequestOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpOrderBatchActions" ("ErrorMessage", "IsValidated", "Number", "PurchaseRequestOrderId")
        VALUES ("ImpOrderBatchActions_Insert"."ErrorMessage", "ImpOrderBatchActions_Insert"."IsValidated", "ImpOrderBatchActions_Insert"."Number", "ImpOrderBatchActions_Insert"."PurchaseRequestOrderId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpOrderBatchActions_Update"("Id" integer, "ErrorMessage" varchar, "IsValidated" boolean, "Number" varchar, "PurchaseRequestOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpOrderBatchActions" t SET "ErrorMessage" = "ImpOrderBatchActions_Update"."ErrorMessage", "IsValidated" = "ImpOrderBatchActions_Update"."IsValidated", "Number" = "ImpOrderBatchActions_Update"."Number", "PurchaseRequestOrderId" = "ImpOrderBatchActions_Update"."PurchaseRequestOrderId"
        WHERE t."Id" = "ImpOrderBatchActions_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpOrderBatchActions_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpOrderBatchActions" t WHERE t."Id" = "ImpOrderBatchActions_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
