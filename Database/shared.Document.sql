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

CREATE FUNCTION shared."Document_Get"("Id" integer) RETURNS SETOF shared."Document"
LANGUAGE sql AS $$
    SELECT * FROM shared."Document" t WHERE t."Id" = "Document_Get"."Id"
$$;

CREATE FUNCTION shared."Document_Insert"(INOUT "Id" integer, "ExternalLink" varchar, "Guid" uuid, "IsArchived" boolean, "IsAttached" boolean, "Name" varchar, "Object" integer, "ObjectId" integer, "ObjectType" integer, "Size" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."Document" ("ExternalLink", "Guid", "IsArchived", "IsAttached", "Name", "Object", "ObjectId", "ObjectType", "Size", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Document_Insert"."ExternalLink", "Document_Insert"."Guid", "Document_Insert"."IsArchived", "Document_Insert"."IsAttached", "Document_Insert"."Name", "Document_Insert"."Object", "Document_Insert"."ObjectId", "Document_Insert"."ObjectType", "Document_Insert"."Size", "Document_Insert"."CreatedBy", "Document_Insert"."CreatedOn", "Document_Insert"."ModifiedBy", "Document_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."Document_Update"("Id" integer, "ExternalLink" varchar, "Guid" uuid, "IsArchived" boolean, "IsAttached" boolean, "Name" varchar, "Object" integer, "ObjectId" integer, "ObjectType" integer, "Size" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."Document" t SET "ExternalLink" = "Document_Update"."ExternalLink", "Guid" = "Document_Update"."Guid", "IsArchived" = "Document_Update"."IsArchived", "IsAttached" = "Document_Update"."IsAttached", "Name" = "Document_Update"."Name", "Object" = "Document_Update"."Object", "ObjectId" = "Document_Update"."ObjectId", "ObjectType" = "Document_Update"."ObjectType", "Size" = "Document_Update"."Size", "CreatedBy" = "Document_Update"."CreatedBy", "CreatedOn" = "Document_Update"."CreatedOn", "ModifiedBy" = "Document_Update"."ModifiedBy", "ModifiedOn" = "Document_Update"."ModifiedOn"
        WHERE t."Id" = "Document_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."Document_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."Document" t WHERE t."Id" = "Document_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
