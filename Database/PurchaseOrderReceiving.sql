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

-- The receivings and returns, with their order's number and who made them.
CREATE FUNCTION "PurchaseOrderReceiving_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT r.*, o."PO_No" AS "PurchaseOrderNumber", concat_ws('' '', u."User_FirstName", u."User_LastName") AS "CreatedByName"
        FROM "PurchaseOrderReceiving" r
        LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = r."PurchaseOrderId"
        LEFT JOIN "User_Master" u ON u."User_Id" = r."CreatedBy"' $f$;

CREATE FUNCTION "PurchaseOrderReceiving_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("PurchaseOrderReceiving_Select"() || ' WHERE r."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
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

-- An order's latest receiving or return (PurchaseOrderReceiving.Filter.ByPurchaseOrder).
CREATE FUNCTION "PurchaseOrderReceiving_GetByPurchaseOrder"("PurchaseOrder" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("PurchaseOrderReceiving_Select"() || ' WHERE r."PurchaseOrderId" = ($1->>''PurchaseOrder'')::integer',
        jsonb_build_object('PurchaseOrder', "PurchaseOrder"), "DefaultOrder" => '-"Id"')
$$;

-- Every receiving and return (All), and an order's, in the order they were made (ByPO).
CREATE FUNCTION "PurchaseOrderReceiving_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseOrderReceiving_Select"(), '{}', "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "PurchaseOrderReceiving_GetByPO"("POId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseOrderReceiving_Select"() || ' WHERE r."PurchaseOrderId" = ($1->>''POId'')::integer', jsonb_build_object('POId', "POId"))
$$;
