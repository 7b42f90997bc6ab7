-- dbo.IntegrationHistoryDetail (IntegrationHistoryDetail) and its procedures.
CREATE TABLE "IntegrationHistoryDetail" (
    "Id" serial,
    "ExternalReference" varchar,
    "ForeignKey" varchar,
    "IntegrationHistoryId" integer NOT NULL,
    "IntegrationMasterId" integer,
    "ObjectDetails" varchar,
    "ObjectId" integer,
    "ValicationResultMessage" varchar,
    "ValidationMessages" varchar,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "IntegrationHistoryDetail_Get"("Id" integer) RETURNS SETOF "IntegrationHistoryDetail"
LANGUAGE sql AS $$
    SELECT * FROM "IntegrationHistoryDetail" t WHERE t."Id" = "IntegrationHistoryDetail_Get"."Id"
$$;

CREATE FUNCTION "IntegrationHistoryDetail_Insert"(INOUT "Id" integer, "ExternalReference" varchar, "ForeignKey" varchar, "IntegrationHistoryId" integer, "IntegrationMasterId" integer, "ObjectDetails" varchar, "ObjectId" integer, "ValicationResultMessage" varchar, "ValidationMessages" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "IntegrationHistoryDetail" ("ExternalReference", "ForeignKey", "IntegrationHistoryId", "IntegrationMasterId", "ObjectDetails", "ObjectId", "ValicationResultMessage", "ValidationMessages")
        VALUES ("IntegrationHistoryDetail_Insert"."ExternalReference", "IntegrationHistoryDetail_Insert"."ForeignKey", "IntegrationHistoryDetail_Insert"."IntegrationHistoryId", "IntegrationHistoryDetail_Insert"."IntegrationMasterId", "IntegrationHistoryDetail_Insert"."ObjectDetails", "IntegrationHistoryDetail_Insert"."ObjectId", "IntegrationHistoryDetail_Insert"."ValicationResultMessage", "IntegrationHistoryDetail_Insert"."ValidationMessages")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "IntegrationHistoryDetail_Update"("Id" integer, "ExternalReference" varchar, "ForeignKey" varchar, "IntegrationHistoryId" integer, "IntegrationMasterId" integer, "ObjectDetails" varchar, "ObjectId" integer, "ValicationResultMessage" varchar, "ValidationMessages" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "IntegrationHistoryDetail" t SET "ExternalReference" = "IntegrationHistoryDetail_Update"."ExternalReference", "ForeignKey" = "IntegrationHistoryDetail_Update"."ForeignKey", "IntegrationHistoryId" = "IntegrationHistoryDetail_Update"."IntegrationHistoryId", "IntegrationMasterId" = "IntegrationHistoryDetail_Update"."IntegrationMasterId", "ObjectDetails" = "IntegrationHistoryDetail_Update"."ObjectDetails", "ObjectId" = "IntegrationHistoryDetail_Update"."ObjectId", "ValicationResultMessage" = "IntegrationHistoryDetail_Update"."ValicationResultMessage", "ValidationMessages" = "IntegrationHistoryDetail_Update"."ValidationMessages"
        WHERE t."Id" = "IntegrationHistoryDetail_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "IntegrationHistoryDetail_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "IntegrationHistoryDetail" t WHERE t."Id" = "IntegrationHistoryDetail_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The details of one integration run (IntegrationHistoryId); SearchString, when given, is part of the
-- object details, external reference or validation messages; SuccessValidationMessage, when given, is the
-- detail's validation result message.
CREATE FUNCTION "IntegrationHistoryDetail_GetByHistoryMaster"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "IntegrationHistoryId" integer DEFAULT NULL,
    "SearchString" varchar DEFAULT NULL, "SuccessValidationMessage" varchar DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "IntegrationHistoryDetail" d WHERE d."IntegrationHistoryId" = ($1->>''IntegrationHistoryId'')::integer
        AND (($1->>''SearchString'')::varchar IS NULL OR concat_ws('' '', d."ObjectDetails", d."ExternalReference", d."ValidationMessages") ILIKE ''%'' || ($1->>''SearchString'')::varchar || ''%'')
        AND (($1->>''SuccessValidationMessage'')::varchar IS NULL OR d."ValicationResultMessage" = ($1->>''SuccessValidationMessage'')::varchar)',
        jsonb_build_object('IntegrationHistoryId', "IntegrationHistoryId", 'SearchString', "SearchString", 'SuccessValidationMessage', "SuccessValidationMessage"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- IntegrationHistoryDetailCollection.All: every detail.
CREATE FUNCTION "IntegrationHistoryDetail_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "IntegrationHistoryDetail" d', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- ByObject: the details of one entity (ObjectId) in the runs of its object type (Object, the run's); SearchString
-- and SuccessValidationMessage as in IntegrationHistoryDetail_GetByHistoryMaster.
CREATE FUNCTION "IntegrationHistoryDetail_GetByObject"("ObjectId" integer, "Object" integer, "SearchString" varchar,
    "SuccessValidationMessage" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT d.* FROM "IntegrationHistoryDetail" d JOIN "IntegrationHistory" h ON h."Id" = d."IntegrationHistoryId"
            WHERE d."ObjectId" = ($1->>''ObjectId'')::integer AND h."Object" = ($1->>''Object'')::integer
            AND ($1->>''SearchString'' IS NULL OR concat_ws('' '', d."ObjectDetails", d."ExternalReference", d."ValidationMessages") ILIKE ''%'' || ($1->>''SearchString'') || ''%'')
            AND ($1->>''SuccessValidationMessage'' IS NULL OR d."ValicationResultMessage" = $1->>''SuccessValidationMessage'')',
        jsonb_build_object('ObjectId', "ObjectId", 'Object', "Object", 'SearchString', "SearchString", 'SuccessValidationMessage', "SuccessValidationMessage"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
