-- dbo.InvoiceStatusComment (InvoiceStatusComment) and its procedures.
CREATE TABLE "InvoiceStatusComment" (
    "Id" serial,
    "ApprovalStatus" integer NOT NULL,
    "Comment" varchar,
    "DTS" timestamp NOT NULL,
    "InvoiceId" integer NOT NULL,
    "PostingStatus" integer NOT NULL,
    "UserId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "InvoiceStatusComment_Get"("Id" integer) RETURNS SETOF "InvoiceStatusComment"
LANGUAGE sql AS $$
    SELECT * FROM "InvoiceStatusComment" t WHERE t."Id" = "InvoiceStatusComment_Get"."Id"
$$;

CREATE FUNCTION "InvoiceStatusComment_Insert"(INOUT "Id" integer, "ApprovalStatus" integer, "Comment" varchar, "DTS" timestamp, "InvoiceId" integer, "PostingStatus" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "InvoiceStatusComment" ("ApprovalStatus", "Comment", "DTS", "InvoiceId", "PostingStatus", "UserId")
        VALUES ("InvoiceStatusComment_Insert"."ApprovalStatus", "InvoiceStatusComment_Insert"."Comment", "InvoiceStatusComment_Insert"."DTS", "InvoiceStatusComment_Insert"."InvoiceId", "InvoiceStatusComment_Insert"."PostingStatus", "InvoiceStatusComment_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "InvoiceStatusComment_Update"("Id" integer, "ApprovalStatus" integer, "Comment" varchar, "DTS" timestamp, "InvoiceId" integer, "PostingStatus" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "InvoiceStatusComment" t SET "ApprovalStatus" = "InvoiceStatusComment_Update"."ApprovalStatus", "Comment" = "InvoiceStatusComment_Update"."Comment", "DTS" = "InvoiceStatusComment_Update"."DTS", "InvoiceId" = "InvoiceStatusComment_Update"."InvoiceId", "PostingStatus" = "InvoiceStatusComment_Update"."PostingStatus", "UserId" = "InvoiceStatusComment_Update"."UserId"
        WHERE t."Id" = "InvoiceStatusComment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "InvoiceStatusComment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "InvoiceStatusComment" t WHERE t."Id" = "InvoiceStatusComment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- An invoice's status history, oldest first unless asked otherwise.
CREATE FUNCTION "InvoiceStatusComment_GetByInvoice"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "InvoiceId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "InvoiceStatusComment" t WHERE t."InvoiceId" = ($1->>''InvoiceId'')::integer',
        jsonb_build_object('InvoiceId', "InvoiceId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'to_jsonb(q) -> ''Id''', "OrderKey" => 'to_jsonb(q) -> %L')
$$;

-- Every invoice's status history (All).
CREATE FUNCTION "InvoiceStatusComment_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "InvoiceStatusComment" t', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
