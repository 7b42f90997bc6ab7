-- dbo.ApprovalRuleStepUser (ApprovalRuleStepUser) and its procedures.
CREATE TABLE "ApprovalRuleStepUser" (
    "Id" serial,
    "ApprovalRuleStepId" integer NOT NULL,
    "UserId" integer,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- The approvers, each with the user's e-mail and full name.
CREATE FUNCTION "ApprovalRuleStepUser_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT su.*, u."User_EmailId", concat_ws('' '', u."User_FirstName", u."User_LastName") AS "FullName"
        FROM "ApprovalRuleStepUser" su LEFT JOIN "User_Master" u ON u."User_Id" = su."UserId"' $f$;

CREATE FUNCTION "ApprovalRuleStepUser_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("ApprovalRuleStepUser_Select"() || ' WHERE su."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "ApprovalRuleStepUser_Insert"(INOUT "Id" integer, "ApprovalRuleStepId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "ApprovalRuleStepUser" ("ApprovalRuleStepId", "UserId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("ApprovalRuleStepUser_Insert"."ApprovalRuleStepId", "ApprovalRuleStepUser_Insert"."UserId", "ApprovalRuleStepUser_Insert"."CreatedBy", "ApprovalRuleStepUser_Insert"."CreatedOn", "ApprovalRuleStepUser_Insert"."ModifiedBy", "ApprovalRuleStepUser_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "ApprovalRuleStepUser_Update"("Id" integer, "ApprovalRuleStepId" integer, "UserId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "ApprovalRuleStepUser" t SET "ApprovalRuleStepId" = "ApprovalRuleStepUser_Update"."ApprovalRuleStepId", "UserId" = "ApprovalRuleStepUser_Update"."UserId", "CreatedBy" = "ApprovalRuleStepUser_Update"."CreatedBy", "CreatedOn" = "ApprovalRuleStepUser_Update"."CreatedOn", "ModifiedBy" = "ApprovalRuleStepUser_Update"."ModifiedBy", "ModifiedOn" = "ApprovalRuleStepUser_Update"."ModifiedOn"
        WHERE t."Id" = "ApprovalRuleStepUser_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "ApprovalRuleStepUser_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "ApprovalRuleStepUser" t WHERE t."Id" = "ApprovalRuleStepUser_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The approvers of a step (Filter.ByApprovalRuleStep).
CREATE FUNCTION "ApprovalRuleStepUser_GetByApprovalRuleStep"("ApprovalRuleStepId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRuleStepUser_Select"() || ' WHERE su."ApprovalRuleStepId" = ($1->>''ApprovalRuleStepId'')::integer',
        jsonb_build_object('ApprovalRuleStepId', "ApprovalRuleStepId"))
$$;

-- Every approver of every step (All), and those of steps in use whose user is active and not
-- deleted (AllValid).
CREATE FUNCTION "ApprovalRuleStepUser_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRuleStepUser_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "ApprovalRuleStepUser_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("ApprovalRuleStepUser_Select"() || ' WHERE u."User_IsActive" AND NOT u."IsDeleted"
            AND EXISTS (SELECT FROM "ApprovalRuleStep" s WHERE s."Id" = su."ApprovalRuleStepId" AND s."IsActive" IS NOT FALSE AND s."IsDeleted" IS NOT TRUE)',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
