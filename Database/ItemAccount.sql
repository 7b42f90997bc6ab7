-- dbo.ItemAccount (ItemAccount) and its procedures.
CREATE TABLE "ItemAccount" (
    "Id" serial,
    "Description" varchar,
    "GLCodeName" varchar,
    "GeneralLedgerId" integer,
    "IsActive" boolean NOT NULL,
    "IsDefault" boolean NOT NULL,
    "IsDelete" boolean NOT NULL,
    "IsExpirationDateRequired" boolean NOT NULL,
    "IsIdentifierRequired" boolean NOT NULL,
    "IsOperatorAvailable" boolean NOT NULL,
    "IsOwnerAvailable" boolean NOT NULL,
    "IsServiceDateRequired" boolean NOT NULL,
    "MasterItemAccountId" integer,
    "Name" varchar,
    "ParentId" integer,
    "ParentItemAccountName" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "ItemAccount_Insert"(INOUT "Id" integer, "Description" varchar, "GLCodeName" varchar, "GeneralLedgerId" integer, "IsActive" boolean, "IsDefault" boolean, "IsDelete" boolean, "IsExpirationDateRequired" boolean, "IsIdentifierRequired" boolean, "IsOperatorAvailable" boolean, "IsOwnerAvailable" boolean, "IsServiceDateRequired" boolean, "MasterItemAccountId" integer, "Name" varchar, "ParentId" integer, "ParentItemAccountName" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ItemAccount" ("Description", "GLCodeName", "GeneralLedgerId", "IsActive", "IsDefault", "IsDelete", "IsExpirationDateRequired", "IsIdentifierRequired", "IsOperatorAvailable", "IsOwnerAvailable", "IsServiceDateRequired", "MasterItemAccountId", "Name", "ParentId", "ParentItemAccountName", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ItemAccount_Insert"."Description", "ItemAccount_Insert"."GLCodeName", "ItemAccount_Insert"."GeneralLedgerId", "ItemAccount_Insert"."IsActive", "ItemAccount_Insert"."IsDefault", "ItemAccount_Insert"."IsDelete", "ItemAccount_Insert"."IsExpirationDateRequired", "ItemAccount_Insert"."IsIdentifierRequired", "ItemAccount_Insert"."IsOperatorAvailable", "ItemAccount_Insert"."IsOwnerAvailable", "ItemAccount_Insert"."IsServiceDateRequired", "ItemAccount_Insert"."MasterItemAccountId", "ItemAccount_Insert"."Name", "ItemAccount_Insert"."ParentId", "ItemAccount_Insert"."ParentItemAccountName", "ItemAccount_Insert"."CreatedBy", "ItemAccount_Insert"."CreatedOn", "ItemAccount_Insert"."ModifiedBy", "ItemAccount_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ItemAccount_Update"("Id" integer, "Description" varchar, "GLCodeName" varchar, "GeneralLedgerId" integer, "IsActive" boolean, "IsDefault" boolean, "IsDelete" boolean, "IsExpirationDateRequired" boolean, "IsIdentifierRequired" boolean, "IsOperatorAvailable" boolean, "IsOwnerAvailable" boolean, "IsServiceDateRequired" boolean, "MasterItemAccountId" integer, "Name" varchar, "ParentId" integer, "ParentItemAccountName" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ItemAccount" t SET "Description" = "ItemAccount_Update"."Description", "GLCodeName" = "ItemAccount_Update"."GLCodeName", "GeneralLedgerId" = "ItemAccount_Update"."GeneralLedgerId", "IsActive" = "ItemAccount_Update"."IsActive", "IsDefault" = "ItemAccount_Update"."IsDefault", "IsDelete" = "ItemAccount_Update"."IsDelete", "IsExpirationDateRequired" = "ItemAccount_Update"."IsExpirationDateRequired", "IsIdentifierRequired" = "ItemAccount_Update"."IsIdentifierRequired", "IsOperatorAvailable" = "ItemAccount_Update"."IsOperatorAvailable", "IsOwnerAvailable" = "ItemAccount_Update"."IsOwnerAvailable", "IsServiceDateRequired" = "ItemAccount_Update"."IsServiceDateRequired", "MasterItemAccountId" = "ItemAccount_Update"."MasterItemAccountId", "Name" = "ItemAccount_Update"."Name", "ParentId" = "ItemAccount_Update"."ParentId", "ParentItemAccountName" = "ItemAccount_Update"."ParentItemAccountName", "CreatedBy" = "ItemAccount_Update"."CreatedBy", "CreatedOn" = "ItemAccount_Update"."CreatedOn", "ModifiedBy" = "ItemAccount_Update"."ModifiedBy", "ModifiedOn" = "ItemAccount_Update"."ModifiedOn"
        WHERE t."Id" = "ItemAccount_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ItemAccount_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ItemAccount" t WHERE t."Id" = "ItemAccount_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- Item accounts, each with its depth in the tree (Level: how many parents it has above it).
CREATE FUNCTION "ItemAccount_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT t.*, (WITH RECURSIVE up AS (SELECT t."ParentId" AS "Id", 0 AS "Level" UNION ALL
            SELECT a."ParentId", up."Level" + 1 FROM "ItemAccount" a JOIN up ON a."Id" = up."Id") SELECT max("Level") FROM up) AS "Level"
        FROM "ItemAccount" t' $f$;

CREATE FUNCTION "ItemAccount_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ItemAccount_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

-- The item account of a name, not archived (Create and Update refuse a second one).
CREATE FUNCTION "ItemAccount_GetByName"("Name" varchar, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ItemAccount_Select"() || ' WHERE t."Name" = $1->>''Name'' AND NOT t."IsDelete"',
        jsonb_build_object('Name', "Name"), "RowsPerPage" => 1)
$$;

-- Item accounts with their depth in the tree (Level) and their parent's name; all of them, or only
-- those not archived, or the children of one parent. A page in the order asked for, else as the
-- tree runs (each account after its parent, by name).
CREATE FUNCTION "ItemAccount_Page"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text, "OrderDirection" integer,
    "OnlyValid" boolean, "ParentId" integer, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    CREATE TEMP TABLE IF NOT EXISTS item_account_rows ON COMMIT DROP AS
        SELECT t.*, 0 AS "Level", ''::varchar AS "SortPath" FROM "ItemAccount" t WITH NO DATA;
    DELETE FROM item_account_rows;
    INSERT INTO item_account_rows
    WITH RECURSIVE tree AS (
        SELECT t.*, 0 AS "Level", t."Name"::varchar AS "SortPath" FROM "ItemAccount" t WHERE t."ParentId" IS NULL
        UNION ALL
        SELECT c.*, p."Level" + 1, (p."SortPath" || '/' || c."Name")::varchar FROM "ItemAccount" c JOIN tree p ON c."ParentId" = p."Id")
    SELECT tree.* FROM tree
        WHERE NOT ("OnlyValid" AND tree."IsDelete") AND ("ParentId" IS NULL OR tree."ParentId" = "ParentId");
    UPDATE item_account_rows r SET "ParentItemAccountName" = p."Name" FROM "ItemAccount" p WHERE p."Id" = r."ParentId";
    SELECT * INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM item_account_rows', NULL, "PageNumber", "RowsPerPage", "OrderBy",
        "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''SortPath''', "OrderKey" => 'to_jsonb(q) -> %L');
END
$$;

CREATE FUNCTION "ItemAccount_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "ItemAccount_Page"($1, $2, $3, $4, false, NULL) $$;

CREATE FUNCTION "ItemAccount_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "ItemAccount_Page"($1, $2, $3, $4, true, NULL) $$;

-- The accounts whose ids are in a comma-separated list (ByIdCollection), each with its depth.
CREATE FUNCTION "ItemAccount_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemAccount_Select"() || ' WHERE t."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"))
$$;

-- Whether an account's name or description holds the search text (any account when none is given).
CREATE FUNCTION "ItemAccount_Matches"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT '($1->>''SearchString'' IS NULL OR concat_ws('' '', t."Name", t."Description") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')' $f$;

-- The default item account, not archived (the entity's ByDefault load and the collection's).
CREATE FUNCTION "ItemAccount_GetByDefault"("PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemAccount_Select"() || ' WHERE t."IsDefault" AND NOT t."IsDelete"', NULL,
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The children of an account (ByParent: the id comes as MasterItemAccountId), each with its depth.
CREATE FUNCTION "ItemAccount_GetByParent"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "MasterItemAccountId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "ItemAccount_Page"($1, $2, $3, $4, false, $5) $$;

-- The accounts that can be used, active and not archived: matching the search text
-- (AllValidBySearchParameters); for a user (AllValidByUserPermission: no permission narrows item
-- accounts, so UserId is not read); the accounts a user's permissions are picked from, only valid
-- ones with OnlyValid (ForPermissions).
CREATE FUNCTION "ItemAccount_GetAllValidBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemAccount_Select"() || ' WHERE t."IsActive" AND NOT t."IsDelete" AND ' || "ItemAccount_Matches"(),
        jsonb_build_object('SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "ItemAccount_GetAllValidByUserPermission"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "ItemAccount_GetAllValidBySearchParameters"($1, $2, $3, $4, NULL) $$;

CREATE FUNCTION "ItemAccount_GetForPermissions"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "OnlyValid" boolean DEFAULT NULL, "UserId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemAccount_Select"() || ' WHERE (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (t."IsActive" AND NOT t."IsDelete")) AND ' || "ItemAccount_Matches"(),
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The accounts list's search: each given value narrows (name, description, Status as active or not,
-- master account, the search text); archived accounts only with IncludeArchived.
CREATE FUNCTION "ItemAccount_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Name" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL, "Status" boolean DEFAULT NULL,
    "MasterItemAccountId" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, "SearchString" varchar DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemAccount_Select"() || ' WHERE (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDelete")
            AND ($1->>''Name'' IS NULL OR t."Name" ILIKE ''%'' || ($1->>''Name'') || ''%'')
            AND ($1->>''Description'' IS NULL OR t."Description" ILIKE ''%'' || ($1->>''Description'') || ''%'')
            AND ($1->>''Status'' IS NULL OR t."IsActive" = ($1->>''Status'')::boolean)
            AND ($1->>''MasterItemAccountId'' IS NULL OR t."MasterItemAccountId" = ($1->>''MasterItemAccountId'')::integer)
            AND ' || "ItemAccount_Matches"(),
        jsonb_build_object('Name', "Name", 'Description', "Description", 'Status', "Status", 'MasterItemAccountId', "MasterItemAccountId",
            'IncludeArchived', "IncludeArchived", 'SearchString', "SearchString"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The accounts that can be the parent of an account: not archived, neither the account itself nor
-- one under it.
CREATE FUNCTION "ItemAccount_GetAllowedParentItemAccounts"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Id" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemAccount_Select"() || ' WHERE NOT t."IsDelete" AND t."Id" NOT IN (WITH RECURSIVE down AS (
                SELECT a."Id" FROM "ItemAccount" a WHERE a."Id" = ($1->>''Id'')::integer
                UNION SELECT c."Id" FROM "ItemAccount" c JOIN down ON c."ParentId" = down."Id") SELECT "Id" FROM down)',
        jsonb_build_object('Id', "Id"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- The accounts whose name or description holds the search text (BySearchString), and those an order
-- line picks from (ByOrderItemSearchString: the line's item and order do not narrow); archived ones
-- only with IncludeArchived.
CREATE FUNCTION "ItemAccount_GetBySearchString"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ItemAccount_Select"() || ' WHERE (coalesce(($1->>''IncludeArchived'')::boolean, false) OR NOT t."IsDelete") AND ' || "ItemAccount_Matches"(),
        jsonb_build_object('SearchString', "SearchString", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Name''', "ThenBy" => '"Id"', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

CREATE FUNCTION "ItemAccount_GetByOrderItemSearchString"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "ItemId" integer DEFAULT NULL, "PurchaseOrderId" integer DEFAULT NULL, "SearchString" varchar DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "ItemAccount_GetBySearchString"($1, $2, $3, $4, $7, $8) $$;
