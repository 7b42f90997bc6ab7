-- stockroom.StockItemDetailByAccount (StockItemDetailByAccount) and its procedures.
CREATE TABLE stockroom."StockItemDetailByAccount" (
    "Id" serial,
    "BaseUOMBookedQuantity" numeric,
    "BaseUOMId" integer,
    "BaseUOMQuantity" numeric,
    "BaseUOMSentTo" numeric,
    "ItemAccountId" integer NOT NULL,
    "MaxQty" numeric,
    "MinQty" numeric,
    "PointOfReorderQty" numeric,
    "RequestedByBaseUOMQuantity" numeric,
    "RequestedFromBaseUOMQuantity" numeric,
    "StockItemId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockItemDetailByAccount_Get"("Id" integer) RETURNS SETOF stockroom."StockItemDetailByAccount"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockItemDetailByAccount" t WHERE t."Id" = "StockItemDetailByAccount_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockItemDetailByAccount_Insert"(INOUT "Id" integer, "BaseUOMBookedQuantity" numeric, "BaseUOMId" integer, "BaseUOMQuantity" numeric, "BaseUOMSentTo" numeric, "ItemAccountId" integer, "MaxQty" numeric, "MinQty" numeric, "PointOfReorderQty" numeric, "RequestedByBaseUOMQuantity" numeric, "RequestedFromBaseUOMQuantity" numeric, "StockItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemDetailByAccount" ("BaseUOMBookedQuantity", "BaseUOMId", "BaseUOMQuantity", "BaseUOMSentTo", "ItemAccountId", "MaxQty", "MinQty", "PointOfReorderQty", "RequestedByBaseUOMQuantity", "RequestedFromBaseUOMQuantity", "StockItemId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockItemDetailByAccount_Insert"."BaseUOMBookedQuantity", "StockItemDetailByAccount_Insert"."BaseUOMId", "StockItemDetailByAccount_Insert"."BaseUOMQuantity", "StockItemDetailByAccount_Insert"."BaseUOMSentTo", "StockItemDetailByAccount_Insert"."ItemAccountId", "StockItemDetailByAccount_Insert"."MaxQty", "StockItemDetailByAccount_Insert"."MinQty", "StockItemDetailByAccount_Insert"."PointOfReorderQty", "StockItemDetailByAccount_Insert"."RequestedByBaseUOMQuantity", "StockItemDetailByAccount_Insert"."RequestedFromBaseUOMQuantity", "StockItemDetailByAccount_Insert"."StockItemId", "StockItemDetailByAccount_Insert"."CreatedBy", "StockItemDetailByAccount_Insert"."CreatedOn", "StockItemDetailByAccount_Insert"."ModifiedBy", "StockItemDetailByAccount_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemDetailByAccount_Update"("Id" integer, "BaseUOMBookedQuantity" numeric, "BaseUOMId" integer, "BaseUOMQuantity" numeric, "BaseUOMSentTo" numeric, "ItemAccountId" integer, "MaxQty" numeric, "MinQty" numeric, "PointOfReorderQty" numeric, "RequestedByBaseUOMQuantity" numeric, "RequestedFromBaseUOMQuantity" numeric, "StockItemId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemDetailByAccount" t SET "BaseUOMBookedQuantity" = "StockItemDetailByAccount_Update"."BaseUOMBookedQuantity", "BaseUOMId" = "StockItemDetailByAccount_Update"."BaseUOMId", "BaseUOMQuantity" = "StockItemDetailByAccount_Update"."BaseUOMQuantity", "BaseUOMSentTo" = "StockItemDetailByAccount_Update"."BaseUOMSentTo", "ItemAccountId" = "StockItemDetailByAccount_Update"."ItemAccountId", "MaxQty" = "StockItemDetailByAccount_Update"."MaxQty", "MinQty" = "StockItemDetailByAccount_Update"."MinQty", "PointOfReorderQty" = "StockItemDetailByAccount_Update"."PointOfReorderQty", "RequestedByBaseUOMQuantity" = "StockItemDetailByAccount_Update"."RequestedByBaseUOMQuantity", "RequestedFromBaseUOMQuantity" = "StockItemDetailByAccount_Update"."RequestedFromBaseUOMQuantity", "StockItemId" = "StockItemDetailByAccount_Update"."StockItemId", "CreatedBy" = "StockItemDetailByAccount_Update"."CreatedBy", "CreatedOn" = "StockItemDetailByAccount_Update"."CreatedOn", "ModifiedBy" = "StockItemDetailByAccount_Update"."ModifiedBy", "ModifiedOn" = "StockItemDetailByAccount_Update"."ModifiedOn"
        WHERE t."Id" = "StockItemDetailByAccount_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemDetailByAccount_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemDetailByAccount" t WHERE t."Id" = "StockItemDetailByAccount_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
