-- dbo.DeliveryLocation (DeliveryLocation) and its procedures.
CREATE TABLE "DeliveryLocation" (
    "Id" serial,
    "Address" varchar,
    "Code" varchar,
    "CompanyId" integer,
    "CustomAddress" varchar,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDefaultStockRoomSupplyLocation" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "IsStorageLocation" boolean NOT NULL,
    "ManagingDepartmentId" integer,
    "Name" varchar,
    "Phone" varchar,
    "RequiresOutwardApproval" boolean NOT NULL,
    "Type" integer NOT NULL,
    "UseSpecialPermission" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DeliveryLocation_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "DeliveryLocation_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

CREATE FUNCTION "DeliveryLocation_Insert"(INOUT "Id" integer, "Address" varchar, "Code" varchar, "CompanyId" integer, "CustomAddress" varchar, "Guid" uuid, "IsActive" boolean, "IsDefaultStockRoomSupplyLocation" boolean, "IsDeleted" boolean, "IsStorageLocation" boolean, "ManagingDepartmentId" integer, "Name" varchar, "Phone" varchar, "RequiresOutwardApproval" boolean, "Type" integer, "UseSpecialPermission" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "DeliveryLocation" ("Address", "Code", "CompanyId", "CustomAddress", "Guid", "IsActive", "IsDefaultStockRoomSupplyLocation", "IsDeleted", "IsStorageLocation", "ManagingDepartmentId", "Name", "Phone", "RequiresOutwardApproval", "Type", "UseSpecialPermission", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("DeliveryLocation_Insert"."Address", "DeliveryLocation_Insert"."Code", "DeliveryLocation_Insert"."CompanyId", "DeliveryLocation_Insert"."CustomAddress", "DeliveryLocation_Insert"."Guid", "DeliveryLocation_Insert"."IsActive", "DeliveryLocation_Insert"."IsDefaultStockRoomSupplyLocation", "DeliveryLocation_Insert"."IsDeleted", "DeliveryLocation_Insert"."IsStorageLocation", "DeliveryLocation_Insert"."ManagingDepartmentId", "DeliveryLocation_Insert"."Name", "DeliveryLocation_Insert"."Phone", "DeliveryLocation_Insert"."RequiresOutwardApproval", "DeliveryLocation_Insert"."Type", "DeliveryLocation_Insert"."UseSpecialPermission", "DeliveryLocation_Insert"."CreatedBy", "DeliveryLocation_Insert"."CreatedOn", "DeliveryLocation_Insert"."ModifiedBy", "DeliveryLocation_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "DeliveryLocation_Update"("Id" integer, "Address" varchar, "Code" varchar, "CompanyId" integer, "CustomAddress" varchar, "Guid" uuid, "IsActive" boolean, "IsDefaultStockRoomSupplyLocation" boolean, "IsDeleted" boolean, "IsStorageLocation" boolean, "ManagingDepartmentId" integer, "Name" varchar, "Phone" varchar, "RequiresOutwardApproval" boolean, "Type" integer, "UseSpecialPermission" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "DeliveryLocation" t SET "Address" = "DeliveryLocation_Update"."Address", "Code" = "DeliveryLocation_Update"."Code", "CompanyId" = "DeliveryLocation_Update"."CompanyId", "CustomAddress" = "DeliveryLocation_Update"."CustomAddress", "Guid" = "DeliveryLocation_Update"."Guid", "IsActive" = "DeliveryLocation_Update"."IsActive", "IsDefaultStockRoomSupplyLocation" = "DeliveryLocation_Update"."IsDefaultStockRoomSupplyLocation", "IsDeleted" = "DeliveryLocation_Update"."IsDeleted", "IsStorageLocation" = "DeliveryLocation_Update"."IsStorageLocation", "ManagingDepartmentId" = "DeliveryLocation_Update"."ManagingDepartmentId", "Name" = "DeliveryLocation_Update"."Name", "Phone" = "DeliveryLocation_Update"."Phone", "RequiresOutwardApproval" = "DeliveryLocation_Update"."RequiresOutwardApproval", "Type" = "DeliveryLocation_Update"."Type", "UseSpecialPermission" = "DeliveryLocation_Update"."UseSpecialPermission", "CreatedBy" = "DeliveryLocation_Update"."CreatedBy", "CreatedOn" = "DeliveryLocation_Update"."CreatedOn", "ModifiedBy" = "DeliveryLocation_Update"."ModifiedBy", "ModifiedOn" = "DeliveryLocation_Update"."ModifiedOn"
        WHERE t."Id" = "DeliveryLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "DeliveryLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "DeliveryLocation" t WHERE t."Id" = "DeliveryLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that DeliveryLocation_Get and the lists below read their rows from.
CREATE FUNCTION "DeliveryLocation_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Name" AS "CompanyName", t."Address" AS "DeliveryLocationAddress", t."Address" AS "SupplyLocationAddress", m."Name" AS "ManagingDepartmentName" FROM "DeliveryLocation" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" LEFT JOIN "Department" m ON m."Id" = t."ManagingDepartmentId"'
$$;

-- Delivery locations with their company, managing department and address (as a delivery and a
-- supply location): all, and those in use
-- (UserId is who asks).
CREATE FUNCTION "DeliveryLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DeliveryLocation_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "DeliveryLocation_GetAllValid"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("DeliveryLocation_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;
