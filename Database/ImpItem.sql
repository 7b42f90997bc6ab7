-- dbo.ImpItem (ImpItem) and its procedures.
CREATE TABLE "ImpItem" (
    "Id" serial,
    "CategoryCode" varchar,
    "CompanyCode" varchar,
    "Description" varchar,
    "ErrorMessage" varchar,
    "GeneralLedger" varchar,
    "ImpItemAction" varchar,
    "ImpSupplierItemAction" varchar,
    "IsActive" varchar,
    "IsArchive" varchar,
    "IsValidated" boolean NOT NULL,
    "Maker" varchar,
    "Name" varchar,
    "Price" varchar,
    "RemoveSupplierItem" varchar,
    "SupplierDefaultCode" varchar,
    "SupplierItemCode" varchar,
    "SupplierItemDescription" varchar,
    "SupplierName" varchar,
    "Tax" varchar,
    "UnitOfMeasure" varchar,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid: no error message, as the import lists give it.
CREATE FUNCTION "ImpItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid" FROM "ImpItem" i WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpItem_Insert"(INOUT "Id" integer, "CategoryCode" varchar, "CompanyCode" varchar, "Description" varchar, "ErrorMessage" varchar, "GeneralLedger" varchar, "ImpItemAction" varchar, "ImpSupplierItemAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, "Maker" varchar, "Name" varchar, "Price" varchar, "RemoveSupplierItem" varchar, "SupplierDefaultCode" varchar, "SupplierItemCode" varchar, "SupplierItemDescription" varchar, "SupplierName" varchar, "Tax" varchar, "UnitOfMeasure" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpItem" ("CategoryCode", "CompanyCode", "Description", "ErrorMessage", "GeneralLedger", "ImpItemAction", "ImpSupplierItemAction", "IsActive", "IsArchive", "IsValidated", "Maker", "Name", "Price", "RemoveSupplierItem", "SupplierDefaultCode", "SupplierItemCode", "SupplierItemDescription", "SupplierName", "Tax", "UnitOfMeasure")
        VALUES ("ImpItem_Insert"."CategoryCode", "ImpItem_Insert"."CompanyCode", "ImpItem_Insert"."Description", "ImpItem_Insert"."ErrorMessage", "ImpItem_Insert"."GeneralLedger", "ImpItem_Insert"."ImpItemAction", "ImpItem_Insert"."ImpSupplierItemAction", "ImpItem_Insert"."IsActive", "ImpItem_Insert"."IsArchive", "ImpItem_Insert"."IsValidated", "ImpItem_Insert"."Maker", "ImpItem_Insert"."Name", "ImpItem_Insert"."Price", "ImpItem_Insert"."RemoveSupplierItem", "ImpItem_Insert"."SupplierDefaultCode", "ImpItem_Insert"."SupplierItemCode", "ImpItem_Insert"."SupplierItemDescription", "ImpItem_Insert"."SupplierName", "ImpItem_Insert"."Tax", "ImpItem_Insert"."UnitOfMeasure")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpItem_Update"("Id" integer, "CategoryCode" varchar, "CompanyCode" varchar, "Description" varchar, "ErrorMessage" varchar, "GeneralLedger" varchar, "ImpItemAction" varchar, "ImpSupplierItemAction" varchar, "IsActive" varchar, "IsArchive" varchar, "IsValidated" boolean, "Maker" varchar, "Name" varchar, "Price" varchar, "RemoveSupplierItem" varchar, "SupplierDefaultCode" varchar, "SupplierItemCode" varchar, "SupplierItemDescription" varchar, "SupplierName" varchar, "Tax" varchar, "UnitOfMeasure" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpItem" t SET "CategoryCode" = "ImpItem_Update"."CategoryCode", "CompanyCode" = "ImpItem_Update"."CompanyCode", "Description" = "ImpItem_Update"."Description", "ErrorMessage" = "ImpItem_Update"."ErrorMessage", "GeneralLedger" = "ImpItem_Update"."GeneralLedger", "ImpItemAction" = "ImpItem_Update"."ImpItemAction", "ImpSupplierItemAction" = "ImpItem_Update"."ImpSupplierItemAction", "IsActive" = "ImpItem_Update"."IsActive", "IsArchive" = "ImpItem_Update"."IsArchive", "IsValidated" = "ImpItem_Update"."IsValidated", "Maker" = "ImpItem_Update"."Maker", "Name" = "ImpItem_Update"."Name", "Price" = "ImpItem_Update"."Price", "RemoveSupplierItem" = "ImpItem_Update"."RemoveSupplierItem", "SupplierDefaultCode" = "ImpItem_Update"."SupplierDefaultCode", "SupplierItemCode" = "ImpItem_Update"."SupplierItemCode", "SupplierItemDescription" = "ImpItem_Update"."SupplierItemDescription", "SupplierName" = "ImpItem_Update"."SupplierName", "Tax" = "ImpItem_Update"."Tax", "UnitOfMeasure" = "ImpItem_Update"."UnitOfMeasure"
        WHERE t."Id" = "ImpItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpItem" t WHERE t."Id" = "ImpItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The staged import rows: all of them, those whose ids are in a comma-separated list, and those
-- the import's checks found an error in (ErrorMessage set); IsValid as ImpItem_Get gives it.
CREATE FUNCTION "ImpItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.*, t."ErrorMessage" IS NULL AS "IsValid" FROM "ImpItem" t', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpItem_GetByIdCollection"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "IdCollection" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.*, t."ErrorMessage" IS NULL AS "IsValid" FROM "ImpItem" t WHERE t."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpItem_GetByError"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t.*, t."ErrorMessage" IS NULL AS "IsValid" FROM "ImpItem" t WHERE coalesce(t."ErrorMessage", '''') <> ''''', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
