-- shared.EmailAuditTrail (EmailAuditTrail) and its procedures.
CREATE TABLE shared."EmailAuditTrail" (
    "Id" serial,
    "CurrentUserId" integer NOT NULL,
    "DateTime" timestamp NOT NULL,
    "EntityId" integer NOT NULL,
    "EntityTypeId" integer NOT NULL,
    "From" varchar,
    "IsSupplierEmail" boolean NOT NULL,
    "Subject" varchar,
    "To" varchar,
    "UniqueIdentifier" uuid NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."EmailAuditTrail_Get"("Id" integer) RETURNS SETOF shared."EmailAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM shared."EmailAuditTrail" t WHERE t."Id" = "EmailAuditTrail_Get"."Id"
$$;

CREATE FUNCTION shared."EmailAuditTrail_Insert"(INOUT "Id" integer, "CurrentUserId" integer, "DateTime" timestamp, "EntityId" integer, "EntityTypeId" integer, "From" varchar, "IsSupplierEmail" boolean, "Subject" varchar, "To" varchar, "UniqueIdentifier" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."EmailAuditTrail" ("CurrentUserId", "DateTime", "EntityId", "EntityTypeId", "From", "IsSupplierEmail", "Subject", "To", "UniqueIdentifier", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("EmailAuditTrail_Insert"."CurrentUserId", "EmailAuditTrail_Insert"."DateTime", "EmailAuditTrail_Insert"."EntityId", "EmailAuditTrail_Insert"."EntityTypeId", "EmailAuditTrail_Insert"."From", "EmailAuditTrail_Insert"."IsSupplierEmail", "EmailAuditTrail_Insert"."Subject", "EmailAuditTrail_Insert"."To", "EmailAuditTrail_Insert"."UniqueIdentifier", "EmailAuditTrail_Insert"."CreatedBy", "EmailAuditTrail_Insert"."CreatedOn", "EmailAuditTrail_Insert"."ModifiedBy", "EmailAuditTrail_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."EmailAuditTrail_Update"("Id" integer, "CurrentUserId" integer, "DateTime" timestamp, "EntityId" integer, "EntityTypeId" integer, "From" varchar, "IsSupplierEmail" boolean, "Subject" varchar, "To" varchar, "UniqueIdentifier" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."EmailAuditTrail" t SET "CurrentUserId" = "EmailAuditTrail_Update"."CurrentUserId", "DateTime" = "EmailAuditTrail_Update"."DateTime", "EntityId" = "EmailAuditTrail_Update"."EntityId", "EntityTypeId" = "EmailAuditTrail_Update"."EntityTypeId", "From" = "EmailAuditTrail_Update"."From", "IsSupplierEmail" = "EmailAuditTrail_Update"."IsSupplierEmail", "Subject" = "EmailAuditTrail_Update"."Subject", "To" = "EmailAuditTrail_Update"."To", "UniqueIdentifier" = "EmailAuditTrail_Update"."UniqueIdentifier", "CreatedBy" = "EmailAuditTrail_Update"."CreatedBy", "CreatedOn" = "EmailAuditTrail_Update"."CreatedOn", "ModifiedBy" = "EmailAuditTrail_Update"."ModifiedBy", "ModifiedOn" = "EmailAuditTrail_Update"."ModifiedOn"
        WHERE t."Id" = "EmailAuditTrail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."EmailAuditTrail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."EmailAuditTrail" t WHERE t."Id" = "EmailAuditTrail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION shared."EmailAuditTrail_GetByUniqueIdentifier"("UniqueIdentifier" uuid) RETURNS SETOF shared."EmailAuditTrail"
LANGUAGE sql AS $$
    SELECT * FROM shared."EmailAuditTrail" t WHERE t."UniqueIdentifier" = "EmailAuditTrail_GetByUniqueIdentifier"."UniqueIdentifier"
$$;

-- The mails of a record (entity and its type), newest first unless asked otherwise; a search string
-- matches the sender, the recipients or the subject, and a unique identifier picks one mail. A null
-- argument matches any.
CREATE FUNCTION shared."EmailAuditTrail_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "EntityId" integer DEFAULT NULL, "EntityTypeId" integer DEFAULT NULL,
    "SearchString" varchar DEFAULT NULL, "UniqueIdentifier" uuid DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."EmailAuditTrail" WHERE (($1->>''EntityId'')::integer IS NULL OR "EntityId" = ($1->>''EntityId'')::integer) AND (($1->>''EntityTypeId'')::integer IS NULL OR "EntityTypeId" = ($1->>''EntityTypeId'')::integer)
        AND (($1->>''SearchString'')::varchar IS NULL OR strpos(lower(concat_ws('' '', "From", "To", "Subject")), lower(($1->>''SearchString'')::varchar)) > 0) AND (($1->>''UniqueIdentifier'')::uuid IS NULL OR "UniqueIdentifier" = ($1->>''UniqueIdentifier'')::uuid)',
        jsonb_build_object('EntityId', "EntityId", 'EntityTypeId', "EntityTypeId", 'SearchString', "SearchString", 'UniqueIdentifier', "UniqueIdentifier"), "PageNumber", "RowsPerPage", "OrderBy", CASE WHEN "OrderBy" IS NULL THEN 2 ELSE "OrderDirection" END, "DefaultOrder" => '"DateTime"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION shared."EmailAuditTrail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."EmailAuditTrail_GetBySearchParameters"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
