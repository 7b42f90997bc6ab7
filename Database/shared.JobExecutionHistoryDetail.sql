-- shared.JobExecutionHistoryDetail (ShJobExecutionHistoryDetail) and its procedures.
CREATE TABLE shared."JobExecutionHistoryDetail" (
    "Id" serial,
    "JobExecutionHistoryId" integer NOT NULL,
    "JobDefinitionParametersId" integer NOT NULL,
    "Value" varchar,
    PRIMARY KEY ("Id")
);

-- A run's parameter value with the Type, Name, IsRef and IsOut of the job definition parameter it is for.
CREATE FUNCTION shared."JobExecutionHistoryDetail_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT h.*, p."Type", p."Name", p."IsRef", p."IsOut" FROM shared."JobExecutionHistoryDetail" h
            LEFT JOIN shared."JobDefinitionParameters" p ON p."Id" = h."JobDefinitionParametersId" WHERE h."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION shared."JobExecutionHistoryDetail_Insert"(INOUT "Id" integer, "JobExecutionHistoryId" integer, "JobDefinitionParametersId" integer, "Value" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."JobExecutionHistoryDetail" ("JobExecutionHistoryId", "JobDefinitionParametersId", "Value")
        VALUES ("JobExecutionHistoryDetail_Insert"."JobExecutionHistoryId", "JobExecutionHistoryDetail_Insert"."JobDefinitionParametersId", "JobExecutionHistoryDetail_Insert"."Value")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."JobExecutionHistoryDetail_Update"("Id" integer, "JobExecutionHistoryId" integer, "JobDefinitionParametersId" integer, "Value" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."JobExecutionHistoryDetail" t SET "JobExecutionHistoryId" = "JobExecutionHistoryDetail_Update"."JobExecutionHistoryId", "JobDefinitionParametersId" = "JobExecutionHistoryDetail_Update"."JobDefinitionParametersId", "Value" = "JobExecutionHistoryDetail_Update"."Value"
        WHERE t."Id" = "JobExecutionHistoryDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."JobExecutionHistoryDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."JobExecutionHistoryDetail" t WHERE t."Id" = "JobExecutionHistoryDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ShJobExecutionHistoryDetailCollection: every run's parameter values (All) or one run's
-- (ByJobExecutionHistory), each as JobExecutionHistoryDetail_Get gives it; paging as in shared.Schedule_GetAll.
CREATE FUNCTION shared."JobExecutionHistoryDetail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT h.*, p."Type", p."Name", p."IsRef", p."IsOut" FROM shared."JobExecutionHistoryDetail" h
            LEFT JOIN shared."JobDefinitionParameters" p ON p."Id" = h."JobDefinitionParametersId"', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."JobExecutionHistoryDetail_GetByJobExecutionHistory"("JobExecutionHistoryId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT h.*, p."Type", p."Name", p."IsRef", p."IsOut" FROM shared."JobExecutionHistoryDetail" h
            LEFT JOIN shared."JobDefinitionParameters" p ON p."Id" = h."JobDefinitionParametersId"
            WHERE h."JobExecutionHistoryId" = ($1->>''JobExecutionHistoryId'')::integer',
        jsonb_build_object('JobExecutionHistoryId', "JobExecutionHistoryId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
