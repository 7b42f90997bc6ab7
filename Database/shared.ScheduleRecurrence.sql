-- shared.ScheduleRecurrence (ShScheduleRecurrence) and its procedures.
CREATE TABLE shared."ScheduleRecurrence" (
    "Id" serial,
    "Sec" varchar,
    "Min" varchar,
    "Hour" varchar,
    "Day" varchar,
    "Month" varchar,
    "DayOfWeek" varchar,
    "NumberOfRepeats" integer,
    "IsActive" boolean NOT NULL,
    "IsArchived" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."ScheduleRecurrence_Get"("Id" integer) RETURNS SETOF shared."ScheduleRecurrence"
LANGUAGE sql AS $$
    SELECT * FROM shared."ScheduleRecurrence" t WHERE t."Id" = "ScheduleRecurrence_Get"."Id"
$$;

CREATE FUNCTION shared."ScheduleRecurrence_Insert"(INOUT "Id" integer, "Sec" varchar, "Min" varchar, "Hour" varchar, "Day" varchar, "Month" varchar, "DayOfWeek" varchar, "NumberOfRepeats" integer, "IsActive" boolean, "IsArchived" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."ScheduleRecurrence" ("Sec", "Min", "Hour", "Day", "Month", "DayOfWeek", "NumberOfRepeats", "IsActive", "IsArchived", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ScheduleRecurrence_Insert"."Sec", "ScheduleRecurrence_Insert"."Min", "ScheduleRecurrence_Insert"."Hour", "ScheduleRecurrence_Insert"."Day", "ScheduleRecurrence_Insert"."Month", "ScheduleRecurrence_Insert"."DayOfWeek", "ScheduleRecurrence_Insert"."NumberOfRepeats", "ScheduleRecurrence_Insert"."IsActive", "ScheduleRecurrence_Insert"."IsArchived", "ScheduleRecurrence_Insert"."CreatedBy", "ScheduleRecurrence_Insert"."CreatedOn", "ScheduleRecurrence_Insert"."ModifiedBy", "ScheduleRecurrence_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."ScheduleRecurrence_Update"("Id" integer, "Sec" varchar, "Min" varchar, "Hour" varchar, "Day" varchar, "Month" varchar, "DayOfWeek" varchar, "NumberOfRepeats" integer, "IsActive" boolean, "IsArchived" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."ScheduleRecurrence" t SET "Sec" = "ScheduleRecurrence_Update"."Sec", "Min" = "ScheduleRecurrence_Update"."Min", "Hour" = "ScheduleRecurrence_Update"."Hour", "Day" = "ScheduleRecurrence_Update"."Day", "Month" = "ScheduleRecurrence_Update"."Month", "DayOfWeek" = "ScheduleRecurrence_Update"."DayOfWeek", "NumberOfRepeats" = "ScheduleRecurrence_Update"."NumberOfRepeats", "IsActive" = "ScheduleRecurrence_Update"."IsActive", "IsArchived" = "ScheduleRecurrence_Update"."IsArchived", "CreatedBy" = "ScheduleRecurrence_Update"."CreatedBy", "CreatedOn" = "ScheduleRecurrence_Update"."CreatedOn", "ModifiedBy" = "ScheduleRecurrence_Update"."ModifiedBy", "ModifiedOn" = "ScheduleRecurrence_Update"."ModifiedOn"
        WHERE t."Id" = "ScheduleRecurrence_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."ScheduleRecurrence_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."ScheduleRecurrence" t WHERE t."Id" = "ScheduleRecurrence_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ShScheduleRecurrenceCollection.All: every recurrence; paging as in shared.Schedule_GetAll.
CREATE FUNCTION shared."ScheduleRecurrence_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."ScheduleRecurrence"', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
