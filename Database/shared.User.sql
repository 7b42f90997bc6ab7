-- shared.User (ShUser) and its procedures.
CREATE TABLE shared."User" (
    "Id" serial,
    "Guid" uuid NOT NULL,
    "Username" varchar,
    "Password" varchar,
    "FirstName" varchar,
    "LastName" varchar,
    "Comment" varchar,
    "TimeZoneId" varchar,
    "IsLocked" boolean NOT NULL,
    "IsSystem" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "FirstLoginDate" timestamp,
    "LastLoginDate" timestamp,
    "PasswordDate" timestamp,
    "PasswordResetGuid" uuid NOT NULL,
    "LastLoginFailed" timestamp,
    "CountLoginFailed" integer NOT NULL,
    "ClientGuid" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "IsArchived" boolean NOT NULL,
    "UseSSO" boolean NOT NULL,
    "SSOProvider" varchar,
    "OneTimeOnlyToken" varchar,
    "LastLoginProxy" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."User_Get"("Id" integer) RETURNS SETOF shared."User"
LANGUAGE sql AS $$
    SELECT * FROM shared."User" t WHERE t."Id" = "User_Get"."Id"
$$;

CREATE FUNCTION shared."User_Insert"(INOUT "Id" integer, "Guid" uuid, "Username" varchar, "Password" varchar, "FirstName" varchar, "LastName" varchar, "Comment" varchar, "TimeZoneId" varchar, "IsLocked" boolean, "IsSystem" boolean, "IsDeleted" boolean, "FirstLoginDate" timestamp, "LastLoginDate" timestamp, "PasswordDate" timestamp, "PasswordResetGuid" uuid, "LastLoginFailed" timestamp, "CountLoginFailed" integer, "ClientGuid" uuid, "IsActive" boolean, "IsArchived" boolean, "UseSSO" boolean, "SSOProvider" varchar, "OneTimeOnlyToken" varchar, "LastLoginProxy" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."User" ("Guid", "Username", "Password", "FirstName", "LastName", "Comment", "TimeZoneId", "IsLocked", "IsSystem", "IsDeleted", "FirstLoginDate", "LastLoginDate", "PasswordDate", "PasswordResetGuid", "LastLoginFailed", "CountLoginFailed", "ClientGuid", "IsActive", "IsArchived", "UseSSO", "SSOProvider", "OneTimeOnlyToken", "LastLoginProxy", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("User_Insert"."Guid", "User_Insert"."Username", "User_Insert"."Password", "User_Insert"."FirstName", "User_Insert"."LastName", "User_Insert"."Comment", "User_Insert"."TimeZoneId", "User_Insert"."IsLocked", "User_Insert"."IsSystem", "User_Insert"."IsDeleted", "User_Insert"."FirstLoginDate", "User_Insert"."LastLoginDate", "User_Insert"."PasswordDate", "User_Insert"."PasswordResetGuid", "User_Insert"."LastLoginFailed", "User_Insert"."CountLoginFailed", "User_Insert"."ClientGuid", "User_Insert"."IsActive", "User_Insert"."IsArchived", "User_Insert"."UseSSO", "User_Insert"."SSOProvider", "User_Insert"."OneTimeOnlyToken", "User_Insert"."LastLoginProxy", "User_Insert"."CreatedBy", "User_Insert"."CreatedOn", "User_Insert"."ModifiedBy", "User_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."User_Update"("Id" integer, "Guid" uuid, "Username" varchar, "Password" varchar, "FirstName" varchar, "LastName" varchar, "Comment" varchar, "TimeZoneId" varchar, "IsLocked" boolean, "IsSystem" boolean, "IsDeleted" boolean, "FirstLoginDate" timestamp, "LastLoginDate" timestamp, "PasswordDate" timestamp, "PasswordResetGuid" uuid, "LastLoginFailed" timestamp, "CountLoginFailed" integer, "ClientGuid" uuid, "IsActive" boolean, "IsArchived" boolean, "UseSSO" boolean, "SSOProvider" varchar, "OneTimeOnlyToken" varchar, "LastLoginProxy" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."User" t SET "Guid" = "User_Update"."Guid", "Username" = "User_Update"."Username", "Password" = "User_Update"."Password", "FirstName" = "User_Update"."FirstName", "LastName" = "User_Update"."LastName", "Comment" = "User_Update"."Comment", "TimeZoneId" = "User_Update"."TimeZoneId", "IsLocked" = "User_Update"."IsLocked", "IsSystem" = "User_Update"."IsSystem", "IsDeleted" = "User_Update"."IsDeleted", "FirstLoginDate" = "User_Update"."FirstLoginDate", "LastLoginDate" = "User_Update"."LastLoginDate", "PasswordDate" = "User_Update"."PasswordDate", "PasswordResetGuid" = "User_Update"."PasswordResetGuid", "LastLoginFailed" = "User_Update"."LastLoginFailed", "CountLoginFailed" = "User_Update"."CountLoginFailed", "ClientGuid" = "User_Update"."ClientGuid", "IsActive" = "User_Update"."IsActive", "IsArchived" = "User_Update"."IsArchived", "UseSSO" = "User_Update"."UseSSO", "SSOProvider" = "User_Update"."SSOProvider", "OneTimeOnlyToken" = "User_Update"."OneTimeOnlyToken", "LastLoginProxy" = "User_Update"."LastLoginProxy", "CreatedBy" = "User_Update"."CreatedBy", "CreatedOn" = "User_Update"."CreatedOn", "ModifiedBy" = "User_Update"."ModifiedBy", "ModifiedOn" = "User_Update"."ModifiedOn"
        WHERE t."Id" = "User_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."User_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."User" t WHERE t."Id" = "User_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ShUser.ByUsername: the account with this user name (any case).
CREATE FUNCTION shared."User_GetByUserName"("Username" varchar) RETURNS SETOF shared."User"
LANGUAGE sql AS $$
    SELECT * FROM shared."User" u WHERE lower(u."Username") = lower("User_GetByUserName"."Username") ORDER BY u."Id" LIMIT 1
$$;

-- The system user, Id 1: the user the internal application's token stands for (TokenAuthorization)
-- and the audit trail's user when no one is signed in.
INSERT INTO shared."User" ("Id", "Guid", "Username", "FirstName", "LastName", "IsLocked", "IsSystem", "IsDeleted",
        "PasswordResetGuid", "CountLoginFailed", "ClientGuid", "IsActive", "IsArchived", "UseSSO", "LastLoginProxy", "CreatedBy", "CreatedOn")
    VALUES (1, gen_random_uuid(), 'system', 'System', '', false, true, false, gen_random_uuid(), 0, gen_random_uuid(), true, false, false, 0, 1, now())
    ON CONFLICT DO NOTHING;
DO $$ BEGIN PERFORM setval(pg_get_serial_sequence('shared."User"', 'Id'), (SELECT max("Id") FROM shared."User")); END $$;

-- Lists of the users: all, and the active ones (not archived or deleted).
CREATE FUNCTION shared."User_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."User"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."User_GetAllActive"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."User" t WHERE t."IsActive" AND NOT t."IsArchived" AND NOT t."IsDeleted"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
