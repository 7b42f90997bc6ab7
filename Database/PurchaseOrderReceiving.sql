-- dbo.PurchaseOrderReceiving (PurchaseOrderReceiving) and its procedures.
CREATE TABLE "PurchaseOrderReceiving" (
    "Id" serial,
    "ActionDate" timestamp,
    "ActionType" integer NOT NULL,
    "Comment" varchar,
    "PurchaseOrderId" integer NOT NULL,
    "ReceivingNumber" varchar,
    "ReturnNumber" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "PurchaseOrderReceiving_Get"("Id" integer) RETURNS SETOF "PurchaseOrderReceiving"
LANGUAGE sql AS $$
    SELECT * FROM "PurchaseOrderReceiving" t WHERE t."Id" = "PurchaseOrderReceiving_Get"."Id"
$$;

CREATE FUNCTION "PurchaseOrderReceiving_Insert"(INOUT "Id" integer, "ActionDate" timestamp, "ActionType" integer, "Comment" varchar, "PurchaseOrderId" integer, "ReceivingNumber" varchar, "ReturnNumber" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseOrderReceiving" ("ActionDate", "ActionType", "Comment", "PurchaseOrderId", "ReceivingNumber", "ReturnNumber", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("PurchaseOrderReceiving_Insert"."ActionDate", "PurchaseOrderReceiving_Insert"."ActionType", "PurchaseOrderReceiving_Insert"."Comment", "PurchaseOrderReceiving_Insert"."PurchaseOrderId", "PurchaseOrderReceiving_Insert"."ReceivingNumber", "PurchaseOrderReceiving_Insert"."ReturnNumber", "PurchaseOrderReceiving_Insert"."CreatedBy", "PurchaseOrderReceiving_Insert"."CreatedOn", "PurchaseOrderReceiving_Insert"."ModifiedBy", "PurchaseOrderReceiving_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseOrderReceiving_Update"("Id" integer, "ActionDate" timestamp, "ActionType" integer, "Comment" varchar, "PurchaseOrderId" integer, "ReceivingNumber" varchar, "ReturnNumber" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseOrderReceiving" t SET "ActionDate" = "PurchaseOrderReceiving_Update"."ActionDate", "ActionType" = "PurchaseOrderReceiving_Update"."ActionType", "Comment" = "PurchaseOrderReceiving_Update"."Comment", "PurchaseOrderId" = "PurchaseOrderReceiving_Update"."PurchaseOrderId", "ReceivingNumber" = "PurchaseOrderReceiving_Update"."ReceivingNumber", "ReturnNumber" = "PurchaseOrderReceiving_Update"."ReturnNumber", "CreatedBy" = "PurchaseOrderReceiving_Update"."CreatedBy", "CreatedOn" = "PurchaseOrderReceiving_Update"."CreatedOn", "ModifiedBy" = "PurchaseOrderReceiving_Update"."ModifiedBy", "ModifiedOn" = "PurchaseOrderReceiving_Update"."ModifiedOn"
        WHERE t."Id" = "PurchaseOrderReceiving_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseOrderReceiving_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseOrderReceiving" t WHERE t."Id" = "PurchaseOrderReceiving_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
