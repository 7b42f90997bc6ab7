-- dbo.DepartmentDeliveryLocation (DepartmentDeliveryLocation) and its procedures.
CREATE TABLE "DepartmentDeliveryLocation" (
    "Id" serial,
    "DefaultLocation" boolean NOT NULL,
    "DeliveryLocationId" integer NOT NULL,
    "DepartmentId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DepartmentDeliveryLocation_Get"("Id" integer) RETURNS SETOF "DepartmentDeliveryLocation"
LANGUAGE sql AS $$
    SELECT * FROM "DepartmentDeliveryLocation" t WHERE t."Id" = "DepartmentDeliveryLocation_Get"."Id"
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_Insert"(INOUT "Id" integer, "DefaultLocation" boolean, "DeliveryLocationId" integer, "DepartmentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "DepartmentDeliveryLocation" ("DefaultLocation", "DeliveryLocationId", "DepartmentId")
        VALUES ("DepartmentDeliveryLocation_Insert"."DefaultLocation", "DepartmentDeliveryLocation_Insert"."DeliveryLocationId", "DepartmentDeliveryLocation_Insert"."DepartmentId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_Update"("Id" integer, "DefaultLocation" boolean, "DeliveryLocationId" integer, "DepartmentId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "DepartmentDeliveryLocation" t SET "DefaultLocation" = "DepartmentDeliveryLocation_Update"."DefaultLocation", "DeliveryLocationId" = "DepartmentDeliveryLocation_Update"."DeliveryLocationId", "DepartmentId" = "DepartmentDeliveryLocation_Update"."DepartmentId"
        WHERE t."Id" = "DepartmentDeliveryLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "DepartmentDeliveryLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "DepartmentDeliveryLocation" t WHERE t."Id" = "DepartmentDeliveryLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
