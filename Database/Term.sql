-- dbo.Term (Term) and its procedures.
CREATE TABLE "Term" (
    "Id" serial,
    "CompanyId" integer,
    "Description" varchar,
    "Guid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "Value" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- A payment term with its company's code and name.
CREATE FUNCTION "Term_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName"
        FROM "Term" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE t."Id" = "Term_Get"."Id";
END
$$;

CREATE FUNCTION "Term_Insert"(INOUT "Id" integer, "CompanyId" integer, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Value" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Term" ("CompanyId", "Description", "Guid", "IsActive", "IsDeleted", "Name", "Value", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Term_Insert"."CompanyId", "Term_Insert"."Description", "Term_Insert"."Guid", "Term_Insert"."IsActive", "Term_Insert"."IsDeleted", "Term_Insert"."Name", "Term_Insert"."Value", "Term_Insert"."CreatedBy", "Term_Insert"."CreatedOn", "Term_Insert"."ModifiedBy", "Term_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "Term_Update"("Id" integer, "CompanyId" integer, "Description" varchar, "Guid" uuid, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Value" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Term" t SET "CompanyId" = "Term_Update"."CompanyId", "Description" = "Term_Update"."Description", "Guid" = "Term_Update"."Guid", "IsActive" = "Term_Update"."IsActive", "IsDeleted" = "Term_Update"."IsDeleted", "Name" = "Term_Update"."Name", "Value" = "Term_Update"."Value", "CreatedBy" = "Term_Update"."CreatedBy", "CreatedOn" = "Term_Update"."CreatedOn", "ModifiedBy" = "Term_Update"."ModifiedBy", "ModifiedOn" = "Term_Update"."ModifiedOn"
        WHERE t."Id" = "Term_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Term_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Term" t WHERE t."Id" = "Term_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
