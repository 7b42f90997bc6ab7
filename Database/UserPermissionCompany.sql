-- dbo.UserPermissionCompany (UserPermissionCompany) and its procedures.
CREATE TABLE "UserPermissionCompany" (
    "Id" serial,
    "CompanyId" integer NOT NULL,
    "UserPermissionId" integer NOT NULL,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "UserPermissionCompany_Get"("Id" integer) RETURNS SETOF "UserPermissionCompany"
LANGUAGE sql AS $$
    SELECT * FROM "UserPermissionCompany" t WHERE t."Id" = "UserPermissionCompany_Get"."Id"
$$;

CREATE FUNCTION "UserPermissionCompany_Insert"(INOUT "Id" integer, "CompanyId" integer, "UserPermissionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "UserPermissionCompany" ("CompanyId", "UserPermissionId")
        VALUES ("UserPermissionCompany_Insert"."CompanyId", "UserPermissionCompany_Insert"."UserPermissionId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "UserPermissionCompany_Update"("Id" integer, "CompanyId" integer, "UserPermissionId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "UserPermissionCompany" t SET "CompanyId" = "UserPermissionCompany_Update"."CompanyId", "UserPermissionId" = "UserPermissionCompany_Update"."UserPermissionId"
        WHERE t."Id" = "UserPermissionCompany_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "UserPermissionCompany_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "UserPermissionCompany" t WHERE t."Id" = "UserPermissionCompany_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The companies a user's permissions of specific reach (SpecificSubset) cover: all, a user's, one permission's.
CREATE FUNCTION "UserPermissionCompany_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "UserPermissionCompany" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserPermissionCompany_GetByUser"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "UserPermissionCompany" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE t."UserPermissionId" IN (SELECT p."Id" FROM "UserPermission" p WHERE p."UserId" = $1)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "UserPermissionCompany_GetByUserPermission"("UserPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "UserPermissionCompany" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE t."UserPermissionId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "UserPermissionId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "UserPermissionId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
