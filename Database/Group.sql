-- dbo.Group (Group) and its procedures.
CREATE TABLE "Group" (
    "Id" serial,
    "AccountId" integer,
    "Description" varchar,
    "EnterpriseLicenceType" integer NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "OrganizationUnitId" integer,
    "SessionExpiration" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "Group_Insert"(INOUT "Id" integer, "AccountId" integer, "Description" varchar, "EnterpriseLicenceType" integer, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "OrganizationUnitId" integer, "SessionExpiration" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Group" ("AccountId", "Description", "EnterpriseLicenceType", "IsActive", "IsDeleted", "Name", "OrganizationUnitId", "SessionExpiration", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Group_Insert"."AccountId", "Group_Insert"."Description", "Group_Insert"."EnterpriseLicenceType", "Group_Insert"."IsActive", "Group_Insert"."IsDeleted", "Group_Insert"."Name", "Group_Insert"."OrganizationUnitId", "Group_Insert"."SessionExpiration", "Group_Insert"."CreatedBy", "Group_Insert"."CreatedOn", "Group_Insert"."ModifiedBy", "Group_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Group_Update"("Id" integer, "AccountId" integer, "Description" varchar, "EnterpriseLicenceType" integer, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "OrganizationUnitId" integer, "SessionExpiration" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Group" t SET "AccountId" = "Group_Update"."AccountId", "Description" = "Group_Update"."Description", "EnterpriseLicenceType" = "Group_Update"."EnterpriseLicenceType", "IsActive" = "Group_Update"."IsActive", "IsDeleted" = "Group_Update"."IsDeleted", "Name" = "Group_Update"."Name", "OrganizationUnitId" = "Group_Update"."OrganizationUnitId", "SessionExpiration" = "Group_Update"."SessionExpiration", "CreatedBy" = "Group_Update"."CreatedBy", "CreatedOn" = "Group_Update"."CreatedOn", "ModifiedBy" = "Group_Update"."ModifiedBy", "ModifiedOn" = "Group_Update"."ModifiedOn"
        WHERE t."Id" = "Group_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Group_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Group" t WHERE t."Id" = "Group_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- A group (role) with the number of its users (those not archived).
CREATE FUNCTION "Group_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT t.*, (SELECT count(*)::integer FROM "User_Master" u WHERE u."GroupId" = t."Id" AND NOT u."IsDeleted") AS "UserCount"
        FROM "Group" t WHERE t."Id" = "Group_Get"."Id";
END
$$;

-- The group of a name (case aside), archived ones aside (Group.Load by name).
CREATE FUNCTION "Group_GetByName"("Name" varchar, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT t.*, (SELECT count(*)::integer FROM "User_Master" u WHERE u."GroupId" = t."Id" AND NOT u."IsDeleted") AS "UserCount"
        FROM "Group" t WHERE lower(t."Name") = lower("Group_GetByName"."Name") AND NOT t."IsDeleted";
END
$$;

-- Lists of groups: all, those in use, by a search string matching the name and description.
CREATE FUNCTION "Group_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.*, (SELECT count(*)::integer FROM "User_Master" u WHERE u."GroupId" = t."Id" AND NOT u."IsDeleted") AS "UserCount" FROM "Group" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Group_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.*, (SELECT count(*)::integer FROM "User_Master" u WHERE u."GroupId" = t."Id" AND NOT u."IsDeleted") AS "UserCount" FROM "Group" t WHERE t."IsActive" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Group_GetBySearchString"("SearchString" varchar, "OnlyValid" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.*, (SELECT count(*)::integer FROM "User_Master" u WHERE u."GroupId" = t."Id" AND NOT u."IsDeleted") AS "UserCount" FROM "Group" t WHERE (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', t."Name", t."Description") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'') AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (t."IsActive" AND NOT t."IsDeleted"))',
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The groups of a licence type (EnterpriseLicenceType), those in use.
CREATE FUNCTION "Group_GetByLicense"("LicenseType" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.*, (SELECT count(*)::integer FROM "User_Master" u WHERE u."GroupId" = t."Id" AND NOT u."IsDeleted") AS "UserCount" FROM "Group" t WHERE t."IsActive" AND NOT t."IsDeleted" AND t."EnterpriseLicenceType" = ($1->>''LicenseType'')::integer',
        jsonb_build_object('LicenseType', "LicenseType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

-- The groups list's search, each given value narrowing (a null one does not): name, description and
-- search string (name or description) match a part in any case; the organisation unit by id; Status 1
-- active, other inactive (as the users' and departments' searches read it); the archived only with
-- IncludeArchived; BySearchParametersExtended also the licence type (0: any).
CREATE FUNCTION "Group_GetBySearchParametersExtended"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "Name" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL, "OrganizationUnitId" integer DEFAULT NULL, "Status" integer DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, "SearchString" varchar DEFAULT NULL, "LicenseType" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT t.*, (SELECT count(*)::integer FROM "User_Master" u WHERE u."GroupId" = t."Id" AND NOT u."IsDeleted") AS "UserCount" FROM "Group" t
        WHERE ($1->>''Name'' IS NULL OR t."Name" ILIKE ''%'' || ($1->>''Name'') || ''%'') AND ($1->>''Description'' IS NULL OR t."Description" ILIKE ''%'' || ($1->>''Description'') || ''%'')
            AND ($1->>''OrganizationUnitId'' IS NULL OR t."OrganizationUnitId" = ($1->>''OrganizationUnitId'')::integer)
            AND ($1->>''Status'' IS NULL OR t."IsActive" = (($1->>''Status'')::integer = 1)) AND (($1->>''IncludeArchived'')::boolean IS TRUE OR NOT t."IsDeleted")
            AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Name", t."Description") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')
            AND (coalesce(($1->>''LicenseType'')::integer, 0) = 0 OR t."EnterpriseLicenceType" = ($1->>''LicenseType'')::integer)',
        jsonb_build_object('Name', "Name", 'Description', "Description", 'OrganizationUnitId', "OrganizationUnitId", 'Status', "Status",
            'IncludeArchived', "IncludeArchived", 'SearchString', "SearchString", 'LicenseType', "LicenseType"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"') p;
END
$$;

CREATE FUNCTION "Group_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "Name" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL, "OrganizationUnitId" integer DEFAULT NULL, "Status" integer DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, "SearchString" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Group_GetBySearchParametersExtended"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "Name", "Description",
        "OrganizationUnitId", "Status", "IncludeArchived", "SearchString", NULL)
$$;
