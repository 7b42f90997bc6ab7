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
