-- stockroom.StockRequisitionReason (StockRequisitionReason) and its procedures.
CREATE TABLE stockroom."StockRequisitionReason" (
    "Id" serial,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "Type" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."StockRequisitionReason_Get"("Id" integer) RETURNS SETOF stockroom."StockRequisitionReason"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockRequisitionReason" t WHERE t."Id" = "StockRequisitionReason_Get"."Id"
$$;

CREATE FUNCTION stockroom."StockRequisitionReason_Insert"(INOUT "Id" integer, "IsDeleted" boolean, "Name" varchar, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockRequisitionReason" ("IsDeleted", "Name", "Type", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("StockRequisitionReason_Insert"."IsDeleted", "StockRequisitionReason_Insert"."Name", "StockRequisitionReason_Insert"."Type", "StockRequisitionReason_Insert"."CreatedBy", "StockRequisitionReason_Insert"."CreatedOn", "StockRequisitionReason_Insert"."ModifiedBy", "StockRequisitionReason_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockRequisitionReason_Update"("Id" integer, "IsDeleted" boolean, "Name" varchar, "Type" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockRequisitionReason" t SET "IsDeleted" = "StockRequisitionReason_Update"."IsDeleted", "Name" = "StockRequisitionReason_Update"."Name", "Type" = "StockRequisitionReason_Update"."Type", "CreatedBy" = "StockRequisitionReason_Update"."CreatedBy", "CreatedOn" = "StockRequisitionReason_Update"."CreatedOn", "ModifiedBy" = "StockRequisitionReason_Update"."ModifiedBy", "ModifiedOn" = "StockRequisitionReason_Update"."ModifiedOn"
        WHERE t."Id" = "StockRequisitionReason_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockRequisitionReason_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockRequisitionReason" t WHERE t."Id" = "StockRequisitionReason_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Every row.
CREATE FUNCTION stockroom."StockRequisitionReason_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockRequisitionReason" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The reasons of a requisition type, not deleted.
CREATE FUNCTION stockroom."StockRequisitionReason_GetByType"("Type" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."StockRequisitionReason" t' || ' WHERE t."Type" = ($1->>''Type'')::integer AND NOT t."IsDeleted"',
        jsonb_build_object('Type', "Type"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
