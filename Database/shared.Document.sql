-- shared.Document (Document) and its procedures.
CREATE TABLE shared."Document" (
    "Id" serial,
    "ExternalLink" varchar,
    "Guid" uuid NOT NULL,
    "IsArchived" boolean NOT NULL,
    "IsAttached" boolean NOT NULL,
    "Name" varchar,
    "Object" integer NOT NULL,
    "ObjectId" integer,
    "ObjectType" integer NOT NULL,
    "Size" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- A document with its file name's extension as Path.GetExtension gives it (".pdf"; empty when the name has
-- none), which 001's Document reads (Extension): the query every procedure below reads through.
CREATE FUNCTION shared."Document_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$SELECT d.*, CASE WHEN d."Name" IS NOT NULL THEN coalesce(substring(d."Name" from '\.[^./\\]+$'), '') END AS "Extension"
        FROM shared."Document" d$q$ $f$;

CREATE FUNCTION shared."Document_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"(shared."Document_Select"() || ' WHERE d."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

-- 009's ShDocument stores a document without the link, guid and object type that 001's Document
-- adds: those three come last and default (a new guid, object type 0); an update without a guid
-- leaves them as they are.
CREATE FUNCTION shared."Document_Insert"(INOUT "Id" integer, "IsArchived" boolean, "IsAttached" boolean, "Name" varchar, "Object" integer, "ObjectId" integer, "Size" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, "ExternalLink" varchar DEFAULT NULL, "Guid" uuid DEFAULT gen_random_uuid(), "ObjectType" integer DEFAULT 0, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."Document" ("ExternalLink", "Guid", "IsArchived", "IsAttached", "Name", "Object", "ObjectId", "ObjectType", "Size", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Document_Insert"."ExternalLink", "Document_Insert"."Guid", "Document_Insert"."IsArchived", "Document_Insert"."IsAttached", "Document_Insert"."Name", "Document_Insert"."Object", "Document_Insert"."ObjectId", "Document_Insert"."ObjectType", "Document_Insert"."Size", "Document_Insert"."CreatedBy", "Document_Insert"."CreatedOn", "Document_Insert"."ModifiedBy", "Document_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."Document_Update"("Id" integer, "IsArchived" boolean, "IsAttached" boolean, "Name" varchar, "Object" integer, "ObjectId" integer, "Size" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, "ExternalLink" varchar DEFAULT NULL, "Guid" uuid DEFAULT NULL, "ObjectType" integer DEFAULT NULL, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."Document" t SET "ExternalLink" = CASE WHEN "Document_Update"."Guid" IS NULL THEN t."ExternalLink" ELSE "Document_Update"."ExternalLink" END, "Guid" = coalesce("Document_Update"."Guid", t."Guid"), "IsArchived" = "Document_Update"."IsArchived", "IsAttached" = "Document_Update"."IsAttached", "Name" = "Document_Update"."Name", "Object" = "Document_Update"."Object", "ObjectId" = "Document_Update"."ObjectId", "ObjectType" = CASE WHEN "Document_Update"."Guid" IS NULL THEN t."ObjectType" ELSE "Document_Update"."ObjectType" END, "Size" = "Document_Update"."Size", "CreatedBy" = "Document_Update"."CreatedBy", "CreatedOn" = "Document_Update"."CreatedOn", "ModifiedBy" = "Document_Update"."ModifiedBy", "ModifiedOn" = "Document_Update"."ModifiedOn"
        WHERE t."Id" = "Document_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."Document_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."Document" t WHERE t."Id" = "Document_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The documents (ShDocumentCollection.All) and those of one record (ByObject: Object and ObjectId),
-- paging as in shared.Schedule_GetAll; ordered by Id unless another order is given.
CREATE FUNCTION shared."Document_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Document_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."Document_GetByObject"("Object" integer, "ObjectId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Document_Select"() || ' WHERE (($1->>''Object'')::integer IS NULL OR d."Object" = ($1->>''Object'')::integer) AND (($1->>''ObjectId'')::integer IS NULL OR d."ObjectId" = ($1->>''ObjectId'')::integer)',
        jsonb_build_object('Object', "Object", 'ObjectId', "ObjectId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- The documents of a record (Object, the record's entity type, and ObjectId) with the file name Name,
-- not archived, attached or not as IsAttached says (either when null): the e-mail audit trail's
-- lookup of a mailed file (DocumentCollection.BySearchParameters).
CREATE FUNCTION shared."Document_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ObjectId" integer DEFAULT NULL, "Name" varchar DEFAULT NULL, "IsAttached" boolean DEFAULT NULL,
    "Object" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Document_Select"() || $q$ WHERE NOT d."IsArchived" AND d."ObjectId" = ($1->>'ObjectId')::integer
            AND d."Object" = ($1->>'Object')::integer AND d."Name" = $1->>'Name' AND ($1->>'IsAttached' IS NULL OR d."IsAttached" = ($1->>'IsAttached')::boolean)$q$,
        jsonb_build_object('ObjectId', "ObjectId", 'Name', "Name", 'IsAttached', "IsAttached", 'Object', "Object"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- DocumentCollection.ByIntegration: the documents that an integration (IntegrationType) knows under that
-- foreign key, through their external references (of the entity type EntityObjectType, Document).
CREATE FUNCTION shared."Document_GetByIntegration"("EntityObjectType" integer, "IntegrationType" integer, "ForeignKey" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Document_Select"() || ' WHERE EXISTS (SELECT FROM shared."ExternalReference" e WHERE e."ObjectId" = d."Id"
            AND e."Object" = ($1->>''EntityObjectType'')::integer AND e."Integration" = ($1->>''IntegrationType'')::integer
            AND e."ForeignKey" = $1->>''ForeignKey'')',
        jsonb_build_object('EntityObjectType', "EntityObjectType", 'IntegrationType', "IntegrationType", 'ForeignKey', "ForeignKey"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- DocumentCollection.ByObjectAndIntegration: the documents of a record (Object, ObjectId) that an integration
-- (IntegrationType) knows: those with an external reference of that integration as a document (entity type 30).
CREATE FUNCTION shared."Document_GetByObjectAndIntegration"("Object" integer, "ObjectId" integer, "IntegrationType" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Document_Select"() || ' WHERE d."Object" = ($1->>''Object'')::integer AND d."ObjectId" = ($1->>''ObjectId'')::integer
            AND EXISTS (SELECT FROM shared."ExternalReference" e WHERE e."ObjectId" = d."Id" AND e."Object" = 30
                AND e."Integration" = ($1->>''IntegrationType'')::integer)',
        jsonb_build_object('Object', "Object", 'ObjectId', "ObjectId", 'IntegrationType', "IntegrationType"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- qvDocumentInvoice (QvDocumentInvoiceCollection): each document with the external reference it came in under
-- (as a document, entity type 30: ExternalReference, its Id, Integration, Object, Operation) and the invoice
-- it belongs to: the invoice itself (Object 8) or the one keyed from its incoming invoice document (Object 57),
-- with who created, modified, forwarded, authorised, rejected and posted it and the invoice's own import
-- (Operation 0) and export (Operation 1) references. The two lists below read this query.
CREATE FUNCTION shared."qvDocumentInvoice_Select"() RETURNS text LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$SELECT * FROM (
    SELECT d."Id", d."Name", d."Size", d."ExternalLink", d."IsArchived", d."Object" AS "RelatedObject", d."ObjectId" AS "RelatedObjectId",
        d."CreatedBy", d."CreatedOn", d."ModifiedBy", d."ModifiedOn", trim(concat(dc."User_FirstName", ' ', dc."User_LastName")) AS "CreatedByName",
        trim(concat(dm."User_FirstName", ' ', dm."User_LastName")) AS "ModifiedByName",
        x."Id" AS "ExternalReferenceId", x."ExternalReference", x."ForeignKey", x."Integration", x."Object", x."Operation",
        v."Id" AS "InvoiceId", v."Number" AS "InvoiceNumber", v."Date" AS "InvoiceDate", v."ApprovalStatus", v."PostedStatus", v."CompanyId",
        v."CurrencyId", v."DueDate", v."ExportedDate", v."ExtensionData", v."JobCostCode", v."Notes", v."PostingDate", v."ReceiptDate",
        v."SupplierId", s."Name" AS "Supplier", v."Terms", v."Tax" AS "InvoiceTax", v."TaxOverride" AS "InvoiceTaxOverride", v."Total" AS "InvoiceTotal",
        v."IsDeleted" AS "IsInvoiceDeleted", v."Exported" AS "IsInvoiceExported",
        v."CreatedBy" AS "InvoiceCreatedBy", v."CreatedOn" AS "InvoiceCreatedOn", trim(concat(vc."User_FirstName", ' ', vc."User_LastName")) AS "InvoiceCreatedByName",
        v."ModifiedBy" AS "InvoiceModifiedBy", v."ModifiedOn" AS "InvoiceModifiedOn", trim(concat(vm."User_FirstName", ' ', vm."User_LastName")) AS "InvoiceModifiedByName",
        v."ForwardedTo" AS "InvoiceForwardedTo", trim(concat(vf."User_FirstName", ' ', vf."User_LastName")) AS "InvoiceForwardedToFullName",
        v."AuthorizedBy" AS "InvoiceAuthorizedBy", trim(concat(va."User_FirstName", ' ', va."User_LastName")) AS "InvoiceAuthorizedByFullName",
        v."RejectedBy" AS "InvoiceRejectedBy", trim(concat(vr."User_FirstName", ' ', vr."User_LastName")) AS "InvoiceRejectedByFullName",
        v."PostedBy" AS "InvoicePostedBy", trim(concat(vp."User_FirstName", ' ', vp."User_LastName")) AS "InvoicePostedByFullName",
        xi."ExternalReference" AS "InvoiceExternalReferenceImport", xi."Id" AS "InvoiceExternalReferenceIdImport",
        xi."Integration" AS "InvoiceExternalReferenceIntegrationImport", xi."Object" AS "InvoiceExternalReferenceObjectImport",
        xe."ExternalReference" AS "InvoiceExternalReferenceExport", xe."Id" AS "InvoiceExternalReferenceIdExport",
        xe."Integration" AS "InvoiceExternalReferenceIntegrationExport", xe."Object" AS "InvoiceExternalReferenceObjectExport"
    FROM shared."Document" d
    LEFT JOIN LATERAL (SELECT e.* FROM shared."ExternalReference" e WHERE e."Object" = 30 AND e."ObjectId" = d."Id" ORDER BY e."Id" DESC LIMIT 1) x ON true
    LEFT JOIN "InvoiceDocument" idoc ON d."Object" = 57 AND idoc."Id" = d."ObjectId"
    LEFT JOIN "Invoice" v ON v."Id" = CASE WHEN d."Object" = 8 THEN d."ObjectId" ELSE idoc."InvoiceId" END
    LEFT JOIN "Supplier" s ON s."Id" = v."SupplierId"
    LEFT JOIN LATERAL (SELECT e.* FROM shared."ExternalReference" e WHERE e."Object" = 8 AND e."ObjectId" = v."Id" AND e."Operation" = 0 ORDER BY e."Id" DESC LIMIT 1) xi ON true
    LEFT JOIN LATERAL (SELECT e.* FROM shared."ExternalReference" e WHERE e."Object" = 8 AND e."ObjectId" = v."Id" AND e."Operation" = 1 ORDER BY e."Id" DESC LIMIT 1) xe ON true
    LEFT JOIN "User_Master" dc ON dc."User_Id" = d."CreatedBy" LEFT JOIN "User_Master" dm ON dm."User_Id" = d."ModifiedBy"
    LEFT JOIN "User_Master" vc ON vc."User_Id" = v."CreatedBy" LEFT JOIN "User_Master" vm ON vm."User_Id" = v."ModifiedBy"
    LEFT JOIN "User_Master" vf ON vf."User_Id" = v."ForwardedTo" LEFT JOIN "User_Master" va ON va."User_Id" = v."AuthorizedBy"
    LEFT JOIN "User_Master" vr ON vr."User_Id" = v."RejectedBy" LEFT JOIN "User_Master" vp ON vp."User_Id" = v."PostedBy") q$q$ $f$;

-- All: every document so.
CREATE FUNCTION "qvDocumentInvoice_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."qvDocumentInvoice_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- ByIntegration: the documents an integration (IntegrationType) brought in, as the entity type EntityObjectType,
-- under that foreign key when one is given; SearchString, when given, is part of the document's name, the
-- invoice's number or its supplier's name; without IncludeInvoicedDocuments only those with no invoice
-- (or a deleted one).
CREATE FUNCTION "qvDocumentInvoice_GetByIntegration"("EntityObjectType" integer, "IntegrationType" integer, "ForeignKey" varchar,
    "SearchString" varchar, "IncludeInvoicedDocuments" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."qvDocumentInvoice_Select"() || $q$ WHERE q."Object" = ($1->>'EntityObjectType')::integer
            AND q."Integration" = ($1->>'IntegrationType')::integer AND ($1->>'ForeignKey' IS NULL OR q."ForeignKey" = $1->>'ForeignKey')
            AND ($1->>'SearchString' IS NULL OR strpos(lower(concat_ws(' ', q."Name", q."InvoiceNumber", q."Supplier")), lower($1->>'SearchString')) > 0)
            AND (coalesce(($1->>'IncludeInvoicedDocuments')::boolean, false) OR q."InvoiceId" IS NULL OR q."IsInvoiceDeleted")$q$,
        jsonb_build_object('EntityObjectType', "EntityObjectType", 'IntegrationType', "IntegrationType", 'ForeignKey', "ForeignKey",
            'SearchString', "SearchString", 'IncludeInvoicedDocuments', "IncludeInvoicedDocuments"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
