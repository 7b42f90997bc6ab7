-- shared.AttributeRelation (ShAttributeRelation) and its procedures.
CREATE TABLE shared."AttributeRelation" (
    "Id" serial,
    "ParentAttributeDefinitionId" integer NOT NULL,
    "ChildAttributeDefinitionId" integer NOT NULL,
    "RelationType" integer NOT NULL,
    "Value" varchar,
    PRIMARY KEY ("Id")
);

CREATE FUNCTION shared."AttributeRelation_Get"("Id" integer) RETURNS SETOF shared."AttributeRelation"
LANGUAGE sql AS $$
    SELECT * FROM shared."AttributeRelation" t WHERE t."Id" = "AttributeRelation_Get"."Id"
$$;

CREATE FUNCTION shared."AttributeRelation_Insert"(INOUT "Id" integer, "ParentAttributeDefinitionId" integer, "ChildAttributeDefinitionId" integer, "RelationType" integer, "Value" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO shared."AttributeRelation" ("ParentAttributeDefinitionId", "ChildAttributeDefinitionId", "RelationType", "Value")
        VALUES ("AttributeRelation_Insert"."ParentAttributeDefinitionId", "AttributeRelation_Insert"."ChildAttributeDefinitionId", "AttributeRelation_Insert"."RelationType", "AttributeRelation_Insert"."Value")
        RETURNING "Id", 1
$$;

CREATE FUNCTION shared."AttributeRelation_Update"("Id" integer, "ParentAttributeDefinitionId" integer, "ChildAttributeDefinitionId" integer, "RelationType" integer, "Value" varchar, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE shared."AttributeRelation" t SET "ParentAttributeDefinitionId" = "AttributeRelation_Update"."ParentAttributeDefinitionId", "ChildAttributeDefinitionId" = "AttributeRelation_Update"."ChildAttributeDefinitionId", "RelationType" = "AttributeRelation_Update"."RelationType", "Value" = "AttributeRelation_Update"."Value"
        WHERE t."Id" = "AttributeRelation_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION shared."AttributeRelation_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM shared."AttributeRelation" t WHERE t."Id" = "AttributeRelation_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- ShAttributeRelationCollection: all relations, those of a child definition (ByChildAttributeDefinition)
-- or of one relation type (ByRelationType); paging as in shared.Schedule_GetAll.
CREATE FUNCTION shared."AttributeRelation_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeRelation" r', jsonb_build_object(),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."AttributeRelation_GetByChildAttributeDefinition"("ChildAttributeDefinitionId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeRelation" r WHERE r."ChildAttributeDefinitionId" = ($1->>''ChildAttributeDefinitionId'')::integer',
        jsonb_build_object('ChildAttributeDefinitionId', "ChildAttributeDefinitionId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION shared."AttributeRelation_GetByRelationType"("RelationType" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT * FROM shared."AttributeRelation" r WHERE r."RelationType" = ($1->>''RelationType'')::integer',
        jsonb_build_object('RelationType', "RelationType"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
