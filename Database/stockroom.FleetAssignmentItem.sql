-- stockroom.FleetAssignmentItem (FleetAssignmentItem) and its procedures.
CREATE TABLE stockroom."FleetAssignmentItem" (
    "Id" serial,
    "Code" varchar,
    "DateAuthorized" timestamp,
    "Discount" numeric NOT NULL,
    "FleetAssignmentId" integer NOT NULL,
    "Identifier" varchar,
    "ItemInstanceInfoId" integer,
    "LocationSectionId" integer,
    "Name" varchar,
    "PreviousRevisionId" integer,
    "Price" numeric NOT NULL,
    "Quantity" numeric NOT NULL,
    "QuantityReceived" numeric NOT NULL,
    "QuantitySent" numeric NOT NULL,
    "SupplierItemId" integer,
    PRIMARY KEY ("Id")
);

-- What every read of a FleetAssignmentItem row selects (t), with the columns its virtual columns read. Run as
-- dynamic SQL, so it may name the tables of files loaded later.
CREATE FUNCTION stockroom."FleetAssignmentItem_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT $q$
    SELECT t.*, t."Quantity" - t."QuantityReceived" AS "QuantityRemainingToReceive",
        t."Quantity" - t."QuantitySent" AS "QuantityRemainingToSend", t."Quantity" * t."Price" - t."Discount" AS "Total",
        si."SupplierId", ls."Name" AS "LocationSectionName"
    FROM stockroom."FleetAssignmentItem" t
        LEFT JOIN "SupplierItem" si ON si."Id" = t."SupplierItemId"
        LEFT JOIN stockroom."LocationSection" ls ON ls."Id" = t."LocationSectionId"
$q$ $f$;

CREATE FUNCTION stockroom."FleetAssignmentItem_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p."Rows" INTO "Rows" FROM "OpenPage"(stockroom."FleetAssignmentItem_Select"() || ' WHERE t."Id" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Id")) p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentItem_Insert"(INOUT "Id" integer, "Code" varchar, "DateAuthorized" timestamp, "Discount" numeric, "FleetAssignmentId" integer, "Identifier" varchar, "ItemInstanceInfoId" integer, "LocationSectionId" integer, "Name" varchar, "PreviousRevisionId" integer, "Price" numeric, "Quantity" numeric, "QuantityReceived" numeric, "QuantitySent" numeric, "SupplierItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetAssignmentItem" ("Code", "DateAuthorized", "Discount", "FleetAssignmentId", "Identifier", "ItemInstanceInfoId", "LocationSectionId", "Name", "PreviousRevisionId", "Price", "Quantity", "QuantityReceived", "QuantitySent", "SupplierItemId")
        VALUES ("FleetAssignmentItem_Insert"."Code", "FleetAssignmentItem_Insert"."DateAuthorized", "FleetAssignmentItem_Insert"."Discount", "FleetAssignmentItem_Insert"."FleetAssignmentId", "FleetAssignmentItem_Insert"."Identifier", "FleetAssignmentItem_Insert"."ItemInstanceInfoId", "FleetAssignmentItem_Insert"."LocationSectionId", "FleetAssignmentItem_Insert"."Name", "FleetAssignmentItem_Insert"."PreviousRevisionId", "FleetAssignmentItem_Insert"."Price", "FleetAssignmentItem_Insert"."Quantity", "FleetAssignmentItem_Insert"."QuantityReceived", "FleetAssignmentItem_Insert"."QuantitySent", "FleetAssignmentItem_Insert"."SupplierItemId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetAssignmentItem_Update"("Id" integer, "Code" varchar, "DateAuthorized" timestamp, "Discount" numeric, "FleetAssignmentId" integer, "Identifier" varchar, "ItemInstanceInfoId" integer, "LocationSectionId" integer, "Name" varchar, "PreviousRevisionId" integer, "Price" numeric, "Quantity" numeric, "QuantityReceived" numeric, "QuantitySent" numeric, "SupplierItemId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetAssignmentItem" t SET "Code" = "FleetAssignmentItem_Update"."Code", "DateAuthorized" = "FleetAssignmentItem_Update"."DateAuthorized", "Discount" = "FleetAssignmentItem_Update"."Discount", "FleetAssignmentId" = "FleetAssignmentItem_Update"."FleetAssignmentId", "Identifier" = "FleetAssignmentItem_Update"."Identifier", "ItemInstanceInfoId" = "FleetAssignmentItem_Update"."ItemInstanceInfoId", "LocationSectionId" = "FleetAssignmentItem_Update"."LocationSectionId", "Name" = "FleetAssignmentItem_Update"."Name", "PreviousRevisionId" = "FleetAssignmentItem_Update"."PreviousRevisionId", "Price" = "FleetAssignmentItem_Update"."Price", "Quantity" = "FleetAssignmentItem_Update"."Quantity", "QuantityReceived" = "FleetAssignmentItem_Update"."QuantityReceived", "QuantitySent" = "FleetAssignmentItem_Update"."QuantitySent", "SupplierItemId" = "FleetAssignmentItem_Update"."SupplierItemId"
        WHERE t."Id" = "FleetAssignmentItem_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetAssignmentItem_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetAssignmentItem" t WHERE t."Id" = "FleetAssignmentItem_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetAssignmentItem_GetByFleetAssignment"("FleetAssignmentId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignmentItem_Select"() || ' WHERE t."FleetAssignmentId" = ($1->>''FleetAssignmentId'')::integer',
        jsonb_build_object('FleetAssignmentId', "FleetAssignmentId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentItem_GetByFleetAssignmentItem"("FleetAssignmentItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignmentItem_Select"() || ' WHERE t."PreviousRevisionId" = ($1->>''FleetAssignmentItemId'')::integer',
        jsonb_build_object('FleetAssignmentItemId', "FleetAssignmentItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentItem_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignmentItem_Select"(),
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetAssignmentItem_GetBySupplierItem"("SupplierItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"(stockroom."FleetAssignmentItem_Select"() || ' WHERE t."SupplierItemId" = ($1->>''SupplierItemId'')::integer',
        jsonb_build_object('SupplierItemId', "SupplierItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
