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

CREATE FUNCTION shared."JobDefinition_Get"("Id" integer) RETURNS SETOF shared."JobDefinition"
LANGUAGE sql AS $$
    SELECT * FROM shared."JobDefinition" t WHERE t."Id" = "JobDefinition_Get"."Id"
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
