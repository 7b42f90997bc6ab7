-- shared.JobDefinitionParameters (ShJobDefinitionParameters) and its procedures.
CREATE TABLE shared."JobDefinitionParameters" (
    "Id" serial,
    "Name" varchar,
    "Type" varchar,
    "Value" varchar,
    "IsRef" boolean NOT NULL,
    "IsOut" boolean NOT NULL,
    "JobDefinitionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."JobDefinitionParameters_Get"("Id" integer) RETURNS SETOF shared."JobDefinitionParameters"
LANGUAGE sql AS $$
    SELECT * FROM shared."JobDefinitionParameters" t WHERE t."Id" = "JobDefinitionParameters_Get"."Id"
$$;

CREATE FUNCTION shared."JobDefinitionParameters_Insert"(INOUT "Id" integer, "Name" varchar, "Type" varchar, "Value" varchar, "IsRef" boolean, "IsOut" boolean, "JobDefinitionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."JobDefinitionParameters" ("Name", "Type", "Value", "IsRef", "IsOut", "JobDefinitionId")
        VALUES ("JobDefinitionParameters_Insert"."Name", "JobDefinitionParameters_Insert"."Type", "JobDefinitionParameters_Insert"."Value", "JobDefinitionParameters_Insert"."IsRef", "JobDefinitionParameters_Insert"."IsOut", "JobDefinitionParameters_Insert"."JobDefinitionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."JobDefinitionParameters_Update"("Id" integer, "Name" varchar, "Type" varchar, "Value" varchar, "IsRef" boolean, "IsOut" boolean, "JobDefinitionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."JobDefinitionParameters" t SET "Name" = "JobDefinitionParameters_Update"."Name", "Type" = "JobDefinitionParameters_Update"."Type", "Value" = "JobDefinitionParameters_Update"."Value", "IsRef" = "JobDefinitionParameters_Update"."IsRef", "IsOut" = "JobDefinitionParameters_Update"."IsOut", "JobDefinitionId" = "JobDefinitionParameters_Update"."JobDefinitionId"
        WHERE t."Id" = "JobDefinitionParameters_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."JobDefinitionParameters_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."JobDefinitionParameters" t WHERE t."Id" = "JobDefinitionParameters_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A definition's parameters (ShJobDefinitionParametersCollection.ByJobDefinition), paging as in
-- shared.Schedule_GetAll; ordered by Id unless another order is given.
CREATE FUNCTION shared."JobDefinitionParameters_GetAllByJobDefinition"("JobDefinitionId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."JobDefinitionParameters" p WHERE p."JobDefinitionId" = ($1->>''JobDefinitionId'')::integer',
        jsonb_build_object('JobDefinitionId', "JobDefinitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- ShJobDefinitionParametersCollection.All: every definition's parameters.
CREATE FUNCTION shared."JobDefinitionParameters_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."JobDefinitionParameters" p', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
