-- dbo.WorksOrderItem (WorksOrderItem) and its procedures.
CREATE TABLE "WorksOrderItem" (
    "Id" serial,
    "Comment" varchar,
    "ConnectedToPOItem" boolean,
    "CurrentWorksOrderId" integer,
    "IsAuthorized" boolean NOT NULL,
    "IsRejected" boolean NOT NULL,
    "ItemId" integer,
    "Quantity" numeric NOT NULL,
    "QuantityReceived" numeric,
    "RejectedById" integer,
    "RejectedDate" timestamp,
    "UnitOfMeasureId" integer NOT NULL,
    "WorksOrderId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "WorksOrderItem_Get"("Id" integer) RETURNS SETOF "WorksOrderItem"
LANGUAGE sql AS $$
    SELECT * FROM "WorksOrderItem" t WHERE t."Id" = "WorksOrderItem_Get"."Id"
$$;

CREATE FUNCTION "WorksOrderItem_Insert"(INOUT "Id" integer, "Comment" varchar, "ConnectedToPOItem" boolean, "CurrentWorksOrderId" integer, "IsAuthorized" boolean, "IsRejected" boolean, "ItemId" integer, "Quantity" numeric, "QuantityReceived" numeric, "RejectedById" integer, "RejectedDate" timestamp, "UnitOfMeasureId" integer, "WorksOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "WorksOrderItem" ("Comment", "ConnectedToPOItem", "CurrentWorksOrderId", "IsAuthorized", "IsRejected", "ItemId", "Quantity", "QuantityReceived", "RejectedById", "RejectedDate", "UnitOfMeasureId", "WorksOrderId")
        VALUES ("WorksOrderItem_Insert"."Comment", "WorksOrderItem_Insert"."ConnectedToPOItem", "WorksOrderItem_Insert"."CurrentWorksOrderId", "WorksOrderItem_Insert"."IsAuthorized", "WorksOrderItem_Insert"."IsRejected", "WorksOrderItem_Insert"."ItemId", "WorksOrderItem_Insert"."Quantity", "WorksOrderItem_Insert"."QuantityReceived", "WorksOrderItem_Insert"."RejectedById", "WorksOrderItem_Insert"."RejectedDate", "WorksOrderItem_Insert"."UnitOfMeasureId", "WorksOrderItem_Insert"."WorksOrderId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "WorksOrderItem_Update"("Id" integer, "Comment" varchar, "ConnectedToPOItem" boolean, "CurrentWorksOrderId" integer, "IsAuthorized" boolean, "IsRejected" boolean, "ItemId" integer, "Quantity" numeric, "QuantityReceived" numeric, "RejectedById" integer, "RejectedDate" timestamp, "UnitOfMeasureId" integer, "WorksOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "WorksOrderItem" t SET "Comment" = "WorksOrderItem_Update"."Comment", "ConnectedToPOItem" = "WorksOrderItem_Update"."ConnectedToPOItem", "CurrentWorksOrderId" = "WorksOrderItem_Update"."CurrentWorksOrderId", "IsAuthorized" = "WorksOrderItem_Update"."IsAuthorized", "IsRejected" = "WorksOrderItem_Update"."IsRejected", "ItemId" = "WorksOrderItem_Update"."ItemId", "Quantity" = "WorksOrderItem_Update"."Quantity", "QuantityReceived" = "WorksOrderItem_Update"."QuantityReceived", "RejectedById" = "WorksOrderItem_Update"."RejectedById", "RejectedDate" = "WorksOrderItem_Update"."RejectedDate", "UnitOfMeasureId" = "WorksOrderItem_Update"."UnitOfMeasureId", "WorksOrderId" = "WorksOrderItem_Update"."WorksOrderId"
        WHERE t."Id" = "WorksOrderItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "WorksOrderItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "WorksOrderItem" t WHERE t."Id" = "WorksOrderItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
