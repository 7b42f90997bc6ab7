-- dbo.DepartmentSupplyLocation (DepartmentSupplyLocation) and its procedures.
CREATE TABLE "DepartmentSupplyLocation" (
    "Id" serial,
    "DefaultLocation" boolean NOT NULL,
    "DepartmentId" integer NOT NULL,
    "LocationId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "DepartmentSupplyLocation_Get"("Id" integer) RETURNS SETOF "DepartmentSupplyLocation"
LANGUAGE sql AS $$
    SELECT * FROM "DepartmentSupplyLocation" t WHERE t."Id" = "DepartmentSupplyLocation_Get"."Id"
$$;

CREATE FUNCTION "DepartmentSupplyLocation_Insert"(INOUT "Id" integer, "DefaultLocation" boolean, "DepartmentId" integer, "LocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "DepartmentSupplyLocation" ("DefaultLocation", "DepartmentId", "LocationId")
        VALUES ("DepartmentSupplyLocation_Insert"."DefaultLocation", "DepartmentSupplyLocation_Insert"."DepartmentId", "DepartmentSupplyLocation_Insert"."LocationId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "DepartmentSupplyLocation_Update"("Id" integer, "DefaultLocation" boolean, "DepartmentId" integer, "LocationId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "DepartmentSupplyLocation" t SET "DefaultLocation" = "DepartmentSupplyLocation_Update"."DefaultLocation", "DepartmentId" = "DepartmentSupplyLocation_Update"."DepartmentId", "LocationId" = "DepartmentSupplyLocation_Update"."LocationId"
        WHERE t."Id" = "DepartmentSupplyLocation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "DepartmentSupplyLocation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "DepartmentSupplyLocation" t WHERE t."Id" = "DepartmentSupplyLocation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
