-- shared.ExternalReference (ExternalReference) and its procedures.
CREATE TABLE shared."ExternalReference" (
    "Id" serial,
    "Integration" integer NOT NULL,
    "Object" integer NOT NULL,
    "ObjectId" integer NOT NULL,
    "ExternalReference" varchar,
    "ForeignKey" varchar,
    "Operation" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."ExternalReference_Get"("Id" integer) RETURNS SETOF shared."ExternalReference"
LANGUAGE sql AS $$
    SELECT * FROM shared."ExternalReference" t WHERE t."Id" = "ExternalReference_Get"."Id"
$$;

CREATE FUNCTION shared."ExternalReference_Insert"(INOUT "Id" integer, "Integration" integer, "Object" integer, "ObjectId" integer, "ExternalReference" varchar, "ForeignKey" varchar, "Operation" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."ExternalReference" ("Integration", "Object", "ObjectId", "ExternalReference", "ForeignKey", "Operation", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ExternalReference_Insert"."Integration", "ExternalReference_Insert"."Object", "ExternalReference_Insert"."ObjectId", "ExternalReference_Insert"."ExternalReference", "ExternalReference_Insert"."ForeignKey", "ExternalReference_Insert"."Operation", "ExternalReference_Insert"."CreatedBy", "ExternalReference_Insert"."CreatedOn", "ExternalReference_Insert"."ModifiedBy", "ExternalReference_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."ExternalReference_Update"("Id" integer, "Integration" integer, "Object" integer, "ObjectId" integer, "ExternalReference" varchar, "ForeignKey" varchar, "Operation" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."ExternalReference" t SET "Integration" = "ExternalReference_Update"."Integration", "Object" = "ExternalReference_Update"."Object", "ObjectId" = "ExternalReference_Update"."ObjectId", "ExternalReference" = "ExternalReference_Update"."ExternalReference", "ForeignKey" = "ExternalReference_Update"."ForeignKey", "Operation" = "ExternalReference_Update"."Operation", "CreatedBy" = "ExternalReference_Update"."CreatedBy", "CreatedOn" = "ExternalReference_Update"."CreatedOn", "ModifiedBy" = "ExternalReference_Update"."ModifiedBy", "ModifiedOn" = "ExternalReference_Update"."ModifiedOn"
        WHERE t."Id" = "ExternalReference_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."ExternalReference_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."ExternalReference" t WHERE t."Id" = "ExternalReference_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ExternalReferenceCollection: every reference (All), or those of an integration and object type
-- (ByIntegrationObject; a null one narrows nothing); paging as in shared.Schedule_GetAll.
CREATE FUNCTION shared."ExternalReference_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."ExternalReference" e', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."ExternalReference_GetByIntegrationObject"("Integration" integer, "Object" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."ExternalReference" e WHERE (($1->>''Integration'')::integer IS NULL OR e."Integration" = ($1->>''Integration'')::integer)
            AND (($1->>''Object'')::integer IS NULL OR e."Object" = ($1->>''Object'')::integer)',
        jsonb_build_object('Integration', "Integration", 'Object', "Object"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
