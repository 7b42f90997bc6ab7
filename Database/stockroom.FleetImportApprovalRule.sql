-- stockroom.FleetImportApprovalRule (FleetImportApprovalRule) and its procedures.
CREATE TABLE stockroom."FleetImportApprovalRule" (
    "Id" serial,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "NumberOfApproversRequired" integer NOT NULL,
    "NumberOfSupplierApproversRequired" integer NOT NULL,
    "Threshold" numeric NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetImportApprovalRule_Get"("Id" integer) RETURNS SETOF stockroom."FleetImportApprovalRule"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetImportApprovalRule" t WHERE t."Id" = "FleetImportApprovalRule_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetImportApprovalRule_Insert"(INOUT "Id" integer, "IsActive" boolean, "IsDeleted" boolean, "NumberOfApproversRequired" integer, "NumberOfSupplierApproversRequired" integer, "Threshold" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetImportApprovalRule" ("IsActive", "IsDeleted", "NumberOfApproversRequired", "NumberOfSupplierApproversRequired", "Threshold", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("FleetImportApprovalRule_Insert"."IsActive", "FleetImportApprovalRule_Insert"."IsDeleted", "FleetImportApprovalRule_Insert"."NumberOfApproversRequired", "FleetImportApprovalRule_Insert"."NumberOfSupplierApproversRequired", "FleetImportApprovalRule_Insert"."Threshold", "FleetImportApprovalRule_Insert"."CreatedBy", "FleetImportApprovalRule_Insert"."CreatedOn", "FleetImportApprovalRule_Insert"."ModifiedBy", "FleetImportApprovalRule_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetImportApprovalRule_Update"("Id" integer, "IsActive" boolean, "IsDeleted" boolean, "NumberOfApproversRequired" integer, "NumberOfSupplierApproversRequired" integer, "Threshold" numeric, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetImportApprovalRule" t SET "IsActive" = "FleetImportApprovalRule_Update"."IsActive", "IsDeleted" = "FleetImportApprovalRule_Update"."IsDeleted", "NumberOfApproversRequired" = "FleetImportApprovalRule_Update"."NumberOfApproversRequired", "NumberOfSupplierApproversRequired" = "FleetImportApprovalRule_Update"."NumberOfSupplierApproversRequired", "Threshold" = "FleetImportApprovalRule_Update"."Threshold", "CreatedBy" = "FleetImportApprovalRule_Update"."CreatedBy", "CreatedOn" = "FleetImportApprovalRule_Update"."CreatedOn", "ModifiedBy" = "FleetImportApprovalRule_Update"."ModifiedBy", "ModifiedOn" = "FleetImportApprovalRule_Update"."ModifiedOn"
        WHERE t."Id" = "FleetImportApprovalRule_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetImportApprovalRule_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetImportApprovalRule" t WHERE t."Id" = "FleetImportApprovalRule_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The rule for imports at an amount: the active one of the highest threshold the amount reaches.
CREATE FUNCTION stockroom."FleetImportApprovalRule_GetByThreshold"("Threshold" numeric) RETURNS SETOF stockroom."FleetImportApprovalRule"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetImportApprovalRule" t
    WHERE t."IsActive" AND NOT t."IsDeleted" AND t."Threshold" <= "FleetImportApprovalRule_GetByThreshold"."Threshold"
    ORDER BY t."Threshold" DESC, t."Id" DESC LIMIT 1
$$;

CREATE FUNCTION stockroom."FleetImportApprovalRule_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetImportApprovalRule" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Threshold'), "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetImportApprovalRule_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetImportApprovalRule" t' || ' WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Threshold'), "OrderDirection") p;
END
$$;

-- The rules matching each given value (Status is IsActive); archived (deleted) rules only when
-- IncludeArchived. The sort keys the service layer sends are lower case: matched to the column.
CREATE FUNCTION stockroom."FleetImportApprovalRule_GetBySearchParameters"("Threshold" numeric, "NumberOfApproversRequired" integer,
    "NumberOfSupplierApproversRequired" integer, "Status" boolean, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"($q$SELECT * FROM stockroom."FleetImportApprovalRule" t
        WHERE (($1->>'Threshold')::numeric IS NULL OR t."Threshold" = ($1->>'Threshold')::numeric)
            AND (($1->>'NumberOfApproversRequired')::integer IS NULL OR t."NumberOfApproversRequired" = ($1->>'NumberOfApproversRequired')::integer)
            AND (($1->>'NumberOfSupplierApproversRequired')::integer IS NULL OR t."NumberOfSupplierApproversRequired" = ($1->>'NumberOfSupplierApproversRequired')::integer)
            AND (($1->>'Status')::boolean IS NULL OR t."IsActive" = ($1->>'Status')::boolean)
            AND (coalesce(($1->>'IncludeArchived')::boolean, false) OR NOT t."IsDeleted")$q$,
        jsonb_build_object('Threshold', "Threshold", 'NumberOfApproversRequired', "NumberOfApproversRequired",
            'NumberOfSupplierApproversRequired', "NumberOfSupplierApproversRequired", 'Status', "Status", 'IncludeArchived', "IncludeArchived"),
        "PageNumber", "RowsPerPage", (SELECT c.column_name::text FROM information_schema.columns c WHERE c.table_schema = 'stockroom'
            AND c.table_name = 'FleetImportApprovalRule' AND lower(c.column_name) = lower("OrderBy")), "OrderDirection", '"Threshold"') p;
END
$$;
