-- dbo.PurchaseRequestOrderAccount (PurchaseRequestOrderAccount) and its procedures.
CREATE TABLE "PurchaseRequestOrderAccount" (
    "Id" serial,
    "AccountId" integer NOT NULL,
    "PurchaseRequestOrderId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "PurchaseRequestOrderAccount_Get"("Id" integer) RETURNS SETOF "PurchaseRequestOrderAccount"
LANGUAGE sql AS $$
    SELECT * FROM "PurchaseRequestOrderAccount" t WHERE t."Id" = "PurchaseRequestOrderAccount_Get"."Id"
$$;

CREATE FUNCTION "PurchaseRequestOrderAccount_Insert"(INOUT "Id" integer, "AccountId" integer, "PurchaseRequestOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseRequestOrderAccount" ("AccountId", "PurchaseRequestOrderId")
        VALUES ("PurchaseRequestOrderAccount_Insert"."AccountId", "PurchaseRequestOrderAccount_Insert"."PurchaseRequestOrderId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseRequestOrderAccount_Update"("Id" integer, "AccountId" integer, "PurchaseRequestOrderId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseRequestOrderAccount" t SET "AccountId" = "PurchaseRequestOrderAccount_Update"."AccountId", "PurchaseRequestOrderId" = "PurchaseRequestOrderAccount_Update"."PurchaseRequestOrderId"
        WHERE t."Id" = "PurchaseRequestOrderAccount_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseRequestOrderAccount_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseRequestOrderAccount" t WHERE t."Id" = "PurchaseRequestOrderAccount_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The accounts an order is charged to (ByPurchaseOrder) and the orders charged to an account
-- (ByAccount).
CREATE FUNCTION "PurchaseRequestOrderAccount_GetByPurchaseOrder"("PurchaseOrderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT a.* FROM "PurchaseRequestOrderAccount" a WHERE a."PurchaseRequestOrderId" = ($1->>''PurchaseOrderId'')::integer',
        jsonb_build_object('PurchaseOrderId', "PurchaseOrderId"))
$$;

CREATE FUNCTION "PurchaseRequestOrderAccount_GetByAccount"("AccountId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT a.* FROM "PurchaseRequestOrderAccount" a WHERE a."AccountId" = ($1->>''AccountId'')::integer',
        jsonb_build_object('AccountId', "AccountId"))
$$;

-- Every order's account (All).
CREATE FUNCTION "PurchaseRequestOrderAccount_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "PurchaseRequestOrderAccount" a', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
