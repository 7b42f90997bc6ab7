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

CREATE FUNCTION "User_Master_Insert"(
    INOUT "User_Id" integer,
    "User_EmailId" varchar, "User_Password" varchar, "User_FirstName" varchar,
    "User_MiddleName" varchar, "User_LastName" varchar, "User_Comment" varchar,
    "User_Dept" integer, "User_Supervisor" integer, "TitleId" integer, "Location" varchar,
    "ShipTo" varchar, "GroupId" integer, "AccountID" integer, "FirstLoginDate" timestamp,
    "LastLoginDate" timestamp, "CountLoginFailed" integer, "IsLocked" boolean,
    "PasswordDate" timestamp, "IsSystem" boolean, "LastLoginFailed" timestamp,
    "PasswordResetGuid" uuid, "IsSplashScreenDisabled" boolean, "IsTooltipEnabled" boolean,
    "OutOfTheOffice" boolean, "OutOfTheOfficeFrom" timestamp, "OutOfTheOfficeTo" timestamp,
    "InheritApprovePermissions" boolean, "TimeZoneID" varchar, "Language" integer,
    "OneTimeOnlyToken" varchar, "UseSSO" boolean, "SSOProvider" varchar, "ArchiveReasonId" integer,
    "ProxyId" integer, "EnterpriseLicenceType" integer, "MFASecret" varchar, "MFAChannel" integer,
    "MFARestoreCodes" varchar, "MSTeamsChannelUrl" varchar, "SlackChannelUrl" varchar,
    "User_OffPhone" varchar, "User_IsAdmin" boolean, "User_IsActive" boolean, "IsDeleted" boolean,
    "Guid" uuid, "UseMFA" boolean, "LastLoginProxy" integer, "CreatedBy" integer,
    "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "User_Master" (
            "User_EmailId", "User_Password", "User_FirstName", "User_MiddleName", "User_LastName",
            "User_Comment", "User_Dept", "User_Supervisor", "TitleId", "Location", "ShipTo",
            "GroupId", "AccountID", "FirstLoginDate", "LastLoginDate", "CountLoginFailed",
            "IsLocked", "PasswordDate", "IsSystem", "LastLoginFailed", "PasswordResetGuid",
            "IsSplashScreenDisabled", "IsTooltipEnabled", "OutOfTheOffice", "OutOfTheOfficeFrom",
            "OutOfTheOfficeTo", "InheritApprovePermissions", "TimeZoneID", "Language",
            "OneTimeOnlyToken", "UseSSO", "SSOProvider", "ArchiveReasonId", "ProxyId",
            "EnterpriseLicenceType", "MFASecret", "MFAChannel", "MFARestoreCodes",
            "MSTeamsChannelUrl", "SlackChannelUrl", "User_OffPhone", "User_IsAdmin",
            "User_IsActive", "IsDeleted", "Guid", "UseMFA", "LastLoginProxy", "CreatedBy",
            "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES (
            "User_EmailId", "User_Password", "User_FirstName", "User_MiddleName", "User_LastName",
            "User_Comment", "User_Dept", "User_Supervisor", "TitleId", "Location", "ShipTo",
            "GroupId", "AccountID", "FirstLoginDate", "LastLoginDate", "CountLoginFailed",
            "IsLocked", "PasswordDate", "IsSystem", "LastLoginFailed", "PasswordResetGuid",
            "IsSplashScreenDisabled", "IsTooltipEnabled", "OutOfTheOffice", "OutOfTheOfficeFrom",
            "OutOfTheOfficeTo", "InheritApprovePermissions", "TimeZoneID", "Language",
            "OneTimeOnlyToken", "UseSSO", "SSOProvider", "ArchiveReasonId", "ProxyId",
            "EnterpriseLicenceType", "MFASecret", "MFAChannel", "MFARestoreCodes",
            "MSTeamsChannelUrl", "SlackChannelUrl", "User_OffPhone", "User_IsAdmin",
            "User_IsActive", "IsDeleted", "Guid", "UseMFA", "LastLoginProxy", "CreatedBy",
            "CreatedOn", "ModifiedBy", "ModifiedOn")
        RETURNING "User_Id", 1
$$;

CREATE FUNCTION "User_Master_Update"(
    "User_Id" integer,
    "User_EmailId" varchar, "User_Password" varchar, "User_FirstName" varchar,
    "User_MiddleName" varchar, "User_LastName" varchar, "User_Comment" varchar,
    "User_Dept" integer, "User_Supervisor" integer, "TitleId" integer, "Location" varchar,
    "ShipTo" varchar, "GroupId" integer, "AccountID" integer, "FirstLoginDate" timestamp,
    "LastLoginDate" timestamp, "CountLoginFailed" integer, "IsLocked" boolean,
    "PasswordDate" timestamp, "IsSystem" boolean, "LastLoginFailed" timestamp,
    "PasswordResetGuid" uuid, "IsSplashScreenDisabled" boolean, "IsTooltipEnabled" boolean,
    "OutOfTheOffice" boolean, "OutOfTheOfficeFrom" timestamp, "OutOfTheOfficeTo" timestamp,
    "InheritApprovePermissions" boolean, "TimeZoneID" varchar, "Language" integer,
    "OneTimeOnlyToken" varchar, "UseSSO" boolean, "SSOProvider" varchar, "ArchiveReasonId" integer,
    "ProxyId" integer, "EnterpriseLicenceType" integer, "MFASecret" varchar, "MFAChannel" integer,
    "MFARestoreCodes" varchar, "MSTeamsChannelUrl" varchar, "SlackChannelUrl" varchar,
    "User_OffPhone" varchar, "User_IsAdmin" boolean, "User_IsActive" boolean, "IsDeleted" boolean,
    "Guid" uuid, "UseMFA" boolean, "LastLoginProxy" integer, "CreatedBy" integer,
    "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (
        UPDATE "User_Master" SET
            "User_EmailId" = "User_Master_Update"."User_EmailId",
            "User_Password" = "User_Master_Update"."User_Password",
            "User_FirstName" = "User_Master_Update"."User_FirstName",
            "User_MiddleName" = "User_Master_Update"."User_MiddleName",
            "User_LastName" = "User_Master_Update"."User_LastName",
            "User_Comment" = "User_Master_Update"."User_Comment",
            "User_Dept" = "User_Master_Update"."User_Dept",
            "User_Supervisor" = "User_Master_Update"."User_Supervisor",
            "TitleId" = "User_Master_Update"."TitleId",
            "Location" = "User_Master_Update"."Location", "ShipTo" = "User_Master_Update"."ShipTo",
            "GroupId" = "User_Master_Update"."GroupId",
            "AccountID" = "User_Master_Update"."AccountID",
            "FirstLoginDate" = "User_Master_Update"."FirstLoginDate",
            "LastLoginDate" = "User_Master_Update"."LastLoginDate",
            "CountLoginFailed" = "User_Master_Update"."CountLoginFailed",
            "IsLocked" = "User_Master_Update"."IsLocked",
            "PasswordDate" = "User_Master_Update"."PasswordDate",
            "IsSystem" = "User_Master_Update"."IsSystem",
            "LastLoginFailed" = "User_Master_Update"."LastLoginFailed",
            "PasswordResetGuid" = "User_Master_Update"."PasswordResetGuid",
            "IsSplashScreenDisabled" = "User_Master_Update"."IsSplashScreenDisabled",
            "IsTooltipEnabled" = "User_Master_Update"."IsTooltipEnabled",
            "OutOfTheOffice" = "User_Master_Update"."OutOfTheOffice",
            "OutOfTheOfficeFrom" = "User_Master_Update"."OutOfTheOfficeFrom",
            "OutOfTheOfficeTo" = "User_Master_Update"."OutOfTheOfficeTo",
            "InheritApprovePermissions" = "User_Master_Update"."InheritApprovePermissions",
            "TimeZoneID" = "User_Master_Update"."TimeZoneID",
            "Language" = "User_Master_Update"."Language",
            "OneTimeOnlyToken" = "User_Master_Update"."OneTimeOnlyToken",
            "UseSSO" = "User_Master_Update"."UseSSO",
            "SSOProvider" = "User_Master_Update"."SSOProvider",
            "ArchiveReasonId" = "User_Master_Update"."ArchiveReasonId",
            "ProxyId" = "User_Master_Update"."ProxyId",
            "EnterpriseLicenceType" = "User_Master_Update"."EnterpriseLicenceType",
            "MFASecret" = "User_Master_Update"."MFASecret",
            "MFAChannel" = "User_Master_Update"."MFAChannel",
            "MFARestoreCodes" = "User_Master_Update"."MFARestoreCodes",
            "MSTeamsChannelUrl" = "User_Master_Update"."MSTeamsChannelUrl",
            "SlackChannelUrl" = "User_Master_Update"."SlackChannelUrl",
            "User_OffPhone" = "User_Master_Update"."User_OffPhone",
            "User_IsAdmin" = "User_Master_Update"."User_IsAdmin",
            "User_IsActive" = "User_Master_Update"."User_IsActive",
            "IsDeleted" = "User_Master_Update"."IsDeleted", "Guid" = "User_Master_Update"."Guid",
            "UseMFA" = "User_Master_Update"."UseMFA",
            "LastLoginProxy" = "User_Master_Update"."LastLoginProxy",
            "ModifiedBy" = "User_Master_Update"."ModifiedBy",
            "ModifiedOn" = "User_Master_Update"."ModifiedOn"
            WHERE "User_Master"."User_Id" = "User_Master_Update"."User_Id"
            RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

-- The users the licence counts (ActiveUsers: active, not archived, not the system user) and the
-- number it allows (MaxUsers: the main company's; NULL when there is none or it is unset).
CREATE FUNCTION "User_Master_GetUsersCount"(OUT "ActiveUsers" integer, OUT "MaxUsers" integer)
LANGUAGE sql AS $$
    SELECT (SELECT count(*)::integer FROM "User_Master" u
                WHERE u."User_IsActive" AND NOT u."IsDeleted" AND NOT u."IsSystem"),
        (SELECT c."MaxUsers" FROM "Company" c WHERE c."IsMainCompany" AND NOT c."IsDeleted"
                ORDER BY c."Id" LIMIT 1)
$$;

-- The user's row with the columns the user's virtual fields read: department and its company,
-- group, supervisor, title, account limits and proxy. The loads and lists below select from it.
CREATE FUNCTION "User_Master_Query"() RETURNS text
LANGUAGE sql IMMUTABLE AS $q$
    SELECT $$SELECT u.*, d."Name" AS "DepartmentName", d."Code" AS "DepartmentCode", d."LocationId",
            c."Id" AS "CompanyId", c."Code" AS "CompanyCode", c."Name" AS "CompanyName", g."Name" AS "GroupName",
            nullif(concat_ws(' ', s."User_FirstName", s."User_LastName"), '') AS "SupervisorFullName",
            ti."Name" AS "TitleName", a."TransactionLimit", a."PeriodicLimit", a."LowerLimit",
            nullif(concat_ws(' ', p."User_FirstName", p."User_LastName"), '') AS "ProxyFullName",
            p."User_EmailId" AS "ProxyEmailId", pd."Name" AS "ProxyDepartmentName",
            p."InheritApprovePermissions" AS "ProxyInheritApprovePermissions"
        FROM "User_Master" u LEFT JOIN "Department" d ON d."Id" = u."User_Dept"
            LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Group" g ON g."Id" = u."GroupId"
            LEFT JOIN "User_Master" s ON s."User_Id" = u."User_Supervisor"
            LEFT JOIN "UserTitle" ti ON ti."Id" = u."TitleId" LEFT JOIN "Account" a ON a."Id" = u."AccountID"
            LEFT JOIN "User_Master" p ON p."User_Id" = u."ProxyId" LEFT JOIN "Department" pd ON pd."Id" = p."User_Dept"$$
$q$;

CREATE FUNCTION "User_Master_Get"("User_Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "User_Master_Query"() || ' WHERE u."User_Id" = $1' USING "User_Id";
END
$$;

-- A user by login name, the e-mail address (compared case aside, as SQL Server's collation does).
CREATE FUNCTION "User_Master_GetByUserName"("Username" varchar, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "User_Master_Query"() || ' WHERE lower(u."User_EmailId") = lower($1)' USING "Username";
END
$$;

CREATE FUNCTION "User_Master_GetByGuid"("Guid" uuid, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "User_Master_Query"() || ' WHERE u."Guid" = $1' USING "Guid";
END
$$;

CREATE FUNCTION "User_Master_GetByGuidAndCompanyGuid"("Guid" uuid, "CompanyGuid" uuid, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR EXECUTE "User_Master_Query"() || ' WHERE u."Guid" = $1 AND c."Guid" = $2' USING "Guid", "CompanyGuid";
END
$$;

-- Lists of users. A search string matches the names and the e-mail address.
CREATE FUNCTION "User_Master_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

-- Users still in use (or, given IsActive/IsDelete, in that state) of a company, by search string.
CREATE FUNCTION "User_Master_GetAllValid"("SearchString" varchar, "IsActive" boolean, "IsDelete" boolean, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'') AND u."User_IsActive" = coalesce(($1->>''IsActive'')::boolean, true) AND u."IsDeleted" = coalesce(($1->>''IsDelete'')::boolean, false) AND (($1->>''CompanyId'')::integer IS NULL OR c."Id" = ($1->>''CompanyId'')::integer)',
        jsonb_build_object('SearchString', "SearchString", 'IsActive', "IsActive", 'IsDelete', "IsDelete", 'CompanyId', "CompanyId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

CREATE FUNCTION "User_Master_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."GroupId" = ($1->>''GroupId'')::integer',
        jsonb_build_object('GroupId', "GroupId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

-- A department's users, by search string; OnlyValid leaves out the inactive and archived.
CREATE FUNCTION "User_Master_GetByDepartmentSearchParameters"("DepartmentId" integer, "SearchString" varchar, "OnlyValid" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_Dept" = ($1->>''DepartmentId'')::integer AND (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'') AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (u."User_IsActive" AND NOT u."IsDeleted"))',
        jsonb_build_object('DepartmentId', "DepartmentId", 'SearchString', "SearchString", 'OnlyValid', "OnlyValid"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

-- A new password, the date it was set and a new reset guid (ExUser.ExChangePassword).
CREATE FUNCTION "User_Master_ExChangePassword"("UserId" integer, "Password" varchar, "PasswordDate" timestamp,
    "PasswordResetGuid" uuid, "ModifiedOn" timestamp, "ModifiedById" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "User_Master" u SET "User_Password" = "User_Master_ExChangePassword"."Password",
            "PasswordDate" = "User_Master_ExChangePassword"."PasswordDate",
            "PasswordResetGuid" = "User_Master_ExChangePassword"."PasswordResetGuid",
            "ModifiedOn" = "User_Master_ExChangePassword"."ModifiedOn", "ModifiedBy" = "User_Master_ExChangePassword"."ModifiedById"
        WHERE u."User_Id" = "User_Master_ExChangePassword"."UserId" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

-- The user's second factor: whether it is used, its secret, channel and restore codes.
CREATE FUNCTION "User_Master_ExUpdateAdvancedSecuritySettings"("Id" integer, "UseMFA" boolean, "MFASecret" varchar,
    "MFAChannel" integer, "MFARestoreCodes" varchar, "modifiedBy" integer, "modifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "User_Master" u SET "UseMFA" = "User_Master_ExUpdateAdvancedSecuritySettings"."UseMFA",
            "MFASecret" = "User_Master_ExUpdateAdvancedSecuritySettings"."MFASecret",
            "MFAChannel" = "User_Master_ExUpdateAdvancedSecuritySettings"."MFAChannel",
            "MFARestoreCodes" = "User_Master_ExUpdateAdvancedSecuritySettings"."MFARestoreCodes",
            "ModifiedBy" = "User_Master_ExUpdateAdvancedSecuritySettings"."modifiedBy",
            "ModifiedOn" = "User_Master_ExUpdateAdvancedSecuritySettings"."modifiedOn"
        WHERE u."User_Id" = "User_Master_ExUpdateAdvancedSecuritySettings"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

-- The group's (role's) permissions, with their department, company, category and location scopes,
-- and its limits by department, in place of the user's own (ExUser.CopyPermissionsFromGroup).
CREATE FUNCTION "User_Master_ExCopyPermissionsFromGroup"("UserId" integer, "GroupId" integer, "ActionUserId" integer,
    OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    source record;
    copy integer;
    stamp timestamp := (now() AT TIME ZONE 'UTC')::timestamp;
BEGIN
    DELETE FROM "UserPermissionDepartment" s USING "UserPermission" p WHERE s."UserPermissionId" = p."Id" AND p."UserId" = "UserId";
    DELETE FROM "UserPermissionCompany" s USING "UserPermission" p WHERE s."UserPermissionId" = p."Id" AND p."UserId" = "UserId";
    DELETE FROM "UserPermissionCategory" s USING "UserPermission" p WHERE s."UserPermissionId" = p."Id" AND p."UserId" = "UserId";
    DELETE FROM "UserPermissionLocation" s USING "UserPermission" p WHERE s."UserPermissionId" = p."Id" AND p."UserId" = "UserId";
    DELETE FROM "UserPermission" p WHERE p."UserId" = "UserId";
    "RowsAffected" := 0;
    FOR source IN SELECT * FROM "GroupPermission" g WHERE g."GroupId" = "GroupId" AND NOT g."IsDeleted" LOOP
        INSERT INTO "UserPermission" ("AccessType", "IsActive", "IsDeleted", "ObjectType", "Operation", "PermissionId", "UserId", "CreatedBy", "CreatedOn")
            VALUES (source."AccessType", source."IsActive", false, source."ObjectType", source."Operation", source."PermissionId", "UserId", "ActionUserId", stamp)
            RETURNING "Id" INTO copy;
        INSERT INTO "UserPermissionDepartment" ("DepartmentId", "UserPermissionId", "CreatedBy", "CreatedOn")
            SELECT s."DepartmentId", copy, "ActionUserId", stamp FROM "GroupPermissionDepartment" s WHERE s."GroupPermissionId" = source."Id";
        INSERT INTO "UserPermissionCompany" ("CompanyId", "UserPermissionId")
            SELECT s."CompanyId", copy FROM "GroupPermissionCompany" s WHERE s."GroupPermissionId" = source."Id";
        INSERT INTO "UserPermissionCategory" ("CategoryId", "DepartmentId", "UserPermissionId", "CreatedBy", "CreatedOn")
            SELECT s."CategoryId", s."DepartmentId", copy, "ActionUserId", stamp FROM "GroupPermissionCategory" s WHERE s."GroupPermissionId" = source."Id";
        INSERT INTO "UserPermissionLocation" ("DepartmentId", "LocationId", "UserPermissionId", "CreatedBy", "CreatedOn")
            SELECT s."DepartmentId", s."LocationId", copy, "ActionUserId", stamp FROM "GroupPermissionLocation" s WHERE s."GroupPermissionId" = source."Id";
        "RowsAffected" := "RowsAffected" + 1;
    END LOOP;
    DELETE FROM "UserLimitByDepartment" l WHERE l."UserId" = "UserId";
    INSERT INTO "UserLimitByDepartment" ("DepartmentId", "IsActive", "IsDeleted", "LowerLimit", "PeriodicLimit", "TransactionLimit", "UserId", "CreatedBy", "CreatedOn")
        SELECT l."DepartmentId", l."IsActive", false, l."LowerLimit", l."PeriodicLimit", l."TransactionLimit", "UserId", "ActionUserId", stamp
            FROM "GroupLimitByDepartment" l WHERE l."GroupId" = "GroupId" AND NOT l."IsDeleted";
END
$$;

-- The users who may approve an order at its step (UserCollection.PurchaseOrderApprovers), by name:
-- active users listed on the step, or, on a step that lists nobody, the users whose limit for the
-- order's department covers the order's total in the base currency, and whose orders of the
-- department authorised this month (the order and the one it revises left out) leave room for it
-- under the periodic limit, as qvUserOrderApprovePermissionForDepartment_Get counts them. The month
-- is the site's (Now moved by Offset hours).
CREATE FUNCTION "User_Master_GetPurchaseOrderApprovers"("UserId" integer, "PurchaseRequestOrderId" integer,
    "CurrentApprovalRuleStepId" integer, "Now" timestamp, "Offset" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND (u."User_Id" IN (
        SELECT su."UserId" FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" = ($1->>''CurrentApprovalRuleStepId'')::integer)
    OR NOT EXISTS (SELECT FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" = ($1->>''CurrentApprovalRuleStepId'')::integer AND su."UserId" IS NOT NULL)
        AND u."User_Id" IN (SELECT l."UserId" FROM "UserLimitByDepartment" l JOIN "Purchase_Request_Order" o ON o."Department_ID" = l."DepartmentId"
            WHERE o."Purchase_Request_Order_ID" = ($1->>''PurchaseRequestOrderId'')::integer AND l."IsActive" AND NOT l."IsDeleted"
                AND l."TransactionLimit" >= CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Order_total" / o."Currency_Conv_Rate" ELSE o."Order_total" END
                AND l."PeriodicLimit" >= CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Order_total" / o."Currency_Conv_Rate" ELSE o."Order_total" END
                    + (SELECT coalesce(sum(x."Order_total"), 0) FROM "Purchase_Request_Order" x WHERE x."Authorized_By" = l."UserId" AND x."Department_ID" = o."Department_ID"
                        AND x."Purchase_Request_Order_ID" <> o."Purchase_Request_Order_ID" AND x."Purchase_Request_Order_ID" <> coalesce(o."EditParentID", 0)
                        AND date_trunc(''month'', x."Authorized_Date" + make_interval(hours => ($1->>''Offset'')::integer)) = date_trunc(''month'', ($1->>''Now'')::timestamp + make_interval(hours => ($1->>''Offset'')::integer)))))',
        jsonb_build_object('PurchaseRequestOrderId', "PurchaseRequestOrderId", 'CurrentApprovalRuleStepId', "CurrentApprovalRuleStepId", 'Now', "Now", 'Offset', "Offset"),
        "PageNumber", "RowsPerPage", NULL, "OrderDirection", "DefaultOrder" => 'ROW("User_FirstName", "User_LastName")') p;
END
$$;

-- qvUserOrderApprovePermissionForDepartment: the user of the account, when that user may approve
-- an order of the department for the amount at the step. With advanced approval, a user listed on
-- the step may; on a step that lists nobody, and without advanced approval, a user whose limit
-- for the department covers the amount, and whose orders of the department authorised this month
-- (UserExpenditure; the order and the one it revises left out) leave room for it under the
-- periodic limit. The month is the site's (Now moved by Offset hours).
CREATE FUNCTION "qvUserOrderApprovePermissionForDepartment_Get"("AccountId" integer, "DepartmentId" integer, "Amount" numeric,
    "OrderId" integer, "ExcludeOrderId" integer, "CurrentApprovalRuleStepId" integer, "Now" timestamp, "Offset" integer,
    "IsAdvancedApproval" boolean, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN "Rows" FOR SELECT u."User_Id" AS "UserId", u."User_EmailId" AS "UserEmail",
            concat_ws(' ', u."User_FirstName", u."User_LastName") AS "FullName", d."Name" AS "DepartmentName", spent.total AS "UserExpenditure"
        FROM "User_Master" u
        LEFT JOIN "Department" d ON d."Id" = "DepartmentId"
        LEFT JOIN "UserLimitByDepartment" l ON l."UserId" = u."User_Id" AND l."DepartmentId" = "DepartmentId" AND l."IsActive" AND NOT l."IsDeleted"
        LEFT JOIN LATERAL (SELECT coalesce(sum(o."Order_total"), 0) AS total FROM "Purchase_Request_Order" o
            WHERE o."Authorized_By" = u."User_Id" AND o."Department_ID" = "DepartmentId"
                AND o."Purchase_Request_Order_ID" <> coalesce("OrderId", 0) AND o."Purchase_Request_Order_ID" <> coalesce("ExcludeOrderId", 0)
                AND date_trunc('month', o."Authorized_Date" + make_interval(hours => "Offset")) = date_trunc('month', "Now" + make_interval(hours => "Offset"))) spent ON true
        WHERE u."AccountID" = "AccountId" AND u."User_IsActive" AND NOT u."IsDeleted"
            AND CASE WHEN "IsAdvancedApproval" AND EXISTS (SELECT FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" = "CurrentApprovalRuleStepId" AND su."UserId" IS NOT NULL)
                THEN u."User_Id" IN (SELECT su."UserId" FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" = "CurrentApprovalRuleStepId")
                ELSE l."TransactionLimit" >= "Amount" AND spent.total + "Amount" <= l."PeriodicLimit" END
        LIMIT 1;
END
$$;

-- The users who may approve a stock requisition at a step (Filter.StockRequisitionApprovers):
-- the step's approvers and the proxies of those out of the office at Now, active, by name (the
-- order the callers ask for, first name then last name).
CREATE FUNCTION "User_Master_GetStockRequisitionApprovers"("UserId" integer, "StockRequisitionId" integer, "CurrentApprovalRuleStepId" integer,
    "Now" timestamp, "Offset" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND u."User_Id" IN (
        SELECT su."UserId" FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" = ($1->>''CurrentApprovalRuleStepId'')::integer
        UNION SELECT a."ProxyId" FROM "ApprovalRuleStepUser" su JOIN "User_Master" a ON a."User_Id" = su."UserId"
            WHERE su."ApprovalRuleStepId" = ($1->>''CurrentApprovalRuleStepId'')::integer AND a."OutOfTheOffice" AND ($1->>''Now'')::timestamp BETWEEN coalesce(a."OutOfTheOfficeFrom", ($1->>''Now'')::timestamp) AND coalesce(a."OutOfTheOfficeTo", ($1->>''Now'')::timestamp))',
        jsonb_build_object('CurrentApprovalRuleStepId', "CurrentApprovalRuleStepId", 'Now', "Now"),
        "PageNumber", "RowsPerPage", NULL, "OrderDirection", "DefaultOrder" => 'concat("User_FirstName", "User_LastName")') p;
END
$$;

-- The approvers of an invoice (UserCollection.InvoiceApprovers), whom its approval may be told to:
-- the active users it was forwarded to or who hold the approve right on invoices. UserId, the one
-- asking, narrows nothing.
CREATE FUNCTION "User_Master_GetInvoiceApprovers"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "InvoiceId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND ($1->>''UserId'')::integer IS NOT NULL
    AND (u."User_Id" = (SELECT i."ForwardedTo" FROM "Invoice" i WHERE i."Id" = ($1->>''InvoiceId'')::integer)
        OR EXISTS (SELECT FROM "UserPermission" p WHERE p."UserId" = u."User_Id" AND p."Operation" = 5 AND p."ObjectType" = 102 AND NOT p."IsDeleted"))',
        jsonb_build_object('UserId', "UserId", 'InvoiceId', "InvoiceId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

-- Users by search string (names and e-mail address), each list as its name says: the users who are
-- not the system user; the valid ones (active, not archived) a proxy may be chosen from, the user
-- themself left out; the valid ones who may own an account; the valid ones a search, a lookup or the
-- supervisor choice finds; an order's search of a company's (OnlyValid: valid) users.
CREATE FUNCTION "User_Master_GetAllNonSystemUsers"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE NOT u."IsSystem" AND (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')',
        jsonb_build_object('SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

CREATE FUNCTION "User_Master_GetAllValidProxyUser"("SearchString" varchar, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND NOT u."IsSystem" AND u."User_Id" <> coalesce(($1->>''UserId'')::integer, 0) AND (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')',
        jsonb_build_object('SearchString', "SearchString", 'UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

CREATE FUNCTION "User_Master_GetAllValidPotentialAccountOwners"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND NOT u."IsSystem"',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

CREATE FUNCTION "User_Master_GetByValidSearchParameters"("SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')',
        jsonb_build_object('SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

CREATE FUNCTION "User_Master_GetSupervisors"("SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "User_Master_GetByValidSearchParameters"("SearchString", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "User_Master_GetAssetLookupUsers"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "SearchString" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "User_Master_GetByValidSearchParameters"("SearchString", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "User_Master_GetByOrderSearchParameters"("SearchString" varchar, "OnlyValid" boolean, "CompanyId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'') AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (u."User_IsActive" AND NOT u."IsDeleted")) AND (($1->>''CompanyId'')::integer IS NULL OR c."Id" = ($1->>''CompanyId'')::integer)',
        jsonb_build_object('SearchString', "SearchString", 'OnlyValid', "OnlyValid", 'CompanyId', "CompanyId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

-- The users an asset may be assigned to: of the department when one is given, by search string;
-- OnlyValid leaves out the inactive and archived.
CREATE FUNCTION "User_Master_GetByAssignmentSearchParameters"("DepartmentId" integer, "SearchString" varchar, "OnlyValid" boolean, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE (($1->>''DepartmentId'')::integer IS NULL OR u."User_Dept" = ($1->>''DepartmentId'')::integer) AND (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'') AND (NOT coalesce(($1->>''OnlyValid'')::boolean, false) OR (u."User_IsActive" AND NOT u."IsDeleted"))',
        jsonb_build_object('DepartmentId', "DepartmentId", 'SearchString', "SearchString", 'OnlyValid', "OnlyValid"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

-- Autocomplete: the valid users whose name or e-mail address (ByEmailAutocompleteTerm: e-mail
-- address) holds the term.
CREATE FUNCTION "User_Master_GetByAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "User_Master_GetByValidSearchParameters"(coalesce("Term", ''), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "User_Master_GetByEmailAutocompleteTerm"("Term" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND u."User_EmailId" ILIKE ''%'' || coalesce(($1->>''Term'')::varchar, '''') || ''%''',
        jsonb_build_object('Term', "Term"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_EmailId"') p;
END
$$;

-- The users whose ids are in a comma-separated list.
CREATE FUNCTION "User_Master_GetByIdCollection"("IdCollection" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_Id" = ANY (string_to_array($1->>''IdCollection'', '','')::integer[])',
        jsonb_build_object('IdCollection', "IdCollection"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

-- Whether user "UserId" holds the operation (NULL: any) on the object type for a department
-- (User.HasPermissionForRecord, over all the user's permission rows as UserPermission_GetByUser loads them):
-- the system user does; else the permission for all departments, for
-- the user's own, or for a listed one.
CREATE FUNCTION "User_Master_HasPermissionByDepartment"("UserId" integer, "Operation" integer, "ObjectType" integer, "DepartmentId" integer)
RETURNS boolean LANGUAGE sql STABLE AS $$
    SELECT EXISTS (SELECT FROM "User_Master" s WHERE s."User_Id" = $1 AND s."IsSystem")
        OR EXISTS (SELECT FROM "UserPermission" p JOIN "User_Master" s ON s."User_Id" = p."UserId"
            WHERE p."UserId" = $1 AND p."Operation" = coalesce($2, p."Operation") AND p."ObjectType" = $3
                AND (p."AccessType" = 3 OR p."AccessType" = 2 AND s."User_Dept" = $4
                    OR p."AccessType" = 4 AND EXISTS (SELECT FROM "UserPermissionDepartment" pd WHERE pd."UserPermissionId" = p."Id" AND pd."DepartmentId" = $4)))
$$;

-- The valid users a stock requisition (or a return) may be requested by when UserId makes it: UserId
-- and the users of the departments UserId may requisition for (Add on stock requisitions), by search string.
CREATE FUNCTION "User_Master_GetPersonalStockRequisitionRequestedByUsers"("UserId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND (u."User_Id" = ($1->>''UserId'')::integer OR "User_Master_HasPermissionByDepartment"(($1->>''UserId'')::integer, 1, 200, u."User_Dept")) AND (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')',
        jsonb_build_object('UserId', "UserId", 'SearchString', "SearchString"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;

CREATE FUNCTION "User_Master_GetPersonalReturnRequestedByUsers"("UserId" integer, "SearchString" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "User_Master_GetPersonalStockRequisitionRequestedByUsers"("UserId", "SearchString", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- The approvers of a document at a rule step, as User_Master_GetStockRequisitionApprovers has them:
-- the valid users listed on the step (WholeRule: on any step of the step's rule) and the proxies of
-- those out of the office at Now, by name. The works order and fleet assignment approver lists, and
-- the "All" lists (the whole rule of the document's current step), read it.
CREATE FUNCTION "User_Master_GetStepApprovers"("StepId" integer, "WholeRule" boolean, "Now" timestamp, "PageNumber" integer, "RowsPerPage" integer,
    "OrderDirection" integer, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('WITH steps AS (SELECT st."Id" FROM "ApprovalRuleStep" st WHERE st."Id" = ($1->>''StepId'')::integer
            OR ($1->>''WholeRule'')::boolean AND st."RuleId" = (SELECT x."RuleId" FROM "ApprovalRuleStep" x WHERE x."Id" = ($1->>''StepId'')::integer))
        ' || "User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND u."User_Id" IN (
        SELECT su."UserId" FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" IN (SELECT "Id" FROM steps)
        UNION SELECT a."ProxyId" FROM "ApprovalRuleStepUser" su JOIN "User_Master" a ON a."User_Id" = su."UserId"
            WHERE su."ApprovalRuleStepId" IN (SELECT "Id" FROM steps) AND a."OutOfTheOffice" AND ($1->>''Now'')::timestamp BETWEEN coalesce(a."OutOfTheOfficeFrom", ($1->>''Now'')::timestamp) AND coalesce(a."OutOfTheOfficeTo", ($1->>''Now'')::timestamp))',
        jsonb_build_object('StepId', "StepId", 'WholeRule', "WholeRule", 'Now', "Now"),
        "PageNumber", "RowsPerPage", NULL, "OrderDirection", "DefaultOrder" => 'concat("User_FirstName", "User_LastName")') p;
END
$$;

CREATE FUNCTION "User_Master_GetWorksOrderApprovers"("UserId" integer, "WorksOrderId" integer, "CurrentApprovalRuleStepId" integer,
    "Now" timestamp, "Offset" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "User_Master_GetStepApprovers"("CurrentApprovalRuleStepId", false, "Now", "PageNumber", "RowsPerPage", "OrderDirection") $$;

CREATE FUNCTION "User_Master_GetFleetAssignmentApprovers"("UserId" integer, "FleetAssignmentId" integer, "CurrentApprovalRuleStepId" integer,
    "Now" timestamp, "Offset" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "User_Master_GetStepApprovers"("CurrentApprovalRuleStepId", false, "Now", "PageNumber", "RowsPerPage", "OrderDirection") $$;

CREATE FUNCTION "User_Master_GetStockRequisitionAllApprovers"("UserId" integer, "StockRequisitionId" integer, "Now" timestamp, "Offset" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "User_Master_GetStepApprovers"((SELECT t."CurrentApprovalRuleStepId" FROM stockroom."StockRequisition" t WHERE t."Id" = "StockRequisitionId"),
        true, "Now", "PageNumber", "RowsPerPage", "OrderDirection") p;
END
$$;

CREATE FUNCTION "User_Master_GetWorksOrderAllApprovers"("UserId" integer, "WorksOrderId" integer, "Now" timestamp, "Offset" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "User_Master_GetStepApprovers"((SELECT t."CurrentApprovalRuleStepId" FROM "WorksOrder" t WHERE t."Id" = "WorksOrderId"),
        true, "Now", "PageNumber", "RowsPerPage", "OrderDirection") p;
END
$$;

CREATE FUNCTION "User_Master_GetFleetAssignmentAllApprovers"("UserId" integer, "FleetAssignmentId" integer, "Now" timestamp, "Offset" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "User_Master_GetStepApprovers"((SELECT t."CurrentApprovalRuleStepId" FROM stockroom."FleetAssignment" t WHERE t."Id" = "FleetAssignmentId"),
        true, "Now", "PageNumber", "RowsPerPage", "OrderDirection") p;
END
$$;

-- The specific approvers of a document (capital, material or specific-approver rules): the valid
-- users listed on the step, or, on a step that lists nobody (or with no step: the "All" lists), the
-- users who hold Approve on the item tag's permission type (ItemTagObjectType) for the document's
-- department (User_Master_HasPermissionByDepartment), by name.
CREATE FUNCTION "User_Master_GetSpecificApprovers"("DepartmentId" integer, "ItemTagObjectType" integer, "StepId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderDirection" integer, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND (u."User_Id" IN (
        SELECT su."UserId" FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" = ($1->>''StepId'')::integer)
    OR NOT EXISTS (SELECT FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" = ($1->>''StepId'')::integer AND su."UserId" IS NOT NULL)
        AND "User_Master_HasPermissionByDepartment"(u."User_Id", 5, ($1->>''ItemTagObjectType'')::integer, ($1->>''DepartmentId'')::integer))',
        jsonb_build_object('DepartmentId', "DepartmentId", 'ItemTagObjectType', "ItemTagObjectType", 'StepId', "StepId"),
        "PageNumber", "RowsPerPage", NULL, "OrderDirection", "DefaultOrder" => 'concat("User_FirstName", "User_LastName")') p;
END
$$;

CREATE FUNCTION "User_Master_GetPurchaseOrderSpecificApprovers"("UserId" integer, "PurchaseRequestOrderId" integer, "ItemTagObjectType" integer, "CurrentApprovalRuleStepId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "User_Master_GetSpecificApprovers"((SELECT t."Department_ID" FROM "Purchase_Request_Order" t WHERE t."Purchase_Request_Order_ID" = "PurchaseRequestOrderId"),
        "ItemTagObjectType", "CurrentApprovalRuleStepId", "PageNumber", "RowsPerPage", "OrderDirection") p;
END
$$;

CREATE FUNCTION "User_Master_GetStockRequisitionSpecificApprovers"("UserId" integer, "StockRequisitionId" integer, "ItemTagObjectType" integer, "CurrentApprovalRuleStepId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "User_Master_GetSpecificApprovers"((SELECT t."DepartmentId" FROM stockroom."StockRequisition" t WHERE t."Id" = "StockRequisitionId"),
        "ItemTagObjectType", "CurrentApprovalRuleStepId", "PageNumber", "RowsPerPage", "OrderDirection") p;
END
$$;

CREATE FUNCTION "User_Master_GetFleetAssignmentSpecificApprovers"("UserId" integer, "FleetAssignmentId" integer, "ItemTagObjectType" integer, "CurrentApprovalRuleStepId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "User_Master_GetSpecificApprovers"((SELECT t."DepartmentId" FROM stockroom."FleetAssignment" t WHERE t."Id" = "FleetAssignmentId"),
        "ItemTagObjectType", "CurrentApprovalRuleStepId", "PageNumber", "RowsPerPage", "OrderDirection") p;
END
$$;

CREATE FUNCTION "User_Master_GetStockRequisitionAllSpecificApprovers"("UserId" integer, "StockRequisitionId" integer, "ItemTagObjectType" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "User_Master_GetSpecificApprovers"((SELECT t."DepartmentId" FROM stockroom."StockRequisition" t WHERE t."Id" = "StockRequisitionId"),
        "ItemTagObjectType", NULL, "PageNumber", "RowsPerPage", "OrderDirection") p;
END
$$;

CREATE FUNCTION "User_Master_GetFleetAssignmentAllSpecificApprovers"("UserId" integer, "FleetAssignmentId" integer, "ItemTagObjectType" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "User_Master_GetSpecificApprovers"((SELECT t."DepartmentId" FROM stockroom."FleetAssignment" t WHERE t."Id" = "FleetAssignmentId"),
        "ItemTagObjectType", NULL, "PageNumber", "RowsPerPage", "OrderDirection") p;
END
$$;

-- qvUserExport: each user for export, with department, company, group, supervisor, title, limits
-- and proxy (User_Master_Query), who created and last changed the user; ExpAtt1..10 (the export's
-- custom attribute columns) stay empty: nothing in the code says which attributes fill them.
CREATE FUNCTION "qvUserExport_Query"() RETURNS text
LANGUAGE sql IMMUTABLE AS $q$
    SELECT 'SELECT x."User_Id" AS "User_ID", x."User_EmailId", x."User_FirstName", x."User_MiddleName",
            x."User_LastName", x."User_OffPhone" AS "User_Off_Phone", x."User_Comment", x."Location", x."User_IsActive" AS "IsActive",
            x."IsDeleted" AS "IsDelete", x."FirstLoginDate", x."LastLoginDate", x."IsLocked", x."PasswordDate", x."OutOfTheOffice",
            x."OutOfTheOfficeFrom", x."OutOfTheOfficeTo", x."DepartmentName", x."DepartmentCode", x."CompanyCode", x."GroupName",
            x."SupervisorFullName", x."TitleName", x."TransactionLimit", x."LowerLimit", x."TimeZoneID", x."Language", x."ProxyFullName",
            x."ProxyEmailId", x."PeriodicLimit", x."ArchiveReasonId", x."CreatedOn", x."ModifiedOn",
            nullif(concat_ws('' '', mb."User_FirstName", mb."User_LastName"), '''') AS "ModifiedByName",
            nullif(concat_ws('' '', cb."User_FirstName", cb."User_LastName"), '''') AS "CreatedByName",
            NULL::varchar AS "ExpAtt1", NULL::varchar AS "ExpAtt2", NULL::varchar AS "ExpAtt3", NULL::varchar AS "ExpAtt4", NULL::varchar AS "ExpAtt5",
            NULL::varchar AS "ExpAtt6", NULL::varchar AS "ExpAtt7", NULL::varchar AS "ExpAtt8", NULL::varchar AS "ExpAtt9", NULL::varchar AS "ExpAtt10"
        FROM (' || "User_Master_Query"() || ') x LEFT JOIN "User_Master" cb ON cb."User_Id" = x."CreatedBy" LEFT JOIN "User_Master" mb ON mb."User_Id" = x."ModifiedBy"'
$q$;

CREATE FUNCTION "qvUserExport_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("qvUserExport_Query"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_ID"') p;
END
$$;

-- The export of the users the users list's search finds (User_Master_SearchCondition; no search
-- string). TableDateFormat is the CSV's date format: the dates go out as dates, formatted by the writer.
CREATE FUNCTION "qvUserExport_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "UserName" varchar DEFAULT NULL, "FirstName" varchar DEFAULT NULL, "MiddleName" varchar DEFAULT NULL, "LastName" varchar DEFAULT NULL,
    "DepartmentId" integer DEFAULT NULL, "GroupId" integer DEFAULT NULL, "Status" integer DEFAULT NULL, "SupervisorId" integer DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, "TransactionLimit" numeric DEFAULT NULL, "PeriodicLimit" numeric DEFAULT NULL,
    "IsOutOfTheOffice" boolean DEFAULT NULL, "Attributes" text DEFAULT NULL, "TableDateFormat" varchar DEFAULT NULL, "LicenceType" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM (' || "qvUserExport_Query"() || ') e WHERE e."User_ID" IN (SELECT f."User_Id" FROM ('
            || "User_Master_Query"() || ' WHERE ' || "User_Master_SearchCondition"() || ') f)',
        jsonb_build_object('UserName', "UserName", 'FirstName', "FirstName", 'MiddleName', "MiddleName", 'LastName', "LastName", 'DepartmentId', "DepartmentId",
            'GroupId', "GroupId", 'Status', "Status", 'SupervisorId', "SupervisorId", 'IncludeArchived', "IncludeArchived", 'TransactionLimit', "TransactionLimit",
            'PeriodicLimit', "PeriodicLimit", 'IsOutOfTheOffice', "IsOutOfTheOffice", 'LicenceType', "LicenceType"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_ID"') p;
END
$$;

-- The approvers of imports: the valid users who hold Approve on the fleet manager's vehicle import
-- (User.HasApprovePermissionForImportFleetManagerVehicle) or the asset manager's asset import, and
-- the system users (who hold every right), by name. UserId, the one asking, narrows nothing.
CREATE FUNCTION "User_Master_GetImportApprovers"("ObjectType" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderDirection" integer,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND (u."IsSystem"
        OR EXISTS (SELECT FROM "UserPermission" x WHERE x."UserId" = u."User_Id" AND x."Operation" = 5 AND x."ObjectType" = ($1->>''ObjectType'')::integer))',
        jsonb_build_object('ObjectType', "ObjectType"), "PageNumber", "RowsPerPage", NULL, "OrderDirection", "DefaultOrder" => 'concat("User_FirstName", "User_LastName")') p;
END
$$;

CREATE FUNCTION "User_Master_GetFleetImportApprovers"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "User_Master_GetImportApprovers"(1000, "PageNumber", "RowsPerPage", "OrderDirection") $$;

CREATE FUNCTION "User_Master_GetAssetImportApprovers"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$ SELECT * FROM "User_Master_GetImportApprovers"(1020, "PageNumber", "RowsPerPage", "OrderDirection") $$;

-- The approvers of a supplier at the step (SupplierAllApprovers: at any step of the step's rule),
-- as the other step approver lists have them, out-of-office proxies at the time of asking included.
CREATE FUNCTION "User_Master_GetSupplierApprovers"("CurrentApprovalRuleStepId" integer, "SupplierId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "User_Master_GetStepApprovers"("CurrentApprovalRuleStepId", false, (now() AT TIME ZONE 'UTC')::timestamp, "PageNumber", "RowsPerPage", "OrderDirection")
$$;

CREATE FUNCTION "User_Master_GetSupplierAllApprovers"("CurrentApprovalRuleStepId" integer, "SupplierId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "User_Master_GetStepApprovers"("CurrentApprovalRuleStepId", true, (now() AT TIME ZONE 'UTC')::timestamp, "PageNumber", "RowsPerPage", "OrderDirection")
$$;

-- All the approvers of an order (SlPurchaseRequestOrder.GetAllApprovers): those User_Master_GetPurchaseOrderApprovers
-- gives at any step of the rule of the order's current step.
CREATE FUNCTION "User_Master_GetPurchaseOrderAllApprovers"("UserId" integer, "PurchaseRequestOrderId" integer, "Now" timestamp, "Offset" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('WITH steps AS (SELECT st."Id" FROM "ApprovalRuleStep" st JOIN "ApprovalRuleStep" cur ON cur."RuleId" = st."RuleId"
            JOIN "Purchase_Request_Order" o ON o."CurrentApprovalRuleStepId" = cur."Id" WHERE o."Purchase_Request_Order_ID" = ($1->>''PurchaseRequestOrderId'')::integer)
        ' || "User_Master_Query"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted" AND (u."User_Id" IN (
        SELECT su."UserId" FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" IN (SELECT "Id" FROM steps))
    OR EXISTS (SELECT FROM steps WHERE NOT EXISTS (SELECT FROM "ApprovalRuleStepUser" su WHERE su."ApprovalRuleStepId" = steps."Id" AND su."UserId" IS NOT NULL))
        AND u."User_Id" IN (SELECT l."UserId" FROM "UserLimitByDepartment" l JOIN "Purchase_Request_Order" o ON o."Department_ID" = l."DepartmentId"
            WHERE o."Purchase_Request_Order_ID" = ($1->>''PurchaseRequestOrderId'')::integer AND l."IsActive" AND NOT l."IsDeleted"
                AND l."TransactionLimit" >= CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Order_total" / o."Currency_Conv_Rate" ELSE o."Order_total" END
                AND l."PeriodicLimit" >= CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Order_total" / o."Currency_Conv_Rate" ELSE o."Order_total" END
                    + (SELECT coalesce(sum(x."Order_total"), 0) FROM "Purchase_Request_Order" x WHERE x."Authorized_By" = l."UserId" AND x."Department_ID" = o."Department_ID"
                        AND x."Purchase_Request_Order_ID" <> o."Purchase_Request_Order_ID" AND x."Purchase_Request_Order_ID" <> coalesce(o."EditParentID", 0)
                        AND date_trunc(''month'', x."Authorized_Date" + make_interval(hours => ($1->>''Offset'')::integer)) = date_trunc(''month'', ($1->>''Now'')::timestamp + make_interval(hours => ($1->>''Offset'')::integer)))))',
        jsonb_build_object('PurchaseRequestOrderId', "PurchaseRequestOrderId", 'Now', "Now", 'Offset', "Offset"),
        "PageNumber", "RowsPerPage", NULL, "OrderDirection", "DefaultOrder" => 'ROW("User_FirstName", "User_LastName")') p;
END
$$;

-- The users list's search (UserCollection.BySearchParameters; its condition, User_Master_SearchCondition,
-- over User_Master_Query's row, reads the arguments from the jsonb $1), each given value narrowing (a null
-- one does not): the user name (e-mail address), names and search string match a part in any case;
-- department, group and supervisor by id; Status 1 active, other inactive (as the user reports read
-- it); the archived only with IncludeArchived; the account's transaction and periodic limits equal to
-- those given; out of the office or not; LicenceType 0 any, else the user's licence type. Attributes
-- are not applied (as in the other lists; nothing in the code gives their format).
CREATE FUNCTION "User_Master_SearchCondition"() RETURNS text
LANGUAGE sql IMMUTABLE AS $q$
    SELECT $$($1->>'UserName' IS NULL OR u."User_EmailId" ILIKE '%' || ($1->>'UserName') || '%')
        AND ($1->>'FirstName' IS NULL OR u."User_FirstName" ILIKE '%' || ($1->>'FirstName') || '%') AND ($1->>'MiddleName' IS NULL OR u."User_MiddleName" ILIKE '%' || ($1->>'MiddleName') || '%')
        AND ($1->>'LastName' IS NULL OR u."User_LastName" ILIKE '%' || ($1->>'LastName') || '%') AND ($1->>'DepartmentId' IS NULL OR u."User_Dept" = ($1->>'DepartmentId')::integer)
        AND ($1->>'GroupId' IS NULL OR u."GroupId" = ($1->>'GroupId')::integer) AND ($1->>'Status' IS NULL OR u."User_IsActive" = (($1->>'Status')::integer = 1))
        AND ($1->>'SupervisorId' IS NULL OR u."User_Supervisor" = ($1->>'SupervisorId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT u."IsDeleted")
        AND ($1->>'TransactionLimit' IS NULL OR a."TransactionLimit" = ($1->>'TransactionLimit')::numeric) AND ($1->>'PeriodicLimit' IS NULL OR a."PeriodicLimit" = ($1->>'PeriodicLimit')::numeric)
        AND ($1->>'IsOutOfTheOffice' IS NULL OR u."OutOfTheOffice" = ($1->>'IsOutOfTheOffice')::boolean)
        AND ($1->>'SearchString' IS NULL OR concat_ws(' ', u."User_FirstName", u."User_LastName", u."User_EmailId") ILIKE '%' || ($1->>'SearchString') || '%')
        AND (coalesce(($1->>'LicenceType')::integer, 0) = 0 OR u."EnterpriseLicenceType" = ($1->>'LicenceType')::integer)$$
$q$;

CREATE FUNCTION "User_Master_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    "UserName" varchar DEFAULT NULL, "FirstName" varchar DEFAULT NULL, "MiddleName" varchar DEFAULT NULL, "LastName" varchar DEFAULT NULL,
    "DepartmentId" integer DEFAULT NULL, "GroupId" integer DEFAULT NULL, "Status" integer DEFAULT NULL, "SupervisorId" integer DEFAULT NULL,
    "IncludeArchived" boolean DEFAULT NULL, "TransactionLimit" numeric DEFAULT NULL, "PeriodicLimit" numeric DEFAULT NULL,
    "IsOutOfTheOffice" boolean DEFAULT NULL, "Attributes" text DEFAULT NULL, "SearchString" varchar DEFAULT NULL, "LicenceType" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"("User_Master_Query"() || ' WHERE ' || "User_Master_SearchCondition"(),
        jsonb_build_object('UserName', "UserName", 'FirstName', "FirstName", 'MiddleName', "MiddleName", 'LastName', "LastName", 'DepartmentId', "DepartmentId",
            'GroupId', "GroupId", 'Status', "Status", 'SupervisorId', "SupervisorId", 'IncludeArchived', "IncludeArchived", 'TransactionLimit', "TransactionLimit",
            'PeriodicLimit', "PeriodicLimit", 'IsOutOfTheOffice', "IsOutOfTheOffice", 'SearchString', "SearchString", 'LicenceType', "LicenceType"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"User_Id"') p;
END
$$;
