-- stockroom.AssetOwnership (AssetOwnership) and its procedures.
CREATE TABLE stockroom."AssetOwnership" (
    "Id" serial,
    "DepartmentId" integer,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "LocationId" integer,
    "UserId" integer,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION stockroom."AssetOwnership_Get"("Id" integer) RETURNS SETOF stockroom."AssetOwnership"
LANGUAGE sql AS $$
    SELECT * FROM stockroom."AssetOwnership" t WHERE t."Id" = "AssetOwnership_Get"."Id"
$$;

CREATE FUNCTION stockroom."AssetOwnership_Insert"(INOUT "Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO stockroom."AssetOwnership" ("DepartmentId", "IsActive", "IsDeleted", "LocationId", "UserId")
        VALUES ("AssetOwnership_Insert"."DepartmentId", "AssetOwnership_Insert"."IsActive", "AssetOwnership_Insert"."IsDeleted", "AssetOwnership_Insert"."LocationId", "AssetOwnership_Insert"."UserId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION stockroom."AssetOwnership_Update"("Id" integer, "DepartmentId" integer, "IsActive" boolean, "IsDeleted" boolean, "LocationId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE stockroom."AssetOwnership" t SET "DepartmentId" = "AssetOwnership_Update"."DepartmentId", "IsActive" = "AssetOwnership_Update"."IsActive", "IsDeleted" = "AssetOwnership_Update"."IsDeleted", "LocationId" = "AssetOwnership_Update"."LocationId", "UserId" = "AssetOwnership_Update"."UserId"
        WHERE t."Id" = "AssetOwnership_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION stockroom."AssetOwnership_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM stockroom."AssetOwnership" t WHERE t."Id" = "AssetOwnership_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
