-- dbo.GeneralLedger (001's GeneralLedger): the general ledger codes that spending is posted to, per
-- company (the columns of its import staging table ImpGeneralLedger). Invoice lines name theirs by
-- GeneralLedgerId; QuickBooks Desktop takes the code as the bill line's account.
CREATE TABLE "GeneralLedger" (
    "Id" serial PRIMARY KEY,
    "Code" varchar,
    "Description" varchar,
    "CompanyId" integer,
    "IsActive" boolean NOT NULL DEFAULT true,
    "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp
);

CREATE FUNCTION "GeneralLedger_Get"("Id" integer) RETURNS SETOF "GeneralLedger"
LANGUAGE sql AS $$
    SELECT * FROM "GeneralLedger" t WHERE t."Id" = "GeneralLedger_Get"."Id"
$$;
