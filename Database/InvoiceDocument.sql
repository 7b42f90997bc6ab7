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

-- qvInvoiceDocument (QvInvoiceDocument), BySearchParameters: the invoice documents (mails an invoice
-- is keyed from) not archived, newest mail first, each with its first attached file that is not the
-- mail's body (shared.Document, Object 57) and whether its invoice is without PO. Each value that is
-- not null narrows them: SearchString in the subject, sender, file name, order or invoice number or
-- supplier; the order number, supplier name, file name, sender and subject as parts of the text; the
-- mail date range; the company; InvoicedDocumentStatus 0 those not keyed into an invoice yet, any other
-- value those that are.
CREATE FUNCTION "qvInvoiceDocument_GetBySearchParameters"("SearchString" varchar, "OrderNumber" varchar, "SupplierName" varchar,
    "EmailDateFrom" timestamp, "EmailDateTo" timestamp, "FileName" varchar, "FromEmailAddress" varchar, "EmailSubject" varchar,
    "InvoicedDocumentStatus" integer, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (SELECT d."Id", d."CompanyId", f."Id" AS "DocumentId", d."EmailBodyDocumentId",
            d."EmailDateTime", d."EmailSubject", f."Name" AS "FileName", d."FromEmailAddress", d."InvoiceDate", d."InvoiceId", d."InvoiceNumber",
            d."InvoiceTotal", d."IsArchived", d."ItemIds", d."LineItemsFromTemplate", coalesce(i."NonPOInvoice", false) AS "NonPoInvoice",
            d."PO_No" AS "Po_No", d."SupplierId", coalesce(s."Name", d."SupplierName") AS "SupplierName"
        FROM "InvoiceDocument" d
        LEFT JOIN "Invoice" i ON i."Id" = d."InvoiceId"
        LEFT JOIN "Supplier" s ON s."Id" = d."SupplierId"
        LEFT JOIN LATERAL (SELECT doc."Id", doc."Name" FROM shared."Document" doc WHERE doc."Object" = 57 AND doc."ObjectId" = d."Id"
            AND doc."Id" IS DISTINCT FROM d."EmailBodyDocumentId" AND NOT doc."IsArchived" ORDER BY doc."Id" LIMIT 1) f ON true
        WHERE NOT d."IsArchived") t
        WHERE (($1->>''SearchString'') IS NULL OR concat_ws('' '', t."EmailSubject", t."FromEmailAddress", t."FileName", t."Po_No", t."InvoiceNumber",
                t."SupplierName") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')
            AND (($1->>''OrderNumber'') IS NULL OR t."Po_No" ILIKE ''%'' || ($1->>''OrderNumber'') || ''%'')
            AND (($1->>''SupplierName'') IS NULL OR t."SupplierName" ILIKE ''%'' || ($1->>''SupplierName'') || ''%'')
            AND (($1->>''FileName'') IS NULL OR t."FileName" ILIKE ''%'' || ($1->>''FileName'') || ''%'')
            AND (($1->>''FromEmailAddress'') IS NULL OR t."FromEmailAddress" ILIKE ''%'' || ($1->>''FromEmailAddress'') || ''%'')
            AND (($1->>''EmailSubject'') IS NULL OR t."EmailSubject" ILIKE ''%'' || ($1->>''EmailSubject'') || ''%'')
            AND (($1->>''EmailDateFrom'')::timestamp IS NULL OR t."EmailDateTime" >= ($1->>''EmailDateFrom'')::timestamp)
            AND (($1->>''EmailDateTo'')::timestamp IS NULL OR t."EmailDateTime" < ($1->>''EmailDateTo'')::timestamp + interval ''1 day'')
            AND (($1->>''CompanyId'')::integer IS NULL OR t."CompanyId" = ($1->>''CompanyId'')::integer)
            AND (($1->>''InvoicedDocumentStatus'')::integer IS NULL OR (t."InvoiceId" IS NOT NULL) = (($1->>''InvoicedDocumentStatus'')::integer <> 0))',
        jsonb_build_object('SearchString', "SearchString", 'OrderNumber', "OrderNumber", 'SupplierName', "SupplierName", 'EmailDateFrom', "EmailDateFrom",
            'EmailDateTo', "EmailDateTo", 'FileName', "FileName", 'FromEmailAddress', "FromEmailAddress", 'EmailSubject', "EmailSubject",
            'InvoicedDocumentStatus', "InvoicedDocumentStatus", 'CompanyId', "CompanyId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"EmailDateTime" DESC, -"Id"') p;
END
$$;
