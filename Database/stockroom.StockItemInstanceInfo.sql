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

CREATE FUNCTION stockroom."StockItemInstanceInfo_Get"("Id" integer) RETURNS SETOF stockroom."StockItemInstanceInfo"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."StockItemInstanceInfo" t WHERE t."Id" = "StockItemInstanceInfo_Get"."Id"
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
