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

-- What every read of ShipmentReceiving selects: the row (t) with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."ShipmentReceiving_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, concat_ws(' ', u."User_FirstName", u."User_LastName") AS "CreatedByName"
    FROM stockroom."ShipmentReceiving" t
        LEFT JOIN "User_Master" u ON u."User_Id" = t."CreatedBy"
$q$ $f$;

CREATE FUNCTION stockroom."ShipmentReceiving_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."ShipmentReceiving_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."ShipmentReceiving_Insert"(INOUT "Id" integer, "ReceivingDate" timestamp, "ReceivingNumber" integer, "ShipmentId" integer, "StockRequisitionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."ShipmentReceiving" ("ReceivingDate", "ReceivingNumber", "ShipmentId", "StockRequisitionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ShipmentReceiving_Insert"."ReceivingDate",
            -- Unless one is given, the receiving takes the next number among the shipment's.
            CASE WHEN coalesce("ShipmentReceiving_Insert"."ReceivingNumber", 0) = 0
                THEN (SELECT count(*)::integer + 1 FROM stockroom."ShipmentReceiving" r WHERE r."ShipmentId" = "ShipmentReceiving_Insert"."ShipmentId")
                ELSE "ShipmentReceiving_Insert"."ReceivingNumber" END, "ShipmentReceiving_Insert"."ShipmentId", "ShipmentReceiving_Insert"."StockRequisitionId", "ShipmentReceiving_Insert"."CreatedBy", "ShipmentReceiving_Insert"."CreatedOn", "ShipmentReceiving_Insert"."ModifiedBy", "ShipmentReceiving_Insert"."ModifiedOn")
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

CREATE FUNCTION stockroom."ShipmentReceiving_GetByShipmentId"("ShipmentId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentReceiving_Select"() || ' WHERE t."ShipmentId" = ($1->>''ShipmentId'')::integer',
        jsonb_build_object('ShipmentId', "ShipmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- Every row.
CREATE FUNCTION stockroom."ShipmentReceiving_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."ShipmentReceiving_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
