-- shared.JobDefinition (ShJobDefinition) and its procedures.
CREATE TABLE shared."JobDefinition" (
    "Id" serial,
    "Name" varchar,
    "Assembly" varchar,
    "Namespace" varchar,
    "Class" varchar,
    "Method" varchar,
    "LogLevel" varchar,
    "ScheduleId" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsArchived" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- A definition with its schedule's dates and its recurrence's fields (ShJobDefinition's virtual
-- columns). The functions that read it are plpgsql: the schedule tables load after this file.
CREATE TYPE shared."JobDefinitionRow" AS ("Id" integer, "Name" varchar, "Assembly" varchar, "Namespace" varchar,
    "Class" varchar, "Method" varchar, "LogLevel" varchar, "ScheduleId" integer, "IsActive" boolean, "IsArchived" boolean,
    "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, "Sec" varchar, "Min" varchar,
    "Hour" varchar, "Day" varchar, "DayOfWeek" varchar, "Month" varchar, "StartDate" timestamp, "EndDate" timestamp);

CREATE FUNCTION shared."JobDefinition_Rows"() RETURNS SETOF shared."JobDefinitionRow"
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT j.*, r."Sec", r."Min", r."Hour", r."Day", r."DayOfWeek", r."Month", s."StartDate", s."EndDate"
        FROM shared."JobDefinition" j LEFT JOIN shared."Schedule" s ON s."Id" = j."ScheduleId"
            LEFT JOIN shared."ScheduleRecurrence" r ON r."Id" = s."ScheduleRecurrenceId";
END
$$;

CREATE FUNCTION shared."JobDefinition_Get"("Id" integer) RETURNS SETOF shared."JobDefinitionRow"
LANGUAGE sql AS $$
    SELECT * FROM shared."JobDefinition_Rows"() j WHERE j."Id" = "JobDefinition_Get"."Id"
$$;

-- ShJobDefinition.ByName.
CREATE FUNCTION shared."JobDefinition_GetByName"("Name" varchar) RETURNS SETOF shared."JobDefinitionRow"
LANGUAGE sql AS $$
    SELECT * FROM shared."JobDefinition_Rows"() j WHERE j."Name" = "JobDefinition_GetByName"."Name" ORDER BY j."Id" LIMIT 1
$$;

-- ShJobDefinitionCollection's pages (paging as in shared.Schedule_GetAll, by Id unless another
-- order is given): all, those the batch engine runs, and those of a name with the include-active
-- and include-archived flags.
CREATE FUNCTION shared."JobDefinition_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."JobDefinition_Rows"() j',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- What the batch engine runs: active, unarchived definitions whose schedule is active.
CREATE FUNCTION shared."JobDefinition_GetAllByBatchEngine"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."JobDefinition_Rows"() j WHERE j."IsActive" AND NOT j."IsArchived" AND EXISTS (SELECT 1 FROM shared."Schedule" s WHERE s."Id" = j."ScheduleId" AND s."IsActive")',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- A search: the name (part of it, any case; all when null), active definitions when IncludeActive,
-- archived ones when IncludeArchived (inactive unarchived ones always).
CREATE FUNCTION shared."JobDefinition_GetBySearchParameters"("Name" varchar, "IncludeActive" boolean, "IncludeArchived" boolean,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."JobDefinition_Rows"() j WHERE (($1->>''Name'')::varchar IS NULL OR j."Name" ILIKE ''%'' || ($1->>''Name'')::varchar || ''%'') AND CASE WHEN j."IsArchived" THEN coalesce(($1->>''IncludeArchived'')::boolean, false)
            WHEN j."IsActive" THEN coalesce(($1->>''IncludeActive'')::boolean, true) ELSE true END',
        jsonb_build_object('Name', "Name", 'IncludeActive', "IncludeActive", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."JobDefinition_Insert"(INOUT "Id" integer, "Name" varchar, "Assembly" varchar, "Namespace" varchar, "Class" varchar, "Method" varchar, "LogLevel" varchar, "ScheduleId" integer, "IsActive" boolean, "IsArchived" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."JobDefinition" ("Name", "Assembly", "Namespace", "Class", "Method", "LogLevel", "ScheduleId", "IsActive", "IsArchived", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("JobDefinition_Insert"."Name", "JobDefinition_Insert"."Assembly", "JobDefinition_Insert"."Namespace", "JobDefinition_Insert"."Class", "JobDefinition_Insert"."Method", "JobDefinition_Insert"."LogLevel", "JobDefinition_Insert"."ScheduleId", "JobDefinition_Insert"."IsActive", "JobDefinition_Insert"."IsArchived", "JobDefinition_Insert"."CreatedBy", "JobDefinition_Insert"."CreatedOn", "JobDefinition_Insert"."ModifiedBy", "JobDefinition_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."JobDefinition_Update"("Id" integer, "Name" varchar, "Assembly" varchar, "Namespace" varchar, "Class" varchar, "Method" varchar, "LogLevel" varchar, "ScheduleId" integer, "IsActive" boolean, "IsArchived" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."JobDefinition" t SET "Name" = "JobDefinition_Update"."Name", "Assembly" = "JobDefinition_Update"."Assembly", "Namespace" = "JobDefinition_Update"."Namespace", "Class" = "JobDefinition_Update"."Class", "Method" = "JobDefinition_Update"."Method", "LogLevel" = "JobDefinition_Update"."LogLevel", "ScheduleId" = "JobDefinition_Update"."ScheduleId", "IsActive" = "JobDefinition_Update"."IsActive", "IsArchived" = "JobDefinition_Update"."IsArchived", "CreatedBy" = "JobDefinition_Update"."CreatedBy", "CreatedOn" = "JobDefinition_Update"."CreatedOn", "ModifiedBy" = "JobDefinition_Update"."ModifiedBy", "ModifiedOn" = "JobDefinition_Update"."ModifiedOn"
        WHERE t."Id" = "JobDefinition_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."JobDefinition_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."JobDefinition" t WHERE t."Id" = "JobDefinition_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
