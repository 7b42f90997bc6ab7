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
