-- shared.Schedule (009's ShSchedule, ShScheduleCollection) and its procedures.
CREATE TABLE shared."Schedule" (
    "Id" serial PRIMARY KEY,
    "StartDate" timestamp NOT NULL,
    "EndDate" timestamp,
    "Duration" numeric(18, 2),
    "IsActive" boolean NOT NULL,
    "IsArchived" boolean NOT NULL,
    "ScheduleRecurrenceId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp
);

CREATE FUNCTION shared."Schedule_Get"("Id" integer) RETURNS SETOF shared."Schedule"
LANGUAGE sql AS $$
    SELECT * FROM shared."Schedule" s WHERE s."Id" = "Schedule_Get"."Id"
$$;

-- The collection's page: PageNumber from 1, RowsPerPage -1 (or 0) for all rows, OrderBy a column (Id
-- when null), OrderDirection 1 ascending or 2 descending; RowCount is every row.
CREATE FUNCTION shared."Schedule_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."Schedule"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."Schedule_Insert"(INOUT "Id" integer, "StartDate" timestamp, "EndDate" timestamp,
    "Duration" numeric, "IsActive" boolean, "IsArchived" boolean, "ScheduleRecurrenceId" integer,
    "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp,
    OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."Schedule" ("StartDate", "EndDate", "Duration", "IsActive", "IsArchived",
            "ScheduleRecurrenceId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StartDate", "EndDate", "Duration", "IsActive", "IsArchived", "ScheduleRecurrenceId",
            "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."Schedule_Update"("Id" integer, "StartDate" timestamp, "EndDate" timestamp,
    "Duration" numeric, "IsActive" boolean, "IsArchived" boolean, "ScheduleRecurrenceId" integer,
    "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp,
    OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (
        UPDATE shared."Schedule" SET "StartDate" = "Schedule_Update"."StartDate",
                "EndDate" = "Schedule_Update"."EndDate", "Duration" = "Schedule_Update"."Duration",
                "IsActive" = "Schedule_Update"."IsActive", "IsArchived" = "Schedule_Update"."IsArchived",
                "ScheduleRecurrenceId" = "Schedule_Update"."ScheduleRecurrenceId",
                "ModifiedBy" = "Schedule_Update"."ModifiedBy", "ModifiedOn" = "Schedule_Update"."ModifiedOn"
            WHERE "Schedule"."Id" = "Schedule_Update"."Id"
            RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."Schedule_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."Schedule" s WHERE s."Id" = "Schedule_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
