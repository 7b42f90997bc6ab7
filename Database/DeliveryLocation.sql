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

-- The delivery location of a name (case aside) in a company (no company: those of none), archived ones aside.
CREATE FUNCTION "DeliveryLocation_GetByNameAndCompany"("Name" varchar, "CompanyId" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "DeliveryLocation_Select"() || ' WHERE lower(t."Name") = lower($1) AND t."CompanyId" IS NOT DISTINCT FROM $2 AND NOT t."IsDeleted"' USING "Name", "CompanyId";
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

-- A page of the delivery locations whose ids are given (the lists below choose the ids).
CREATE FUNCTION "DeliveryLocation_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("DeliveryLocation_Select"() || ' WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"')
$$;

-- Whether a location passes the lists' common narrowing: the search string in its name, code or
-- address; OnlyValid the active ones not deleted; IsStorageLocation, when given, its kind.
CREATE FUNCTION "DeliveryLocation_Matches"(l "DeliveryLocation", "SearchString" varchar, "OnlyValid" boolean, "IsStorageLocation" boolean) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT ($2 IS NULL OR concat_ws(' ', l."Name", l."Code", l."Address") ILIKE '%' || $2 || '%')
        AND (NOT coalesce($3, false) OR l."IsActive" AND NOT l."IsDeleted")
        AND ($4 IS NULL OR l."IsStorageLocation" = $4)
$$;

-- The locations a user created (UserId is who asks).
CREATE FUNCTION "DeliveryLocation_GetByUserCreated"("CreatedByUserId" integer, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t WHERE t."CreatedBy" = $1), $3, $4, $5, $6)
$$;

-- The locations a search finds: each given value narrows (address, name, phone as parts; the type;
-- the company; the search string in the name, code or address); Status 1 the active, 2 the
-- inactive; deleted ones only with IncludeArchived. Attributes and ImportedStatus narrow nothing
-- here; UserId is who asks.
CREATE FUNCTION "DeliveryLocation_GetBySearchParameters"("Address" varchar, "Name" varchar, "Status" integer, "Phone" varchar, "Type" integer,
    "IncludeArchived" boolean, "Attributes" varchar, "CompanyId" integer, "UserId" integer, "SearchString" varchar, "ImportedStatus" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t
        WHERE ("Address" IS NULL OR t."Address" ILIKE '%' || "Address" || '%') AND ("Name" IS NULL OR t."Name" ILIKE '%' || "Name" || '%')
            AND ("Phone" IS NULL OR t."Phone" ILIKE '%' || "Phone" || '%') AND ("Type" IS NULL OR t."Type" = "Type")
            AND ("CompanyId" IS NULL OR t."CompanyId" = "CompanyId") AND "DeliveryLocation_Matches"(t, "SearchString", false, NULL)
            AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDeleted")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;

-- The locations in use whose name or code holds the term; IsStorageLocation, when given, of that
-- kind (UserId is who asks).
CREATE FUNCTION "DeliveryLocation_GetByAutocompleteTerm"("Term" varchar, "UserId" integer, "IsStorageLocation" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t
        WHERE concat_ws(' ', t."Name", t."Code") ILIKE '%' || $1 || '%' AND "DeliveryLocation_Matches"(t, NULL, true, $3)), $4, $5, $6, $7)
$$;

-- A department's delivery (DepartmentDeliveryLocation), supply (DepartmentSupplyLocation) and store
-- (DepartmentStoreLocation) locations that a search finds (UserId is who asks).
CREATE FUNCTION "DeliveryLocation_GetByDepartmentSearchParameters"("DepartmentId" integer, "SearchString" varchar, "OnlyValid" boolean, "UserId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t JOIN "DepartmentDeliveryLocation" d ON d."DeliveryLocationId" = t."Id"
        WHERE d."DepartmentId" = $1 AND "DeliveryLocation_Matches"(t, $2, $3, NULL)), $5, $6, $7, $8);
END
$$;

CREATE FUNCTION "DeliveryLocation_GetByDepartmentSupplySearchParameters"("DepartmentId" integer, "SearchString" varchar, "OnlyValid" boolean, "UserId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t JOIN "DepartmentSupplyLocation" d ON d."LocationId" = t."Id"
        WHERE d."DepartmentId" = $1 AND "DeliveryLocation_Matches"(t, $2, $3, NULL)), $5, $6, $7, $8);
END
$$;

CREATE FUNCTION "DeliveryLocation_GetByDepartmentStoreSearchParameters"("DepartmentId" integer, "SearchString" varchar, "OnlyValid" boolean, "UserId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t JOIN "DepartmentStoreLocation" d ON d."DeliveryLocationId" = t."Id"
        WHERE d."DepartmentId" = $1 AND "DeliveryLocation_Matches"(t, $2, $3, NULL)), $5, $6, $7, $8);
END
$$;

-- The locations an order may be delivered to: those of the order's department (all when none is
-- given) and company that a search finds; with a stockable item on the order, storage locations only.
CREATE FUNCTION "DeliveryLocation_GetByOrderSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "CompanyId" integer,
    "DepartmentId" integer, "StockableItemAddedToOrder" boolean, "IsStorageLocation" boolean,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t
        WHERE ("CompanyId" IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = "CompanyId")
            AND ("DepartmentId" IS NULL OR EXISTS (SELECT 1 FROM "DepartmentDeliveryLocation" d WHERE d."DeliveryLocationId" = t."Id" AND d."DepartmentId" = "DepartmentId"))
            AND (NOT coalesce("StockableItemAddedToOrder", false) OR t."IsStorageLocation")
            AND "DeliveryLocation_Matches"(t, "SearchString", "OnlyValid", "IsStorageLocation")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;

-- The locations a search finds for setting permissions; UseSpecialPermission and IsStorageLocation,
-- when given, narrow to that kind. Nothing in the code says how UserId would narrow them.
CREATE FUNCTION "DeliveryLocation_GetForPermissions"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "UseSpecialPermission" boolean,
    "IsStorageLocation" boolean, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t
        WHERE ($4 IS NULL OR t."UseSpecialPermission" = $4) AND "DeliveryLocation_Matches"(t, $1, $2, $5)), $6, $7, $8, $9)
$$;

-- The delivery locations of the user's department that a search finds, in use.
CREATE FUNCTION "DeliveryLocation_GetByUserSearchParameters"("SearchString" varchar, "UserId" integer, "IsStorageLocation" boolean,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t JOIN "DepartmentDeliveryLocation" d ON d."DeliveryLocationId" = t."Id"
        JOIN "User_Master" u ON u."User_Dept" = d."DepartmentId" WHERE u."User_Id" = $2 AND "DeliveryLocation_Matches"(t, $1, true, $3)), $4, $5, $6, $7);
END
$$;

-- The company's rows, not archived, that an integration run (its history's details' objects) did
-- not hold.
CREATE FUNCTION "DeliveryLocation_GetIntegrationNotExisting"("IntegrationHistoryId" integer, "CompanyCode" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "DeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t JOIN "Company" c ON c."Id" = t."CompanyId"
        WHERE c."Code" = $2 AND NOT t."IsDeleted"
            AND NOT EXISTS (SELECT 1 FROM "IntegrationHistoryDetail" d WHERE d."IntegrationHistoryId" = $1 AND d."ObjectId" = t."Id")), $3, $4, $5, $6);
END
$$;

-- qvDeliveryLocation: each location with its company and the names of who created and last changed
-- it (the table keeps the address as one text, so Street, City, State, Zip and Country are not
-- given). Its lists select as the DeliveryLocation lists of the same names.
CREATE FUNCTION "qvDeliveryLocation_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT t."Id", t."Name", t."Code", t."Address", t."Phone", t."Type", t."CompanyId", c."Code" AS "CompanyCode", c."Name" AS "CompanyName",
            t."IsActive", t."IsDeleted" AS "IsDelete", t."IsDefaultStockRoomSupplyLocation", t."ManagingDepartmentId", t."RequiresOutwardApproval",
            t."UseSpecialPermission", t."CreatedOn", t."ModifiedOn",
            concat_ws('' '', cu."User_FirstName", cu."User_LastName") AS "CreatedByName", concat_ws('' '', mu."User_FirstName", mu."User_LastName") AS "ModifiedByName"
        FROM "DeliveryLocation" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"
            LEFT JOIN "User_Master" cu ON cu."User_Id" = t."CreatedBy" LEFT JOIN "User_Master" mu ON mu."User_Id" = t."ModifiedBy"
        WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"')
$$;

CREATE FUNCTION "qvDeliveryLocation_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t), $1, $2, $3, $4)
$$;

CREATE FUNCTION "qvDeliveryLocation_GetAllValid"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t WHERE t."IsActive" AND NOT t."IsDeleted"), $2, $3, $4, $5)
$$;

CREATE FUNCTION "qvDeliveryLocation_GetByUserCreated"("CreatedByUserId" integer, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t WHERE t."CreatedBy" = $1), $3, $4, $5, $6)
$$;

-- For an order: the locations a search finds (no department or company is given here).
CREATE FUNCTION "qvDeliveryLocation_GetByOrderSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t WHERE "DeliveryLocation_Matches"(t, $1, $2, NULL)), $4, $5, $6, $7)
$$;

CREATE FUNCTION "qvDeliveryLocation_GetBySearchParameters"("Address" varchar, "Name" varchar, "Status" integer, "Phone" varchar, "Type" integer,
    "IncludeArchived" boolean, "UserId" integer, "CompanyId" integer, "Attributes" varchar, "ImportedStatus" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t
        WHERE ("Address" IS NULL OR t."Address" ILIKE '%' || "Address" || '%') AND ("Name" IS NULL OR t."Name" ILIKE '%' || "Name" || '%')
            AND ("Phone" IS NULL OR t."Phone" ILIKE '%' || "Phone" || '%') AND ("Type" IS NULL OR t."Type" = "Type")
            AND ("CompanyId" IS NULL OR t."CompanyId" = "CompanyId")
            AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDeleted")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;

CREATE FUNCTION "qvDeliveryLocation_GetByDepartmentSearchParameters"("DepartmentId" integer, "SearchString" varchar, "OnlyValid" boolean, "UserId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t JOIN "DepartmentDeliveryLocation" d ON d."DeliveryLocationId" = t."Id"
        WHERE d."DepartmentId" = $1 AND "DeliveryLocation_Matches"(t, $2, $3, NULL)), $5, $6, $7, $8);
END
$$;

CREATE FUNCTION "qvDeliveryLocation_GetByDepartmentSupplySearchParameters"("DepartmentId" integer, "SearchString" varchar, "OnlyValid" boolean, "UserId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t JOIN "DepartmentSupplyLocation" d ON d."LocationId" = t."Id"
        WHERE d."DepartmentId" = $1 AND "DeliveryLocation_Matches"(t, $2, $3, NULL)), $5, $6, $7, $8);
END
$$;

CREATE FUNCTION "qvDeliveryLocation_GetByAutocompleteTerm"("Term" varchar, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t
        WHERE concat_ws(' ', t."Name", t."Code") ILIKE '%' || $1 || '%' AND "DeliveryLocation_Matches"(t, NULL, true, NULL)), $3, $4, $5, $6)
$$;

CREATE FUNCTION "qvDeliveryLocation_GetForPermissions"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t WHERE "DeliveryLocation_Matches"(t, $1, $2, NULL)), $4, $5, $6, $7)
$$;

CREATE FUNCTION "qvDeliveryLocation_GetByUserSearchParameters"("SearchString" varchar, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "qvDeliveryLocation_Page"(ARRAY(SELECT t."Id" FROM "DeliveryLocation" t JOIN "DepartmentDeliveryLocation" d ON d."DeliveryLocationId" = t."Id"
        JOIN "User_Master" u ON u."User_Dept" = d."DepartmentId" WHERE u."User_Id" = $2 AND "DeliveryLocation_Matches"(t, $1, true, NULL)), $3, $4, $5, $6);
END
$$;
