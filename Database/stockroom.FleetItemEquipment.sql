-- stockroom.FleetItemEquipment (FleetItemEquipment) and its procedures.
CREATE TABLE stockroom."FleetItemEquipment" (
    "Id" serial,
    "FleetItemId" integer NOT NULL,
    "Identifier" varchar,
    "ItemId" integer,
    "ItemInstanceInfoId" integer,
    "Name" varchar,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."FleetItemEquipment_Get"("Id" integer) RETURNS SETOF stockroom."FleetItemEquipment"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."FleetItemEquipment" t WHERE t."Id" = "FleetItemEquipment_Get"."Id"
$$;

CREATE FUNCTION stockroom."FleetItemEquipment_Insert"(INOUT "Id" integer, "FleetItemId" integer, "Identifier" varchar, "ItemId" integer, "ItemInstanceInfoId" integer, "Name" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."FleetItemEquipment" ("FleetItemId", "Identifier", "ItemId", "ItemInstanceInfoId", "Name")
        VALUES ("FleetItemEquipment_Insert"."FleetItemId", "FleetItemEquipment_Insert"."Identifier", "FleetItemEquipment_Insert"."ItemId", "FleetItemEquipment_Insert"."ItemInstanceInfoId", "FleetItemEquipment_Insert"."Name")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."FleetItemEquipment_Update"("Id" integer, "FleetItemId" integer, "Identifier" varchar, "ItemId" integer, "ItemInstanceInfoId" integer, "Name" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."FleetItemEquipment" t SET "FleetItemId" = "FleetItemEquipment_Update"."FleetItemId", "Identifier" = "FleetItemEquipment_Update"."Identifier", "ItemId" = "FleetItemEquipment_Update"."ItemId", "ItemInstanceInfoId" = "FleetItemEquipment_Update"."ItemInstanceInfoId", "Name" = "FleetItemEquipment_Update"."Name"
        WHERE t."Id" = "FleetItemEquipment_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."FleetItemEquipment_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."FleetItemEquipment" t WHERE t."Id" = "FleetItemEquipment_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

CREATE FUNCTION stockroom."FleetItemEquipment_GetByFleetItem"("FleetItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemEquipment" t' || ' WHERE t."FleetItemId" = ($1->>''FleetItemId'')::integer',
        jsonb_build_object('FleetItemId', "FleetItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

CREATE FUNCTION stockroom."FleetItemEquipment_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemEquipment" t',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;

-- The equipment of a supplier item: the item an equipment line names (ItemId) is a supplier item.
CREATE FUNCTION stockroom."FleetItemEquipment_GetBySupplierItem"("SupplierItemId" integer, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT p.* INTO "RowCount", "Rows" FROM "OpenPage"('SELECT * FROM stockroom."FleetItemEquipment" t' || ' WHERE t."ItemId" = ($1->>''SupplierItemId'')::integer',
        jsonb_build_object('SupplierItemId', "SupplierItemId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection") p;
END
$$;
