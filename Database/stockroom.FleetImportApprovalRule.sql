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
