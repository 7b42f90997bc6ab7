-- shared.Comment (Comment) and its procedures.
CREATE TABLE shared."Comment" (
    "Id" serial,
    "EntityId" integer NOT NULL,
    "EntityType" integer NOT NULL,
    "UserId" integer NOT NULL,
    "CommentDate" timestamp NOT NULL,
    "Value" varchar,
    "SentTo" varchar,
    "Guid" uuid NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

-- A comment with its author's name (UserFullName); plpgsql, so that User_Master may load later.
CREATE FUNCTION shared."Comment_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT c.*, trim(concat(u."User_FirstName", ' ', u."User_LastName")) AS "UserFullName"
        FROM shared."Comment" c LEFT JOIN "User_Master" u ON u."User_Id" = c."UserId" WHERE c."Id" = "Comment_Get"."Id";
END
$$;

CREATE FUNCTION shared."Comment_GetByGuid"("Guid" uuid, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN "Rows" FOR SELECT c.*, trim(concat(u."User_FirstName", ' ', u."User_LastName")) AS "UserFullName"
        FROM shared."Comment" c LEFT JOIN "User_Master" u ON u."User_Id" = c."UserId" WHERE c."Guid" = "Comment_GetByGuid"."Guid";
END
$$;

-- The comment lists below: the comments (with UserFullName) that meet Condition, a fixed text of each
-- list naming its arguments $1 and $2, paged and in the order asked (by default oldest first).
CREATE FUNCTION shared."Comment_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT * FROM (SELECT c.*, trim(concat(u."User_FirstName", '' '', u."User_LastName")) AS "UserFullName"
        FROM shared."Comment" c LEFT JOIN "User_Master" u ON u."User_Id" = c."UserId") q' $f$;

CREATE FUNCTION shared."Comment_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Comment_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"CommentDate"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION shared."Comment_GetByEntityType"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "EntityType" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Comment_Select"() || ' WHERE "EntityType" = ($1->>''EntityType'')::integer',
        jsonb_build_object('EntityType', "EntityType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"CommentDate"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION shared."Comment_GetByEntityTypeAndEntityId"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "EntityType" integer DEFAULT NULL, "EntityId" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Comment_Select"() || ' WHERE "EntityType" = ($1->>''EntityType'')::integer AND "EntityId" = ($1->>''EntityId'')::integer',
        jsonb_build_object('EntityType', "EntityType", 'EntityId', "EntityId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"CommentDate"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION shared."Comment_GetByUserId"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"(shared."Comment_Select"() || ' WHERE "UserId" = ($1->>''UserId'')::integer',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"CommentDate"', "ThenBy" => '"Id"')
$$;

-- The comments on a purchase order (EntityType.PurchaseOrder = 23).
CREATE FUNCTION shared."Comment_GetByPurchaseOrder"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "PurchaseOrderId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM shared."Comment_GetByEntityTypeAndEntityId"("PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", 23, "PurchaseOrderId")
$$;

CREATE FUNCTION shared."Comment_Insert"(INOUT "Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer, "CommentDate" timestamp, "Value" varchar, "SentTo" varchar, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."Comment" ("EntityId", "EntityType", "UserId", "CommentDate", "Value", "SentTo", "Guid", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Comment_Insert"."EntityId", "Comment_Insert"."EntityType", "Comment_Insert"."UserId", "Comment_Insert"."CommentDate", "Comment_Insert"."Value", "Comment_Insert"."SentTo", "Comment_Insert"."Guid", "Comment_Insert"."CreatedBy", "Comment_Insert"."CreatedOn", "Comment_Insert"."ModifiedBy", "Comment_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."Comment_Update"("Id" integer, "EntityId" integer, "EntityType" integer, "UserId" integer, "CommentDate" timestamp, "Value" varchar, "SentTo" varchar, "Guid" uuid, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."Comment" t SET "EntityId" = "Comment_Update"."EntityId", "EntityType" = "Comment_Update"."EntityType", "UserId" = "Comment_Update"."UserId", "CommentDate" = "Comment_Update"."CommentDate", "Value" = "Comment_Update"."Value", "SentTo" = "Comment_Update"."SentTo", "Guid" = "Comment_Update"."Guid", "CreatedBy" = "Comment_Update"."CreatedBy", "CreatedOn" = "Comment_Update"."CreatedOn", "ModifiedBy" = "Comment_Update"."ModifiedBy", "ModifiedOn" = "Comment_Update"."ModifiedOn"
        WHERE t."Id" = "Comment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."Comment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."Comment" t WHERE t."Id" = "Comment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
