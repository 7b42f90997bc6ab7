-- dbo.User_Master (001's User): the application's users.
CREATE TABLE "User_Master" (
    "User_EmailId" varchar,
    "User_Password" varchar,
    "User_FirstName" varchar,
    "User_MiddleName" varchar,
    "User_LastName" varchar,
    "User_Comment" varchar,
    "User_Dept" integer,
    "User_Supervisor" integer,
    "TitleId" integer,
    "Location" varchar,
    "ShipTo" varchar,
    "GroupId" integer NOT NULL,
    "AccountID" integer NOT NULL,
    "FirstLoginDate" timestamp,
    "LastLoginDate" timestamp,
    "CountLoginFailed" integer NOT NULL,
    "IsLocked" boolean NOT NULL,
    "PasswordDate" timestamp,
    "IsSystem" boolean NOT NULL,
    "LastLoginFailed" timestamp,
    "PasswordResetGuid" uuid NOT NULL,
    "IsSplashScreenDisabled" boolean NOT NULL,
    "IsTooltipEnabled" boolean NOT NULL,
    "OutOfTheOffice" boolean NOT NULL,
    "OutOfTheOfficeFrom" timestamp,
    "OutOfTheOfficeTo" timestamp,
    "InheritApprovePermissions" boolean NOT NULL,
    "TimeZoneID" varchar,
    "Language" integer,
    "OneTimeOnlyToken" varchar,
    "UseSSO" boolean NOT NULL,
    "SSOProvider" varchar,
    "ArchiveReasonId" integer NOT NULL,
    "ProxyId" integer,
    "EnterpriseLicenceType" integer NOT NULL,
    "MFASecret" varchar,
    "MFAChannel" integer,
    "MFARestoreCodes" varchar,
    "MSTeamsChannelUrl" varchar,
    "SlackChannelUrl" varchar,
    "User_Id" serial PRIMARY KEY,
    "User_OffPhone" varchar,
    "User_IsAdmin" boolean NOT NULL,
    "User_IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Guid" uuid NOT NULL,
    "UseMFA" boolean NOT NULL,
    "LastLoginProxy" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp
);

-- The users the licence counts (ActiveUsers: active, not archived, not the system user) and the
-- number it allows (MaxUsers: the main company's; NULL when there is none or it is unset).
CREATE FUNCTION "User_Master_GetUsersCount"(OUT "ActiveUsers" integer, OUT "MaxUsers" integer)
LANGUAGE sql AS $$
    SELECT (SELECT count(*)::integer FROM "User_Master" u
                WHERE u."User_IsActive" AND NOT u."IsDeleted" AND NOT u."IsSystem"),
        (SELECT c."MaxUsers" FROM "Company" c WHERE c."IsMainCompany" AND NOT c."IsDeleted"
                ORDER BY c."Id" LIMIT 1)
$$;
