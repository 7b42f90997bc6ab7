-- dbo.ChargeTo (ChargeTo) and its procedures.
CREATE TABLE "ChargeTo" (
    "Id" serial,
    "AccountId" integer NOT NULL,
    "CompanyId" integer,
    "DeliveryLocationId" integer,
    "Description" varchar,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ChargeTo_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "ChargeTo_Select"() || ' WHERE t."Id" = $1' USING "Id";
END
$$;

-- The charge-to of a name (case aside) in a company (no company: those of none), archived ones aside.
CREATE FUNCTION "ChargeTo_GetByNameAndCompany"("Name" varchar, "CompanyId" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "ChargeTo_Select"() || ' WHERE lower(t."Name") = lower($1) AND t."CompanyId" IS NOT DISTINCT FROM $2 AND NOT t."IsDeleted"' USING "Name", "CompanyId";
END
$$;

CREATE FUNCTION "ChargeTo_Insert"(INOUT "Id" integer, "AccountId" integer, "CompanyId" integer, "DeliveryLocationId" integer, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ChargeTo" ("AccountId", "CompanyId", "DeliveryLocationId", "Description", "Guid", "IsActive", "IsDeleted", "Name", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ChargeTo_Insert"."AccountId", "ChargeTo_Insert"."CompanyId", "ChargeTo_Insert"."DeliveryLocationId", "ChargeTo_Insert"."Description", "ChargeTo_Insert"."Guid", "ChargeTo_Insert"."IsActive", "ChargeTo_Insert"."IsDeleted", "ChargeTo_Insert"."Name", "ChargeTo_Insert"."CreatedBy", "ChargeTo_Insert"."CreatedOn", "ChargeTo_Insert"."ModifiedBy", "ChargeTo_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ChargeTo_Update"("Id" integer, "AccountId" integer, "CompanyId" integer, "DeliveryLocationId" integer, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ChargeTo" t SET "AccountId" = "ChargeTo_Update"."AccountId", "CompanyId" = "ChargeTo_Update"."CompanyId", "DeliveryLocationId" = "ChargeTo_Update"."DeliveryLocationId", "Description" = "ChargeTo_Update"."Description", "Guid" = "ChargeTo_Update"."Guid", "IsActive" = "ChargeTo_Update"."IsActive", "IsDeleted" = "ChargeTo_Update"."IsDeleted", "Name" = "ChargeTo_Update"."Name", "CreatedBy" = "ChargeTo_Update"."CreatedBy", "CreatedOn" = "ChargeTo_Update"."CreatedOn", "ModifiedBy" = "ChargeTo_Update"."ModifiedBy", "ModifiedOn" = "ChargeTo_Update"."ModifiedOn"
        WHERE t."Id" = "ChargeTo_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ChargeTo_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ChargeTo" t WHERE t."Id" = "ChargeTo_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The query that ChargeTo_Get and the lists below read their rows from.
CREATE FUNCTION "ChargeTo_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t.*, c."Name" AS "CompanyName", l."Guid" AS "DeliveryLocationGuid", l."Name" AS "DeliveryLocationName", s."TotalSpend", s."SpendThisPeriod" FROM "ChargeTo" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId" LEFT JOIN LATERAL "Account_Spend"(t."AccountId", (now() AT TIME ZONE ''UTC'')::timestamp) s ON true'
$$;

-- Charge-to accounts with their company, delivery location and their account's spend (Account_Spend): all, those in use, a company's
-- by name (archived ones with IncludeArchived).
CREATE FUNCTION "ChargeTo_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("ChargeTo_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "ChargeTo_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("ChargeTo_Select"() || ' WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "ChargeTo_GetByCompany"("CompanyId" integer, "Name" varchar, "IncludeArchived" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("ChargeTo_Select"() || ' WHERE t."CompanyId" = ($1->>''CompanyId'')::integer AND (($1->>''Name'')::varchar IS NULL OR t."Name" ILIKE ''%'' || ($1->>''Name'')::varchar || ''%'') AND (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDeleted")',
        jsonb_build_object('CompanyId', "CompanyId", 'Name', "Name", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- A page of the charge-tos whose ids are given (the lists below choose the ids).
CREATE FUNCTION "ChargeTo_Page"("Ids" integer[], "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ChargeTo_Select"() || ' WHERE t."Id" IN (SELECT jsonb_array_elements_text($1)::integer)',
        to_jsonb(coalesce("Ids", '{}')), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"')
$$;

-- The charge-tos of a delivery location, of a creator, of a budget account.
CREATE FUNCTION "ChargeTo_GetByDeliveryLocation"("DeliveryLocationId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t WHERE t."DeliveryLocationId" = $1), $2, $3, $4, $5)
$$;

CREATE FUNCTION "ChargeTo_GetByUserCreated"("CreatedById" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t WHERE t."CreatedBy" = $1), $2, $3, $4, $5)
$$;

CREATE FUNCTION "ChargeTo_GetByAccount"("AccountId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t WHERE t."AccountId" = $1), $2, $3, $4, $5)
$$;

-- The charge-tos in use whose name holds the term.
CREATE FUNCTION "ChargeTo_GetByAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t WHERE t."IsActive" AND NOT t."IsDeleted"
        AND t."Name" ILIKE '%' || $1 || '%'), $2, $3, $4, $5)
$$;

-- The charge-tos an order may take: those of its company (or of none) whose name or description holds
-- the search string; OnlyValid those in use (UserId is who asks).
CREATE FUNCTION "ChargeTo_GetByOrderSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "UserId" integer, "CompanyId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "ChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t
        WHERE ($1 IS NULL OR concat_ws(' ', t."Name", t."Description") ILIKE '%' || $1 || '%')
            AND (NOT coalesce($2, false) OR t."IsActive" AND NOT t."IsDeleted")
            AND ($4 IS NULL OR t."CompanyId" IS NULL OR t."CompanyId" = $4)), $5, $6, $7, $8)
$$;

-- The charge-tos a search finds: each given value narrows (name, description as parts; the delivery
-- location; the company; the search string in the name or description); Status 1 the active, 2 the
-- inactive; deleted ones only with IncludeArchived. Now and Offset (the site's hours from UTC) are not
-- read: the spend columns are read at the current time. Attributes and ImportedStatus narrow nothing
-- here; UserId is who asks.
CREATE FUNCTION "ChargeTo_GetBySearchParameters"("Name" varchar, "Description" varchar, "Status" integer, "DeliveryLocationId" integer,
    "IncludeArchived" boolean, "CompanyId" integer, "Now" timestamp, "Offset" integer, "UserId" integer, "Attributes" varchar,
    "SearchString" varchar, "ImportedStatus" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "ChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t
        WHERE ("Name" IS NULL OR t."Name" ILIKE '%' || "Name" || '%') AND ("Description" IS NULL OR t."Description" ILIKE '%' || "Description" || '%')
            AND ("DeliveryLocationId" IS NULL OR t."DeliveryLocationId" = "DeliveryLocationId") AND ("CompanyId" IS NULL OR t."CompanyId" = "CompanyId")
            AND ("SearchString" IS NULL OR concat_ws(' ', t."Name", t."Description") ILIKE '%' || "SearchString" || '%')
            AND ("Status" IS NULL OR "Status" NOT IN (1, 2) OR t."IsActive" = ("Status" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDeleted")), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;

-- The company's rows, not archived, that an integration run (its history's details' objects) did
-- not hold.
CREATE FUNCTION "ChargeTo_GetIntegrationNotExisting"("IntegrationHistoryId" integer, "CompanyCode" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "ChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t JOIN "Company" c ON c."Id" = t."CompanyId"
        WHERE c."Code" = $2 AND NOT t."IsDeleted"
            AND NOT EXISTS (SELECT 1 FROM "IntegrationHistoryDetail" d WHERE d."IntegrationHistoryId" = $1 AND d."ObjectId" = t."Id")), $3, $4, $5, $6);
END
$$;

-- qvChargeTo: each charge-to with its company, delivery location, the names of who created and
-- last changed it, and what its account has spent, in all and this month, at a time (Now plus the
-- site's Offset hours; now when not given).
CREATE FUNCTION "qvChargeTo_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT t."Id", t."Name" AS "ChargeName", t."Description" AS "ChargeDescription", t."CompanyId", c."Code" AS "CompanyCode", c."Name" AS "CompanyName",
            t."DeliveryLocationId", l."Name" AS "DeliveryLocationName", t."IsActive", t."IsDeleted" AS "IsDelete", t."CreatedOn", t."ModifiedOn",
            concat_ws('' '', cu."User_FirstName", cu."User_LastName") AS "CreatedByName", concat_ws('' '', mu."User_FirstName", mu."User_LastName") AS "ModifiedByName",
            s."TotalSpend" AS "TotalExpenditureWithCurrency", s."SpendThisPeriod" AS "MonthlyExpenditureWithCurrency"
        FROM "ChargeTo" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId"
            LEFT JOIN "User_Master" cu ON cu."User_Id" = t."CreatedBy" LEFT JOIN "User_Master" mu ON mu."User_Id" = t."ModifiedBy"
            LEFT JOIN LATERAL "Account_Spend"(t."AccountId", coalesce(($1->>''Now'')::timestamp + coalesce(($1->>''Offset'')::integer, 0) * interval ''1 hour'',
                (now() AT TIME ZONE ''UTC'')::timestamp)) s ON true'
$$;

CREATE FUNCTION "qvChargeTo_Page"("Ids" integer[], "Now" timestamp, "Offset" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text,
    "OrderDirection" integer, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvChargeTo_Select"() || ' WHERE t."Id" IN (SELECT jsonb_array_elements_text($1->''Ids'')::integer)',
        jsonb_build_object('Ids', coalesce("Ids", '{}'), 'Now', "Now", 'Offset', "Offset"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"ChargeName"')
$$;

-- All, those in use, and those a search finds (as ChargeTo_GetBySearchParameters: name, description,
-- company, the delivery location's name as a part (Location), StatusId 1 the active and 2 the
-- inactive, deleted ones only with IncludeArchived; Attributes and ImportedStatus narrow nothing
-- here; UserId is who asks).
CREATE FUNCTION "qvChargeTo_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t), NULL, NULL, $1, $2, $3, $4)
$$;

CREATE FUNCTION "qvChargeTo_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "qvChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t WHERE t."IsActive" AND NOT t."IsDeleted"), NULL, NULL, $1, $2, $3, $4)
$$;

CREATE FUNCTION "qvChargeTo_GetBySearchParameters"("ChargeToName" varchar, "Description" varchar, "CompanyId" integer, "Location" varchar,
    "StatusId" integer, "IncludeArchived" boolean, "UserId" integer, "Now" timestamp, "Offset" integer, "Attributes" varchar, "ImportedStatus" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    SELECT * INTO "RowCount", "Rows" FROM "qvChargeTo_Page"(ARRAY(SELECT t."Id" FROM "ChargeTo" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId"
        WHERE ("ChargeToName" IS NULL OR t."Name" ILIKE '%' || "ChargeToName" || '%') AND ("Description" IS NULL OR t."Description" ILIKE '%' || "Description" || '%')
            AND ("CompanyId" IS NULL OR t."CompanyId" = "CompanyId") AND ("Location" IS NULL OR l."Name" ILIKE '%' || "Location" || '%')
            AND ("StatusId" IS NULL OR "StatusId" NOT IN (1, 2) OR t."IsActive" = ("StatusId" = 1))
            AND (coalesce("IncludeArchived", false) OR NOT t."IsDeleted")), "Now", "Offset", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;
