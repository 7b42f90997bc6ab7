-- dbo.InvoiceDocument (InvoiceDocument) and its procedures.
CREATE TABLE "InvoiceDocument" (
    "Id" serial,
    "MessageId" varchar,
    "EmailSubject" varchar,
    "EmailDateTime" timestamp NOT NULL,
    "FromEmailAddress" varchar,
    "PO_No" varchar,
    "SupplierId" integer,
    "SupplierName" varchar,
    "InvoiceId" integer,
    "EmailBodyDocumentId" integer,
    "IsArchived" boolean NOT NULL,
    "CompanyId" integer,
    "ItemIds" varchar,
    "LineItemsFromTemplate" varchar,
    "InvoiceNumber" varchar,
    "InvoiceDate" timestamp,
    "InvoiceTotal" numeric,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "InvoiceDocument_Get"("Id" integer) RETURNS SETOF "InvoiceDocument"
LANGUAGE sql AS $$
    SELECT * FROM "InvoiceDocument" t WHERE t."Id" = "InvoiceDocument_Get"."Id"
$$;

CREATE FUNCTION "InvoiceDocument_Insert"(INOUT "Id" integer, "MessageId" varchar, "EmailSubject" varchar, "EmailDateTime" timestamp, "FromEmailAddress" varchar, "PO_No" varchar, "SupplierId" integer, "SupplierName" varchar, "InvoiceId" integer, "EmailBodyDocumentId" integer, "IsArchived" boolean, "CompanyId" integer, "ItemIds" varchar, "LineItemsFromTemplate" varchar, "InvoiceNumber" varchar, "InvoiceDate" timestamp, "InvoiceTotal" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "InvoiceDocument" ("MessageId", "EmailSubject", "EmailDateTime", "FromEmailAddress", "PO_No", "SupplierId", "SupplierName", "InvoiceId", "EmailBodyDocumentId", "IsArchived", "CompanyId", "ItemIds", "LineItemsFromTemplate", "InvoiceNumber", "InvoiceDate", "InvoiceTotal", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("InvoiceDocument_Insert"."MessageId", "InvoiceDocument_Insert"."EmailSubject", "InvoiceDocument_Insert"."EmailDateTime", "InvoiceDocument_Insert"."FromEmailAddress", "InvoiceDocument_Insert"."PO_No", "InvoiceDocument_Insert"."SupplierId", "InvoiceDocument_Insert"."SupplierName", "InvoiceDocument_Insert"."InvoiceId", "InvoiceDocument_Insert"."EmailBodyDocumentId", "InvoiceDocument_Insert"."IsArchived", "InvoiceDocument_Insert"."CompanyId", "InvoiceDocument_Insert"."ItemIds", "InvoiceDocument_Insert"."LineItemsFromTemplate", "InvoiceDocument_Insert"."InvoiceNumber", "InvoiceDocument_Insert"."InvoiceDate", "InvoiceDocument_Insert"."InvoiceTotal", "InvoiceDocument_Insert"."CreatedBy", "InvoiceDocument_Insert"."CreatedOn", "InvoiceDocument_Insert"."ModifiedBy", "InvoiceDocument_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "InvoiceDocument_Update"("Id" integer, "MessageId" varchar, "EmailSubject" varchar, "EmailDateTime" timestamp, "FromEmailAddress" varchar, "PO_No" varchar, "SupplierId" integer, "SupplierName" varchar, "InvoiceId" integer, "EmailBodyDocumentId" integer, "IsArchived" boolean, "CompanyId" integer, "ItemIds" varchar, "LineItemsFromTemplate" varchar, "InvoiceNumber" varchar, "InvoiceDate" timestamp, "InvoiceTotal" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "InvoiceDocument" t SET "MessageId" = "InvoiceDocument_Update"."MessageId", "EmailSubject" = "InvoiceDocument_Update"."EmailSubject", "EmailDateTime" = "InvoiceDocument_Update"."EmailDateTime", "FromEmailAddress" = "InvoiceDocument_Update"."FromEmailAddress", "PO_No" = "InvoiceDocument_Update"."PO_No", "SupplierId" = "InvoiceDocument_Update"."SupplierId", "SupplierName" = "InvoiceDocument_Update"."SupplierName", "InvoiceId" = "InvoiceDocument_Update"."InvoiceId", "EmailBodyDocumentId" = "InvoiceDocument_Update"."EmailBodyDocumentId", "IsArchived" = "InvoiceDocument_Update"."IsArchived", "CompanyId" = "InvoiceDocument_Update"."CompanyId", "ItemIds" = "InvoiceDocument_Update"."ItemIds", "LineItemsFromTemplate" = "InvoiceDocument_Update"."LineItemsFromTemplate", "InvoiceNumber" = "InvoiceDocument_Update"."InvoiceNumber", "InvoiceDate" = "InvoiceDocument_Update"."InvoiceDate", "InvoiceTotal" = "InvoiceDocument_Update"."InvoiceTotal", "CreatedBy" = "InvoiceDocument_Update"."CreatedBy", "CreatedOn" = "InvoiceDocument_Update"."CreatedOn", "ModifiedBy" = "InvoiceDocument_Update"."ModifiedBy", "ModifiedOn" = "InvoiceDocument_Update"."ModifiedOn"
        WHERE t."Id" = "InvoiceDocument_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "InvoiceDocument_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "InvoiceDocument" t WHERE t."Id" = "InvoiceDocument_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The incoming document an invoice was keyed from.
CREATE FUNCTION "InvoiceDocument_GetByInvoice"("InvoiceId" integer) RETURNS SETOF "InvoiceDocument"
LANGUAGE sql AS $$
    SELECT * FROM "InvoiceDocument" t WHERE t."InvoiceId" = "InvoiceDocument_GetByInvoice"."InvoiceId" ORDER BY t."Id" LIMIT 1
$$;
