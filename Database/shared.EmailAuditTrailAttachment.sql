-- shared.EmailAuditTrailAttachment (EmailAuditTrailAttachment) and its procedures.
CREATE TABLE shared."EmailAuditTrailAttachment" (
    "Id" serial,
    "CurrentUserId" integer NOT NULL,
    "DocumentId" integer NOT NULL,
    "EmailAuditTrailId" integer NOT NULL,
    "FileName" varchar,
    "IsArchived" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."EmailAuditTrailAttachment_Get"("Id" integer) RETURNS SETOF shared."EmailAuditTrailAttachment"
LANGUAGE sql AS $$
    SELECT * FROM shared."EmailAuditTrailAttachment" t WHERE t."Id" = "EmailAuditTrailAttachment_Get"."Id"
$$;

CREATE FUNCTION shared."EmailAuditTrailAttachment_Insert"(INOUT "Id" integer, "CurrentUserId" integer, "DocumentId" integer, "EmailAuditTrailId" integer, "FileName" varchar, "IsArchived" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."EmailAuditTrailAttachment" ("CurrentUserId", "DocumentId", "EmailAuditTrailId", "FileName", "IsArchived", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("EmailAuditTrailAttachment_Insert"."CurrentUserId", "EmailAuditTrailAttachment_Insert"."DocumentId", "EmailAuditTrailAttachment_Insert"."EmailAuditTrailId", "EmailAuditTrailAttachment_Insert"."FileName", "EmailAuditTrailAttachment_Insert"."IsArchived", "EmailAuditTrailAttachment_Insert"."CreatedBy", "EmailAuditTrailAttachment_Insert"."CreatedOn", "EmailAuditTrailAttachment_Insert"."ModifiedBy", "EmailAuditTrailAttachment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."EmailAuditTrailAttachment_Update"("Id" integer, "CurrentUserId" integer, "DocumentId" integer, "EmailAuditTrailId" integer, "FileName" varchar, "IsArchived" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."EmailAuditTrailAttachment" t SET "CurrentUserId" = "EmailAuditTrailAttachment_Update"."CurrentUserId", "DocumentId" = "EmailAuditTrailAttachment_Update"."DocumentId", "EmailAuditTrailId" = "EmailAuditTrailAttachment_Update"."EmailAuditTrailId", "FileName" = "EmailAuditTrailAttachment_Update"."FileName", "IsArchived" = "EmailAuditTrailAttachment_Update"."IsArchived", "CreatedBy" = "EmailAuditTrailAttachment_Update"."CreatedBy", "CreatedOn" = "EmailAuditTrailAttachment_Update"."CreatedOn", "ModifiedBy" = "EmailAuditTrailAttachment_Update"."ModifiedBy", "ModifiedOn" = "EmailAuditTrailAttachment_Update"."ModifiedOn"
        WHERE t."Id" = "EmailAuditTrailAttachment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."EmailAuditTrailAttachment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."EmailAuditTrailAttachment" t WHERE t."Id" = "EmailAuditTrailAttachment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION shared."EmailAuditTrailAttachment_GetByEmailAuditTrail"("EmailAuditTrailId" integer) RETURNS SETOF shared."EmailAuditTrailAttachment"
LANGUAGE sql AS $$
    SELECT * FROM shared."EmailAuditTrailAttachment" t WHERE t."EmailAuditTrailId" = "EmailAuditTrailAttachment_GetByEmailAuditTrail"."EmailAuditTrailId"
        AND NOT t."IsArchived" ORDER BY t."Id" LIMIT 1
$$;

-- The attachments, not archived, of one mail given by its id or its unique identifier (a null
-- argument matches any), with the file name of the document each one is.
CREATE FUNCTION shared."EmailAuditTrailAttachment_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "EmailAuditTrailId" integer DEFAULT NULL, "EmailAuditTrailUniqueIdentifier" uuid DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM (SELECT a."Id", a."CurrentUserId", a."DocumentId", a."EmailAuditTrailId", coalesce(a."FileName", d."Name") AS "FileName",
            a."IsArchived", a."CreatedBy", a."CreatedOn", a."ModifiedBy", a."ModifiedOn"
        FROM shared."EmailAuditTrailAttachment" a JOIN shared."EmailAuditTrail" m ON m."Id" = a."EmailAuditTrailId"
        LEFT JOIN shared."Document" d ON d."Id" = a."DocumentId"
        WHERE NOT a."IsArchived" AND (($1->>''EmailAuditTrailId'')::integer IS NULL OR m."Id" = ($1->>''EmailAuditTrailId'')::integer) AND (($1->>''EmailAuditTrailUniqueIdentifier'')::uuid IS NULL OR m."UniqueIdentifier" = ($1->>''EmailAuditTrailUniqueIdentifier'')::uuid)) q',
        jsonb_build_object('EmailAuditTrailId', "EmailAuditTrailId", 'EmailAuditTrailUniqueIdentifier', "EmailAuditTrailUniqueIdentifier"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."EmailAuditTrailAttachment_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."EmailAuditTrailAttachment_GetBySearchParameters"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- A document taken off its record: the mails that carried it no longer list it.
CREATE FUNCTION shared."EmailAuditTrailAttachment_ExArchiveAttachmentByDocumentId"("DocumentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH archived AS (UPDATE shared."EmailAuditTrailAttachment" t SET "IsArchived" = true
        WHERE t."DocumentId" = "EmailAuditTrailAttachment_ExArchiveAttachmentByDocumentId"."DocumentId" AND NOT t."IsArchived" RETURNING 1)
    SELECT count(*)::integer FROM archived
$$;
