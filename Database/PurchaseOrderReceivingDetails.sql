-- dbo.PurchaseOrderReceivingDetails (PurchaseOrderReceivingDetails) and its procedures.
CREATE TABLE "PurchaseOrderReceivingDetails" (
    "Id" serial,
    "ItemCode" varchar,
    "ItemName" varchar,
    "PurchaseOrderReceivingId" integer NOT NULL,
    "PurchaseRequestOrderItemId" integer NOT NULL,
    "ReceivedQty" numeric NOT NULL,
    "UOMId" integer,
    PRIMARY KEY ("Id")
);

-- The lines of receivings, with the order's number and the unit of measure.
CREATE FUNCTION "PurchaseOrderReceivingDetails_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT d.*, o."PO_No" AS "OrderNumber", coalesce(uom."Name", i."UnitOfMeasure") AS "UOM"
        FROM "PurchaseOrderReceivingDetails" d
        LEFT JOIN "PurchaseRequestOrderItem" i ON i."Id" = d."PurchaseRequestOrderItemId"
        LEFT JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = i."PurchaseRequestOrderId"
        LEFT JOIN "UnitOfMeasure" uom ON uom."Id" = d."UOMId"' $f$;

CREATE FUNCTION "PurchaseOrderReceivingDetails_Get"("Id" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("PurchaseOrderReceivingDetails_Select"() || ' WHERE d."Id" = ($1->>''Id'')::integer', jsonb_build_object('Id', "Id"))
$$;

CREATE FUNCTION "PurchaseOrderReceivingDetails_Insert"(INOUT "Id" integer, "ItemCode" varchar, "ItemName" varchar, "PurchaseOrderReceivingId" integer, "PurchaseRequestOrderItemId" integer, "ReceivedQty" numeric, "UOMId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "PurchaseOrderReceivingDetails" ("ItemCode", "ItemName", "PurchaseOrderReceivingId", "PurchaseRequestOrderItemId", "ReceivedQty", "UOMId")
        VALUES ("PurchaseOrderReceivingDetails_Insert"."ItemCode", "PurchaseOrderReceivingDetails_Insert"."ItemName", "PurchaseOrderReceivingDetails_Insert"."PurchaseOrderReceivingId", "PurchaseOrderReceivingDetails_Insert"."PurchaseRequestOrderItemId", "PurchaseOrderReceivingDetails_Insert"."ReceivedQty", "PurchaseOrderReceivingDetails_Insert"."UOMId")
        RETURNING "Id", 1
$$;

CREATE FUNCTION "PurchaseOrderReceivingDetails_Update"("Id" integer, "ItemCode" varchar, "ItemName" varchar, "PurchaseOrderReceivingId" integer, "PurchaseRequestOrderItemId" integer, "ReceivedQty" numeric, "UOMId" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "PurchaseOrderReceivingDetails" t SET "ItemCode" = "PurchaseOrderReceivingDetails_Update"."ItemCode", "ItemName" = "PurchaseOrderReceivingDetails_Update"."ItemName", "PurchaseOrderReceivingId" = "PurchaseOrderReceivingDetails_Update"."PurchaseOrderReceivingId", "PurchaseRequestOrderItemId" = "PurchaseOrderReceivingDetails_Update"."PurchaseRequestOrderItemId", "ReceivedQty" = "PurchaseOrderReceivingDetails_Update"."ReceivedQty", "UOMId" = "PurchaseOrderReceivingDetails_Update"."UOMId"
        WHERE t."Id" = "PurchaseOrderReceivingDetails_Update"."Id" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "PurchaseOrderReceivingDetails_Delete"("Id" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "PurchaseOrderReceivingDetails" t WHERE t."Id" = "PurchaseOrderReceivingDetails_Delete"."Id" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The lines of a receiving or return (ByPurchaseOrderReceiving).
CREATE FUNCTION "PurchaseOrderReceivingDetails_GetByPurchaseOrderReceiving"("PurchaseOrderReceivingId" integer, "PageNumber" integer,
    "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseOrderReceivingDetails_Select"() || ' WHERE d."PurchaseOrderReceivingId" = ($1->>''PurchaseOrderReceivingId'')::integer',
        jsonb_build_object('PurchaseOrderReceivingId', "PurchaseOrderReceivingId"))
$$;

-- qvPurchaseOrderReceivingDetails (the receiving report and its advanced form): each line of a receiving
-- or return with the action, its order (number, status, currency, requester, authoriser, budget month),
-- supplier, company, department, delivery and the order line's item, charge-to and quantities. Text
-- filters match a part in any case: OrderNumber the order's or requisition's number, ProductName the
-- line's description or code, DeliveryLocation its location or recipient, Person who received or
-- returned, RequestedBy and AuthorizedBy a user's name; Status the order's statuses (ids, comma
-- separated); the date ranges take both days: OrderDate authorised (else requested), DueDate the
-- delivery date, BudgetDate the budgeting date (else authorised, else requested), ReceiveReturnDate
-- the action's, ConfirmedDeliveryDate the supplier's; ReceiveReturnTypeId the action's type.
CREATE FUNCTION "qvPurchaseOrderReceivingDetails_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL, "SupplierName" varchar DEFAULT NULL,
    "ProductName" varchar DEFAULT NULL, "DepartmentName" varchar DEFAULT NULL, "CompanyName" varchar DEFAULT NULL, "OrderDateFrom" timestamp DEFAULT NULL,
    "OrderDateTo" timestamp DEFAULT NULL, "DueDateFrom" timestamp DEFAULT NULL, "DueDateTo" timestamp DEFAULT NULL, "Status" varchar DEFAULT NULL,
    "DeliveryLocation" varchar DEFAULT NULL, "Person" varchar DEFAULT NULL, "RequestedBy" varchar DEFAULT NULL, "AuthorizedBy" varchar DEFAULT NULL,
    "BudgetDateFrom" timestamp DEFAULT NULL, "BudgetDateTo" timestamp DEFAULT NULL, "ReceiveReturnTypeId" integer DEFAULT NULL,
    "ReceiveReturnDateFrom" timestamp DEFAULT NULL, "ReceiveReturnDateTo" timestamp DEFAULT NULL, "ConfirmedDeliveryDateFrom" timestamp DEFAULT NULL,
    "ConfirmedDeliveryDateTo" timestamp DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT * FROM (SELECT d."Id", r."Id" AS "PORId", r."ActionDate", r."ReceivingNumber", r."ReturnNumber", r."ActionType", r."Comment",
            trim(concat(ru."User_FirstName", ' ', ru."User_LastName")) AS "CreatedByName", d."ReceivedQty", coalesce(du."Name", i."UnitOfMeasure") AS "UOM",
            o."Purchase_Request_Order_ID", o."PO_No", o."PR_No", o."Status", coalesce(cu."Symbol", o."Currency_Symbol") AS "Currency_Symbol", cu."ThreeLetterCode",
            coalesce(cu."Name", o."Currency") AS "Currency_Name", coalesce(s."Name", o."Supplier_Name") AS "Supplier_Name", coalesce(s."Code", o."Supplier_Code") AS "Supplier_Code",
            coalesce(o."Supplier_Phone", s."Phone") AS "Supplier_Phone", coalesce(o."Supplier_Address", s."Address") AS "Supplier_Address",
            coalesce(o."Supplier_Email", s."Email") AS "Supplier_Email", s."ContactName" AS "Supplier_Contact_Name", s."ContactEmail" AS "Supplier_Contact_Email",
            s."ContactPhone" AS "Supplier_Contact_Phone", s."Comment" AS "Supplier_Comment", o."Supplier_FAO", coalesce(dp."Name", o."Department_Name") AS "Department_Name",
            dp."Location" AS "Department_Location", dp."Code" AS "Department_Code", coalesce(c."Code", o."Company_Code") AS "Company_Code", c."Name" AS "Company_Name",
            c."Address" AS "Company_Address", c."Phone" AS "Company_Phone", c."Email" AS "Company_Email", c."StartOfFinancialYear", ct."Name" AS "Item_ChargeToName",
            trim(concat(o."Requested_First_Name", ' ', o."Requested_Last_Name")) AS "RequestedBy", o."Delivery_Date", o."Delivery_Name", o."Delivery_Address" AS "DeliveryAddress",
            o."Delivery_Phone", i."Description" AS "Item_Description", i."Code" AS "Item_Code", i."Quantity" AS "ItemQuantity", i."Price" AS "Item_Price",
            i."QuantityReceived" AS "ItemQuantityReceived", coalesce(iu."Name", i."UnitOfMeasure") AS "ItemUnitOfMeasure", dl."Name" AS "DeliveryLocation",
            ct."Name" AS "Charge_Name", ct."Description" AS "ChargeDescription", o."Authorized_First_Name", o."Authorized_Last_Name",
            to_char(coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date"), 'YYYY-MM') AS "BudgetMonth",
            coalesce(o."Authorized_Date", o."Requested_Date") AS order_day, coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") AS budget_day,
            o."ConfirmedDeliveryDate" AS confirmed_day
        FROM "PurchaseOrderReceivingDetails" d
        JOIN "PurchaseOrderReceiving" r ON r."Id" = d."PurchaseOrderReceivingId"
        JOIN "PurchaseRequestOrderItem" i ON i."Id" = d."PurchaseRequestOrderItemId"
        JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = i."PurchaseRequestOrderId"
        LEFT JOIN "User_Master" ru ON ru."User_Id" = r."CreatedBy"
        LEFT JOIN "UnitOfMeasure" du ON du."Id" = d."UOMId"
        LEFT JOIN "UnitOfMeasure" iu ON iu."Id" = i."UnitOfMeasureId"
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN "Department" dp ON dp."Id" = o."Department_ID"
        LEFT JOIN "Company" c ON c."Id" = o."Company_ID"
        LEFT JOIN "DeliveryLocation" dl ON dl."Id" = o."Delivery_ID"
        LEFT JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
        WHERE NOT o."IsDeleted") t
        WHERE ($1->>'OrderNumber' IS NULL OR strpos(lower(concat_ws(' ', t."PO_No", t."PR_No")), lower($1->>'OrderNumber')) > 0)
            AND ($1->>'SupplierName' IS NULL OR strpos(lower(coalesce(t."Supplier_Name", '')), lower($1->>'SupplierName')) > 0)
            AND ($1->>'ProductName' IS NULL OR strpos(lower(concat_ws(' ', t."Item_Description", t."Item_Code")), lower($1->>'ProductName')) > 0)
            AND ($1->>'DepartmentName' IS NULL OR strpos(lower(coalesce(t."Department_Name", '')), lower($1->>'DepartmentName')) > 0)
            AND ($1->>'CompanyName' IS NULL OR strpos(lower(coalesce(t."Company_Name", '')), lower($1->>'CompanyName')) > 0)
            AND ($1->>'OrderDateFrom' IS NULL OR t.order_day >= ($1->>'OrderDateFrom')::date)
            AND ($1->>'OrderDateTo' IS NULL OR t.order_day < ($1->>'OrderDateTo')::date + 1)
            AND ($1->>'DueDateFrom' IS NULL OR t."Delivery_Date" >= ($1->>'DueDateFrom')::date)
            AND ($1->>'DueDateTo' IS NULL OR t."Delivery_Date" < ($1->>'DueDateTo')::date + 1)
            AND (nullif($1->>'Status', '') IS NULL OR t."Status" = ANY (string_to_array($1->>'Status', ',')::integer[]))
            AND ($1->>'DeliveryLocation' IS NULL OR strpos(lower(concat_ws(' ', t."DeliveryLocation", t."Delivery_Name")), lower($1->>'DeliveryLocation')) > 0)
            AND ($1->>'Person' IS NULL OR strpos(lower(t."CreatedByName"), lower($1->>'Person')) > 0)
            AND ($1->>'RequestedBy' IS NULL OR strpos(lower(t."RequestedBy"), lower($1->>'RequestedBy')) > 0)
            AND ($1->>'AuthorizedBy' IS NULL OR strpos(lower(concat_ws(' ', t."Authorized_First_Name", t."Authorized_Last_Name")), lower($1->>'AuthorizedBy')) > 0)
            AND ($1->>'BudgetDateFrom' IS NULL OR t.budget_day >= ($1->>'BudgetDateFrom')::date)
            AND ($1->>'BudgetDateTo' IS NULL OR t.budget_day < ($1->>'BudgetDateTo')::date + 1)
            AND ($1->>'ReceiveReturnTypeId' IS NULL OR t."ActionType" = ($1->>'ReceiveReturnTypeId')::integer)
            AND ($1->>'ReceiveReturnDateFrom' IS NULL OR t."ActionDate" >= ($1->>'ReceiveReturnDateFrom')::date)
            AND ($1->>'ReceiveReturnDateTo' IS NULL OR t."ActionDate" < ($1->>'ReceiveReturnDateTo')::date + 1)
            AND ($1->>'ConfirmedDeliveryDateFrom' IS NULL OR t.confirmed_day >= ($1->>'ConfirmedDeliveryDateFrom')::date)
            AND ($1->>'ConfirmedDeliveryDateTo' IS NULL OR t.confirmed_day < ($1->>'ConfirmedDeliveryDateTo')::date + 1)$q$,
        jsonb_build_object('OrderNumber', "OrderNumber", 'SupplierName', "SupplierName", 'ProductName', "ProductName", 'DepartmentName', "DepartmentName",
            'CompanyName', "CompanyName", 'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo", 'DueDateFrom', "DueDateFrom", 'DueDateTo', "DueDateTo",
            'Status', "Status", 'DeliveryLocation', "DeliveryLocation", 'Person', "Person", 'RequestedBy', "RequestedBy", 'AuthorizedBy', "AuthorizedBy",
            'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo", 'ReceiveReturnTypeId', "ReceiveReturnTypeId",
            'ReceiveReturnDateFrom', "ReceiveReturnDateFrom", 'ReceiveReturnDateTo', "ReceiveReturnDateTo",
            'ConfirmedDeliveryDateFrom', "ConfirmedDeliveryDateFrom", 'ConfirmedDeliveryDateTo', "ConfirmedDeliveryDateTo"), "PageNumber", "RowsPerPage",
        CASE WHEN "OrderBy" = 'Requested_First_Name + '' '' + Requested_Last_Name' THEN 'RequestedBy' ELSE "OrderBy" END, "OrderDirection",
        "DefaultOrder" => '"PORId"', "ThenBy" => '"Id"')
$$;

-- Every received or returned line (All).
CREATE FUNCTION "PurchaseOrderReceivingDetails_GetAll"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("PurchaseOrderReceivingDetails_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;
