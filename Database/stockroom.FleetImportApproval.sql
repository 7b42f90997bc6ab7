-- stockroom.FleetImportApproval (FleetImportApproval) and its procedures.
CREATE TABLE stockroom."FleetImportApproval" (
    "Id" serial,
    "ApprovalType" integer NOT NULL,
    "Date" timestamp NOT NULL,
    "FleetImportId" integer NOT NULL,
    "Notes" varchar,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetImportApproval_Get"("Id" integer) RETURNS SETOF stockroom."FleetImportApproval"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetImportApproval" t WHERE t."Id" = "FleetImportApproval_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetImportApproval_Insert"(INOUT "Id" integer, "ApprovalType" integer, "Date" timestamp, "FleetImportId" integer, "Notes" varchar, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetImportApproval" ("ApprovalType", "Date", "FleetImportId", "Notes", "UserId")
        VALUES ("FleetImportApproval_Insert"."ApprovalType", "FleetImportApproval_Insert"."Date", "FleetImportApproval_Insert"."FleetImportId", "FleetImportApproval_Insert"."Notes", "FleetImportApproval_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetImportApproval_Update"("Id" integer, "ApprovalType" integer, "Date" timestamp, "FleetImportId" integer, "Notes" varchar, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetImportApproval" t SET "ApprovalType" = "FleetImportApproval_Update"."ApprovalType", "Date" = "FleetImportApproval_Update"."Date", "FleetImportId" = "FleetImportApproval_Update"."FleetImportId", "Notes" = "FleetImportApproval_Update"."Notes", "UserId" = "FleetImportApproval_Update"."UserId"
        WHERE t."Id" = "FleetImportApproval_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetImportApproval_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetImportApproval" t WHERE t."Id" = "FleetImportApproval_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
