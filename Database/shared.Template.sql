-- shared.Template (Template) and its procedures.
CREATE TABLE shared."Template" (
    "Id" serial,
    "ContainerType" varchar,
    "IsActive" boolean NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "Name" varchar,
    "Path" varchar,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."Template_Get"("Id" integer) RETURNS SETOF shared."Template"
LANGUAGE sql AS $$
    SELECT * FROM shared."Template" t WHERE t."Id" = "Template_Get"."Id"
$$;

CREATE FUNCTION shared."Template_Insert"(INOUT "Id" integer, "ContainerType" varchar, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Path" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."Template" ("ContainerType", "IsActive", "IsDeleted", "Name", "Path")
        VALUES ("Template_Insert"."ContainerType", "Template_Insert"."IsActive", "Template_Insert"."IsDeleted", "Template_Insert"."Name", "Template_Insert"."Path")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."Template_Update"("Id" integer, "ContainerType" varchar, "IsActive" boolean, "IsDeleted" boolean, "Name" varchar, "Path" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."Template" t SET "ContainerType" = "Template_Update"."ContainerType", "IsActive" = "Template_Update"."IsActive", "IsDeleted" = "Template_Update"."IsDeleted", "Name" = "Template_Update"."Name", "Path" = "Template_Update"."Path"
        WHERE t."Id" = "Template_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."Template_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."Template" t WHERE t."Id" = "Template_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;
