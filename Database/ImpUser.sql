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
