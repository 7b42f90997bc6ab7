-- stockroom.FleetAssignmentReason (FleetAssignmentReason) and its procedures.
CREATE TABLE stockroom."FleetAssignmentReason" (
    "Id" serial,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "Type" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetAssignmentReason_Get"("Id" integer) RETURNS SETOF stockroom."FleetAssignmentReason"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetAssignmentReason" t WHERE t."Id" = "FleetAssignmentReason_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetAssignmentReason_Insert"(INOUT "Id" integer, "IsDeleted" boolean, "Name" varchar, "Type" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetAssignmentReason" ("IsDeleted", "Name", "Type")
        VALUES ("FleetAssignmentReason_Insert"."IsDeleted", "FleetAssignmentReason_Insert"."Name", "FleetAssignmentReason_Insert"."Type")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetAssignmentReason_Update"("Id" integer, "IsDeleted" boolean, "Name" varchar, "Type" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetAssignmentReason" t SET "IsDeleted" = "FleetAssignmentReason_Update"."IsDeleted", "Name" = "FleetAssignmentReason_Update"."Name", "Type" = "FleetAssignmentReason_Update"."Type"
        WHERE t."Id" = "FleetAssignmentReason_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetAssignmentReason_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetAssignmentReason" t WHERE t."Id" = "FleetAssignmentReason_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetAssignmentReason_GetByType"("Type" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetAssignmentReason" t' || ' WHERE t."Type" = ($1->>''Type'')::integer AND NOT t."IsDeleted"',
        jsonb_build_object('Type', "Type"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Name'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentReason_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetAssignmentReason" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Name'), "OrderDirection") p;
END
$$;
