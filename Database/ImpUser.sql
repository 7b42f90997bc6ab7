-- dbo.ImpUser (ImpUser) and its procedures.
CREATE TABLE "ImpUser" (
    "Id" serial,
    "Comment" varchar,
    "CompanyCode" varchar,
    "DepartmentId" integer NOT NULL,
    "Email" varchar,
    "ErrorMessage" varchar,
    "FirstName" varchar,
    "Group" varchar,
    "GroupId" integer NOT NULL,
    "ImpAction" varchar,
    "IsValidated" boolean NOT NULL,
    "LastName" varchar,
    "Location" varchar,
    "LowerLimit" varchar,
    "PeriodicLimit" varchar,
    "Phone" varchar,
    "TransactionLimit" varchar,
    PRIMARY KEY ("Id")
);

-- A staged row with IsValid (no error message, as the import lists give it) and its department's code and name.
CREATE FUNCTION "ImpUser_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid", d."Code" AS "DepartmentCode", d."Name" AS "DepartmentName"
            FROM "ImpUser" i LEFT JOIN "Department" d ON d."Id" = i."DepartmentId" WHERE i."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ImpUser_Insert"(INOUT "Id" integer, "Comment" varchar, "CompanyCode" varchar, "DepartmentId" integer, "Email" varchar, "ErrorMessage" varchar, "FirstName" varchar, "Group" varchar, "GroupId" integer, "ImpAction" varchar, "IsValidated" boolean, "LastName" varchar, "Location" varchar, "LowerLimit" varchar, "PeriodicLimit" varchar, "Phone" varchar, "TransactionLimit" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ImpUser" ("Comment", "CompanyCode", "DepartmentId", "Email", "ErrorMessage", "FirstName", "Group", "GroupId", "ImpAction", "IsValidated", "LastName", "Location", "LowerLimit", "PeriodicLimit", "Phone", "TransactionLimit")
        VALUES ("ImpUser_Insert"."Comment", "ImpUser_Insert"."CompanyCode", "ImpUser_Insert"."DepartmentId", "ImpUser_Insert"."Email", "ImpUser_Insert"."ErrorMessage", "ImpUser_Insert"."FirstName", "ImpUser_Insert"."Group", "ImpUser_Insert"."GroupId", "ImpUser_Insert"."ImpAction", "ImpUser_Insert"."IsValidated", "ImpUser_Insert"."LastName", "ImpUser_Insert"."Location", "ImpUser_Insert"."LowerLimit", "ImpUser_Insert"."PeriodicLimit", "ImpUser_Insert"."Phone", "ImpUser_Insert"."TransactionLimit")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ImpUser_Update"("Id" integer, "Comment" varchar, "CompanyCode" varchar, "DepartmentId" integer, "Email" varchar, "ErrorMessage" varchar, "FirstName" varchar, "Group" varchar, "GroupId" integer, "ImpAction" varchar, "IsValidated" boolean, "LastName" varchar, "Location" varchar, "LowerLimit" varchar, "PeriodicLimit" varchar, "Phone" varchar, "TransactionLimit" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ImpUser" t SET "Comment" = "ImpUser_Update"."Comment", "CompanyCode" = "ImpUser_Update"."CompanyCode", "DepartmentId" = "ImpUser_Update"."DepartmentId", "Email" = "ImpUser_Update"."Email", "ErrorMessage" = "ImpUser_Update"."ErrorMessage", "FirstName" = "ImpUser_Update"."FirstName", "Group" = "ImpUser_Update"."Group", "GroupId" = "ImpUser_Update"."GroupId", "ImpAction" = "ImpUser_Update"."ImpAction", "IsValidated" = "ImpUser_Update"."IsValidated", "LastName" = "ImpUser_Update"."LastName", "Location" = "ImpUser_Update"."Location", "LowerLimit" = "ImpUser_Update"."LowerLimit", "PeriodicLimit" = "ImpUser_Update"."PeriodicLimit", "Phone" = "ImpUser_Update"."Phone", "TransactionLimit" = "ImpUser_Update"."TransactionLimit"
        WHERE t."Id" = "ImpUser_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ImpUser_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ImpUser" t WHERE t."Id" = "ImpUser_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ImpUserCollection: all staged rows, the valid ones (AllValid: no error message), those with errors
-- (ByError) or those whose ids are in a comma-separated list (ByIdCollection), each as ImpUser_Get gives
-- it; paging as in shared.Schedule_GetAll, in file order unless another order is given.
CREATE FUNCTION "ImpUser_Select"() RETURNS text LANGUAGE sql IMMUTABLE AS $$
    SELECT 'SELECT i.*, i."ErrorMessage" IS NULL AS "IsValid", d."Code" AS "DepartmentCode", d."Name" AS "DepartmentName"
            FROM "ImpUser" i LEFT JOIN "Department" d ON d."Id" = i."DepartmentId"'
$$;

CREATE FUNCTION "ImpUser_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ImpUser_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpUser_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ImpUser_Select"() || ' WHERE i."ErrorMessage" IS NULL', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpUser_GetByError"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ImpUser_Select"() || ' WHERE i."ErrorMessage" IS NOT NULL', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ImpUser_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ImpUser_Select"() || ' WHERE i."Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
