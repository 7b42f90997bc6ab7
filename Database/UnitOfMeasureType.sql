-- dbo.UnitOfMeasureType (UnitOfMeasureType) and its procedures.
CREATE TABLE "UnitOfMeasureType" (
    "Id" serial,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UnitOfMeasureType_Get"("Id" integer) RETURNS SETOF "UnitOfMeasureType"
LANGUAGE sql AS $$
    SELECT * FROM "UnitOfMeasureType" t WHERE t."Id" = "UnitOfMeasureType_Get"."Id"
$$;

CREATE FUNCTION "UnitOfMeasureType_Insert"(INOUT "Id" integer, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UnitOfMeasureType" ("IsDeleted", "Name", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("UnitOfMeasureType_Insert"."IsDeleted", "UnitOfMeasureType_Insert"."Name", "UnitOfMeasureType_Insert"."CreatedBy", "UnitOfMeasureType_Insert"."CreatedOn", "UnitOfMeasureType_Insert"."ModifiedBy", "UnitOfMeasureType_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UnitOfMeasureType_Update"("Id" integer, "IsDeleted" boolean, "Name" varchar, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UnitOfMeasureType" t SET "IsDeleted" = "UnitOfMeasureType_Update"."IsDeleted", "Name" = "UnitOfMeasureType_Update"."Name", "CreatedBy" = "UnitOfMeasureType_Update"."CreatedBy", "CreatedOn" = "UnitOfMeasureType_Update"."CreatedOn", "ModifiedBy" = "UnitOfMeasureType_Update"."ModifiedBy", "ModifiedOn" = "UnitOfMeasureType_Update"."ModifiedOn"
        WHERE t."Id" = "UnitOfMeasureType_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UnitOfMeasureType_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UnitOfMeasureType" t WHERE t."Id" = "UnitOfMeasureType_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The kind of unit that counts pieces.
INSERT INTO "UnitOfMeasureType" ("Name", "IsDeleted", "CreatedBy", "CreatedOn") VALUES ('Quantity', false, 1, now());

-- The unit types: all (All), those not archived (AllValid), those of a name, not archived (ByName).
CREATE FUNCTION "UnitOfMeasureType_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "UnitOfMeasureType" t', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "UnitOfMeasureType_GetAllValid"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "UnitOfMeasureType" t WHERE NOT t."IsDeleted"', NULL, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Name"', "ThenBy" => '"Id"')
$$;

CREATE FUNCTION "UnitOfMeasureType_GetByName"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "Name" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM "UnitOfMeasureType" t WHERE NOT t."IsDeleted" AND t."Name" = $1->>''Name''',
        jsonb_build_object('Name', "Name"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
