-- shared.JobExecutionHistory (ShJobExecutionHistory) and its procedures.
CREATE TABLE shared."JobExecutionHistory" (
    "Id" serial,
    "JobDefinitionId" integer NOT NULL,
    "StartDate" timestamp NOT NULL,
    "EndDate" timestamp NOT NULL,
    "Result" integer NOT NULL,
    "Value" varchar,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."JobExecutionHistory_Get"("Id" integer) RETURNS SETOF shared."JobExecutionHistory"
LANGUAGE sql AS $$
    SELECT * FROM shared."JobExecutionHistory" t WHERE t."Id" = "JobExecutionHistory_Get"."Id"
$$;

CREATE FUNCTION shared."JobExecutionHistory_Insert"(INOUT "Id" integer, "JobDefinitionId" integer, "StartDate" timestamp, "EndDate" timestamp, "Result" integer, "Value" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."JobExecutionHistory" ("JobDefinitionId", "StartDate", "EndDate", "Result", "Value")
        VALUES ("JobExecutionHistory_Insert"."JobDefinitionId", "JobExecutionHistory_Insert"."StartDate", "JobExecutionHistory_Insert"."EndDate", "JobExecutionHistory_Insert"."Result", "JobExecutionHistory_Insert"."Value")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."JobExecutionHistory_Update"("Id" integer, "JobDefinitionId" integer, "StartDate" timestamp, "EndDate" timestamp, "Result" integer, "Value" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."JobExecutionHistory" t SET "JobDefinitionId" = "JobExecutionHistory_Update"."JobDefinitionId", "StartDate" = "JobExecutionHistory_Update"."StartDate", "EndDate" = "JobExecutionHistory_Update"."EndDate", "Result" = "JobExecutionHistory_Update"."Result", "Value" = "JobExecutionHistory_Update"."Value"
        WHERE t."Id" = "JobExecutionHistory_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."JobExecutionHistory_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."JobExecutionHistory" t WHERE t."Id" = "JobExecutionHistory_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ShJobExecutionHistoryCollection: every run (All) or a job definition's runs (ByJobDefinition); paging as
-- in shared.Schedule_GetAll, in the order they ran unless another order is given.
CREATE FUNCTION shared."JobExecutionHistory_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."JobExecutionHistory" h', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"StartDate", "Id"')
$$;

CREATE FUNCTION shared."JobExecutionHistory_GetByJobDefinition"("JobDefinitionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."JobExecutionHistory" h WHERE h."JobDefinitionId" = ($1->>''JobDefinitionId'')::integer',
        jsonb_build_object('JobDefinitionId', "JobDefinitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"StartDate", "Id"')
$$;
