-- dbo.GroupPermissionCompany (GroupPermissionCompany) and its procedures.
CREATE TABLE "GroupPermissionCompany" (
    "Id" serial,
    "CompanyId" integer NOT NULL,
    "GroupPermissionId" integer NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION "GroupPermissionCompany_Get"("Id" integer) RETURNS SETOF "GroupPermissionCompany"
LANGUAGE sql AS $$
    SELECT * FROM "GroupPermissionCompany" t WHERE t."Id" = "GroupPermissionCompany_Get"."Id"
$$;

CREATE FUNCTION "GroupPermissionCompany_Insert"(INOUT "Id" integer, "CompanyId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "GroupPermissionCompany" ("CompanyId", "GroupPermissionId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("GroupPermissionCompany_Insert"."CompanyId", "GroupPermissionCompany_Insert"."GroupPermissionId", "GroupPermissionCompany_Insert"."CreatedBy", "GroupPermissionCompany_Insert"."CreatedOn", "GroupPermissionCompany_Insert"."ModifiedBy", "GroupPermissionCompany_Insert"."ModifiedOn")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "GroupPermissionCompany_Update"("Id" integer, "CompanyId" integer, "GroupPermissionId" integer, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "GroupPermissionCompany" t SET "CompanyId" = "GroupPermissionCompany_Update"."CompanyId", "GroupPermissionId" = "GroupPermissionCompany_Update"."GroupPermissionId", "CreatedBy" = "GroupPermissionCompany_Update"."CreatedBy", "CreatedOn" = "GroupPermissionCompany_Update"."CreatedOn", "ModifiedBy" = "GroupPermissionCompany_Update"."ModifiedBy", "ModifiedOn" = "GroupPermissionCompany_Update"."ModifiedOn"
        WHERE t."Id" = "GroupPermissionCompany_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "GroupPermissionCompany_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "GroupPermissionCompany" t WHERE t."Id" = "GroupPermissionCompany_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The companies a group's permissions of specific reach cover: all, a group's, one permission's.
CREATE FUNCTION "GroupPermissionCompany_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "GroupPermissionCompany" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $1 OFFSET $2', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "GroupPermissionCompany_GetByGroup"("GroupId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "GroupPermissionCompany" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE t."GroupPermissionId" IN (SELECT p."Id" FROM "GroupPermission" p WHERE p."GroupId" = $1)';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "GroupId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "GroupId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;

CREATE FUNCTION "GroupPermissionCompany_GetByGroupPermission"("GroupPermissionId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE query text := 'SELECT t.*, c."Code" AS "CompanyCode", c."Name" AS "CompanyName" FROM "GroupPermissionCompany" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId" WHERE t."GroupPermissionId" = $1';
BEGIN
    EXECUTE 'SELECT count(*) FROM (' || query || ') s' INTO "RowCount" USING "GroupPermissionId";
    OPEN "Rows" FOR EXECUTE query || format(' ORDER BY %I %s LIMIT $2 OFFSET $3', coalesce("OrderBy", 'Id'),
            CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING "GroupPermissionId", CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
END
$$;
