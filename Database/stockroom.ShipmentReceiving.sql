-- stockroom.ShipmentReceiving (ShipmentReceiving) and its procedures.
CREATE TABLE stockroom."ShipmentReceiving" (
    "Id" serial,
    "ReceivingDate" timestamp NOT NULL,
    "ReceivingNumber" integer NOT NULL,
    "ShipmentId" integer NOT NULL,
    "StockRequisitionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."ShipmentReceiving_Get"("Id" integer) RETURNS SETOF stockroom."ShipmentReceiving"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."ShipmentReceiving" t WHERE t."Id" = "ShipmentReceiving_Get"."Id"
$$;

CREATE FUNCTION stockroom."ShipmentReceiving_Insert"(INOUT "Id" integer, "ReceivingDate" timestamp, "ReceivingNumber" integer, "ShipmentId" integer, "StockRequisitionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentReceiving" ("ReceivingDate", "ReceivingNumber", "ShipmentId", "StockRequisitionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ShipmentReceiving_Insert"."ReceivingDate", "ShipmentReceiving_Insert"."ReceivingNumber", "ShipmentReceiving_Insert"."ShipmentId", "ShipmentReceiving_Insert"."StockRequisitionId", "ShipmentReceiving_Insert"."CreatedBy", "ShipmentReceiving_Insert"."CreatedOn", "ShipmentReceiving_Insert"."ModifiedBy", "ShipmentReceiving_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."ShipmentReceiving_Update"("Id" integer, "ReceivingDate" timestamp, "ReceivingNumber" integer, "ShipmentId" integer, "StockRequisitionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."ShipmentReceiving" t SET "ReceivingDate" = "ShipmentReceiving_Update"."ReceivingDate", "ReceivingNumber" = "ShipmentReceiving_Update"."ReceivingNumber", "ShipmentId" = "ShipmentReceiving_Update"."ShipmentId", "StockRequisitionId" = "ShipmentReceiving_Update"."StockRequisitionId", "CreatedBy" = "ShipmentReceiving_Update"."CreatedBy", "CreatedOn" = "ShipmentReceiving_Update"."CreatedOn", "ModifiedBy" = "ShipmentReceiving_Update"."ModifiedBy", "ModifiedOn" = "ShipmentReceiving_Update"."ModifiedOn"
        WHERE t."Id" = "ShipmentReceiving_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."ShipmentReceiving_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."ShipmentReceiving" t WHERE t."Id" = "ShipmentReceiving_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
