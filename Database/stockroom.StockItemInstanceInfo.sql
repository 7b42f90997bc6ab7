-- stockroom.StockItemInstanceInfo (StockItemInstanceInfo) and its procedures.
CREATE TABLE stockroom."StockItemInstanceInfo" (
    "Id" serial,
    "Booked" boolean NOT NULL,
    "ExpirationDate" timestamp,
    "Identifier" varchar,
    "Information" varchar,
    "LocationSectionId" integer,
    "OperatorUserId" integer,
    "OwnerDepartmentId" integer,
    "ServiceDate" timestamp,
    PRIMARY KEY ("Id")
);

-- One instance, with its section's location, its owner department's and operator's names, and the
-- stock item distribution that holds it now (its active detail, the latest): its batch and whether its
-- item account takes an owner and an operator.
CREATE FUNCTION stockroom."StockItemInstanceInfo_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"('SELECT t.*, ls."LocationId", od."Name" AS "OwnerDepartmentName",
            concat_ws('' '', op."User_FirstName", op."User_LastName") AS "OperatorUserName", sd."StockItemBatchId",
            coalesce(a."IsOwnerAvailable", false) AS "IsOwnerAvailable", coalesce(a."IsOperatorAvailable", false) AS "IsOperatorAvailable"
        FROM stockroom."StockItemInstanceInfo" t LEFT JOIN stockroom."LocationSection" ls ON ls."Id" = t."LocationSectionId"
            LEFT JOIN "Department" od ON od."Id" = t."OwnerDepartmentId" LEFT JOIN "User_Master" op ON op."User_Id" = t."OperatorUserId"
            LEFT JOIN LATERAL (SELECT d.* FROM stockroom."StockItemDistributionDetail" dd JOIN stockroom."StockItemDistribution" d ON d."Id" = dd."StockItemDistributionId"
                WHERE dd."StockItemInstanceInfoId" = t."Id" AND dd."IsActive" AND NOT dd."IsDeleted" ORDER BY dd."Id" DESC LIMIT 1) sd ON true
            LEFT JOIN "ItemAccount" a ON a."Id" = sd."ItemAccountId"
        WHERE t."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION stockroom."StockItemInstanceInfo_Insert"(INOUT "Id" integer, "Booked" boolean, "ExpirationDate" timestamp, "Identifier" varchar, "Information" varchar, "LocationSectionId" integer, "OperatorUserId" integer, "OwnerDepartmentId" integer, "ServiceDate" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."StockItemInstanceInfo" ("Booked", "ExpirationDate", "Identifier", "Information", "LocationSectionId", "OperatorUserId", "OwnerDepartmentId", "ServiceDate")
        VALUES ("StockItemInstanceInfo_Insert"."Booked", "StockItemInstanceInfo_Insert"."ExpirationDate", "StockItemInstanceInfo_Insert"."Identifier", "StockItemInstanceInfo_Insert"."Information", "StockItemInstanceInfo_Insert"."LocationSectionId", "StockItemInstanceInfo_Insert"."OperatorUserId", "StockItemInstanceInfo_Insert"."OwnerDepartmentId", "StockItemInstanceInfo_Insert"."ServiceDate")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."StockItemInstanceInfo_Update"("Id" integer, "Booked" boolean, "ExpirationDate" timestamp, "Identifier" varchar, "Information" varchar, "LocationSectionId" integer, "OperatorUserId" integer, "OwnerDepartmentId" integer, "ServiceDate" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."StockItemInstanceInfo" t SET "Booked" = "StockItemInstanceInfo_Update"."Booked", "ExpirationDate" = "StockItemInstanceInfo_Update"."ExpirationDate", "Identifier" = "StockItemInstanceInfo_Update"."Identifier", "Information" = "StockItemInstanceInfo_Update"."Information", "LocationSectionId" = "StockItemInstanceInfo_Update"."LocationSectionId", "OperatorUserId" = "StockItemInstanceInfo_Update"."OperatorUserId", "OwnerDepartmentId" = "StockItemInstanceInfo_Update"."OwnerDepartmentId", "ServiceDate" = "StockItemInstanceInfo_Update"."ServiceDate"
        WHERE t."Id" = "StockItemInstanceInfo_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."StockItemInstanceInfo_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."StockItemInstanceInfo" t WHERE t."Id" = "StockItemInstanceInfo_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
