-- dbo.DepartmentAccount (DepartmentAccount) and its procedures.
CREATE TABLE "DepartmentAccount" (
    "Id" serial,
    "AccountId" integer NOT NULL,
    "DepartmentId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DepartmentAccount_Get"("Id" integer) RETURNS SETOF "DepartmentAccount"
LANGUAGE sql AS $$
    SELECT * FROM "DepartmentAccount" t WHERE t."Id" = "DepartmentAccount_Get"."Id"
$$;

CREATE FUNCTION "DepartmentAccount_Insert"(INOUT "Id" integer, "AccountId" integer, "DepartmentId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "DepartmentAccount" ("AccountId", "DepartmentId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("DepartmentAccount_Insert"."AccountId", "DepartmentAccount_Insert"."DepartmentId", "DepartmentAccount_Insert"."CreatedBy", "DepartmentAccount_Insert"."CreatedOn", "DepartmentAccount_Insert"."ModifiedBy", "DepartmentAccount_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "DepartmentAccount_Update"("Id" integer, "AccountId" integer, "DepartmentId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "DepartmentAccount" t SET "AccountId" = "DepartmentAccount_Update"."AccountId", "DepartmentId" = "DepartmentAccount_Update"."DepartmentId", "CreatedBy" = "DepartmentAccount_Update"."CreatedBy", "CreatedOn" = "DepartmentAccount_Update"."CreatedOn", "ModifiedBy" = "DepartmentAccount_Update"."ModifiedBy", "ModifiedOn" = "DepartmentAccount_Update"."ModifiedOn"
        WHERE t."Id" = "DepartmentAccount_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "DepartmentAccount_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "DepartmentAccount" t WHERE t."Id" = "DepartmentAccount_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
