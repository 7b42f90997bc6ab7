-- dbo.ImpOrderBatchActions (ImpOrderBatchActions) and its procedures.
CREATE TABLE "ImpOrderBatchActions" (
    "Id" serial,
    "ErrorMessage" varchar,
    "IsValidated" boolean NOT NULL,
    "Number" varchar,
    "PurchaseRequestOrderId" integer,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ImpOrderBatchActions_Get"("Id" integer) RETURNS SETOF "ImpOrderBatchActions"
LANGUAGE sql AS $$
    SELECT * FROM "ImpOrderBatchActions" t WHERE t."Id" = "ImpOrderBatchActions_Get"."Id"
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
