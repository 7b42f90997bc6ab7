-- dbo.PurchaseRequestOrderItemWorksOrderItem (PurchaseRequestOrderItemWorksOrderItem) and its procedures.
CREATE TABLE "PurchaseRequestOrderItemWorksOrderItem" (
    "Id" serial,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "PurchaseRequestOrderItemId" integer NOT NULL,
    "WorksOrderItemId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_Get"("Id" integer) RETURNS SETOF "PurchaseRequestOrderItemWorksOrderItem"
LANGUAGE sql AS $$
    SELECT * FROM "PurchaseRequestOrderItemWorksOrderItem" t WHERE t."Id" = "PurchaseRequestOrderItemWorksOrderItem_Get"."Id"
$$;

CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_Insert"(INOUT "Id" integer, "IsActive" boolean, "IsDeleted" boolean, "PurchaseRequestOrderItemId" integer, "WorksOrderItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseRequestOrderItemWorksOrderItem" ("IsActive", "IsDeleted", "PurchaseRequestOrderItemId", "WorksOrderItemId")
        VALUES ("PurchaseRequestOrderItemWorksOrderItem_Insert"."IsActive", "PurchaseRequestOrderItemWorksOrderItem_Insert"."IsDeleted", "PurchaseRequestOrderItemWorksOrderItem_Insert"."PurchaseRequestOrderItemId", "PurchaseRequestOrderItemWorksOrderItem_Insert"."WorksOrderItemId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_Update"("Id" integer, "IsActive" boolean, "IsDeleted" boolean, "PurchaseRequestOrderItemId" integer, "WorksOrderItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseRequestOrderItemWorksOrderItem" t SET "IsActive" = "PurchaseRequestOrderItemWorksOrderItem_Update"."IsActive", "IsDeleted" = "PurchaseRequestOrderItemWorksOrderItem_Update"."IsDeleted", "PurchaseRequestOrderItemId" = "PurchaseRequestOrderItemWorksOrderItem_Update"."PurchaseRequestOrderItemId", "WorksOrderItemId" = "PurchaseRequestOrderItemWorksOrderItem_Update"."WorksOrderItemId"
        WHERE t."Id" = "PurchaseRequestOrderItemWorksOrderItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseRequestOrderItemWorksOrderItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseRequestOrderItemWorksOrderItem" t WHERE t."Id" = "PurchaseRequestOrderItemWorksOrderItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
