-- dbo.Purchase_Request_Order (PurchaseRequestOrder) and its procedures.
CREATE TABLE "Purchase_Request_Order" (
    "Purchase_Request_Order_ID" serial,
    "PO_No" varchar,
    "PR_No" varchar,
    "Department_Name" varchar,
    "Department_ID" integer,
    "Company_ID" integer,
    "Company_Code" varchar,
    "Supplier_ID" integer,
    "Supplier_Code" varchar,
    "Supplier_Name" varchar,
    "Supplier_Address" varchar,
    "Supplier_Phone" varchar,
    "Supplier_Email" varchar,
    "Supplier_Fax" varchar,
    "Supplier_FAO" varchar,
    "Delivery_ID" integer,
    "Delivery_Name" varchar,
    "Delivery_Address" varchar,
    "Delivery_Phone" varchar,
    "Delivery_PaidBy" varchar,
    "Delivery_Date" timestamp NOT NULL,
    "TermId" integer NOT NULL,
    "Terms" varchar,
    "Base_Currency" varchar,
    "Base_Currency_Symbol" varchar,
    "Currency" varchar,
    "Currency_Symbol" varchar,
    "Vat_Status" varchar,
    "Currency_Conv_Rate" numeric NOT NULL,
    "Comments" varchar,
    "SupplierComments" varchar,
    "Order_total" numeric NOT NULL,
    "Status" integer NOT NULL,
    "Requested_By" integer NOT NULL,
    "Requested_First_Name" varchar,
    "Requested_Last_Name" varchar,
    "Requested_Email" varchar,
    "Requested_Date" timestamp NOT NULL,
    "Authorized_By" integer,
    "Authorized_First_Name" varchar,
    "Authorized_Last_Name" varchar,
    "Authorized_Email" varchar,
    "Authorized_Date" timestamp,
    "ForwardTo_Id" integer,
    "ForwardTo_First_Name" varchar,
    "ForwardTo_Last_Name" varchar,
    "ForwardTo_Email" varchar,
    "RejectedBy_ID" integer,
    "RejectedBy_Email" varchar,
    "RejectedBy_First_Name" varchar,
    "RejectedBy_Last_Name" varchar,
    "RejectedDate" timestamp,
    "AmendmentById" integer,
    "AmendmentByEmail" varchar,
    "AmendmentByFirstName" varchar,
    "AmendmentByLastName" varchar,
    "Cancelled_By" integer,
    "Cancelled_First_Name" varchar,
    "Cancelled_Last_Name" varchar,
    "Cancelled_Email" varchar,
    "Cancelled_Date" timestamp,
    "sageimported" integer NOT NULL,
    "Currency_Code" integer,
    "EditComment" varchar,
    "EditParentID" integer,
    "EditByUserID" integer,
    "EditRevisionNumber" integer NOT NULL,
    "EditStatus" integer NOT NULL,
    "EditPendingChangeID" integer,
    "DuplicateOfId" integer,
    "DuplicateOfNumber" varchar,
    "BaseCurrencyId" integer NOT NULL,
    "OrderCurrencyId" integer NOT NULL,
    "CurrentApprovalRuleStepId" integer,
    "BudgetingDate" timestamp,
    "IsInvoicingManuallyCompleted" boolean NOT NULL,
    "InvoicingManuallyCompletedBy" integer,
    "InvoicingManuallyCompletedComment" varchar,
    "OrderTax" numeric,
    "Seen" boolean,
    "SupplierAcceptStatus" integer NOT NULL,
    "ConfirmedDeliveryDate" timestamp,
    "Guid" uuid NOT NULL,
    "IsDeleted" boolean NOT NULL,
    "CreatedBy" integer NOT NULL,
    "CreatedOn" timestamp NOT NULL,
    "ModifiedBy" integer,
    "ModifiedOn" timestamp,
    PRIMARY KEY ("Purchase_Request_Order_ID")
);

-- The orders, with what an order shows beside its own columns (currency symbol, total in the base
-- currency, the names with codes of its company, department, parent department and supplier, its
-- punch-out reference: the order-level PunchOut reference of object 23, the order; its supplier's
-- invoice template identifier): the query the procedures below page through OpenPage (by the column
-- asked for, else their own order). The lists pick their orders by id (= ANY), which keeps the order of rows tied on the column asked for.
CREATE FUNCTION "Purchase_Request_Order_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT o.*, cu."Symbol" AS "OrderCurrencySymbol",
            CASE WHEN o."Currency_Conv_Rate" <> 0 THEN round(o."Order_total" / o."Currency_Conv_Rate", 2) ELSE o."Order_total" END AS "Order_total_base_currency",
            concat_ws('' - '', co."Code", co."Name") AS "CompanyNameCode", d."Code" AS "Department_Code",
            concat_ws('' - '', d."Code", d."Name") AS "DepartmentNameCode", concat_ws('' - '', pd."Code", pd."Name") AS "MasterDepartmentNameCode",
            concat_ws('' - '', s."Code", s."Name") AS "SupplierNameCode", concat_ws('' - '', s."Code", co."Code") AS "SupplierCodeCompanyCode",
            x."ExternalRef" IS NOT NULL AS "FromPunchOut", x."ExternalRef" AS "PunchOutExternalReference",
            s."SupplierInvoiceTemplateIdentifier"
        FROM "Purchase_Request_Order" o
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        LEFT JOIN "Company" co ON co."Id" = o."Company_ID"
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        LEFT JOIN "Department" pd ON pd."Id" = d."ParentId"
        LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN LATERAL (SELECT e."ExternalReference" AS "ExternalRef" FROM shared."ExternalReference" e
            WHERE e."Integration" = 8 AND e."Object" = 23 AND e."ObjectId" = o."Purchase_Request_Order_ID" LIMIT 1) x ON true' $f$;

CREATE FUNCTION "Purchase_Request_Order_Get"("Purchase_Request_Order_ID" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE o."Purchase_Request_Order_ID" = ($1->>''Id'')::integer',
        jsonb_build_object('Id', "Purchase_Request_Order_ID"), "DefaultOrder" => '"Purchase_Request_Order_ID"')
$$;

CREATE FUNCTION "Purchase_Request_Order_Insert"(INOUT "Purchase_Request_Order_ID" integer, "PO_No" varchar, "PR_No" varchar, "Department_Name" varchar, "Department_ID" integer, "Company_ID" integer, "Company_Code" varchar, "Supplier_ID" integer, "Supplier_Code" varchar, "Supplier_Name" varchar, "Supplier_Address" varchar, "Supplier_Phone" varchar, "Supplier_Email" varchar, "Supplier_Fax" varchar, "Supplier_FAO" varchar, "Delivery_ID" integer, "Delivery_Name" varchar, "Delivery_Address" varchar, "Delivery_Phone" varchar, "Delivery_PaidBy" varchar, "Delivery_Date" timestamp, "TermId" integer, "Terms" varchar, "Base_Currency" varchar, "Base_Currency_Symbol" varchar, "Currency" varchar, "Currency_Symbol" varchar, "Vat_Status" varchar, "Currency_Conv_Rate" numeric, "Comments" varchar, "SupplierComments" varchar, "Order_total" numeric, "Status" integer, "Requested_By" integer, "Requested_First_Name" varchar, "Requested_Last_Name" varchar, "Requested_Email" varchar, "Requested_Date" timestamp, "Authorized_By" integer, "Authorized_First_Name" varchar, "Authorized_Last_Name" varchar, "Authorized_Email" varchar, "Authorized_Date" timestamp, "ForwardTo_Id" integer, "ForwardTo_First_Name" varchar, "ForwardTo_Last_Name" varchar, "ForwardTo_Email" varchar, "RejectedBy_ID" integer, "RejectedBy_Email" varchar, "RejectedBy_First_Name" varchar, "RejectedBy_Last_Name" varchar, "RejectedDate" timestamp, "AmendmentById" integer, "AmendmentByEmail" varchar, "AmendmentByFirstName" varchar, "AmendmentByLastName" varchar, "Cancelled_By" integer, "Cancelled_First_Name" varchar, "Cancelled_Last_Name" varchar, "Cancelled_Email" varchar, "Cancelled_Date" timestamp, "sageimported" integer, "Currency_Code" integer, "EditComment" varchar, "EditParentID" integer, "EditByUserID" integer, "EditRevisionNumber" integer, "EditStatus" integer, "EditPendingChangeID" integer, "DuplicateOfId" integer, "DuplicateOfNumber" varchar, "BaseCurrencyId" integer, "OrderCurrencyId" integer, "CurrentApprovalRuleStepId" integer, "BudgetingDate" timestamp, "IsInvoicingManuallyCompleted" boolean, "InvoicingManuallyCompletedBy" integer, "InvoicingManuallyCompletedComment" varchar, "OrderTax" numeric, "Seen" boolean, "SupplierAcceptStatus" integer, "ConfirmedDeliveryDate" timestamp, "Guid" uuid, "IsDeleted" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    INSERT INTO "Purchase_Request_Order" ("PO_No", "PR_No", "Department_Name", "Department_ID", "Company_ID", "Company_Code", "Supplier_ID", "Supplier_Code", "Supplier_Name", "Supplier_Address", "Supplier_Phone", "Supplier_Email", "Supplier_Fax", "Supplier_FAO", "Delivery_ID", "Delivery_Name", "Delivery_Address", "Delivery_Phone", "Delivery_PaidBy", "Delivery_Date", "TermId", "Terms", "Base_Currency", "Base_Currency_Symbol", "Currency", "Currency_Symbol", "Vat_Status", "Currency_Conv_Rate", "Comments", "SupplierComments", "Order_total", "Status", "Requested_By", "Requested_First_Name", "Requested_Last_Name", "Requested_Email", "Requested_Date", "Authorized_By", "Authorized_First_Name", "Authorized_Last_Name", "Authorized_Email", "Authorized_Date", "ForwardTo_Id", "ForwardTo_First_Name", "ForwardTo_Last_Name", "ForwardTo_Email", "RejectedBy_ID", "RejectedBy_Email", "RejectedBy_First_Name", "RejectedBy_Last_Name", "RejectedDate", "AmendmentById", "AmendmentByEmail", "AmendmentByFirstName", "AmendmentByLastName", "Cancelled_By", "Cancelled_First_Name", "Cancelled_Last_Name", "Cancelled_Email", "Cancelled_Date", "sageimported", "Currency_Code", "EditComment", "EditParentID", "EditByUserID", "EditRevisionNumber", "EditStatus", "EditPendingChangeID", "DuplicateOfId", "DuplicateOfNumber", "BaseCurrencyId", "OrderCurrencyId", "CurrentApprovalRuleStepId", "BudgetingDate", "IsInvoicingManuallyCompleted", "InvoicingManuallyCompletedBy", "InvoicingManuallyCompletedComment", "OrderTax", "Seen", "SupplierAcceptStatus", "ConfirmedDeliveryDate", "Guid", "IsDeleted", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn")
        VALUES ("Purchase_Request_Order_Insert"."PO_No", "Purchase_Request_Order_Insert"."PR_No", "Purchase_Request_Order_Insert"."Department_Name", "Purchase_Request_Order_Insert"."Department_ID", "Purchase_Request_Order_Insert"."Company_ID", "Purchase_Request_Order_Insert"."Company_Code", "Purchase_Request_Order_Insert"."Supplier_ID", "Purchase_Request_Order_Insert"."Supplier_Code", "Purchase_Request_Order_Insert"."Supplier_Name", "Purchase_Request_Order_Insert"."Supplier_Address", "Purchase_Request_Order_Insert"."Supplier_Phone", "Purchase_Request_Order_Insert"."Supplier_Email", "Purchase_Request_Order_Insert"."Supplier_Fax", "Purchase_Request_Order_Insert"."Supplier_FAO", "Purchase_Request_Order_Insert"."Delivery_ID", "Purchase_Request_Order_Insert"."Delivery_Name", "Purchase_Request_Order_Insert"."Delivery_Address", "Purchase_Request_Order_Insert"."Delivery_Phone", "Purchase_Request_Order_Insert"."Delivery_PaidBy", "Purchase_Request_Order_Insert"."Delivery_Date", "Purchase_Request_Order_Insert"."TermId", "Purchase_Request_Order_Insert"."Terms", "Purchase_Request_Order_Insert"."Base_Currency", "Purchase_Request_Order_Insert"."Base_Currency_Symbol", "Purchase_Request_Order_Insert"."Currency", "Purchase_Request_Order_Insert"."Currency_Symbol", "Purchase_Request_Order_Insert"."Vat_Status", "Purchase_Request_Order_Insert"."Currency_Conv_Rate", "Purchase_Request_Order_Insert"."Comments", "Purchase_Request_Order_Insert"."SupplierComments", "Purchase_Request_Order_Insert"."Order_total", "Purchase_Request_Order_Insert"."Status", "Purchase_Request_Order_Insert"."Requested_By", "Purchase_Request_Order_Insert"."Requested_First_Name", "Purchase_Request_Order_Insert"."Requested_Last_Name", "Purchase_Request_Order_Insert"."Requested_Email", "Purchase_Request_Order_Insert"."Requested_Date", "Purchase_Request_Order_Insert"."Authorized_By", "Purchase_Request_Order_Insert"."Authorized_First_Name", "Purchase_Request_Order_Insert"."Authorized_Last_Name", "Purchase_Request_Order_Insert"."Authorized_Email", "Purchase_Request_Order_Insert"."Authorized_Date", "Purchase_Request_Order_Insert"."ForwardTo_Id", "Purchase_Request_Order_Insert"."ForwardTo_First_Name", "Purchase_Request_Order_Insert"."ForwardTo_Last_Name", "Purchase_Request_Order_Insert"."ForwardTo_Email", "Purchase_Request_Order_Insert"."RejectedBy_ID", "Purchase_Request_Order_Insert"."RejectedBy_Email", "Purchase_Request_Order_Insert"."RejectedBy_First_Name", "Purchase_Request_Order_Insert"."RejectedBy_Last_Name", "Purchase_Request_Order_Insert"."RejectedDate", "Purchase_Request_Order_Insert"."AmendmentById", "Purchase_Request_Order_Insert"."AmendmentByEmail", "Purchase_Request_Order_Insert"."AmendmentByFirstName", "Purchase_Request_Order_Insert"."AmendmentByLastName", "Purchase_Request_Order_Insert"."Cancelled_By", "Purchase_Request_Order_Insert"."Cancelled_First_Name", "Purchase_Request_Order_Insert"."Cancelled_Last_Name", "Purchase_Request_Order_Insert"."Cancelled_Email", "Purchase_Request_Order_Insert"."Cancelled_Date", "Purchase_Request_Order_Insert"."sageimported", "Purchase_Request_Order_Insert"."Currency_Code", "Purchase_Request_Order_Insert"."EditComment", "Purchase_Request_Order_Insert"."EditParentID", "Purchase_Request_Order_Insert"."EditByUserID", "Purchase_Request_Order_Insert"."EditRevisionNumber", "Purchase_Request_Order_Insert"."EditStatus", "Purchase_Request_Order_Insert"."EditPendingChangeID", "Purchase_Request_Order_Insert"."DuplicateOfId", "Purchase_Request_Order_Insert"."DuplicateOfNumber", "Purchase_Request_Order_Insert"."BaseCurrencyId", "Purchase_Request_Order_Insert"."OrderCurrencyId", "Purchase_Request_Order_Insert"."CurrentApprovalRuleStepId", "Purchase_Request_Order_Insert"."BudgetingDate", "Purchase_Request_Order_Insert"."IsInvoicingManuallyCompleted", "Purchase_Request_Order_Insert"."InvoicingManuallyCompletedBy", "Purchase_Request_Order_Insert"."InvoicingManuallyCompletedComment", "Purchase_Request_Order_Insert"."OrderTax", "Purchase_Request_Order_Insert"."Seen", "Purchase_Request_Order_Insert"."SupplierAcceptStatus", "Purchase_Request_Order_Insert"."ConfirmedDeliveryDate", "Purchase_Request_Order_Insert"."Guid", "Purchase_Request_Order_Insert"."IsDeleted", "Purchase_Request_Order_Insert"."CreatedBy", "Purchase_Request_Order_Insert"."CreatedOn", "Purchase_Request_Order_Insert"."ModifiedBy", "Purchase_Request_Order_Insert"."ModifiedOn")
        RETURNING "Purchase_Request_Order_ID", 1
$$;

CREATE FUNCTION "Purchase_Request_Order_Update"("Purchase_Request_Order_ID" integer, "PO_No" varchar, "PR_No" varchar, "Department_Name" varchar, "Department_ID" integer, "Company_ID" integer, "Company_Code" varchar, "Supplier_ID" integer, "Supplier_Code" varchar, "Supplier_Name" varchar, "Supplier_Address" varchar, "Supplier_Phone" varchar, "Supplier_Email" varchar, "Supplier_Fax" varchar, "Supplier_FAO" varchar, "Delivery_ID" integer, "Delivery_Name" varchar, "Delivery_Address" varchar, "Delivery_Phone" varchar, "Delivery_PaidBy" varchar, "Delivery_Date" timestamp, "TermId" integer, "Terms" varchar, "Base_Currency" varchar, "Base_Currency_Symbol" varchar, "Currency" varchar, "Currency_Symbol" varchar, "Vat_Status" varchar, "Currency_Conv_Rate" numeric, "Comments" varchar, "SupplierComments" varchar, "Order_total" numeric, "Status" integer, "Requested_By" integer, "Requested_First_Name" varchar, "Requested_Last_Name" varchar, "Requested_Email" varchar, "Requested_Date" timestamp, "Authorized_By" integer, "Authorized_First_Name" varchar, "Authorized_Last_Name" varchar, "Authorized_Email" varchar, "Authorized_Date" timestamp, "ForwardTo_Id" integer, "ForwardTo_First_Name" varchar, "ForwardTo_Last_Name" varchar, "ForwardTo_Email" varchar, "RejectedBy_ID" integer, "RejectedBy_Email" varchar, "RejectedBy_First_Name" varchar, "RejectedBy_Last_Name" varchar, "RejectedDate" timestamp, "AmendmentById" integer, "AmendmentByEmail" varchar, "AmendmentByFirstName" varchar, "AmendmentByLastName" varchar, "Cancelled_By" integer, "Cancelled_First_Name" varchar, "Cancelled_Last_Name" varchar, "Cancelled_Email" varchar, "Cancelled_Date" timestamp, "sageimported" integer, "Currency_Code" integer, "EditComment" varchar, "EditParentID" integer, "EditByUserID" integer, "EditRevisionNumber" integer, "EditStatus" integer, "EditPendingChangeID" integer, "DuplicateOfId" integer, "DuplicateOfNumber" varchar, "BaseCurrencyId" integer, "OrderCurrencyId" integer, "CurrentApprovalRuleStepId" integer, "BudgetingDate" timestamp, "IsInvoicingManuallyCompleted" boolean, "InvoicingManuallyCompletedBy" integer, "InvoicingManuallyCompletedComment" varchar, "OrderTax" numeric, "Seen" boolean, "SupplierAcceptStatus" integer, "ConfirmedDeliveryDate" timestamp, "Guid" uuid, "IsDeleted" boolean, "CreatedBy" integer, "CreatedOn" timestamp, "ModifiedBy" integer, "ModifiedOn" timestamp, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH changed AS (UPDATE "Purchase_Request_Order" t SET "PO_No" = "Purchase_Request_Order_Update"."PO_No", "PR_No" = "Purchase_Request_Order_Update"."PR_No", "Department_Name" = "Purchase_Request_Order_Update"."Department_Name", "Department_ID" = "Purchase_Request_Order_Update"."Department_ID", "Company_ID" = "Purchase_Request_Order_Update"."Company_ID", "Company_Code" = "Purchase_Request_Order_Update"."Company_Code", "Supplier_ID" = "Purchase_Request_Order_Update"."Supplier_ID", "Supplier_Code" = "Purchase_Request_Order_Update"."Supplier_Code", "Supplier_Name" = "Purchase_Request_Order_Update"."Supplier_Name", "Supplier_Address" = "Purchase_Request_Order_Update"."Supplier_Address", "Supplier_Phone" = "Purchase_Request_Order_Update"."Supplier_Phone", "Supplier_Email" = "Purchase_Request_Order_Update"."Supplier_Email", "Supplier_Fax" = "Purchase_Request_Order_Update"."Supplier_Fax", "Supplier_FAO" = "Purchase_Request_Order_Update"."Supplier_FAO", "Delivery_ID" = "Purchase_Request_Order_Update"."Delivery_ID", "Delivery_Name" = "Purchase_Request_Order_Update"."Delivery_Name", "Delivery_Address" = "Purchase_Request_Order_Update"."Delivery_Address", "Delivery_Phone" = "Purchase_Request_Order_Update"."Delivery_Phone", "Delivery_PaidBy" = "Purchase_Request_Order_Update"."Delivery_PaidBy", "Delivery_Date" = "Purchase_Request_Order_Update"."Delivery_Date", "TermId" = "Purchase_Request_Order_Update"."TermId", "Terms" = "Purchase_Request_Order_Update"."Terms", "Base_Currency" = "Purchase_Request_Order_Update"."Base_Currency", "Base_Currency_Symbol" = "Purchase_Request_Order_Update"."Base_Currency_Symbol", "Currency" = "Purchase_Request_Order_Update"."Currency", "Currency_Symbol" = "Purchase_Request_Order_Update"."Currency_Symbol", "Vat_Status" = "Purchase_Request_Order_Update"."Vat_Status", "Currency_Conv_Rate" = "Purchase_Request_Order_Update"."Currency_Conv_Rate", "Comments" = "Purchase_Request_Order_Update"."Comments", "SupplierComments" = "Purchase_Request_Order_Update"."SupplierComments", "Order_total" = "Purchase_Request_Order_Update"."Order_total", "Status" = "Purchase_Request_Order_Update"."Status", "Requested_By" = "Purchase_Request_Order_Update"."Requested_By", "Requested_First_Name" = "Purchase_Request_Order_Update"."Requested_First_Name", "Requested_Last_Name" = "Purchase_Request_Order_Update"."Requested_Last_Name", "Requested_Email" = "Purchase_Request_Order_Update"."Requested_Email", "Requested_Date" = "Purchase_Request_Order_Update"."Requested_Date", "Authorized_By" = "Purchase_Request_Order_Update"."Authorized_By", "Authorized_First_Name" = "Purchase_Request_Order_Update"."Authorized_First_Name", "Authorized_Last_Name" = "Purchase_Request_Order_Update"."Authorized_Last_Name", "Authorized_Email" = "Purchase_Request_Order_Update"."Authorized_Email", "Authorized_Date" = "Purchase_Request_Order_Update"."Authorized_Date", "ForwardTo_Id" = "Purchase_Request_Order_Update"."ForwardTo_Id", "ForwardTo_First_Name" = "Purchase_Request_Order_Update"."ForwardTo_First_Name", "ForwardTo_Last_Name" = "Purchase_Request_Order_Update"."ForwardTo_Last_Name", "ForwardTo_Email" = "Purchase_Request_Order_Update"."ForwardTo_Email", "RejectedBy_ID" = "Purchase_Request_Order_Update"."RejectedBy_ID", "RejectedBy_Email" = "Purchase_Request_Order_Update"."RejectedBy_Email", "RejectedBy_First_Name" = "Purchase_Request_Order_Update"."RejectedBy_First_Name", "RejectedBy_Last_Name" = "Purchase_Request_Order_Update"."RejectedBy_Last_Name", "RejectedDate" = "Purchase_Request_Order_Update"."RejectedDate", "AmendmentById" = "Purchase_Request_Order_Update"."AmendmentById", "AmendmentByEmail" = "Purchase_Request_Order_Update"."AmendmentByEmail", "AmendmentByFirstName" = "Purchase_Request_Order_Update"."AmendmentByFirstName", "AmendmentByLastName" = "Purchase_Request_Order_Update"."AmendmentByLastName", "Cancelled_By" = "Purchase_Request_Order_Update"."Cancelled_By", "Cancelled_First_Name" = "Purchase_Request_Order_Update"."Cancelled_First_Name", "Cancelled_Last_Name" = "Purchase_Request_Order_Update"."Cancelled_Last_Name", "Cancelled_Email" = "Purchase_Request_Order_Update"."Cancelled_Email", "Cancelled_Date" = "Purchase_Request_Order_Update"."Cancelled_Date", "sageimported" = "Purchase_Request_Order_Update"."sageimported", "Currency_Code" = "Purchase_Request_Order_Update"."Currency_Code", "EditComment" = "Purchase_Request_Order_Update"."EditComment", "EditParentID" = "Purchase_Request_Order_Update"."EditParentID", "EditByUserID" = "Purchase_Request_Order_Update"."EditByUserID", "EditRevisionNumber" = "Purchase_Request_Order_Update"."EditRevisionNumber", "EditStatus" = "Purchase_Request_Order_Update"."EditStatus", "EditPendingChangeID" = "Purchase_Request_Order_Update"."EditPendingChangeID", "DuplicateOfId" = "Purchase_Request_Order_Update"."DuplicateOfId", "DuplicateOfNumber" = "Purchase_Request_Order_Update"."DuplicateOfNumber", "BaseCurrencyId" = "Purchase_Request_Order_Update"."BaseCurrencyId", "OrderCurrencyId" = "Purchase_Request_Order_Update"."OrderCurrencyId", "CurrentApprovalRuleStepId" = "Purchase_Request_Order_Update"."CurrentApprovalRuleStepId", "BudgetingDate" = "Purchase_Request_Order_Update"."BudgetingDate", "IsInvoicingManuallyCompleted" = "Purchase_Request_Order_Update"."IsInvoicingManuallyCompleted", "InvoicingManuallyCompletedBy" = "Purchase_Request_Order_Update"."InvoicingManuallyCompletedBy", "InvoicingManuallyCompletedComment" = "Purchase_Request_Order_Update"."InvoicingManuallyCompletedComment", "OrderTax" = "Purchase_Request_Order_Update"."OrderTax", "Seen" = "Purchase_Request_Order_Update"."Seen", "SupplierAcceptStatus" = "Purchase_Request_Order_Update"."SupplierAcceptStatus", "ConfirmedDeliveryDate" = "Purchase_Request_Order_Update"."ConfirmedDeliveryDate", "Guid" = "Purchase_Request_Order_Update"."Guid", "IsDeleted" = "Purchase_Request_Order_Update"."IsDeleted", "CreatedBy" = "Purchase_Request_Order_Update"."CreatedBy", "CreatedOn" = "Purchase_Request_Order_Update"."CreatedOn", "ModifiedBy" = "Purchase_Request_Order_Update"."ModifiedBy", "ModifiedOn" = "Purchase_Request_Order_Update"."ModifiedOn"
        WHERE t."Purchase_Request_Order_ID" = "Purchase_Request_Order_Update"."Purchase_Request_Order_ID" RETURNING 1)
    SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION "Purchase_Request_Order_Delete"("Purchase_Request_Order_ID" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    WITH deleted AS (DELETE FROM "Purchase_Request_Order" t WHERE t."Purchase_Request_Order_ID" = "Purchase_Request_Order_Delete"."Purchase_Request_Order_ID" RETURNING 1)
    SELECT count(*)::integer FROM deleted
$$;

-- The accounts an order is charged to, as seen by the user: those of its department and the
-- user's own account; they replace the ones set before.
CREATE FUNCTION "Purchase_Request_Order_ExSetAccounts"("PurchaseRequestOrderId" integer, "UserId" integer, OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM "PurchaseRequestOrderAccount" a WHERE a."PurchaseRequestOrderId" = "Purchase_Request_Order_ExSetAccounts"."PurchaseRequestOrderId";
    INSERT INTO "PurchaseRequestOrderAccount" ("AccountId", "PurchaseRequestOrderId")
        SELECT DISTINCT accounts.id, "Purchase_Request_Order_ExSetAccounts"."PurchaseRequestOrderId" FROM (
            SELECT da."AccountId" AS id FROM "DepartmentAccount" da JOIN "Purchase_Request_Order" o ON o."Department_ID" = da."DepartmentId"
                WHERE o."Purchase_Request_Order_ID" = "Purchase_Request_Order_ExSetAccounts"."PurchaseRequestOrderId"
            UNION SELECT u."AccountID" FROM "User_Master" u WHERE u."User_Id" = "Purchase_Request_Order_ExSetAccounts"."UserId" AND u."AccountID" <> 0) accounts;
    GET DIAGNOSTICS "RowsAffected" = ROW_COUNT;
END
$$;

-- How many of the order's lines are of a stockable item (Count).
CREATE FUNCTION "Purchase_Request_Order_ExHasOrderAnyStockableItems"("PurchaseRequestOrderId" integer, OUT "Count" integer, OUT "RowsAffected" integer)
LANGUAGE sql AS $$
    SELECT count(*)::integer, 0 FROM "PurchaseRequestOrderItem" i JOIN "Item" it ON it."Item_ID" = i."ItemId"
        WHERE i."PurchaseRequestOrderId" = "Purchase_Request_Order_ExHasOrderAnyStockableItems"."PurchaseRequestOrderId" AND it."IsStockable"
$$;

-- The order's received and invoiced quantities and amounts, for each line and for the order,
-- worked out again (amounts rounded to NumberOfDecimals; an invoice counts unless deleted, its
-- approved part apart).
CREATE FUNCTION "Purchase_Request_Order_ExUpdatePurchaseOrderDetails"("PurchaseOrderId" integer, "NumberOfDecimals" integer, OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
DECLARE
    n integer;
BEGIN
    DELETE FROM "PurchaseOrderItemDetails" d WHERE d."PurchaseOrderId" = "Purchase_Request_Order_ExUpdatePurchaseOrderDetails"."PurchaseOrderId";
    DELETE FROM "PurchaseOrderDetails" d WHERE d."PurchaseOrderId" = "Purchase_Request_Order_ExUpdatePurchaseOrderDetails"."PurchaseOrderId";
    CREATE TEMP TABLE IF NOT EXISTS order_lines (id integer, qty numeric, received numeric, amount numeric, received_amount numeric,
        invoiced numeric, invoiced_amount numeric, approved_amount numeric) ON COMMIT DROP;
    DELETE FROM order_lines;
    INSERT INTO order_lines
        SELECT i."Id", i."Quantity", i."QuantityReceived", i."Quantity" * i."Price" * (100 - i."Discount") / 100,
            i."QuantityReceived" * i."Price" * (100 - i."Discount") / 100,
            coalesce(sum(ii."Quantity"), 0), coalesce(sum(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100), 0),
            coalesce(sum(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100) FILTER (WHERE inv."ApprovalStatus" = 2), 0)
        FROM "PurchaseRequestOrderItem" i
        LEFT JOIN "InvoiceItem" ii ON ii."PurchaseRequestOrderItemId" = i."Id"
        LEFT JOIN "Invoice" inv ON inv."Id" = ii."InvoiceId"
        WHERE i."PurchaseRequestOrderId" = "Purchase_Request_Order_ExUpdatePurchaseOrderDetails"."PurchaseOrderId" AND (ii."InvoiceId" IS NULL OR NOT inv."IsDeleted")
        GROUP BY i."Id";
    INSERT INTO "PurchaseOrderItemDetails" ("PurchaseOrderId", "PurchaseOrderItemId", "QtyReceivedInvoiced", "QtyReceivedNotInvoiced",
            "TotaInvoiced", "TotalNotInvoiced", "TotalReceivedNotInvoiced")
        SELECT "Purchase_Request_Order_ExUpdatePurchaseOrderDetails"."PurchaseOrderId", l.id, least(l.received, l.invoiced), greatest(l.received - l.invoiced, 0),
            round(l.invoiced_amount, "NumberOfDecimals"), round(greatest(l.amount - l.invoiced_amount, 0), "NumberOfDecimals"),
            round(greatest(l.received_amount - l.invoiced_amount, 0), "NumberOfDecimals")
        FROM order_lines l;
    GET DIAGNOSTICS n = ROW_COUNT;
    INSERT INTO "PurchaseOrderDetails" ("PurchaseOrderId", "Qty", "QtyReceived", "QtyReceivedInvoiced", "QtyReceivedNotInvoiced",
            "TotalInvoiced", "TotalInvoicedApproved", "TotalNotInvoiced", "TotalReceived", "TotalReceivedNotInvoiced")
        SELECT "Purchase_Request_Order_ExUpdatePurchaseOrderDetails"."PurchaseOrderId", coalesce(sum(l.qty), 0), coalesce(sum(l.received), 0),
            coalesce(sum(least(l.received, l.invoiced)), 0), coalesce(sum(greatest(l.received - l.invoiced, 0)), 0),
            round(coalesce(sum(l.invoiced_amount), 0), "NumberOfDecimals"), round(coalesce(sum(l.approved_amount), 0), "NumberOfDecimals"),
            round(coalesce(sum(greatest(l.amount - l.invoiced_amount, 0)), 0), "NumberOfDecimals"),
            round(coalesce(sum(l.received_amount), 0), "NumberOfDecimals"),
            round(coalesce(sum(greatest(l.received_amount - l.invoiced_amount, 0)), 0), "NumberOfDecimals")
        FROM order_lines l;
    "RowsAffected" := n + 1;
END
$$;

-- ===== The expenditure reports and charts (qvReport*): what approved orders spent, by user,
-- department, company, supplier, delivery location, item, category and charge-to.
-- The lines they read: "Expenditure", each line of an approved order (Unsent, Sent, Partial, Closed,
-- ClosedIncomplete; not deleted), its net (quantity x price less its discount %, to the cent) on the order's
-- budgeting date, else authorised, else requested, with what is invoiced against it; "Pending", each
-- line of a requisition awaiting approval (PurchaseRequisition, Forwarded); "Invoiced", each invoice
-- line (invoice not deleted) against an approved order's line, on the invoice's date. plpgsql, so the
-- tables they read may load after this file.
CREATE FUNCTION "qvExpenditure_Lines"() RETURNS TABLE ("Kind" text, "Date" timestamp, "Amount" numeric, "Invoiced" numeric,
    "OrderId" integer, "CompanyId" integer, "DepartmentId" integer, "UserId" integer, "SupplierId" integer, "LocationId" integer,
    "ItemId" integer, "ChargeToId" integer, "CategoryId" integer)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    WITH lines AS (
        SELECT o."Purchase_Request_Order_ID" AS order_id, o."Status" AS status,
            coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") AS date,
            o."Company_ID" AS company, o."Department_ID" AS department, o."Requested_By" AS requester, o."Supplier_ID" AS supplier,
            o."Delivery_ID" AS location, i."Id" AS line, i."ItemId" AS item, i."ChargeToId" AS charge_to,
            (SELECT min(c."CategoryId") FROM "ItemCategory" c WHERE c."ItemId" = i."ItemId") AS category,
            round(i."Quantity" * i."Price" * (1 - i."Discount" / 100), 2) AS net
        FROM "Purchase_Request_Order" o
        JOIN "PurchaseRequestOrderItem" i ON i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
        WHERE NOT o."IsDeleted" AND o."Status" IN (1, 3, 4, 5, 6, 7, 8)),
    invoiced AS (
        SELECT ii."PurchaseRequestOrderItemId" AS line, v."Date" AS date, round(ii."Quantity" * ii."Price" * (1 - ii."Discount" / 100), 2) AS net
        FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId" AND NOT v."IsDeleted")
    SELECT CASE WHEN l.status IN (1, 3) THEN 'Pending' ELSE 'Expenditure' END, l.date, l.net,
            coalesce((SELECT sum(v.net) FROM invoiced v WHERE v.line = l.line), 0),
            l.order_id, l.company, l.department, l.requester, l.supplier, l.location, l.item, l.charge_to, l.category
        FROM lines l
    UNION ALL
    SELECT 'Invoiced', v.date, v.net, v.net, l.order_id, l.company, l.department, l.requester, l.supplier, l.location, l.item, l.charge_to, l.category
        FROM invoiced v JOIN lines l ON l.line = v.line WHERE l.status IN (4, 5, 6, 7, 8);
END
$$;

-- The key of a line in a dimension: User, Department, Company, Supplier, Location, Item, ChargeTo or Category.
CREATE FUNCTION "qvExpenditure_Key"("Dimension" text, "UserId" integer, "DepartmentId" integer, "CompanyId" integer, "SupplierId" integer,
    "LocationId" integer, "ItemId" integer, "ChargeToId" integer, "CategoryId" integer) RETURNS integer
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE "Dimension" WHEN 'User' THEN "UserId" WHEN 'Department' THEN "DepartmentId" WHEN 'Company' THEN "CompanyId"
        WHEN 'Supplier' THEN "SupplierId" WHEN 'Location' THEN "LocationId" WHEN 'Item' THEN "ItemId" WHEN 'ChargeTo' THEN "ChargeToId"
        WHEN 'Category' THEN "CategoryId" END
$$;

-- How many months before the month of Now (local: Now plus Offset hours) the local date falls: 1 for
-- Now's own month (MonthlyExpenditure01), 2 the month before, up to 12.
CREATE FUNCTION "qvExpenditure_Month"("Date" timestamp, "Now" timestamp, "Offset" integer) RETURNS integer
LANGUAGE sql IMMUTABLE AS $$
    SELECT ((extract(year FROM "Now" + make_interval(hours => coalesce("Offset", 0))) * 12 + extract(month FROM "Now" + make_interval(hours => coalesce("Offset", 0))))
        - (extract(year FROM "Date" + make_interval(hours => coalesce("Offset", 0))) * 12 + extract(month FROM "Date" + make_interval(hours => coalesce("Offset", 0)))) + 1)::integer
$$;

-- Each key of the dimension (Key2: a second one, or null) with its expenditure from From to To (both
-- days included; without either, the twelve months up to Now's), its expenditure in each of the twelve
-- months up to Now's (E01 Now's month, E12 eleven months before) and what was invoiced in each (I01..I12);
-- only the lines of the company and of the supplier when they are given.
CREATE FUNCTION "qvExpenditure_Months"("Dimension" text, "Dimension2" text, "Now" timestamp, "Offset" integer, "From" timestamp,
    "To" timestamp, "OfCompanyId" integer, "OfSupplierId" integer)
RETURNS TABLE ("Key" integer, "Key2" integer, "TotalExpenditure" numeric, "E01" numeric, "E02" numeric, "E03" numeric, "E04" numeric, "E05" numeric, "E06" numeric, "E07" numeric, "E08" numeric, "E09" numeric, "E10" numeric, "E11" numeric, "E12" numeric, "I01" numeric, "I02" numeric, "I03" numeric, "I04" numeric, "I05" numeric, "I06" numeric, "I07" numeric, "I08" numeric, "I09" numeric, "I10" numeric, "I11" numeric, "I12" numeric)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    WITH l AS (SELECT "qvExpenditure_Key"("Dimension", x."UserId", x."DepartmentId", x."CompanyId", x."SupplierId", x."LocationId", x."ItemId", x."ChargeToId", x."CategoryId") AS k,
            "qvExpenditure_Key"("Dimension2", x."UserId", x."DepartmentId", x."CompanyId", x."SupplierId", x."LocationId", x."ItemId", x."ChargeToId", x."CategoryId") AS k2,
            x."Kind" AS kind, x."Amount" AS amount, x."Date" AS date, "qvExpenditure_Month"(x."Date", "Now", "Offset") AS n
        FROM "qvExpenditure_Lines"() x WHERE ("OfCompanyId" IS NULL OR x."CompanyId" = "OfCompanyId") AND ("OfSupplierId" IS NULL OR x."SupplierId" = "OfSupplierId"))
    SELECT l.k, l.k2, coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND CASE WHEN "From" IS NULL AND "To" IS NULL THEN l.n BETWEEN 1 AND 12
            ELSE ("From" IS NULL OR l.date >= "From"::date) AND ("To" IS NULL OR l.date < "To"::date + 1) END), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 1), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 2), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 3), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 4), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 5), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 6), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 7), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 8), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 9), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 10), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 11), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Expenditure' AND l.n = 12), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 1), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 2), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 3), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 4), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 5), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 6), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 7), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 8), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 9), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 10), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 11), 0),
        coalesce(sum(l.amount) FILTER (WHERE l.kind = 'Invoiced' AND l.n = 12), 0)
    FROM l WHERE l.k IS NOT NULL AND l.kind <> 'Pending' GROUP BY l.k, l.k2;
END
$$;

-- The top of the dimension for a chart: the Count keys (ranked 1 to Count) with the most Kind
-- (Expenditure; NotInvoiced, what approved lines spent less what is invoiced against them; Pending) from
-- DateFrom to DateTo (both days included; without either, in Now's month), then one row (IsOther, no key)
-- with what the other keys hold when there is any; keys whose Name (of the Names given) lacks SearchString left out.
CREATE FUNCTION "qvExpenditure_Top"("Dimension" text, "Kind" text, "Now" timestamp, "Offset" integer, "DateFrom" timestamp,
    "DateTo" timestamp, "Count" integer, "SearchString" text, "Names" jsonb)
RETURNS TABLE ("Key" integer, "Exp12" numeric, "IsOther" boolean, "Rank" integer)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    WITH l AS (SELECT "qvExpenditure_Key"("Dimension", x."UserId", x."DepartmentId", x."CompanyId", x."SupplierId", x."LocationId", x."ItemId", x."ChargeToId", x."CategoryId") AS k,
            CASE WHEN "qvExpenditure_Top"."Kind" = 'NotInvoiced' THEN greatest(x."Amount" - x."Invoiced", 0) ELSE x."Amount" END AS amount
        FROM "qvExpenditure_Lines"() x
        WHERE x."Kind" = CASE WHEN "qvExpenditure_Top"."Kind" = 'Pending' THEN 'Pending' ELSE 'Expenditure' END
            AND CASE WHEN "DateFrom" IS NULL AND "DateTo" IS NULL THEN "qvExpenditure_Month"(x."Date", "Now", "Offset") = 1
                ELSE ("DateFrom" IS NULL OR x."Date" >= "DateFrom"::date) AND ("DateTo" IS NULL OR x."Date" < "DateTo"::date + 1) END),
    totals AS (SELECT l.k, sum(l.amount) AS amount FROM l WHERE l.k IS NOT NULL
            AND ("SearchString" IS NULL OR strpos(lower(coalesce("Names"->>(l.k::text), '')), lower("SearchString")) > 0)
        GROUP BY l.k HAVING sum(l.amount) > 0),
    ranked AS (SELECT t.k, t.amount, (row_number() OVER (ORDER BY t.amount DESC, t.k))::integer AS r FROM totals t)
    SELECT r.k, r.amount, false, r.r FROM ranked r WHERE r.r <= "Count"
    UNION ALL
    SELECT NULL::integer, sum(r.amount), true, "Count" + 1 FROM ranked r WHERE r.r > "Count" HAVING count(*) > 0;
END
$$;


-- The charts of the top five (qvReportTop*): see qvExpenditure_Top.

CREATE FUNCTION "qvReportTopCategoriesExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", c."Id" AS "CategoryId", c."Name", c."Code"
        FROM "qvExpenditure_Top"('Category', 'Expenditure', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "Category" c ON c."Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopCategoriesNotInvoicedExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", c."Id" AS "CategoryId", c."Name", c."Code"
        FROM "qvExpenditure_Top"('Category', 'NotInvoiced', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "Category" c ON c."Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopChargeToExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", c."Name" AS "Charge_Name"
        FROM "qvExpenditure_Top"('ChargeTo', 'Expenditure', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "ChargeTo" c ON c."Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopChargeToNotInvoicedExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", c."Name" AS "Charge_Name"
        FROM "qvExpenditure_Top"('ChargeTo', 'NotInvoiced', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "ChargeTo" c ON c."Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopDepartmentsExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", d."Name" AS "Department_Name", d."Code" AS "Department_Code", c."Name" AS "Company_Name", c."Code" AS "Company_Code"
        FROM "qvExpenditure_Top"('Department', 'Expenditure', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "Department" d ON d."Id" = t."Key" LEFT JOIN "Company" c ON c."Id" = d."CompanyId"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopDepartmentsNotInvoicedExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", d."Name" AS "Department_Name", d."Code" AS "Department_Code", c."Name" AS "Company_Name", c."Code" AS "Company_Code"
        FROM "qvExpenditure_Top"('Department', 'NotInvoiced', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "Department" d ON d."Id" = t."Key" LEFT JOIN "Company" c ON c."Id" = d."CompanyId"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopItemsExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", i."Item_Name" AS "ItemName"
        FROM "qvExpenditure_Top"('Item', 'Expenditure', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "Item" i ON i."Item_ID" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopItemsNotInvoicedExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", i."Item_Name" AS "ItemName"
        FROM "qvExpenditure_Top"('Item', 'NotInvoiced', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "Item" i ON i."Item_ID" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopLocationsExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", l."Name" AS "LocationName"
        FROM "qvExpenditure_Top"('Location', 'Expenditure', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopLocationsNotInvoicedExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", l."Name" AS "LocationName"
        FROM "qvExpenditure_Top"('Location', 'NotInvoiced', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopSuppliersExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", s."Id" AS "Supplier_ID", s."Name" AS "Supplier_Name", s."Code" AS "Supplier_Code"
        FROM "qvExpenditure_Top"('Supplier', 'Expenditure', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "Supplier" s ON s."Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopSuppliersNotInvoicedExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", s."Id" AS "Supplier_ID", s."Name" AS "Supplier_Name", s."Code" AS "Supplier_Code"
        FROM "qvExpenditure_Top"('Supplier', 'NotInvoiced', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "Supplier" s ON s."Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopUsersExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", u."User_FirstName", u."User_MiddleName", u."User_LastName"
        FROM "qvExpenditure_Top"('User', 'Expenditure', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "User_Master" u ON u."User_Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

CREATE FUNCTION "qvReportTopUsersNotInvoicedExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", u."User_FirstName", u."User_MiddleName", u."User_LastName"
        FROM "qvExpenditure_Top"('User', 'NotInvoiced', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, 5, NULL, NULL) t LEFT JOIN "User_Master" u ON u."User_Id" = t."Key"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

-- The departments with the most awaiting approval: NumberOfTopResultsToReturn of them (five when not
-- given), those whose name or code holds SearchString.
CREATE FUNCTION "qvReportTopDepartmentsPendingExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserId" integer DEFAULT NULL, "DateFrom" timestamp DEFAULT NULL, "DateTo" timestamp DEFAULT NULL,
    "SearchString" varchar DEFAULT NULL, "NumberOfTopResultsToReturn" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Exp12", t."IsOther", t."Rank", d."Name" AS "Department_Name", d."Code" AS "Department_Code", c."Name" AS "Company_Name", c."Code" AS "Company_Code"
        FROM "qvExpenditure_Top"('Department', 'Pending', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'DateFrom')::timestamp,
            ($1->>'DateTo')::timestamp, coalesce(($1->>'Count')::integer, 5), $1->>'SearchString',
            (SELECT jsonb_object_agg(d."Id"::text, concat_ws(' ', d."Name", d."Code")) FROM "Department" d)) t LEFT JOIN "Department" d ON d."Id" = t."Key" LEFT JOIN "Company" c ON c."Id" = d."CompanyId"$q$,
        jsonb_build_object('Now', "Now", 'Offset', "Offset", 'DateFrom', "DateFrom", 'DateTo', "DateTo", 'SearchString', "SearchString",
            'Count', "NumberOfTopResultsToReturn"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Rank'), "OrderDirection")
$$;

-- qvReportUserExpenditure: each user the filters pick (a null filter picks any; text filters match a part, in any case; Status 1
-- active, other inactive; archived ones only with IncludeArchived), with its expenditure (qvExpenditure_Months).
CREATE FUNCTION "qvReportUserExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserName" varchar DEFAULT NULL, "FirstName" varchar DEFAULT NULL, "LastName" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL, "Comment" varchar DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, "RoleId" integer DEFAULT NULL, "Status" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT u."User_Id" AS "User_ID", u."User_EmailId", u."User_FirstName", u."User_LastName", g."Name", d."Name" AS "Department_Name", d."Code" AS "Department_Code", d."Location" AS "Department_Location", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", ua."Limit", ua."PeriodicLimit", ua."TransactionLimit", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "User_Master" u LEFT JOIN "Department" d ON d."Id" = u."User_Dept" LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Group" g ON g."Id" = u."GroupId" LEFT JOIN "Account" ua ON ua."Id" = u."AccountID"
        LEFT JOIN "qvExpenditure_Months"('User', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = u."User_Id"
        WHERE NOT u."IsSystem" AND ($1->>'UserName' IS NULL OR strpos(lower(coalesce(u."User_EmailId", '')), lower($1->>'UserName')) > 0) AND ($1->>'FirstName' IS NULL OR strpos(lower(coalesce(u."User_FirstName", '')), lower($1->>'FirstName')) > 0) AND ($1->>'LastName' IS NULL OR strpos(lower(coalesce(u."User_LastName", '')), lower($1->>'LastName')) > 0) AND ($1->>'Phone' IS NULL OR strpos(lower(coalesce(u."User_OffPhone", '')), lower($1->>'Phone')) > 0) AND ($1->>'Comment' IS NULL OR strpos(lower(coalesce(u."User_Comment", '')), lower($1->>'Comment')) > 0) AND ($1->>'DepartmentId' IS NULL OR u."User_Dept" = ($1->>'DepartmentId')::integer) AND ($1->>'RoleId' IS NULL OR u."GroupId" = ($1->>'RoleId')::integer) AND ($1->>'Status' IS NULL OR u."User_IsActive" = (($1->>'Status')::integer = 1)) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT u."IsDeleted")$q$,
        jsonb_build_object('UserName', "UserName", 'FirstName', "FirstName", 'LastName', "LastName", 'Phone', "Phone", 'Comment', "Comment", 'DepartmentId', "DepartmentId", 'RoleId', "RoleId", 'Status', "Status", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'User_LastName'), "OrderDirection")
$$;

-- qvReportUserExpenditure for the expenditure and invoiced chart: the user UserByID (every one that spent, when null) with what it
-- spent and what was invoiced in each of the twelve months up to Now's, in the company CompanyId (in all, when null).
CREATE FUNCTION "qvReportUserExpenditure_GetBySearchParametersForExpenditureAndInvoiced"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "CompanyId" integer DEFAULT NULL, "UserByID" integer DEFAULT NULL,
    "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT u."User_Id" AS "User_ID", u."User_EmailId", u."User_FirstName", u."User_LastName", g."Name", d."Name" AS "Department_Name", d."Code" AS "Department_Code", d."Location" AS "Department_Location", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", ua."Limit", ua."PeriodicLimit", ua."TransactionLimit", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "User_Master" u LEFT JOIN "Department" d ON d."Id" = u."User_Dept" LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Group" g ON g."Id" = u."GroupId" LEFT JOIN "Account" ua ON ua."Id" = u."AccountID"
        JOIN "qvExpenditure_Months"('User', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, NULL, NULL,
            ($1->>'CompanyId')::integer, NULL) m ON m."Key" = u."User_Id"
        WHERE ($1->>'UserByID' IS NULL OR u."User_Id" = ($1->>'UserByID')::integer)$q$,
        jsonb_build_object('CompanyId', "CompanyId", 'UserByID', "UserByID", 'Now', "Now", 'Offset', "Offset"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'User_LastName'), "OrderDirection")
$$;

-- qvReportDepartmentExpenditure: each department the filters pick (a null filter picks any; text filters match a part, in any case; Status 1
-- active, other inactive; archived ones only with IncludeArchived), with its expenditure (qvExpenditure_Months).
CREATE FUNCTION "qvReportDepartmentExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL, "Status" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT d."Id" AS "Department_ID", d."Name" AS "Department_Name", d."Location" AS "Department_Location", d."Code" AS "Department_Code", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", d."CompanyId" AS "CompanyID", d."FinancialPeriodType" AS "CurrentFinancialPeriodType", da."Limit", da."TransactionLimit", da."LowerLimit", da."UnallocatedLimit", da."MonthlyLimit01", da."MonthlyLimit02", da."MonthlyLimit03", da."MonthlyLimit04", da."MonthlyLimit05", da."MonthlyLimit06", da."MonthlyLimit07", da."MonthlyLimit08", da."MonthlyLimit09", da."MonthlyLimit10", da."MonthlyLimit11", da."MonthlyLimit12", CASE WHEN d."ParentId" IS NULL THEN 0 ELSE 1 END AS "Level", p."Name" AS "MasterDepartmentName", p."Code" AS "MasterDepartmentCode", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Account" da ON da."Id" = "DepartmentAccount_Find"(d."Id", 0, coalesce(($1->>'Now')::timestamp, (now() AT TIME ZONE 'UTC')::timestamp)) LEFT JOIN "Department" p ON p."Id" = d."ParentId"
        LEFT JOIN "qvExpenditure_Months"('Department', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = d."Id"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(d."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(d."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'CompanyId' IS NULL OR d."CompanyId" = ($1->>'CompanyId')::integer) AND ($1->>'Location' IS NULL OR strpos(lower(coalesce(d."Location", '')), lower($1->>'Location')) > 0) AND ($1->>'AccountLimit' IS NULL OR da."Limit" = ($1->>'AccountLimit')::numeric) AND ($1->>'Status' IS NULL OR d."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'ParentDepartmentId' IS NULL OR d."ParentId" = ($1->>'ParentDepartmentId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT d."IsDeleted")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status", 'ParentDepartmentId', "ParentDepartmentId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Department_Name'), "OrderDirection")
$$;

-- qvReportDepartmentExpenditure: each department the filters pick (a null filter picks any; text filters match a part, in any case; Status 1
-- active, other inactive; archived ones only with IncludeArchived), with its expenditure (qvExpenditure_Months).
CREATE FUNCTION "qvReportDepartmentExpenditure_GetByDepartmentBudgetSearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL, "Status" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT d."Id" AS "Department_ID", d."Name" AS "Department_Name", d."Location" AS "Department_Location", d."Code" AS "Department_Code", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", d."CompanyId" AS "CompanyID", d."FinancialPeriodType" AS "CurrentFinancialPeriodType", da."Limit", da."TransactionLimit", da."LowerLimit", da."UnallocatedLimit", da."MonthlyLimit01", da."MonthlyLimit02", da."MonthlyLimit03", da."MonthlyLimit04", da."MonthlyLimit05", da."MonthlyLimit06", da."MonthlyLimit07", da."MonthlyLimit08", da."MonthlyLimit09", da."MonthlyLimit10", da."MonthlyLimit11", da."MonthlyLimit12", CASE WHEN d."ParentId" IS NULL THEN 0 ELSE 1 END AS "Level", p."Name" AS "MasterDepartmentName", p."Code" AS "MasterDepartmentCode", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Account" da ON da."Id" = "DepartmentAccount_Find"(d."Id", 0, coalesce(($1->>'Now')::timestamp, (now() AT TIME ZONE 'UTC')::timestamp)) LEFT JOIN "Department" p ON p."Id" = d."ParentId"
        LEFT JOIN "qvExpenditure_Months"('Department', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = d."Id"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(d."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(d."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'CompanyId' IS NULL OR d."CompanyId" = ($1->>'CompanyId')::integer) AND ($1->>'Location' IS NULL OR strpos(lower(coalesce(d."Location", '')), lower($1->>'Location')) > 0) AND ($1->>'AccountLimit' IS NULL OR da."Limit" = ($1->>'AccountLimit')::numeric) AND ($1->>'Status' IS NULL OR d."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'ParentDepartmentId' IS NULL OR d."ParentId" = ($1->>'ParentDepartmentId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT d."IsDeleted")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status", 'ParentDepartmentId', "ParentDepartmentId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Department_Name'), "OrderDirection")
$$;

-- qvReportDepartmentExpenditure for the expenditure and invoiced chart: the department DepartmentId (every one that spent, when null) with what it
-- spent and what was invoiced in each of the twelve months up to Now's, in the company CompanyId (in all, when null).
CREATE FUNCTION "qvReportDepartmentExpenditure_GetBySearchParametersForExpenditureAndInvoiced"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "CompanyId" integer DEFAULT NULL, "DepartmentId" integer DEFAULT NULL,
    "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT d."Id" AS "Department_ID", d."Name" AS "Department_Name", d."Location" AS "Department_Location", d."Code" AS "Department_Code", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", d."CompanyId" AS "CompanyID", d."FinancialPeriodType" AS "CurrentFinancialPeriodType", da."Limit", da."TransactionLimit", da."LowerLimit", da."UnallocatedLimit", da."MonthlyLimit01", da."MonthlyLimit02", da."MonthlyLimit03", da."MonthlyLimit04", da."MonthlyLimit05", da."MonthlyLimit06", da."MonthlyLimit07", da."MonthlyLimit08", da."MonthlyLimit09", da."MonthlyLimit10", da."MonthlyLimit11", da."MonthlyLimit12", CASE WHEN d."ParentId" IS NULL THEN 0 ELSE 1 END AS "Level", p."Name" AS "MasterDepartmentName", p."Code" AS "MasterDepartmentCode", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Account" da ON da."Id" = "DepartmentAccount_Find"(d."Id", 0, coalesce(($1->>'Now')::timestamp, (now() AT TIME ZONE 'UTC')::timestamp)) LEFT JOIN "Department" p ON p."Id" = d."ParentId"
        JOIN "qvExpenditure_Months"('Department', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, NULL, NULL,
            ($1->>'CompanyId')::integer, NULL) m ON m."Key" = d."Id"
        WHERE ($1->>'DepartmentId' IS NULL OR d."Id" = ($1->>'DepartmentId')::integer)$q$,
        jsonb_build_object('CompanyId', "CompanyId", 'DepartmentId', "DepartmentId", 'Now', "Now", 'Offset', "Offset"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Department_Name'), "OrderDirection")
$$;

-- qvReportCompanyExpenditure: each company the filters pick (a null filter picks any; text filters match a part, in any case; Status 1
-- active, other inactive; archived ones only with IncludeArchived), with its expenditure (qvExpenditure_Months).
CREATE FUNCTION "qvReportCompanyExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Address" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL, "Status" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT c."Id" AS "Company_ID", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MExp01", coalesce(m."E02", 0) AS "MExp02", coalesce(m."E03", 0) AS "MExp03", coalesce(m."E04", 0) AS "MExp04", coalesce(m."E05", 0) AS "MExp05", coalesce(m."E06", 0) AS "MExp06", coalesce(m."E07", 0) AS "MExp07", coalesce(m."E08", 0) AS "MExp08", coalesce(m."E09", 0) AS "MExp09", coalesce(m."E10", 0) AS "MExp10", coalesce(m."E11", 0) AS "MExp11", coalesce(m."E12", 0) AS "MExp12"
        FROM "Company" c
        LEFT JOIN "qvExpenditure_Months"('Company', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = c."Id"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(c."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(c."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'Address' IS NULL OR strpos(lower(coalesce(c."Address", '')), lower($1->>'Address')) > 0) AND ($1->>'Phone' IS NULL OR strpos(lower(coalesce(c."Phone", '')), lower($1->>'Phone')) > 0) AND ($1->>'Status' IS NULL OR c."IsActive" = (($1->>'Status')::integer = 1)) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT c."IsDeleted")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Address', "Address", 'Phone', "Phone", 'Status', "Status", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Company_Name'), "OrderDirection")
$$;

-- qvReportSupplierExpenditure for the expenditure and invoiced chart: the supplier SupplierId (every one that spent, when null) with what it
-- spent and what was invoiced in each of the twelve months up to Now's, in the company CompanyId (in all, when null).
CREATE FUNCTION "qvReportSupplierExpenditure_GetBySearchParametersForExpenditureAndInvoiced"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "CompanyId" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL,
    "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT s."Id" AS "Supplier_ID", s."Name" AS "Supplier_Name", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "Supplier" s
        JOIN "qvExpenditure_Months"('Supplier', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, NULL, NULL,
            ($1->>'CompanyId')::integer, NULL) m ON m."Key" = s."Id"
        WHERE ($1->>'SupplierId' IS NULL OR s."Id" = ($1->>'SupplierId')::integer)$q$,
        jsonb_build_object('CompanyId', "CompanyId", 'SupplierId', "SupplierId", 'Now', "Now", 'Offset', "Offset"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Supplier_Name'), "OrderDirection")
$$;

-- qvReportLocationExpenditure for the expenditure and invoiced chart: the location LocationId (every one that spent, when null) with what it
-- spent and what was invoiced in each of the twelve months up to Now's, in the company CompanyId (in all, when null).
CREATE FUNCTION "qvReportLocationExpenditure_GetBySearchParametersForExpenditureAndInvoiced"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "CompanyId" integer DEFAULT NULL, "LocationId" integer DEFAULT NULL,
    "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT l."Id" AS "DeliveryLocation_ID", l."Name" AS "DeliveryLocation_Name", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "DeliveryLocation" l
        JOIN "qvExpenditure_Months"('Location', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, NULL, NULL,
            ($1->>'CompanyId')::integer, NULL) m ON m."Key" = l."Id"
        WHERE ($1->>'LocationId' IS NULL OR l."Id" = ($1->>'LocationId')::integer)$q$,
        jsonb_build_object('CompanyId', "CompanyId", 'LocationId', "LocationId", 'Now', "Now", 'Offset', "Offset"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'DeliveryLocation_Name'), "OrderDirection")
$$;

-- qvReportItemExpenditure: each item the filters pick (a null filter picks any; text filters match a part, in any case; Status 1
-- active, other inactive; archived ones only with IncludeArchived), with its expenditure (qvExpenditure_Months).
CREATE FUNCTION shared."qvReportItemExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Status" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "Description" varchar DEFAULT NULL, "CategoryId" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT i."Item_ID", i."Item_Name", g."Name" AS "Category_Name", g."Code" AS "Category_Code", k."Name" AS "ItemMake", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "Item" i LEFT JOIN "Category" g ON g."Id" = (SELECT min(ic."CategoryId") FROM "ItemCategory" ic WHERE ic."ItemId" = i."Item_ID") LEFT JOIN "ItemMaker" k ON k."Id" = i."MakerId"
        LEFT JOIN "qvExpenditure_Months"('Item', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, ($1->>'SupplierId')::integer) m ON m."Key" = i."Item_ID"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(i."Item_Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(i."Item_Name", '')), lower($1->>'Name')) > 0) AND ($1->>'Status' IS NULL OR i."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'Description' IS NULL OR strpos(lower(coalesce(i."Item_Description", '')), lower($1->>'Description')) > 0) AND ($1->>'CategoryId' IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = i."Item_ID" AND ic."CategoryId" = ($1->>'CategoryId')::integer)) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT i."IsDelete")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Status', "Status", 'SupplierId', "SupplierId", 'Description', "Description", 'CategoryId', "CategoryId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Item_Name'), "OrderDirection")
$$;

-- qvReportItemExpenditure for the expenditure and invoiced chart: the item ItemId (every one that spent, when null) with what it
-- spent and what was invoiced in each of the twelve months up to Now's, in the company CompanyId (in all, when null).
CREATE FUNCTION shared."qvReportItemExpenditure_GetBySearchParametersForExpenditureAndInvoiced"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "CompanyId" integer DEFAULT NULL, "ItemId" integer DEFAULT NULL,
    "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT i."Item_ID", i."Item_Name", g."Name" AS "Category_Name", g."Code" AS "Category_Code", k."Name" AS "ItemMake", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "Item" i LEFT JOIN "Category" g ON g."Id" = (SELECT min(ic."CategoryId") FROM "ItemCategory" ic WHERE ic."ItemId" = i."Item_ID") LEFT JOIN "ItemMaker" k ON k."Id" = i."MakerId"
        JOIN "qvExpenditure_Months"('Item', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, NULL, NULL,
            ($1->>'CompanyId')::integer, NULL) m ON m."Key" = i."Item_ID"
        WHERE ($1->>'ItemId' IS NULL OR i."Item_ID" = ($1->>'ItemId')::integer)$q$,
        jsonb_build_object('CompanyId', "CompanyId", 'ItemId', "ItemId", 'Now', "Now", 'Offset', "Offset"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Item_Name'), "OrderDirection")
$$;

-- qvReportCategoryExpenditure: each category the filters pick (a null filter picks any; text filters match a part, in any case; Status 1
-- active, other inactive; archived ones only with IncludeArchived), with its expenditure (qvExpenditure_Months).
CREATE FUNCTION "qvReportCategoryExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Status" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT g."Id" AS "ID", g."Name", g."Code", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MExp01", coalesce(m."E02", 0) AS "MExp02", coalesce(m."E03", 0) AS "MExp03", coalesce(m."E04", 0) AS "MExp04", coalesce(m."E05", 0) AS "MExp05", coalesce(m."E06", 0) AS "MExp06", coalesce(m."E07", 0) AS "MExp07", coalesce(m."E08", 0) AS "MExp08", coalesce(m."E09", 0) AS "MExp09", coalesce(m."E10", 0) AS "MExp10", coalesce(m."E11", 0) AS "MExp11", coalesce(m."E12", 0) AS "MExp12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12"
        FROM "Category" g
        LEFT JOIN "qvExpenditure_Months"('Category', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = g."Id"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(g."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(g."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'Status' IS NULL OR g."IsActive" = (($1->>'Status')::integer = 1)) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT g."IsDeleted")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Status', "Status", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Name'), "OrderDirection")
$$;

-- qvReportCategoryExpenditure for the expenditure and invoiced chart: the category CategoryId (every one that spent, when null) with what it
-- spent and what was invoiced in each of the twelve months up to Now's, in the company CompanyId (in all, when null).
CREATE FUNCTION "qvReportCategoryExpenditure_GetBySearchParametersForExpenditureAndInvoiced"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "CompanyId" integer DEFAULT NULL, "CategoryId" integer DEFAULT NULL,
    "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT g."Id" AS "ID", g."Name", g."Code", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MExp01", coalesce(m."E02", 0) AS "MExp02", coalesce(m."E03", 0) AS "MExp03", coalesce(m."E04", 0) AS "MExp04", coalesce(m."E05", 0) AS "MExp05", coalesce(m."E06", 0) AS "MExp06", coalesce(m."E07", 0) AS "MExp07", coalesce(m."E08", 0) AS "MExp08", coalesce(m."E09", 0) AS "MExp09", coalesce(m."E10", 0) AS "MExp10", coalesce(m."E11", 0) AS "MExp11", coalesce(m."E12", 0) AS "MExp12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12", c."Code" AS "CompanyCode"
        FROM "Category" g
        JOIN "qvExpenditure_Months"('Category', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, NULL, NULL,
            ($1->>'CompanyId')::integer, NULL) m ON m."Key" = g."Id" LEFT JOIN "Company" c ON c."Id" = ($1->>'CompanyId')::integer
        WHERE ($1->>'CategoryId' IS NULL OR g."Id" = ($1->>'CategoryId')::integer)$q$,
        jsonb_build_object('CompanyId', "CompanyId", 'CategoryId', "CategoryId", 'Now', "Now", 'Offset', "Offset"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Name'), "OrderDirection")
$$;

-- qvReportChargeToExpenditure: each chargeto the filters pick (a null filter picks any; text filters match a part, in any case; Status 1
-- active, other inactive; archived ones only with IncludeArchived), with its company's code and its expenditure (qvExpenditure_Months).
CREATE FUNCTION "qvReportChargeToExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Name" varchar DEFAULT NULL, "Description" varchar DEFAULT NULL, "Status" integer DEFAULT NULL, "DeliveryLocationId" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Id" AS "Charge_ID", t."Name" AS "Charge_Name", t."Description", l."Name" AS "DeliveryLocation_Name", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12", co."Code" AS "CompanyCode"
        FROM "ChargeTo" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId" LEFT JOIN "Company" co ON co."Id" = t."CompanyId"
        LEFT JOIN "qvExpenditure_Months"('ChargeTo', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = t."Id"
        WHERE ($1->>'Name' IS NULL OR strpos(lower(coalesce(t."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'Description' IS NULL OR strpos(lower(coalesce(t."Description", '')), lower($1->>'Description')) > 0) AND ($1->>'Status' IS NULL OR t."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'DeliveryLocationId' IS NULL OR t."DeliveryLocationId" = ($1->>'DeliveryLocationId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT t."IsDeleted")$q$,
        jsonb_build_object('Name', "Name", 'Description', "Description", 'Status', "Status", 'DeliveryLocationId', "DeliveryLocationId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Charge_Name'), "OrderDirection")
$$;

-- qvReportChargeToExpenditure for the expenditure and invoiced chart: the chargeto ChargeToId (every one that spent, when null) with what it
-- spent and what was invoiced in each of the twelve months up to Now's, in the company CompanyId (in all, when null).
CREATE FUNCTION "qvReportChargeToExpenditure_GetBySearchParametersForExpenditureAndInvoiced"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "CompanyId" integer DEFAULT NULL, "ChargeToId" integer DEFAULT NULL,
    "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Id" AS "Charge_ID", t."Name" AS "Charge_Name", t."Description", l."Name" AS "DeliveryLocation_Name", coalesce(m."TotalExpenditure", 0) AS "TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12", coalesce(m."I01", 0) AS "MonthlyInvoiced01", coalesce(m."I02", 0) AS "MonthlyInvoiced02", coalesce(m."I03", 0) AS "MonthlyInvoiced03", coalesce(m."I04", 0) AS "MonthlyInvoiced04", coalesce(m."I05", 0) AS "MonthlyInvoiced05", coalesce(m."I06", 0) AS "MonthlyInvoiced06", coalesce(m."I07", 0) AS "MonthlyInvoiced07", coalesce(m."I08", 0) AS "MonthlyInvoiced08", coalesce(m."I09", 0) AS "MonthlyInvoiced09", coalesce(m."I10", 0) AS "MonthlyInvoiced10", coalesce(m."I11", 0) AS "MonthlyInvoiced11", coalesce(m."I12", 0) AS "MonthlyInvoiced12", c."Code" AS "CompanyCode"
        FROM "ChargeTo" t LEFT JOIN "DeliveryLocation" l ON l."Id" = t."DeliveryLocationId"
        JOIN "qvExpenditure_Months"('ChargeTo', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, NULL, NULL,
            ($1->>'CompanyId')::integer, NULL) m ON m."Key" = t."Id" LEFT JOIN "Company" c ON c."Id" = ($1->>'CompanyId')::integer
        WHERE ($1->>'ChargeToId' IS NULL OR t."Id" = ($1->>'ChargeToId')::integer)$q$,
        jsonb_build_object('CompanyId', "CompanyId", 'ChargeToId', "ChargeToId", 'Now', "Now", 'Offset', "Offset"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Charge_Name'), "OrderDirection")
$$;

-- Every revision of an order number, the first first (Filter.Revisions).
CREATE FUNCTION "Purchase_Request_Order_GetByPurchaseOrder"("OrderNumber" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE o."Purchase_Request_Order_ID" = ANY(ARRAY(SELECT o."Purchase_Request_Order_ID" FROM "Purchase_Request_Order" o
            WHERE o."PO_No" = $1->>''OrderNumber''))',
        jsonb_build_object('OrderNumber', "OrderNumber"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => 'ROW("EditRevisionNumber", "Purchase_Request_Order_ID")')
$$;

-- The orders an invoice bills (ByInvoice), and a supplier's orders (BySupplier).
CREATE FUNCTION "Purchase_Request_Order_GetByInvoice"("InvoiceId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE o."Purchase_Request_Order_ID" = ANY(ARRAY(SELECT ii."PurchaseRequestOrderId"
            FROM "InvoiceItem" ii WHERE ii."InvoiceId" = ($1->>''InvoiceId'')::integer))',
        jsonb_build_object('InvoiceId', "InvoiceId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Purchase_Request_Order_ID"')
$$;

CREATE FUNCTION "Purchase_Request_Order_GetBySupplier"("SupplierId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE o."Purchase_Request_Order_ID" = ANY(ARRAY(SELECT o."Purchase_Request_Order_ID" FROM "Purchase_Request_Order" o
            WHERE o."Supplier_ID" = ($1->>''SupplierId'')::integer))',
        jsonb_build_object('SupplierId', "SupplierId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Purchase_Request_Order_ID"')
$$;

-- The user's requisitions waiting for approval, approved and rejected (My...), and those the user
-- was asked to approve, approved or rejected (Other...), newest first.
CREATE FUNCTION "Purchase_Request_Order_ForUser"(kind text, "UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text, "OrderDirection" integer, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE o."Purchase_Request_Order_ID" = ANY(ARRAY(SELECT o."Purchase_Request_Order_ID" FROM "Purchase_Request_Order" o WHERE NOT o."IsDeleted" AND '
        || CASE kind
            WHEN 'MyWaitingForApproval' THEN 'o."Requested_By" = ($1->>''UserId'')::integer AND o."Status" IN (1, 3)'
            WHEN 'MyApproved' THEN 'o."Requested_By" = ($1->>''UserId'')::integer AND o."Status" BETWEEN 4 AND 8'
            WHEN 'MyRejected' THEN 'o."Requested_By" = ($1->>''UserId'')::integer AND o."Status" = 2'
            WHEN 'OtherWaitingForApproval' THEN 'o."Status" = 3 AND EXISTS (SELECT FROM "PurchaseOrderApproval" a WHERE a."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
                AND a."ApprovalRuleStepId" = o."CurrentApprovalRuleStepId" AND a."UserId" = ($1->>''UserId'')::integer AND a."Status" = 0)'
            WHEN 'OtherApproved' THEN 'EXISTS (SELECT FROM "PurchaseOrderApproval" a WHERE a."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
                AND a."UserId" = ($1->>''UserId'')::integer AND a."Status" = 1)'
            ELSE 'o."RejectedBy_ID" = ($1->>''UserId'')::integer AND o."Status" = 2' END || '))',
        jsonb_build_object('UserId', "UserId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '-"Purchase_Request_Order_ID"')
$$;

CREATE FUNCTION "Purchase_Request_Order_GetMyWaitingForApproval"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Purchase_Request_Order_ForUser"('MyWaitingForApproval', "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Purchase_Request_Order_GetOtherWaitingForApproval"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Purchase_Request_Order_ForUser"('OtherWaitingForApproval', "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Purchase_Request_Order_GetMyApproved"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Purchase_Request_Order_ForUser"('MyApproved', "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Purchase_Request_Order_GetOtherApproved"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Purchase_Request_Order_ForUser"('OtherApproved', "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Purchase_Request_Order_GetMyRejected"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Purchase_Request_Order_ForUser"('MyRejected', "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

CREATE FUNCTION "Purchase_Request_Order_GetOtherRejected"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "Purchase_Request_Order_ForUser"('OtherRejected', "UserId", "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection")
$$;

-- A revision takes its parent's place: the invoice lines and the goods received or returned on
-- the parent's lines move to the revision's lines made from them (PreviousRevisionId), with the
-- receivings themselves.
CREATE FUNCTION "Purchase_Request_Order_ExUpdateRevisions"("PurchaseRequestOrderId" integer, "ParentPurchaseRequestOrderId" integer,
    OUT "RowsAffected" integer)
LANGUAGE plpgsql AS $$
DECLARE
    n integer;
BEGIN
    UPDATE "InvoiceItem" ii SET "PurchaseRequestOrderId" = r."PurchaseRequestOrderId", "PurchaseRequestOrderItemId" = r."Id"
        FROM "PurchaseRequestOrderItem" r
        WHERE r."PurchaseRequestOrderId" = "Purchase_Request_Order_ExUpdateRevisions"."PurchaseRequestOrderId"
            AND ii."PurchaseRequestOrderItemId" = r."PreviousRevisionId";
    GET DIAGNOSTICS n = ROW_COUNT;
    "RowsAffected" := n;
    UPDATE "PurchaseOrderReceivingDetails" d SET "PurchaseRequestOrderItemId" = r."Id"
        FROM "PurchaseRequestOrderItem" r
        WHERE r."PurchaseRequestOrderId" = "Purchase_Request_Order_ExUpdateRevisions"."PurchaseRequestOrderId"
            AND d."PurchaseRequestOrderItemId" = r."PreviousRevisionId";
    GET DIAGNOSTICS n = ROW_COUNT;
    "RowsAffected" := "RowsAffected" + n;
    UPDATE "PurchaseOrderReceiving" g SET "PurchaseOrderId" = "Purchase_Request_Order_ExUpdateRevisions"."PurchaseRequestOrderId"
        WHERE g."PurchaseOrderId" = "Purchase_Request_Order_ExUpdateRevisions"."ParentPurchaseRequestOrderId";
    GET DIAGNOSTICS n = ROW_COUNT;
    "RowsAffected" := "RowsAffected" + n;
END
$$;

-- The order of an order number (an invoice line names its order by number and takes the first
-- row): the orders of that number in the order the table stores them (ctid), where an order updated
-- since (a revised one made historic) stands behind the others.
CREATE FUNCTION "Purchase_Request_Order_GetByOrderNumber"("OrderNumber" varchar, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Rows" FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE o."PO_No" = $1->>''OrderNumber'' AND NOT o."IsDeleted"',
        jsonb_build_object('OrderNumber', "OrderNumber"),
        "DefaultOrder" => '(SELECT t.ctid FROM "Purchase_Request_Order" t WHERE t."Purchase_Request_Order_ID" = q."Purchase_Request_Order_ID")')
$$;

-- qvReportUserExpenditureBySupplier: each user the filters pick by each supplier it spent with (filters as in the reports above).
CREATE FUNCTION "qvReportUserExpenditureBySupplier_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserName" varchar DEFAULT NULL, "FirstName" varchar DEFAULT NULL, "LastName" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL, "Comment" varchar DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "RoleId" integer DEFAULT NULL, "Status" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT u."User_Id" AS "User_ID", u."User_EmailId", u."User_FirstName", u."User_LastName", g."Name", ua."Limit", ua."PeriodicLimit", ua."TransactionLimit", s2."Name" AS "Supplier_Name", s2."Code" AS "Supplier_Code", d."Name" AS "Department_Name", d."Code" AS "Department_Code", d."Location" AS "Department_Location", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", m."TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12"
        FROM "User_Master" u LEFT JOIN "Department" d ON d."Id" = u."User_Dept" LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Group" g ON g."Id" = u."GroupId" LEFT JOIN "Account" ua ON ua."Id" = u."AccountID"
        JOIN "qvExpenditure_Months"('User', 'Supplier', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = u."User_Id"
        LEFT JOIN "Supplier" s2 ON s2."Id" = m."Key2"
        WHERE NOT u."IsSystem" AND ($1->>'UserName' IS NULL OR strpos(lower(coalesce(u."User_EmailId", '')), lower($1->>'UserName')) > 0) AND ($1->>'FirstName' IS NULL OR strpos(lower(coalesce(u."User_FirstName", '')), lower($1->>'FirstName')) > 0) AND ($1->>'LastName' IS NULL OR strpos(lower(coalesce(u."User_LastName", '')), lower($1->>'LastName')) > 0) AND ($1->>'Phone' IS NULL OR strpos(lower(coalesce(u."User_OffPhone", '')), lower($1->>'Phone')) > 0) AND ($1->>'Comment' IS NULL OR strpos(lower(coalesce(u."User_Comment", '')), lower($1->>'Comment')) > 0) AND ($1->>'DepartmentId' IS NULL OR u."User_Dept" = ($1->>'DepartmentId')::integer) AND ($1->>'SupplierId' IS NULL OR m."Key2" = ($1->>'SupplierId')::integer) AND ($1->>'RoleId' IS NULL OR u."GroupId" = ($1->>'RoleId')::integer) AND ($1->>'Status' IS NULL OR u."User_IsActive" = (($1->>'Status')::integer = 1)) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT u."IsDeleted")$q$,
        jsonb_build_object('UserName', "UserName", 'FirstName', "FirstName", 'LastName', "LastName", 'Phone', "Phone", 'Comment', "Comment", 'DepartmentId', "DepartmentId", 'SupplierId', "SupplierId", 'RoleId', "RoleId", 'Status', "Status", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'User_LastName'), "OrderDirection")
$$;

-- qvReportUserExpenditureByDepartment: each user the filters pick by each department it spent with (filters as in the reports above).
CREATE FUNCTION "qvReportUserExpenditureByDepartment_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserName" varchar DEFAULT NULL, "FirstName" varchar DEFAULT NULL, "LastName" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL, "Comment" varchar DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, "RoleId" integer DEFAULT NULL, "Status" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT u."User_Id" AS "User_ID", u."User_EmailId", u."User_FirstName", u."User_LastName", g."Name", ua."Limit", ua."PeriodicLimit", ua."TransactionLimit", d."Name" AS "UserDepartmentName", d."Code" AS "UserDepartmentCode", d."Location" AS "UserDepartmentLocation", d2."Name" AS "Department_Name", d2."Code" AS "Department_Code", d2."Location" AS "Department_Location", c2."Name" AS "Company_Name", c2."Code" AS "Company_Code", c2."Phone" AS "Company_Phone", c2."Email" AS "Company_EMail", c2."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", m."TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12"
        FROM "User_Master" u LEFT JOIN "Department" d ON d."Id" = u."User_Dept" LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Group" g ON g."Id" = u."GroupId" LEFT JOIN "Account" ua ON ua."Id" = u."AccountID"
        JOIN "qvExpenditure_Months"('User', 'Department', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = u."User_Id"
        LEFT JOIN "Department" d2 ON d2."Id" = m."Key2" LEFT JOIN "Company" c2 ON c2."Id" = d2."CompanyId"
        WHERE NOT u."IsSystem" AND ($1->>'UserName' IS NULL OR strpos(lower(coalesce(u."User_EmailId", '')), lower($1->>'UserName')) > 0) AND ($1->>'FirstName' IS NULL OR strpos(lower(coalesce(u."User_FirstName", '')), lower($1->>'FirstName')) > 0) AND ($1->>'LastName' IS NULL OR strpos(lower(coalesce(u."User_LastName", '')), lower($1->>'LastName')) > 0) AND ($1->>'Phone' IS NULL OR strpos(lower(coalesce(u."User_OffPhone", '')), lower($1->>'Phone')) > 0) AND ($1->>'Comment' IS NULL OR strpos(lower(coalesce(u."User_Comment", '')), lower($1->>'Comment')) > 0) AND ($1->>'DepartmentId' IS NULL OR m."Key2" = ($1->>'DepartmentId')::integer) AND ($1->>'RoleId' IS NULL OR u."GroupId" = ($1->>'RoleId')::integer) AND ($1->>'Status' IS NULL OR u."User_IsActive" = (($1->>'Status')::integer = 1)) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT u."IsDeleted")$q$,
        jsonb_build_object('UserName', "UserName", 'FirstName', "FirstName", 'LastName', "LastName", 'Phone', "Phone", 'Comment', "Comment", 'DepartmentId', "DepartmentId", 'RoleId', "RoleId", 'Status', "Status", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'User_LastName'), "OrderDirection")
$$;

-- qvReportUserExpenditureByCompany: each user the filters pick by each company it spent with (filters as in the reports above).
CREATE FUNCTION "qvReportUserExpenditureByCompany_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserName" varchar DEFAULT NULL, "FirstName" varchar DEFAULT NULL, "LastName" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL, "Comment" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "RoleId" integer DEFAULT NULL, "Status" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT u."User_Id" AS "User_ID", u."User_EmailId", u."User_FirstName", u."User_LastName", g."Name", ua."Limit", ua."PeriodicLimit", ua."TransactionLimit", d."Name" AS "Department_Name", d."Code" AS "Department_Code", d."Location" AS "Department_Location", c2."Name" AS "Company_Name", c2."Code" AS "Company_Code", c2."Phone" AS "Company_Phone", c2."Email" AS "Company_EMail", c2."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", m."TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12"
        FROM "User_Master" u LEFT JOIN "Department" d ON d."Id" = u."User_Dept" LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Group" g ON g."Id" = u."GroupId" LEFT JOIN "Account" ua ON ua."Id" = u."AccountID"
        JOIN "qvExpenditure_Months"('User', 'Company', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = u."User_Id"
        LEFT JOIN "Company" c2 ON c2."Id" = m."Key2"
        WHERE NOT u."IsSystem" AND ($1->>'UserName' IS NULL OR strpos(lower(coalesce(u."User_EmailId", '')), lower($1->>'UserName')) > 0) AND ($1->>'FirstName' IS NULL OR strpos(lower(coalesce(u."User_FirstName", '')), lower($1->>'FirstName')) > 0) AND ($1->>'LastName' IS NULL OR strpos(lower(coalesce(u."User_LastName", '')), lower($1->>'LastName')) > 0) AND ($1->>'Phone' IS NULL OR strpos(lower(coalesce(u."User_OffPhone", '')), lower($1->>'Phone')) > 0) AND ($1->>'Comment' IS NULL OR strpos(lower(coalesce(u."User_Comment", '')), lower($1->>'Comment')) > 0) AND ($1->>'CompanyId' IS NULL OR m."Key2" = ($1->>'CompanyId')::integer) AND ($1->>'RoleId' IS NULL OR u."GroupId" = ($1->>'RoleId')::integer) AND ($1->>'Status' IS NULL OR u."User_IsActive" = (($1->>'Status')::integer = 1)) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT u."IsDeleted")$q$,
        jsonb_build_object('UserName', "UserName", 'FirstName', "FirstName", 'LastName', "LastName", 'Phone', "Phone", 'Comment', "Comment", 'CompanyId', "CompanyId", 'RoleId', "RoleId", 'Status', "Status", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'User_LastName'), "OrderDirection")
$$;

-- qvReportDepartmentExpenditureBySupplier: each department the filters pick by each supplier it spent with (filters as in the reports above).
CREATE FUNCTION "qvReportDepartmentExpenditureBySupplier_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL, "Status" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT d."Id" AS "Department_ID", d."Name" AS "Department_Name", d."Code" AS "Department_Code", d."Location" AS "Department_Location", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", s2."Name" AS "Supplier_Name", s2."Code" AS "Supplier_Code", d."FinancialPeriodType" AS "CurrentFinancialPeriodType", da."Limit", da."TransactionLimit", da."LowerLimit", da."UnallocatedLimit", da."MonthlyLimit01", da."MonthlyLimit02", da."MonthlyLimit03", da."MonthlyLimit04", da."MonthlyLimit05", da."MonthlyLimit06", da."MonthlyLimit07", da."MonthlyLimit08", da."MonthlyLimit09", da."MonthlyLimit10", da."MonthlyLimit11", da."MonthlyLimit12", m."TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12"
        FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId" LEFT JOIN "Account" da ON da."Id" = "DepartmentAccount_Find"(d."Id", 0, coalesce(($1->>'Now')::timestamp, (now() AT TIME ZONE 'UTC')::timestamp))
        JOIN "qvExpenditure_Months"('Department', 'Supplier', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = d."Id"
        LEFT JOIN "Supplier" s2 ON s2."Id" = m."Key2"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(d."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(d."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'CompanyId' IS NULL OR d."CompanyId" = ($1->>'CompanyId')::integer) AND ($1->>'Location' IS NULL OR strpos(lower(coalesce(d."Location", '')), lower($1->>'Location')) > 0) AND ($1->>'AccountLimit' IS NULL OR da."Limit" = ($1->>'AccountLimit')::numeric) AND ($1->>'Status' IS NULL OR d."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'SupplierId' IS NULL OR m."Key2" = ($1->>'SupplierId')::integer) AND ($1->>'ParentDepartmentId' IS NULL OR d."ParentId" = ($1->>'ParentDepartmentId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT d."IsDeleted")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status", 'SupplierId', "SupplierId", 'ParentDepartmentId', "ParentDepartmentId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Department_Name'), "OrderDirection")
$$;

-- qvReportCompanyExpenditureBySupplier: each company the filters pick by each supplier it spent with (filters as in the reports above).
CREATE FUNCTION "qvReportCompanyExpenditureBySupplier_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Address" varchar DEFAULT NULL, "Phone" varchar DEFAULT NULL, "Status" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT c."Id" AS "Company_ID", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", c."StartOfFinancialYear" AS "StartOfCurrentFinancialYear", s2."Name" AS "Supplier_Name", s2."Code" AS "Supplier_Code", m."TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12"
        FROM "Company" c
        JOIN "qvExpenditure_Months"('Company', 'Supplier', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = c."Id"
        LEFT JOIN "Supplier" s2 ON s2."Id" = m."Key2"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(c."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(c."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'Address' IS NULL OR strpos(lower(coalesce(c."Address", '')), lower($1->>'Address')) > 0) AND ($1->>'Phone' IS NULL OR strpos(lower(coalesce(c."Phone", '')), lower($1->>'Phone')) > 0) AND ($1->>'Status' IS NULL OR c."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'SupplierId' IS NULL OR m."Key2" = ($1->>'SupplierId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT c."IsDeleted")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Address', "Address", 'Phone', "Phone", 'Status', "Status", 'SupplierId', "SupplierId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Company_Name'), "OrderDirection")
$$;

-- qvReportItemExpenditureByDepartment: each item the filters pick by each department it spent with (filters as in the reports above).
CREATE FUNCTION shared."qvReportItemExpenditureByDepartment_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Status" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "Description" varchar DEFAULT NULL, "CategoryId" integer DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT i."Item_ID", i."Item_Name", d2."Name" AS "Department_Name", d2."Code" AS "Department_Code", c2."Name" AS "Company_Name", g."Name" AS "Category_Name", g."Code" AS "Category_Code", m."TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12"
        FROM "Item" i LEFT JOIN "Category" g ON g."Id" = (SELECT min(ic."CategoryId") FROM "ItemCategory" ic WHERE ic."ItemId" = i."Item_ID")
        JOIN "qvExpenditure_Months"('Item', 'Department', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, ($1->>'SupplierId')::integer) m ON m."Key" = i."Item_ID"
        LEFT JOIN "Department" d2 ON d2."Id" = m."Key2" LEFT JOIN "Company" c2 ON c2."Id" = d2."CompanyId"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(i."Item_Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(i."Item_Name", '')), lower($1->>'Name')) > 0) AND ($1->>'Status' IS NULL OR i."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'Description' IS NULL OR strpos(lower(coalesce(i."Item_Description", '')), lower($1->>'Description')) > 0) AND ($1->>'CategoryId' IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = i."Item_ID" AND ic."CategoryId" = ($1->>'CategoryId')::integer)) AND ($1->>'DepartmentId' IS NULL OR m."Key2" = ($1->>'DepartmentId')::integer) AND ($1->>'CompanyId' IS NULL OR d2."CompanyId" = ($1->>'CompanyId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT i."IsDelete")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Status', "Status", 'SupplierId', "SupplierId", 'Description', "Description", 'CategoryId', "CategoryId", 'DepartmentId', "DepartmentId", 'CompanyId', "CompanyId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Item_Name'), "OrderDirection")
$$;

-- qvReportItemExpenditureByCompany: each item the filters pick by each company it spent with (filters as in the reports above).
CREATE FUNCTION shared."qvReportItemExpenditureByCompany_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "Status" integer DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "Description" varchar DEFAULT NULL, "CategoryId" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT i."Item_ID", i."Item_Name", c2."Code" AS "Company_Code", c2."Name" AS "Company_Name", g."Name" AS "Category_Name", g."Code" AS "Category_Code", m."TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12"
        FROM "Item" i LEFT JOIN "Category" g ON g."Id" = (SELECT min(ic."CategoryId") FROM "ItemCategory" ic WHERE ic."ItemId" = i."Item_ID")
        JOIN "qvExpenditure_Months"('Item', 'Company', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, ($1->>'SupplierId')::integer) m ON m."Key" = i."Item_ID"
        LEFT JOIN "Company" c2 ON c2."Id" = m."Key2"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(i."Item_Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(i."Item_Name", '')), lower($1->>'Name')) > 0) AND ($1->>'Status' IS NULL OR i."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'Description' IS NULL OR strpos(lower(coalesce(i."Item_Description", '')), lower($1->>'Description')) > 0) AND ($1->>'CategoryId' IS NULL OR EXISTS (SELECT 1 FROM "ItemCategory" ic WHERE ic."ItemId" = i."Item_ID" AND ic."CategoryId" = ($1->>'CategoryId')::integer)) AND ($1->>'CompanyId' IS NULL OR m."Key2" = ($1->>'CompanyId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT i."IsDelete")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'Status', "Status", 'SupplierId', "SupplierId", 'Description', "Description", 'CategoryId', "CategoryId", 'CompanyId', "CompanyId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Item_Name'), "OrderDirection")
$$;

-- qvReportCategoryExpenditureByDepartment: each category the filters pick by each department it spent with (filters as in the reports above).
CREATE FUNCTION "qvReportCategoryExpenditureByDepartment_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, "Status" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT g."Id" AS "ID", g."Name", g."Code", d2."Name" AS "Department_Name", d2."Code" AS "Department_Code", d2."Location" AS "Department_Location", c2."Name" AS "Company_Name", c2."Code" AS "Company_Code", m."TotalExpenditure", coalesce(m."E01", 0) AS "MExp01", coalesce(m."E02", 0) AS "MExp02", coalesce(m."E03", 0) AS "MExp03", coalesce(m."E04", 0) AS "MExp04", coalesce(m."E05", 0) AS "MExp05", coalesce(m."E06", 0) AS "MExp06", coalesce(m."E07", 0) AS "MExp07", coalesce(m."E08", 0) AS "MExp08", coalesce(m."E09", 0) AS "MExp09", coalesce(m."E10", 0) AS "MExp10", coalesce(m."E11", 0) AS "MExp11", coalesce(m."E12", 0) AS "MExp12"
        FROM "Category" g
        JOIN "qvExpenditure_Months"('Category', 'Department', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = g."Id"
        LEFT JOIN "Department" d2 ON d2."Id" = m."Key2" LEFT JOIN "Company" c2 ON c2."Id" = d2."CompanyId"
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(g."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(g."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'DepartmentId' IS NULL OR m."Key2" = ($1->>'DepartmentId')::integer) AND ($1->>'Status' IS NULL OR g."IsActive" = (($1->>'Status')::integer = 1)) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT g."IsDeleted")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'DepartmentId', "DepartmentId", 'Status', "Status", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Name'), "OrderDirection")
$$;

-- qvReportChargeToExpenditureByDepartment: each chargeto the filters pick by each department it spent with (filters as in the reports above).
CREATE FUNCTION shared."qvReportChargeToExpenditureByDepartment_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Name" varchar DEFAULT NULL, "Status" integer DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Description" varchar DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, "DeliveryLocationID" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT t."Name" AS "Charge_Name", t."Description", t."Id" AS "Charge_ID", d2."Id" AS "Department_ID", d2."Name" AS "Department_Name", d2."Code" AS "Department_Code", d2."Location" AS "Department_Location", c."Id" AS "Company_ID", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c2."Name" AS "DepartmentCompany_Name", c2."Code" AS "DepartmentCompany_Code", m."TotalExpenditure", coalesce(m."E01", 0) AS "MonthlyExpenditure01", coalesce(m."E02", 0) AS "MonthlyExpenditure02", coalesce(m."E03", 0) AS "MonthlyExpenditure03", coalesce(m."E04", 0) AS "MonthlyExpenditure04", coalesce(m."E05", 0) AS "MonthlyExpenditure05", coalesce(m."E06", 0) AS "MonthlyExpenditure06", coalesce(m."E07", 0) AS "MonthlyExpenditure07", coalesce(m."E08", 0) AS "MonthlyExpenditure08", coalesce(m."E09", 0) AS "MonthlyExpenditure09", coalesce(m."E10", 0) AS "MonthlyExpenditure10", coalesce(m."E11", 0) AS "MonthlyExpenditure11", coalesce(m."E12", 0) AS "MonthlyExpenditure12"
        FROM "ChargeTo" t LEFT JOIN "Company" c ON c."Id" = t."CompanyId"
        JOIN "qvExpenditure_Months"('ChargeTo', 'Department', ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL) m ON m."Key" = t."Id"
        LEFT JOIN "Department" d2 ON d2."Id" = m."Key2" LEFT JOIN "Company" c2 ON c2."Id" = d2."CompanyId"
        WHERE ($1->>'Name' IS NULL OR strpos(lower(coalesce(t."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'Status' IS NULL OR t."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'CompanyId' IS NULL OR t."CompanyId" = ($1->>'CompanyId')::integer) AND ($1->>'Description' IS NULL OR strpos(lower(coalesce(t."Description", '')), lower($1->>'Description')) > 0) AND ($1->>'DepartmentId' IS NULL OR m."Key2" = ($1->>'DepartmentId')::integer) AND ($1->>'DeliveryLocationID' IS NULL OR t."DeliveryLocationId" = ($1->>'DeliveryLocationID')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT t."IsDeleted")$q$,
        jsonb_build_object('Name', "Name", 'Status', "Status", 'CompanyId', "CompanyId", 'Description', "Description", 'DepartmentId', "DepartmentId", 'DeliveryLocationID', "DeliveryLocationID", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Charge_Name'), "OrderDirection")
$$;

-- qvReportOrdersInvoiceStatus: each approved order (Unsent to ClosedIncomplete, not deleted) with
-- each invoice against its lines (one row without invoice columns when there is none), what is invoiced
-- against the order in all and what is not; text filters match a part in any case (RequestedBy and
-- ApprovedBy a user's name), OrderDateFrom/To the authorisation day, ValueFrom/To the order total.
CREATE FUNCTION "qvReportOrdersInvoiceStatus_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "UserID" integer DEFAULT NULL,
    "InvoiceNumber" varchar DEFAULT NULL, "SupplierName" varchar DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL, "OrderDateFrom" timestamp DEFAULT NULL,
    "OrderDateTo" timestamp DEFAULT NULL, "DepartmentName" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "DeliveryLocationName" varchar DEFAULT NULL,
    "RequestedBy" varchar DEFAULT NULL, "ValueFrom" numeric DEFAULT NULL, "ValueTo" numeric DEFAULT NULL, "ApprovedBy" varchar DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$SELECT o."Purchase_Request_Order_ID", o."PO_No", coalesce(s."Name", o."Supplier_Name") AS "Supplier_Name",
            coalesce(s."Code", o."Supplier_Code") AS "Supplier_Code", coalesce(d."Name", o."Department_Name") AS "Department_Name", d."Code" AS "Department_Code",
            c."Name" AS "Company_Name", coalesce(c."Code", o."Company_Code") AS "Company_Code", o."Delivery_Name",
            coalesce(o."Authorized_Date", o."Requested_Date") AS "POAuthorizedDate", o."Comments", o."SupplierComments",
            to_char(coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date"), 'YYYY-MM') AS "BudgetMonth", cu."Symbol" AS "Currency_Symbol",
            cu."ThreeLetterCode", o."Order_total" AS "OrderTotal", coalesce(t.invoiced, 0) AS "Invoiced", o."Order_total" - coalesce(t.invoiced, 0) AS "Uninvoiced",
            v."Number" AS "InvoiceNumber", v."Date" AS "InvoiceDate", v."Total" - v."Tax" AS "InvoiceNetTotal", v."Tax" AS "InvoiceTax", v."Total" AS "InvoiceTotal",
            v."DueDate", v."ApprovalStatus", trim(concat(ua."User_FirstName", ' ', ua."User_LastName")) AS "AuthorizedBy", v."AuthorizedDate" AS "InvoiceAuthorizedDate",
            trim(concat(ur."User_FirstName", ' ', ur."User_LastName")) AS "RejectedBy", v."RejectedDate",
            trim(concat(uf."User_FirstName", ' ', uf."User_LastName")) AS "ForwardedTo", v."ForwardedDate", v."PostedStatus", v."PostingDate", v."Notes",
            o."Purchase_Request_Order_ID" AS "Id"
        FROM "Purchase_Request_Order" o
        LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        LEFT JOIN "Company" c ON c."Id" = o."Company_ID"
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        LEFT JOIN LATERAL (SELECT sum(round(ii."Quantity" * ii."Price" * (1 - ii."Discount" / 100), 2)) AS invoiced
            FROM "InvoiceItem" ii JOIN "Invoice" iv ON iv."Id" = ii."InvoiceId" AND NOT iv."IsDeleted"
            JOIN "PurchaseRequestOrderItem" i ON i."Id" = ii."PurchaseRequestOrderItemId" WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") t ON true
        LEFT JOIN "Invoice" v ON NOT v."IsDeleted" AND v."Id" IN (SELECT ii."InvoiceId" FROM "InvoiceItem" ii
            JOIN "PurchaseRequestOrderItem" i ON i."Id" = ii."PurchaseRequestOrderItemId" WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID")
        LEFT JOIN "User_Master" ua ON ua."User_Id" = v."AuthorizedBy"
        LEFT JOIN "User_Master" ur ON ur."User_Id" = v."RejectedBy"
        LEFT JOIN "User_Master" uf ON uf."User_Id" = v."ForwardedTo"
        WHERE NOT o."IsDeleted" AND o."Status" IN (4, 5, 6, 7, 8)
            AND ($1->>'InvoiceNumber' IS NULL OR strpos(lower(coalesce(v."Number", '')), lower($1->>'InvoiceNumber')) > 0)
            AND ($1->>'SupplierName' IS NULL OR strpos(lower(coalesce(s."Name", o."Supplier_Name", '')), lower($1->>'SupplierName')) > 0)
            AND ($1->>'OrderNumber' IS NULL OR strpos(lower(coalesce(o."PO_No", '')), lower($1->>'OrderNumber')) > 0)
            AND ($1->>'OrderDateFrom' IS NULL OR coalesce(o."Authorized_Date", o."Requested_Date") >= ($1->>'OrderDateFrom')::date)
            AND ($1->>'OrderDateTo' IS NULL OR coalesce(o."Authorized_Date", o."Requested_Date") < ($1->>'OrderDateTo')::date + 1)
            AND ($1->>'DepartmentName' IS NULL OR strpos(lower(coalesce(d."Name", o."Department_Name", '')), lower($1->>'DepartmentName')) > 0)
            AND ($1->>'CompanyId' IS NULL OR o."Company_ID" = ($1->>'CompanyId')::integer)
            AND ($1->>'DeliveryLocationName' IS NULL OR strpos(lower(coalesce(o."Delivery_Name", '')), lower($1->>'DeliveryLocationName')) > 0)
            AND ($1->>'RequestedBy' IS NULL OR strpos(lower(concat_ws(' ', o."Requested_First_Name", o."Requested_Last_Name")), lower($1->>'RequestedBy')) > 0)
            AND ($1->>'ValueFrom' IS NULL OR o."Order_total" >= ($1->>'ValueFrom')::numeric)
            AND ($1->>'ValueTo' IS NULL OR o."Order_total" <= ($1->>'ValueTo')::numeric)
            AND ($1->>'ApprovedBy' IS NULL OR strpos(lower(concat_ws(' ', o."Authorized_First_Name", o."Authorized_Last_Name")), lower($1->>'ApprovedBy')) > 0)$q$,
        jsonb_build_object('InvoiceNumber', "InvoiceNumber", 'SupplierName', "SupplierName", 'OrderNumber', "OrderNumber", 'OrderDateFrom', "OrderDateFrom",
            'OrderDateTo', "OrderDateTo", 'DepartmentName', "DepartmentName", 'CompanyId', "CompanyId", 'DeliveryLocationName', "DeliveryLocationName",
            'RequestedBy', "RequestedBy", 'ValueFrom', "ValueFrom", 'ValueTo', "ValueTo", 'ApprovedBy', "ApprovedBy"), "PageNumber", "RowsPerPage",
        coalesce("OrderBy", 'Purchase_Request_Order_ID'), "OrderDirection")
$$;

-- qvReportMonthExpenditure (QvReportMonthExpenditure.Load): what approved orders spent in each of the
-- twelve months up to Now's, oldest first as the chart shows them (Exp01 eleven months before Now's,
-- Exp12 Now's own), of the company and of the department when they are given. Now is the default
-- zone's clock already, Offset its hours ahead of UTC.
CREATE FUNCTION "qvReportMonthExpenditure_GetBySearchParameters"("Now" timestamp, "Offset" integer, "UserId" integer DEFAULT NULL,
    "CompanyId" integer DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN "Rows" FOR
        WITH l AS (SELECT x."Amount" AS amount, "qvExpenditure_Month"(x."Date", "Now" - make_interval(hours => coalesce("Offset", 0)), "Offset") AS n
            FROM "qvExpenditure_Lines"() x WHERE x."Kind" = 'Expenditure'
                AND ("CompanyId" IS NULL OR x."CompanyId" = "CompanyId") AND ("DepartmentId" IS NULL OR x."DepartmentId" = "DepartmentId"))
        SELECT coalesce(sum(l.amount) FILTER (WHERE l.n = 12), 0) AS "Exp01",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 11), 0) AS "Exp02",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 10), 0) AS "Exp03",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 9), 0) AS "Exp04",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 8), 0) AS "Exp05",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 7), 0) AS "Exp06",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 6), 0) AS "Exp07",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 5), 0) AS "Exp08",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 4), 0) AS "Exp09",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 3), 0) AS "Exp10",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 2), 0) AS "Exp11",
            coalesce(sum(l.amount) FILTER (WHERE l.n = 1), 0) AS "Exp12"
        FROM l;
END
$$;

-- qvReportMasterDepartmentExpenditure: each department the filters pick (as in qvReportDepartmentExpenditure;
-- AccountLimit its current year's limit) with its own expenditure (qvExpenditure_Months), its level in the
-- hierarchy (0 at a root; none when no root leads to it) and its master department, the parent it rolls up
-- to (a root is its own), with what the master and every department under it spent and the master's budget
-- (its current year's limit; none without an account).
CREATE FUNCTION "qvReportMasterDepartmentExpenditure_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "UserID" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL, "Status" integer DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$WITH RECURSIVE tree AS (
            SELECT x."Id", 0 AS lvl FROM "Department" x WHERE coalesce(x."ParentId", 0) = 0
            UNION ALL SELECT x."Id", tree.lvl + 1 FROM "Department" x JOIN tree ON x."ParentId" = tree."Id" WHERE tree.lvl < 100),
        below AS (SELECT x."Id" AS top, x."Id", 0 AS depth FROM "Department" x
            UNION ALL SELECT below.top, x."Id", below.depth + 1 FROM "Department" x JOIN below ON x."ParentId" = below."Id" WHERE below.depth < 100),
        m AS (SELECT * FROM "qvExpenditure_Months"('Department', NULL, ($1->>'Now')::timestamp, ($1->>'Offset')::integer, ($1->>'From')::timestamp,
            ($1->>'To')::timestamp, NULL, NULL)),
        rolled AS (SELECT b.top, sum(m."TotalExpenditure") AS total FROM (SELECT DISTINCT top, "Id" FROM below) b JOIN m ON m."Key" = b."Id" GROUP BY b.top)
        SELECT d."Id" AS "Department_ID", d."Name" AS "Department_Name", d."Location" AS "Department_Location", d."Code" AS "Department_Code", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", coalesce(own."TotalExpenditure", 0) AS "DepartmentTotalExpenditure", md."Name" AS "MasterDepartmentName", md."Code" AS "MasterDepartmentCode", tree.lvl AS "Level", coalesce(r.total, 0) AS "MasterDepartmentTotalExpenditure", ma."Limit" AS "MasterDepartmentTotalBudget", coalesce(own."E01", 0) AS "MonthlyExpenditure01", coalesce(own."E02", 0) AS "MonthlyExpenditure02", coalesce(own."E03", 0) AS "MonthlyExpenditure03", coalesce(own."E04", 0) AS "MonthlyExpenditure04", coalesce(own."E05", 0) AS "MonthlyExpenditure05", coalesce(own."E06", 0) AS "MonthlyExpenditure06", coalesce(own."E07", 0) AS "MonthlyExpenditure07", coalesce(own."E08", 0) AS "MonthlyExpenditure08", coalesce(own."E09", 0) AS "MonthlyExpenditure09", coalesce(own."E10", 0) AS "MonthlyExpenditure10", coalesce(own."E11", 0) AS "MonthlyExpenditure11", coalesce(own."E12", 0) AS "MonthlyExpenditure12"
        FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId" JOIN "Department" md ON md."Id" = coalesce(nullif(d."ParentId", 0), d."Id")
            LEFT JOIN tree ON tree."Id" = d."Id" LEFT JOIN m own ON own."Key" = d."Id" LEFT JOIN rolled r ON r.top = md."Id"
            LEFT JOIN "Account" da ON da."Id" = "DepartmentAccount_Find"(d."Id", 0, coalesce(($1->>'Now')::timestamp, (now() AT TIME ZONE 'UTC')::timestamp))
            LEFT JOIN "Account" ma ON ma."Id" = "DepartmentAccount_Find"(md."Id", 0, coalesce(($1->>'Now')::timestamp, (now() AT TIME ZONE 'UTC')::timestamp))
        WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(d."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(d."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'CompanyId' IS NULL OR d."CompanyId" = ($1->>'CompanyId')::integer) AND ($1->>'Location' IS NULL OR strpos(lower(coalesce(d."Location", '')), lower($1->>'Location')) > 0) AND ($1->>'AccountLimit' IS NULL OR da."Limit" = ($1->>'AccountLimit')::numeric) AND ($1->>'Status' IS NULL OR d."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'ParentDepartmentId' IS NULL OR d."ParentId" = ($1->>'ParentDepartmentId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT d."IsDeleted")$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status", 'ParentDepartmentId', "ParentDepartmentId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage", coalesce("OrderBy", 'Department_Name'), "OrderDirection")
$$;

-- qvReportDecreasingBudget (QvReportDecreasingDepartmentBudget): each department the filters pick (as in
-- qvReportDepartmentExpenditure; AccountLimit its current year's limit) with its current year's account
-- (the one of the local day: Now, UTC, plus Offset hours),
-- the approved orders charged to that account in its period (from From to To and of SupplierId when given),
-- by budgeting date (else authorised, else requested), each taking its total in the base currency off the
-- budget (RemainingBudget: the limit less the orders up to this one), then its "Closing Balance": the limit
-- less them all. A department without an account has its closing row alone, without figures.
CREATE FUNCTION "qvReportDecreasingBudget_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "Code" varchar DEFAULT NULL, "Name" varchar DEFAULT NULL, "CompanyId" integer DEFAULT NULL, "Location" varchar DEFAULT NULL, "AccountLimit" numeric DEFAULT NULL, "Status" integer DEFAULT NULL, "Now" timestamp DEFAULT NULL, "Offset" integer DEFAULT NULL, "From" timestamp DEFAULT NULL, "To" timestamp DEFAULT NULL, "SupplierId" integer DEFAULT NULL, "UserID" integer DEFAULT NULL, "ParentDepartmentId" integer DEFAULT NULL, "IncludeArchived" boolean DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"($q$WITH dep AS (
            SELECT d."Id" AS "Department_ID", d."Name" AS "Department_Name", d."Location" AS "Department_Location", d."Code" AS "Department_Code", c."Name" AS "Company_Name", c."Code" AS "Company_Code", c."Phone" AS "Company_Phone", c."Email" AS "Company_EMail", coalesce(a."FinancialPeriodType", d."FinancialPeriodType", 0) AS "CurrentFinancialPeriodType", a."Limit", a."AllocatedLimit", a."UnallocatedLimit", a."Id" AS "AccountID", a."StartOfFinancialPeriod" AS period_start, a."EndOfFinancialPeriod" AS period_end
            FROM "Department" d LEFT JOIN "Company" c ON c."Id" = d."CompanyId"
                LEFT JOIN "Account" a ON a."Id" = "DepartmentAccount_Find"(d."Id", 0, coalesce(($1->>'Now')::timestamp, (now() AT TIME ZONE 'UTC')::timestamp) + make_interval(hours => coalesce(($1->>'Offset')::integer, 0)))
            WHERE ($1->>'Code' IS NULL OR strpos(lower(coalesce(d."Code", '')), lower($1->>'Code')) > 0) AND ($1->>'Name' IS NULL OR strpos(lower(coalesce(d."Name", '')), lower($1->>'Name')) > 0) AND ($1->>'CompanyId' IS NULL OR d."CompanyId" = ($1->>'CompanyId')::integer) AND ($1->>'Location' IS NULL OR strpos(lower(coalesce(d."Location", '')), lower($1->>'Location')) > 0) AND ($1->>'AccountLimit' IS NULL OR a."Limit" = ($1->>'AccountLimit')::numeric) AND ($1->>'Status' IS NULL OR d."IsActive" = (($1->>'Status')::integer = 1)) AND ($1->>'ParentDepartmentId' IS NULL OR d."ParentId" = ($1->>'ParentDepartmentId')::integer) AND (($1->>'IncludeArchived')::boolean IS TRUE OR NOT d."IsDeleted")),
        charged AS (
            SELECT dep."Department_ID" AS dep_id, o.*, coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") AS day,
                CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Order_total" / o."Currency_Conv_Rate" ELSE o."Order_total" END AS base_total
            FROM dep JOIN "PurchaseRequestOrderAccount" pa ON pa."AccountId" = dep."AccountID"
                JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = pa."PurchaseRequestOrderId"
            WHERE NOT o."IsDeleted" AND o."Status" IN (4, 5, 6, 7, 8)
                AND (dep.period_start IS NULL OR coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") >= dep.period_start)
                AND (dep.period_end IS NULL OR coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") < dep.period_end + interval '1 day')
                AND ($1->>'From' IS NULL OR coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") >= ($1->>'From')::date)
                AND ($1->>'To' IS NULL OR coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") < ($1->>'To')::date + 1)
                AND ($1->>'SupplierId' IS NULL OR o."Supplier_ID" = ($1->>'SupplierId')::integer)),
        running AS (
            SELECT o.*, (row_number() OVER w)::integer AS "Sequence", sum(o.base_total) OVER w AS spent FROM charged o
            WINDOW w AS (PARTITION BY o.dep_id ORDER BY o.day, o."Purchase_Request_Order_ID"))
        SELECT dep."Department_ID", dep."Department_Name", dep."Department_Location", dep."Department_Code", dep."Company_Name", dep."Company_Code", dep."Company_Phone", dep."Company_EMail",
            dep."CurrentFinancialPeriodType", dep."Limit", dep."AllocatedLimit", dep."UnallocatedLimit", dep."AccountID", r."Sequence", dep."Limit" - r.spent AS "RemainingBudget", -r.base_total AS "NegativeOrderTotalBaseCurrency",
            r."PO_No", r."PR_No", r."Status", r."Authorized_Date", r."Authorized_Email", r.day AS "BudgetingDate", trim(concat(r."Authorized_First_Name", ' ', r."Authorized_Last_Name")) AS "AuthorizedBy",
            r."Order_total", coalesce((SELECT sum(round(ii."Quantity" * ii."Price" * (1 - ii."Discount" / 100), 2)) FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId" AND NOT v."IsDeleted"
                JOIN "PurchaseRequestOrderItem" i ON i."Id" = ii."PurchaseRequestOrderItemId" WHERE i."PurchaseRequestOrderId" = r."Purchase_Request_Order_ID"), 0) AS "InvoicedTotal",
            cu."ThreeLetterCode", coalesce(cu."Symbol", r."Currency_Symbol") AS "Currency_Symbol", coalesce(cu."Name", r."Currency") AS "CurrencyName", r."Currency_Conv_Rate", r."Supplier_Name", r."Supplier_Code" AS "SupplierCode", r."Terms",
            r."Delivery_Name", r."Delivery_Address" AS "DeliveryAddress", r."Delivery_Phone", r."Delivery_PaidBy", r."Delivery_Date", r."Requested_Date", trim(concat(r."Requested_First_Name", ' ', r."Requested_Last_Name")) AS "RequestedBy",
            r."Comments", r."SupplierComments"
        FROM dep JOIN running r ON r.dep_id = dep."Department_ID" LEFT JOIN "Currency" cu ON cu."Id" = r."OrderCurrencyId"
        UNION ALL
        SELECT dep."Department_ID", dep."Department_Name", dep."Department_Location", dep."Department_Code", dep."Company_Name", dep."Company_Code", dep."Company_Phone", dep."Company_EMail",
            dep."CurrentFinancialPeriodType", dep."Limit", dep."AllocatedLimit", dep."UnallocatedLimit", dep."AccountID", (SELECT count(*) FROM charged o WHERE o.dep_id = dep."Department_ID")::integer + 1,
            dep."Limit" - coalesce(t.spent, 0), -coalesce(t.spent, 0), 'Closing Balance', NULL, NULL, NULL, NULL, dep.period_end, NULL, 0, 0, NULL, NULL, NULL, 1, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL
        FROM dep LEFT JOIN (SELECT o.dep_id, sum(o.base_total) AS spent FROM charged o GROUP BY o.dep_id) t ON t.dep_id = dep."Department_ID"$q$,
        jsonb_build_object('Code', "Code", 'Name', "Name", 'CompanyId', "CompanyId", 'Location', "Location", 'AccountLimit', "AccountLimit", 'Status', "Status", 'ParentDepartmentId', "ParentDepartmentId", 'Now', "Now", 'Offset', "Offset", 'From', "From", 'To', "To", 'SupplierId', "SupplierId", 'IncludeArchived', "IncludeArchived"), "PageNumber", "RowsPerPage",
        regexp_replace(coalesce("OrderBy", 'Department_Name'), '^.*[.]', ''), "OrderDirection", "ThenBy" => '"Department_ID", "Sequence"')
$$;

-- qvApplicationStatisticsMonthlyExpenditure (QvApplicationStatisticsMonthlyExpenditureCollection.All): one row
-- per year and month of the approved orders' spending (the "Expenditure" lines of qvExpenditure_Lines, each
-- order on its line's date): the months' total, the number of orders, and an order's average and median
-- total; by year and month unless another order is asked.
CREATE FUNCTION "qvApplicationStatisticsMonthlyExpenditure_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"('SELECT extract(year FROM o.date)::integer AS "Year", extract(month FROM o.date)::integer AS "Month",
            sum(o.total) AS "OrderTotal", count(*)::integer AS "OrderCount", round(avg(o.total), 2) AS "OrderAverage",
            round(percentile_cont(0.5) WITHIN GROUP (ORDER BY o.total)::numeric, 2) AS "OrderMedian"
        FROM (SELECT l."OrderId", min(l."Date") AS date, sum(l."Amount") AS total FROM "qvExpenditure_Lines"() l
            WHERE l."Kind" = ''Expenditure'' GROUP BY l."OrderId") o
        GROUP BY 1, 2', jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Year", "Month"')
$$;

-- qvGoodsInwards and qvGoodsInwardsWithItems (QvGoodsInwardsCollection, QvGoodsInwardsCollectionWithItems): the
-- goods still to come in, the approved orders awaiting them (Unsent, Sent, Partial; with Status given, the
-- orders of those statuses, ids comma separated), one row an order, or one a line with its item. Deleted orders
-- only when IncludeArchived is true. The text filters match a part in any case and the date ranges take both
-- days, as in qvPurchaseOrderReceivingDetails_GetBySearchParameters: OrderNumber the order's or requisition's
-- number, ProductName a line's description or code, DeliveryLocation the location or recipient, Person and
-- RequestedBy the requester, AuthorizedBy the authoriser; OrderDate authorised (else requested), DueDate the
-- delivery date, BudgetDate the budgeting date (else authorised, else requested), ConfirmedDeliveryDate the
-- supplier's. By order number unless another order is asked.
CREATE FUNCTION "qvGoodsInwards_Select"("WithItems" boolean) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
    SELECT $q$SELECT * FROM (SELECT o."Purchase_Request_Order_ID", o."PO_No" AS "Po_No", o."PR_No" AS "Pr_No", o."Status", cu."ThreeLetterCode",
            coalesce(cu."Symbol", o."Currency_Symbol") AS "Currency_Symbol", coalesce(cu."Name", o."Currency") AS "Currency_Name", o."Currency_Conv_Rate",
            coalesce(s."Name", o."Supplier_Name") AS "Supplier_Name", coalesce(s."Code", o."Supplier_Code") AS "Supplier_Code",
            coalesce(o."Supplier_Phone", s."Phone") AS "Supplier_Phone", coalesce(o."Supplier_Address", s."Address") AS "Supplier_Address",
            coalesce(o."Supplier_Email", s."Email") AS "Supplier_Email", s."ContactName" AS "Supplier_Contact_Name", s."ContactEmail" AS "Supplier_Contact_Email",
            s."ContactPhone" AS "Supplier_Contact_Phone", s."Comment" AS "Supplier_Comment", o."Supplier_FAO", coalesce(dp."Name", o."Department_Name") AS "Department_name",
            dp."Code" AS "Department_Code", dp."Location" AS "Department_Location", coalesce(c."Code", o."Company_Code") AS "Company_Code", c."Name" AS "Company_Name",
            c."Address" AS "Company_Address", c."Phone" AS "Company_Phone", c."Email" AS "Company_Email", c."StartOfFinancialYear",
            trim(concat(o."Requested_First_Name", ' ', o."Requested_Last_Name")) AS "RequestedBy",
            trim(concat(o."Authorized_First_Name", ' ', o."Authorized_Last_Name")) AS "AuthorizedBy", o."Authorized_First_Name", o."Authorized_Last_Name",
            o."Delivery_Date", o."Delivery_Name", o."Delivery_Address", o."Delivery_Address" AS "DeliveryAddress", o."Delivery_Phone", o."Comments",
            dl."Name" AS "DeliveryLocation", o."ConfirmedDeliveryDate",
            to_char(coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date"), 'YYYY-MM') AS "BudgetMonth", $q$ ||
        CASE WHEN "WithItems" THEN $q$i."Id" AS line_id, i."Description" AS "Item_Description", i."Code" AS "Item_Code", i."Quantity" AS "ItemQuantity",
            i."Price" AS "Item_Price", i."QuantityReceived" AS "ItemQuantityReceived", coalesce(iu."Name", i."UnitOfMeasure") AS "ItemUnitOfMeasure",
            ct."Name" AS "Item_ChargeToName", ct."Name" AS "Charge_Name", ct."Description" AS "ChargeDescription",
            concat_ws(' ', i."Description", i."Code") AS products,$q$
        ELSE $q$(SELECT sum(i."Quantity") FROM "PurchaseRequestOrderItem" i WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS "ItemQuantity",
            (SELECT sum(i."QuantityReceived") FROM "PurchaseRequestOrderItem" i WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS "ItemQuantityReceived",
            (SELECT string_agg(DISTINCT ct."Name", ', ') FROM "PurchaseRequestOrderItem" i JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
                WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS "Charge_Name",
            (SELECT string_agg(DISTINCT ct."Description", ', ') FROM "PurchaseRequestOrderItem" i JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
                WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS "ChargeDescription",
            (SELECT string_agg(concat_ws(' ', i."Description", i."Code"), ' ') FROM "PurchaseRequestOrderItem" i
                WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS products,$q$ END || $q$
            o."IsDeleted" AS deleted, coalesce(o."Authorized_Date", o."Requested_Date") AS order_day,
            coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") AS budget_day
        FROM "Purchase_Request_Order" o $q$ ||
        CASE WHEN "WithItems" THEN $q$JOIN "PurchaseRequestOrderItem" i ON i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
        LEFT JOIN "UnitOfMeasure" iu ON iu."Id" = i."UnitOfMeasureId" LEFT JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId" $q$ ELSE '' END || $q$
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN "Department" dp ON dp."Id" = o."Department_ID"
        LEFT JOIN "Company" c ON c."Id" = o."Company_ID"
        LEFT JOIN "DeliveryLocation" dl ON dl."Id" = o."Delivery_ID") t
        WHERE (lower(coalesce($1->>'IncludeArchived', '')) IN ('true', '1') OR NOT t.deleted)
            AND (CASE WHEN nullif($1->>'Status', '') IS NULL THEN t."Status" IN (4, 5, 6) ELSE t."Status" = ANY (string_to_array($1->>'Status', ',')::integer[]) END)
            AND ($1->>'OrderNumber' IS NULL OR strpos(lower(concat_ws(' ', t."Po_No", t."Pr_No")), lower($1->>'OrderNumber')) > 0)
            AND ($1->>'SupplierName' IS NULL OR strpos(lower(coalesce(t."Supplier_Name", '')), lower($1->>'SupplierName')) > 0)
            AND ($1->>'ProductName' IS NULL OR strpos(lower(coalesce(t.products, '')), lower($1->>'ProductName')) > 0)
            AND ($1->>'DepartmentName' IS NULL OR strpos(lower(coalesce(t."Department_name", '')), lower($1->>'DepartmentName')) > 0)
            AND ($1->>'CompanyName' IS NULL OR strpos(lower(coalesce(t."Company_Name", '')), lower($1->>'CompanyName')) > 0)
            AND ($1->>'OrderDateFrom' IS NULL OR t.order_day >= ($1->>'OrderDateFrom')::date)
            AND ($1->>'OrderDateTo' IS NULL OR t.order_day < ($1->>'OrderDateTo')::date + 1)
            AND ($1->>'DueDateFrom' IS NULL OR t."Delivery_Date" >= ($1->>'DueDateFrom')::date)
            AND ($1->>'DueDateTo' IS NULL OR t."Delivery_Date" < ($1->>'DueDateTo')::date + 1)
            AND ($1->>'DeliveryLocation' IS NULL OR strpos(lower(concat_ws(' ', t."DeliveryLocation", t."Delivery_Name")), lower($1->>'DeliveryLocation')) > 0)
            AND ($1->>'Person' IS NULL OR strpos(lower(t."RequestedBy"), lower($1->>'Person')) > 0)
            AND ($1->>'RequestedBy' IS NULL OR strpos(lower(t."RequestedBy"), lower($1->>'RequestedBy')) > 0)
            AND ($1->>'AuthorizedBy' IS NULL OR strpos(lower(t."AuthorizedBy"), lower($1->>'AuthorizedBy')) > 0)
            AND ($1->>'BudgetDateFrom' IS NULL OR t.budget_day >= ($1->>'BudgetDateFrom')::date)
            AND ($1->>'BudgetDateTo' IS NULL OR t.budget_day < ($1->>'BudgetDateTo')::date + 1)
            AND ($1->>'ConfirmedDeliveryDateFrom' IS NULL OR t."ConfirmedDeliveryDate" >= ($1->>'ConfirmedDeliveryDateFrom')::date)
            AND ($1->>'ConfirmedDeliveryDateTo' IS NULL OR t."ConfirmedDeliveryDate" < ($1->>'ConfirmedDeliveryDateTo')::date + 1)$q$
$f$;

CREATE FUNCTION "qvGoodsInwards_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL, "SupplierName" varchar DEFAULT NULL,
    "ProductName" varchar DEFAULT NULL, "DepartmentName" varchar DEFAULT NULL, "CompanyName" varchar DEFAULT NULL, "OrderDateFrom" timestamp DEFAULT NULL,
    "OrderDateTo" timestamp DEFAULT NULL, "DueDateFrom" timestamp DEFAULT NULL, "DueDateTo" timestamp DEFAULT NULL, "Status" varchar DEFAULT NULL,
    "DeliveryLocation" varchar DEFAULT NULL, "Person" varchar DEFAULT NULL, "RequestedBy" varchar DEFAULT NULL, "AuthorizedBy" varchar DEFAULT NULL,
    "BudgetDateFrom" timestamp DEFAULT NULL, "BudgetDateTo" timestamp DEFAULT NULL, "IncludeArchived" varchar DEFAULT NULL,
    "ConfirmedDeliveryDateFrom" timestamp DEFAULT NULL, "ConfirmedDeliveryDateTo" timestamp DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvGoodsInwards_Select"(false),
        jsonb_build_object('OrderNumber', "OrderNumber", 'SupplierName', "SupplierName", 'ProductName', "ProductName", 'DepartmentName', "DepartmentName",
            'CompanyName', "CompanyName", 'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo", 'DueDateFrom', "DueDateFrom", 'DueDateTo', "DueDateTo",
            'Status', "Status", 'DeliveryLocation', "DeliveryLocation", 'Person', "Person", 'RequestedBy', "RequestedBy", 'AuthorizedBy', "AuthorizedBy",
            'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo", 'IncludeArchived', "IncludeArchived",
            'ConfirmedDeliveryDateFrom', "ConfirmedDeliveryDateFrom", 'ConfirmedDeliveryDateTo', "ConfirmedDeliveryDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Po_No"', "ThenBy" => '"Purchase_Request_Order_ID"')
$$;

CREATE FUNCTION "qvGoodsInwardsWithItems_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL, "SupplierName" varchar DEFAULT NULL,
    "ProductName" varchar DEFAULT NULL, "DepartmentName" varchar DEFAULT NULL, "CompanyName" varchar DEFAULT NULL, "OrderDateFrom" timestamp DEFAULT NULL,
    "OrderDateTo" timestamp DEFAULT NULL, "DueDateFrom" timestamp DEFAULT NULL, "DueDateTo" timestamp DEFAULT NULL, "Status" varchar DEFAULT NULL,
    "DeliveryLocation" varchar DEFAULT NULL, "Person" varchar DEFAULT NULL, "RequestedBy" varchar DEFAULT NULL, "AuthorizedBy" varchar DEFAULT NULL,
    "BudgetDateFrom" timestamp DEFAULT NULL, "BudgetDateTo" timestamp DEFAULT NULL, "IncludeArchived" varchar DEFAULT NULL,
    "ConfirmedDeliveryDateFrom" timestamp DEFAULT NULL, "ConfirmedDeliveryDateTo" timestamp DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvGoodsInwards_Select"(true),
        jsonb_build_object('OrderNumber', "OrderNumber", 'SupplierName', "SupplierName", 'ProductName', "ProductName", 'DepartmentName', "DepartmentName",
            'CompanyName', "CompanyName", 'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo", 'DueDateFrom', "DueDateFrom", 'DueDateTo', "DueDateTo",
            'Status', "Status", 'DeliveryLocation', "DeliveryLocation", 'Person', "Person", 'RequestedBy', "RequestedBy", 'AuthorizedBy', "AuthorizedBy",
            'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo", 'IncludeArchived', "IncludeArchived",
            'ConfirmedDeliveryDateFrom', "ConfirmedDeliveryDateFrom", 'ConfirmedDeliveryDateTo', "ConfirmedDeliveryDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Po_No"', "ThenBy" => '"Purchase_Request_Order_ID", line_id')
$$;

-- qvGoodsReceivedNotInvoiced and qvGoodsReceivedNotInvoicedWithItems (QvGoodsReceivedNotInvoiced*Collection): the
-- approved orders (Unsent to ClosedIncomplete; invoicing not marked complete; deleted ones only when
-- IncludeArchived is true) whose received goods are worth more than what is invoiced against them, one row an
-- order or one a line that has such goods. A line's worth is quantity x price less its discount %; invoiced is
-- the lines of invoices (not deleted) against it; amounts rounded to NumberOfDecimals. OrderTotal, Invoiced,
-- Uninvoiced (total less invoiced) and ReceivedUninvoiced are the order's, OrdersTotal, InvoicedTotal,
-- UninvoicedTotal and TotalReceviedUninvoiced the sums over all rows found. Each filter that is given
-- narrows: the order's (or requisition's) and an invoice's number as parts of the text; the order date
-- (authorised, else requested) from OrderDateFrom and from OrdersInvoicableFrom, to OrderDateTo; the currency
-- and terms (0: any); the supplier, department and a line's charge-to name as parts; the company (its id);
-- the delivery and budget (budgeting, else authorised, else requested) dates, both days taken. Attributes
-- narrows nothing here (as in qvInvoice). By order number unless another order is asked.
CREATE FUNCTION "qvGoodsReceivedNotInvoiced_Select"("WithItems" boolean) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
    SELECT $q$WITH lines AS (SELECT i.*, round(i."Quantity" * i."Price" * (1 - i."Discount" / 100), n.d) AS worth,
            round(i."QuantityReceived" * i."Price" * (1 - i."Discount" / 100), n.d) AS received,
            coalesce((SELECT sum(ii."Quantity") FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId" AND NOT v."IsDeleted"
                WHERE ii."PurchaseRequestOrderItemId" = i."Id"), 0) AS invoiced_qty,
            coalesce((SELECT round(sum(ii."Quantity" * ii."Price" * (1 - ii."Discount" / 100)), n.d) FROM "InvoiceItem" ii
                JOIN "Invoice" v ON v."Id" = ii."InvoiceId" AND NOT v."IsDeleted" WHERE ii."PurchaseRequestOrderItemId" = i."Id"), 0) AS invoiced
        FROM "PurchaseRequestOrderItem" i, (SELECT coalesce(($1->>'NumberOfDecimals')::integer, 2) AS d) n),
    orders AS (SELECT o.*, coalesce(dp."Name", o."Department_Name") AS dept_name, dp."Code" AS dept_code, coalesce(s."Name", o."Supplier_Name") AS supplier_name,
            cu."ThreeLetterCode", cu."Name" AS "CurrencyName", coalesce(cu."Symbol", o."Currency_Symbol") AS symbol,
            coalesce(o."Authorized_Date", o."Requested_Date") AS order_day, coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") AS budget_day,
            (SELECT sum(l.worth) FROM lines l WHERE l."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS total,
            (SELECT sum(l.invoiced) FROM lines l WHERE l."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS invoiced,
            (SELECT sum(l.received - l.invoiced) FROM lines l WHERE l."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS received_uninvoiced,
            (SELECT string_agg(DISTINCT ct."Name", ', ') FROM lines l JOIN "ChargeTo" ct ON ct."Id" = l."ChargeToId"
                WHERE l."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS charge_names
        FROM "Purchase_Request_Order" o
        LEFT JOIN "Department" dp ON dp."Id" = o."Department_ID" LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        WHERE o."Status" IN (4, 5, 6, 7, 8) AND NOT o."IsInvoicingManuallyCompleted"
            AND (lower(coalesce($1->>'IncludeArchived', '')) IN ('true', '1') OR NOT o."IsDeleted")
            AND ($1->>'OrderNumber' IS NULL OR strpos(lower(concat_ws(' ', o."PO_No", o."PR_No")), lower($1->>'OrderNumber')) > 0)
            AND ($1->>'InvoiceNumber' IS NULL OR EXISTS (SELECT FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId" AND NOT v."IsDeleted"
                JOIN "PurchaseRequestOrderItem" i ON i."Id" = ii."PurchaseRequestOrderItemId"
                WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND strpos(lower(v."Number"), lower($1->>'InvoiceNumber')) > 0))
            AND ($1->>'OrderDateFrom' IS NULL OR coalesce(o."Authorized_Date", o."Requested_Date") >= ($1->>'OrderDateFrom')::date)
            AND ($1->>'OrdersInvoicableFrom' IS NULL OR coalesce(o."Authorized_Date", o."Requested_Date") >= ($1->>'OrdersInvoicableFrom')::date)
            AND ($1->>'OrderDateTo' IS NULL OR coalesce(o."Authorized_Date", o."Requested_Date") < ($1->>'OrderDateTo')::date + 1)
            AND (coalesce(($1->>'CurrencyId')::integer, 0) = 0 OR o."OrderCurrencyId" = ($1->>'CurrencyId')::integer)
            AND (coalesce(($1->>'TermId')::integer, 0) = 0 OR o."TermId" = ($1->>'TermId')::integer)
            AND ($1->>'SupplierName' IS NULL OR strpos(lower(coalesce(s."Name", o."Supplier_Name", '')), lower($1->>'SupplierName')) > 0)
            AND ($1->>'DepartmentName' IS NULL OR strpos(lower(coalesce(dp."Name", o."Department_Name", '')), lower($1->>'DepartmentName')) > 0)
            AND (nullif($1->>'CompanyId', '') IS NULL OR o."Company_ID" = ($1->>'CompanyId')::integer)
            AND ($1->>'DeliveryDateFrom' IS NULL OR o."Delivery_Date" >= ($1->>'DeliveryDateFrom')::date)
            AND ($1->>'DeliveryDateTo' IS NULL OR o."Delivery_Date" < ($1->>'DeliveryDateTo')::date + 1)
            AND ($1->>'BudgetDateFrom' IS NULL OR coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") >= ($1->>'BudgetDateFrom')::date)
            AND ($1->>'BudgetDateTo' IS NULL OR coalesce(o."BudgetingDate", o."Authorized_Date", o."Requested_Date") < ($1->>'BudgetDateTo')::date + 1)),
    found AS (SELECT o."Purchase_Request_Order_ID", o."PO_No", o.supplier_name AS "Supplier_Name", o.total AS "OrderTotal", o."Authorized_Date",
            o.dept_name AS "Department_Name", o.dept_code, o.charge_names AS "Charge_Name", o.invoiced AS "Invoiced", o.total - o.invoiced AS "Uninvoiced",
            o."ThreeLetterCode", o."CurrencyName", o.symbol AS "Currency_Symbol", o."Currency_Conv_Rate", o."Comments", o."SupplierComments",
            o.received_uninvoiced AS "ReceivedUninvoiced", o."Delivery_Date", o."IsDeleted" AS "IsDelete", to_char(o.budget_day, 'YYYY-MM') AS "BudgetMonth",
            concat_ws(' ', o."Requested_First_Name", o."Requested_Last_Name") AS "PORequester" $q$ ||
        CASE WHEN "WithItems" THEN $q$, l."Id" AS line_id, l."Price" AS "ItemPrice", l."Quantity" AS "Item_Qty", l.worth AS "Item_Total", ct."Name" AS "Item_ChargeToName",
            l."Description" AS "ItemDescription", l."QuantityReceived" AS "ItemReceived", l.received - l.invoiced AS "IRNI", l.invoiced_qty AS "ItemInvoiced",
            l."Quantity" - l.invoiced_qty AS "ItemUninvoiced", l."Quantity" - l."QuantityReceived" AS "ItemRemaining",
            coalesce(u."Name", l."UnitOfMeasure") AS "ItemUnitOfMeasure", gl."Code" AS "GLCode"
        FROM orders o JOIN lines l ON l."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND l.received > l.invoiced
        LEFT JOIN "ChargeTo" ct ON ct."Id" = l."ChargeToId" LEFT JOIN "UnitOfMeasure" u ON u."Id" = l."UnitOfMeasureId"
        LEFT JOIN "Item" it ON it."Item_ID" = l."ItemId" LEFT JOIN "GeneralLedger" gl ON gl."Id" = it."GeneralLedgerId"
        WHERE ($1->>'ChargeToName' IS NULL OR strpos(lower(coalesce(ct."Name", '')), lower($1->>'ChargeToName')) > 0)$q$
        ELSE $q$ FROM orders o WHERE o.received_uninvoiced > 0 AND ($1->>'ChargeToName' IS NULL OR EXISTS (SELECT FROM lines l JOIN "ChargeTo" ct ON ct."Id" = l."ChargeToId"
            WHERE l."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND strpos(lower(ct."Name"), lower($1->>'ChargeToName')) > 0))$q$ END || $q$)
    SELECT f.*, f.dept_code AS "DepartmentCode", f.dept_code AS "Department_Code", sum(f."OrderTotal") OVER () AS "OrdersTotal",
        sum(f."Invoiced") OVER () AS "InvoicedTotal", sum(f."Uninvoiced") OVER () AS "UninvoicedTotal",
        sum(f."ReceivedUninvoiced") OVER () AS "TotalReceviedUninvoiced" FROM found f$q$
$f$;

CREATE FUNCTION "qvGoodsReceivedNotInvoiced_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "InvoiceNumber" varchar DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL,
    "OrderDateFrom" timestamp DEFAULT NULL, "OrderDateTo" timestamp DEFAULT NULL, "OrdersInvoicableFrom" timestamp DEFAULT NULL,
    "CurrencyId" integer DEFAULT NULL, "SupplierName" varchar DEFAULT NULL, "DepartmentName" varchar DEFAULT NULL, "ChargeToName" varchar DEFAULT NULL,
    "CompanyId" varchar DEFAULT NULL, "TermId" integer DEFAULT NULL, "NumberOfDecimals" integer DEFAULT NULL, "DeliveryDateFrom" timestamp DEFAULT NULL,
    "DeliveryDateTo" timestamp DEFAULT NULL, "IncludeArchived" varchar DEFAULT NULL, "BudgetDateFrom" timestamp DEFAULT NULL,
    "BudgetDateTo" timestamp DEFAULT NULL, "Attributes" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvGoodsReceivedNotInvoiced_Select"(false),
        jsonb_build_object('InvoiceNumber', "InvoiceNumber", 'OrderNumber', "OrderNumber", 'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo",
            'OrdersInvoicableFrom', "OrdersInvoicableFrom", 'CurrencyId', "CurrencyId", 'SupplierName', "SupplierName", 'DepartmentName', "DepartmentName",
            'ChargeToName', "ChargeToName", 'CompanyId', "CompanyId", 'TermId', "TermId", 'NumberOfDecimals', "NumberOfDecimals",
            'DeliveryDateFrom', "DeliveryDateFrom", 'DeliveryDateTo', "DeliveryDateTo", 'IncludeArchived', "IncludeArchived",
            'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"PO_No"', "ThenBy" => '"Purchase_Request_Order_ID"')
$$;

CREATE FUNCTION "qvGoodsReceivedNotInvoicedWithItems_GetBySearchParameters"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "UserId" integer DEFAULT NULL, "InvoiceNumber" varchar DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL,
    "OrderDateFrom" timestamp DEFAULT NULL, "OrderDateTo" timestamp DEFAULT NULL, "OrdersInvoicableFrom" timestamp DEFAULT NULL,
    "CurrencyId" integer DEFAULT NULL, "SupplierName" varchar DEFAULT NULL, "DepartmentName" varchar DEFAULT NULL, "ChargeToName" varchar DEFAULT NULL,
    "CompanyId" varchar DEFAULT NULL, "TermId" integer DEFAULT NULL, "NumberOfDecimals" integer DEFAULT NULL, "DeliveryDateFrom" timestamp DEFAULT NULL,
    "DeliveryDateTo" timestamp DEFAULT NULL, "IncludeArchived" varchar DEFAULT NULL, "BudgetDateFrom" timestamp DEFAULT NULL,
    "BudgetDateTo" timestamp DEFAULT NULL, "Attributes" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvGoodsReceivedNotInvoiced_Select"(true),
        jsonb_build_object('InvoiceNumber', "InvoiceNumber", 'OrderNumber', "OrderNumber", 'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo",
            'OrdersInvoicableFrom', "OrdersInvoicableFrom", 'CurrencyId', "CurrencyId", 'SupplierName', "SupplierName", 'DepartmentName', "DepartmentName",
            'ChargeToName', "ChargeToName", 'CompanyId', "CompanyId", 'TermId', "TermId", 'NumberOfDecimals', "NumberOfDecimals",
            'DeliveryDateFrom', "DeliveryDateFrom", 'DeliveryDateTo', "DeliveryDateTo", 'IncludeArchived', "IncludeArchived",
            'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"PO_No"', "ThenBy" => '"Purchase_Request_Order_ID", line_id')
$$;

-- PurchaseRequestOrderCollection: every order (All); those not deleted of the current revisions,
-- neither pending nor replaced by an edit (AllValid); the copies of an order (Duplicates).
CREATE FUNCTION "Purchase_Request_Order_GetAll"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"(), jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"Purchase_Request_Order_ID"')
$$;

CREATE FUNCTION "Purchase_Request_Order_GetAllValid"("PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)',
        jsonb_build_object(), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Purchase_Request_Order_ID"')
$$;

CREATE FUNCTION "Purchase_Request_Order_GetDuplicates"("OrderId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE NOT o."IsDeleted" AND o."DuplicateOfId" = ($1->>''OrderId'')::integer',
        jsonb_build_object('OrderId', "OrderId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Purchase_Request_Order_ID"')
$$;

-- The orders a user may see: all for the system user, else those they requested, of their
-- department, forwarded to them or with an approval of theirs. Read by the lists below ($1's UserId).
CREATE FUNCTION "Purchase_Request_Order_Visible"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT '(EXISTS (SELECT FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer AND u."IsSystem")
            OR o."Requested_By" = ($1->>''UserId'')::integer OR o."ForwardTo_Id" = ($1->>''UserId'')::integer
            OR o."Department_ID" = (SELECT u."User_Dept" FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer)
            OR EXISTS (SELECT FROM "PurchaseOrderApproval" a WHERE a."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND a."UserId" = ($1->>''UserId'')::integer))' $f$;

-- The current, not deleted orders of a status that the user may see, narrowed by whoever of
-- requester, approver, forwardee and rejecter is given (ByStatus).
CREATE FUNCTION "Purchase_Request_Order_GetByStatus"("UserId" integer, "RequisitionerUserId" integer, "ApproverUserId" integer,
    "ForwardedUserId" integer, "RejecterUserId" integer, "Status" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)
            AND o."Status" = ($1->>''Status'')::integer AND ' || "Purchase_Request_Order_Visible"() || '
            AND (($1->>''RequisitionerUserId'')::integer IS NULL OR o."Requested_By" = ($1->>''RequisitionerUserId'')::integer)
            AND (($1->>''ApproverUserId'')::integer IS NULL OR o."Authorized_By" = ($1->>''ApproverUserId'')::integer)
            AND (($1->>''ForwardedUserId'')::integer IS NULL OR o."ForwardTo_Id" = ($1->>''ForwardedUserId'')::integer)
            AND (($1->>''RejecterUserId'')::integer IS NULL OR o."RejectedBy_ID" = ($1->>''RejecterUserId'')::integer)',
        jsonb_build_object('UserId', "UserId", 'RequisitionerUserId', "RequisitionerUserId", 'ApproverUserId', "ApproverUserId",
            'ForwardedUserId', "ForwardedUserId", 'RejecterUserId', "RejecterUserId", 'Status', "Status"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '-"Purchase_Request_Order_ID"')
$$;

-- The authorised orders (Unsent to ClosedIncomplete), current and not deleted, whose number holds
-- the text and of the supplier, each when given (AllAuthorizedBySearchParameters).
CREATE FUNCTION "Purchase_Request_Order_GetAllAuthorizedBySearchParameters"("OrderNumber" varchar, "SupplierId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4) AND o."Status" BETWEEN 4 AND 8
            AND (($1->>''OrderNumber'') IS NULL OR o."PO_No" ILIKE ''%'' || ($1->>''OrderNumber'') || ''%'')
            AND (($1->>''SupplierId'')::integer IS NULL OR o."Supplier_ID" = ($1->>''SupplierId'')::integer)',
        jsonb_build_object('OrderNumber', "OrderNumber", 'SupplierId', "SupplierId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"PO_No"')
$$;

-- The authorised orders an invoice can still bill (AllNotInvoicedBySearchParameters), for an active
-- user: current, not deleted, invoicing not completed by hand, with a line whose quantity is not all
-- on invoices that are not deleted; each given value narrows: the text in the number or the
-- supplier's name, the supplier, company and order currency, authorised on or after OrdersInvoicableFrom.
CREATE FUNCTION "Purchase_Request_Order_GetAllNotInvoicedBySearchParameters"("UserId" integer, "SearchString" varchar,
    "SupplierId" integer, "CompanyId" integer, "OrdersInvoicableFrom" timestamp, "CurrencyId" integer,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4) AND o."Status" BETWEEN 4 AND 8
            AND NOT coalesce(o."IsInvoicingManuallyCompleted", false)
            AND EXISTS (SELECT FROM "User_Master" u WHERE u."User_Id" = ($1->>''UserId'')::integer AND u."User_IsActive" AND NOT u."IsDeleted")
            AND EXISTS (SELECT FROM "PurchaseRequestOrderItem" i WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
                AND i."Quantity" > coalesce((SELECT sum(ii."Quantity") FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
                    WHERE ii."PurchaseRequestOrderItemId" = i."Id" AND NOT v."IsDeleted"), 0))
            AND (($1->>''SearchString'') IS NULL OR o."PO_No" ILIKE ''%'' || ($1->>''SearchString'') || ''%'' OR o."Supplier_Name" ILIKE ''%'' || ($1->>''SearchString'') || ''%'')
            AND (($1->>''SupplierId'')::integer IS NULL OR o."Supplier_ID" = ($1->>''SupplierId'')::integer)
            AND (($1->>''CompanyId'')::integer IS NULL OR o."Company_ID" = ($1->>''CompanyId'')::integer)
            AND (($1->>''CurrencyId'')::integer IS NULL OR o."OrderCurrencyId" = ($1->>''CurrencyId'')::integer)
            AND (($1->>''OrdersInvoicableFrom'')::timestamp IS NULL OR o."Authorized_Date" >= ($1->>''OrdersInvoicableFrom'')::timestamp)',
        jsonb_build_object('UserId', "UserId", 'SearchString', "SearchString", 'SupplierId', "SupplierId", 'CompanyId', "CompanyId",
            'OrdersInvoicableFrom', "OrdersInvoicableFrom", 'CurrencyId', "CurrencyId"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"PO_No"')
$$;

-- The current orders of a company by their number, for a mail about an order (ForEmailParse), and
-- those of them whose supplier's address is the mail's sender (ForEmailParseByFromEmail).
CREATE FUNCTION "Purchase_Request_Order_GetForEmailParse"("CompanyId" integer, "OrderNumber" varchar, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)
            AND o."Company_ID" = ($1->>''CompanyId'')::integer AND o."PO_No" = ($1->>''OrderNumber'')',
        jsonb_build_object('CompanyId', "CompanyId", 'OrderNumber', "OrderNumber"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"Purchase_Request_Order_ID"')
$$;

CREATE FUNCTION "Purchase_Request_Order_GetForEmailParseByFromEmail"("ForEmail" varchar, "CompanyId" integer, "OrderNumber" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)
            AND o."Company_ID" = ($1->>''CompanyId'')::integer AND o."PO_No" = ($1->>''OrderNumber'')
            AND lower(($1->>''ForEmail'')) IN (lower(o."Supplier_Email"), lower(s."Email"), lower(s."ContactEmail"))',
        jsonb_build_object('ForEmail', "ForEmail", 'CompanyId', "CompanyId", 'OrderNumber', "OrderNumber"), "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection",
        "DefaultOrder" => '"Purchase_Request_Order_ID"')
$$;

-- Whether an order is in a PurchaseOrderStatusGroup (the order lists' status search), by the group's
-- name: Open, Approved, EditedNotApproved (a pending revision), Closed, CancelledOrder, Rejected,
-- PartiallyReceived, ApprovedUnreceived, Sent, Unsent, InApprovalProcess, PartiallyApproved...
-- (an approval given, forwarded or not), Edited (a revision), CancelledRequisition, ClosedCompleted,
-- ClosedIncompleted, ForwarderForFirstApproval (none given yet), NotApproved, ManuallyCompleted
-- (invoicing), SavedOrInApprovalProcess and Sent... by whether the supplier saw, printed, accepted or
-- rejected it.
CREATE FUNCTION "Purchase_Request_Order_InStatusGroup"("Group" integer, o "Purchase_Request_Order") RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT CASE "Group"
        WHEN 1 THEN o."Status" IN (4, 5, 6) WHEN 2 THEN o."Status" = 1 AND o."CurrentApprovalRuleStepId" IS NULL
        WHEN 3 THEN o."Status" BETWEEN 4 AND 8 WHEN 4 THEN o."EditStatus" = 2 WHEN 5 THEN o."Status" IN (7, 8)
        WHEN 6 THEN o."Status" = 9 WHEN 7 THEN o."Status" = 2 WHEN 8 THEN o."Status" = 6 WHEN 9 THEN o."Status" IN (4, 5)
        WHEN 10 THEN o."Status" = 5 WHEN 11 THEN o."Status" = 4
        WHEN 12 THEN o."Status" IN (1, 3) AND o."CurrentApprovalRuleStepId" IS NOT NULL
        WHEN 13 THEN o."Status" = 3 AND approved.any WHEN 14 THEN o."EditParentID" IS NOT NULL WHEN 15 THEN o."Status" = 11
        WHEN 16 THEN o."Status" = 7 WHEN 17 THEN o."Status" = 8 WHEN 18 THEN o."Status" = 3 AND NOT approved.any
        WHEN 19 THEN o."Status" = 1 AND approved.any WHEN 20 THEN o."Status" IN (1, 2, 3)
        WHEN 21 THEN coalesce(o."IsInvoicingManuallyCompleted", false) WHEN 22 THEN o."Status" IN (1, 3)
        WHEN 23 THEN o."Status" = 5 AND NOT coalesce(o."Seen", false) WHEN 24 THEN o."Status" = 5 AND coalesce(o."Seen", false)
        WHEN 25 THEN o."Status" = 5 AND o."SupplierAcceptStatus" = 1 WHEN 26 THEN o."Status" = 5 AND o."SupplierAcceptStatus" = 4
        WHEN 27 THEN o."Status" = 5 AND o."SupplierAcceptStatus" = 5 END
    FROM (SELECT EXISTS (SELECT FROM "PurchaseOrderApproval" a WHERE a."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND a."Status" = 1) AS any) approved
$$;

-- The search values the order lists share, read from $1 (a missing or null one narrows nothing),
-- over the order (o), its company (co), supplier (s) and department (d): the order and requisition
-- numbers, the names of the requester, approver and forwardee (PersonName; with AllApproversInclude,
-- of any approver of the order too), supplier, department, company (its code, or part of its name),
-- delivery location, recipient
-- (Delivery_Name, as QvGoodsInwardsWithItems reads it) and the comments as parts of the text; the
-- authorised (OrderDate), delivery, budgeting and requested date ranges; the total range; the
-- status (Status) or status group (StatusGroup, Purchase_Request_Order_InStatusGroup); the supplier's
-- federal sunshine classification (FSRC, 0 none); the parent department; the requester and approver
-- (RequestedBy, AuthorizedBy: a user id, 0 none, or part of the name); a line's item name or
-- description, code, charge-to and item category.
CREATE FUNCTION "Purchase_Request_Order_Filter"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'true
            AND (($1->>''OrderNumber'') IS NULL OR o."PO_No" ILIKE ''%'' || ($1->>''OrderNumber'') || ''%'')
            AND (($1->>''RequisitionNumber'') IS NULL OR o."PR_No" ILIKE ''%'' || ($1->>''RequisitionNumber'') || ''%'')
            AND (($1->>''PersonName'') IS NULL OR concat_ws('' '', o."Requested_First_Name", o."Requested_Last_Name", o."Authorized_First_Name",
                o."Authorized_Last_Name", o."ForwardTo_First_Name", o."ForwardTo_Last_Name") ILIKE ''%'' || ($1->>''PersonName'') || ''%''
                OR coalesce(($1->>''AllApproversInclude'')::boolean, false) AND EXISTS (SELECT FROM "PurchaseOrderApproval" pa JOIN "User_Master" pu ON pu."User_Id" = pa."UserId"
                    WHERE pa."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND concat_ws('' '', pu."User_FirstName", pu."User_LastName") ILIKE ''%'' || ($1->>''PersonName'') || ''%''))
            AND (coalesce($1->>''RequestedBy'', ''0'') IN (''0'', '''') OR CASE WHEN $1->>''RequestedBy'' ~ ''^[0-9]+$''
                THEN o."Requested_By" = ($1->>''RequestedBy'')::integer
                ELSE concat_ws('' '', o."Requested_First_Name", o."Requested_Last_Name") ILIKE ''%'' || ($1->>''RequestedBy'') || ''%'' END)
            AND (coalesce($1->>''AuthorizedBy'', ''0'') IN (''0'', '''') OR CASE WHEN $1->>''AuthorizedBy'' ~ ''^[0-9]+$''
                THEN o."Authorized_By" = ($1->>''AuthorizedBy'')::integer
                ELSE concat_ws('' '', o."Authorized_First_Name", o."Authorized_Last_Name") ILIKE ''%'' || ($1->>''AuthorizedBy'') || ''%'' END)
            AND (($1->>''SupplierName'') IS NULL OR o."Supplier_Name" ILIKE ''%'' || ($1->>''SupplierName'') || ''%'')
            AND (($1->>''DepartmentName'') IS NULL OR o."Department_Name" ILIKE ''%'' || ($1->>''DepartmentName'') || ''%'')
            AND (($1->>''CompanyName'') IS NULL OR co."Code" = ($1->>''CompanyName'') OR co."Name" ILIKE ''%'' || ($1->>''CompanyName'') || ''%'')
            AND (($1->>''DeliveryLocationName'') IS NULL OR (SELECT l."Name" FROM "DeliveryLocation" l WHERE l."Id" = o."Delivery_ID") ILIKE ''%'' || ($1->>''DeliveryLocationName'') || ''%'')
            AND (($1->>''Recipient'') IS NULL OR o."Delivery_Name" ILIKE ''%'' || ($1->>''Recipient'') || ''%'')
            AND (($1->>''InternalComments'') IS NULL OR o."Comments" ILIKE ''%'' || ($1->>''InternalComments'') || ''%'')
            AND (($1->>''SupplierComments'') IS NULL OR o."SupplierComments" ILIKE ''%'' || ($1->>''SupplierComments'') || ''%'')
            AND (($1->>''OrderDateFrom'')::timestamp IS NULL OR o."Authorized_Date" >= ($1->>''OrderDateFrom'')::timestamp)
            AND (($1->>''OrderDateTo'')::timestamp IS NULL OR o."Authorized_Date" < ($1->>''OrderDateTo'')::timestamp + interval ''1 day'')
            AND (($1->>''DeliveryDateFrom'')::timestamp IS NULL OR o."Delivery_Date" >= ($1->>''DeliveryDateFrom'')::timestamp)
            AND (($1->>''DeliveryDateTo'')::timestamp IS NULL OR o."Delivery_Date" < ($1->>''DeliveryDateTo'')::timestamp + interval ''1 day'')
            AND (($1->>''BudgetDateFrom'')::timestamp IS NULL OR o."BudgetingDate" >= ($1->>''BudgetDateFrom'')::timestamp)
            AND (($1->>''BudgetDateTo'')::timestamp IS NULL OR o."BudgetingDate" < ($1->>''BudgetDateTo'')::timestamp + interval ''1 day'')
            AND (($1->>''RequestedOnDateFrom'')::timestamp IS NULL OR o."Requested_Date" >= ($1->>''RequestedOnDateFrom'')::timestamp)
            AND (($1->>''RequestedOnDateTo'')::timestamp IS NULL OR o."Requested_Date" < ($1->>''RequestedOnDateTo'')::timestamp + interval ''1 day'')
            AND (($1->>''OrderTotalFrom'')::numeric IS NULL OR o."Order_total" >= ($1->>''OrderTotalFrom'')::numeric)
            AND (($1->>''OrderTotalTo'')::numeric IS NULL OR o."Order_total" <= ($1->>''OrderTotalTo'')::numeric)
            AND (($1->>''Status'')::integer IS NULL OR o."Status" = ($1->>''Status'')::integer)
            AND (($1->>''StatusGroup'')::integer IS NULL OR "Purchase_Request_Order_InStatusGroup"(($1->>''StatusGroup'')::integer, o))
            AND (coalesce(($1->>''FSRC'')::integer, 0) = 0 OR s."FederalSunshineReportingClasification" = ($1->>''FSRC'')::integer)
            AND (($1->>''ParentDepartmentId'')::integer IS NULL OR d."ParentId" = ($1->>''ParentDepartmentId'')::integer)
            AND (($1->>''ProductName'') IS NULL AND ($1->>''ProductCode'') IS NULL AND ($1->>''ChargeToName'') IS NULL
                AND ($1->>''CategoryId'')::integer IS NULL
                OR EXISTS (SELECT FROM "PurchaseRequestOrderItem" i LEFT JOIN "Item" it ON it."Item_ID" = i."ItemId" LEFT JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
                    WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
                    AND (($1->>''ProductName'') IS NULL OR concat_ws('' '', it."Item_Name", i."Description") ILIKE ''%'' || ($1->>''ProductName'') || ''%'')
                    AND (($1->>''ProductCode'') IS NULL OR i."Code" ILIKE ''%'' || ($1->>''ProductCode'') || ''%'')
                    AND (($1->>''ChargeToName'') IS NULL OR ct."Name" ILIKE ''%'' || ($1->>''ChargeToName'') || ''%'')
                    AND (($1->>''CategoryId'')::integer IS NULL OR EXISTS (SELECT FROM "ItemCategory" ic WHERE ic."ItemId" = i."ItemId"
                        AND ic."CategoryId" = ($1->>''CategoryId'')::integer))))' $f$;

-- The order rows of the order query objects (qvOrderAuditTrail, qvPurchaseRequestRequsition,
-- qvOrderApproval): an order's figures (invoiced on invoices not deleted, and on approved ones;
-- quantities ordered and received; accrued: received, not invoiced), currency, supplier, department,
-- company, terms, delivery, the names of who requested, authorised, rejected, cancelled it and to whom
-- it was forwarded, its lines' charge-tos and the last goods received; "Columns" and "Joins" add
-- their own. The order is o, its company co, department d and supplier s, as
-- Purchase_Request_Order_Filter reads them.
CREATE FUNCTION "qvOrder_Select"("Columns" text, "Joins" text) RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT o."Purchase_Request_Order_ID", o."PO_No", o."PR_No", o."Status", o."Order_total",
            inv.total AS "TotalInvoiced", inv.approved AS "TotalInvoicedApproved", cu."ThreeLetterCode", cu."Symbol" AS "Currency_Symbol",
            cu."Name" AS "CurrencyName", o."Currency_Conv_Rate", o."Supplier_Name", s."Code" AS "SupplierCode", o."Supplier_Phone",
            o."Supplier_Address", o."Supplier_Email", s."ContactName" AS "Supplier_Contact_Name", s."ContactEmail" AS "Supplier_Contact_Email",
            s."ContactPhone" AS "Supplier_Contact_Phone", s."ContactPhone" AS "SupplierContactPhone", s."Comment" AS "Supplier_Comment", o."SupplierComments", o."Supplier_FAO", o."Department_Name" AS "Department_name",
            d."Code" AS "Department_Code", d."Location" AS "Department_Location", co."Code" AS "CompanyCode", co."Name" AS "Company_Name",
            co."Address" AS "Company_Address", co."Phone" AS "Company_Phone", co."Email" AS "Company_Email", co."StartOfFinancialYear",
            coalesce(o."Terms", tm."Name") AS "Terms", o."Delivery_Name", o."Delivery_Address" AS "DeliveryAddress", o."Delivery_Phone",
            o."Delivery_PaidBy", o."Delivery_Date", o."Requested_Date",
            nullif(concat_ws('' '', o."Requested_First_Name", o."Requested_Last_Name"), '''') AS "RequestedBy", o."Authorized_Date",
            nullif(concat_ws('' '', o."Authorized_First_Name", o."Authorized_Last_Name"), '''') AS "AuthorizedBy", o."RejectedDate",
            nullif(concat_ws('' '', o."RejectedBy_First_Name", o."RejectedBy_Last_Name"), '''') AS "RejectedBy", o."Cancelled_Date",
            nullif(concat_ws('' '', o."Cancelled_First_Name", o."Cancelled_Last_Name"), '''') AS "CancelledBy",
            nullif(concat_ws('' '', o."ForwardTo_First_Name", o."ForwardTo_Last_Name"), '''') AS "ForwardTo", o."Comments",
            ln.ordered AS "TotalQuantityOrdered", ln.received AS "TotalQuantityReceived", ln.accrued AS "TotalAccrued",
            (SELECT max(r."ActionDate") FROM "PurchaseOrderReceiving" r WHERE r."PurchaseOrderId" = o."Purchase_Request_Order_ID" AND r."ActionType" = 1) AS "DateReceived",
            ln.charge AS "Charge_Name", ln.description AS "Charge_Description", s."FederalSunshineReportingClasification" AS "FSRC", o."Supplier_FAO" AS "Attn"' || "Columns" || '
        FROM "Purchase_Request_Order" o' || "Joins" || '
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        LEFT JOIN "Company" co ON co."Id" = o."Company_ID"
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN "Term" tm ON tm."Id" = o."TermId"
        LEFT JOIN LATERAL (SELECT sum(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100) AS total,
                sum(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100) FILTER (WHERE v."ApprovalStatus" = 2) AS approved
            FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
            WHERE ii."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND NOT v."IsDeleted") inv ON true
        LEFT JOIN LATERAL (SELECT coalesce(sum(i."Quantity"), 0) AS ordered, coalesce(sum(i."QuantityReceived"), 0) AS received,
                coalesce(sum(greatest(i."QuantityReceived" - coalesce((SELECT sum(ii."Quantity") FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
                    WHERE ii."PurchaseRequestOrderItemId" = i."Id" AND NOT v."IsDeleted"), 0), 0) * i."Price" * (100 - i."Discount") / 100), 0) AS accrued,
                string_agg(DISTINCT ct."Name", '', '') AS charge, string_agg(DISTINCT ct."Description", '', '') AS description
            FROM "PurchaseRequestOrderItem" i LEFT JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
            WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") ln ON true' $f$;

-- The current, not deleted orders the user may see (BySearchParameters), newest first, narrowed by
-- Purchase_Request_Order_Filter and by documents: DocumentName keeps those with a document (Object 23,
-- not archived) whose name holds the text, DocumentAttached true those with one and false those
-- without. Attributes and ArchivedStatus narrow nothing here (what they hold is not said by the code).
CREATE FUNCTION "Purchase_Request_Order_GetBySearchParameters"("UserId" integer, "OrderNumber" varchar, "RequisitionNumber" varchar,
    "PersonName" varchar, "ProductName" varchar, "ProductCode" varchar, "ChargeToName" varchar, "DeliveryLocationName" varchar,
    "OrderDateFrom" timestamp, "OrderDateTo" timestamp, "SupplierName" varchar, "DepartmentName" varchar, "CompanyName" varchar,
    "OrderTotalFrom" numeric, "OrderTotalTo" numeric, "Status" integer, "InternalComments" varchar, "SupplierComments" varchar,
    "FSRC" integer, "Recipient" varchar, "CategoryId" integer, "DeliveryDateFrom" timestamp, "DeliveryDateTo" timestamp,
    "ParentDepartmentId" integer, "DocumentName" varchar, "DocumentAttached" boolean, "Attributes" varchar, "ArchivedStatus" integer,
    "BudgetDateFrom" timestamp, "BudgetDateTo" timestamp, "RequestedOnDateFrom" timestamp, "RequestedOnDateTo" timestamp,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("Purchase_Request_Order_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4) AND ' || "Purchase_Request_Order_Visible"() || '
            AND ' || "Purchase_Request_Order_Filter"() || '
            AND (($1->>''DocumentName'') IS NULL AND ($1->>''DocumentAttached'') IS NULL
                OR EXISTS (SELECT FROM shared."Document" doc WHERE doc."Object" = 23 AND doc."ObjectId" = o."Purchase_Request_Order_ID" AND NOT doc."IsArchived"
                    AND (($1->>''DocumentName'') IS NULL OR doc."Name" ILIKE ''%'' || ($1->>''DocumentName'') || ''%'')) = coalesce(($1->>''DocumentAttached'')::boolean, true))',
        jsonb_build_object('UserId', "UserId", 'OrderNumber', "OrderNumber", 'RequisitionNumber', "RequisitionNumber", 'PersonName', "PersonName",
            'ProductName', "ProductName", 'ProductCode', "ProductCode", 'ChargeToName', "ChargeToName", 'DeliveryLocationName', "DeliveryLocationName",
            'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo", 'SupplierName', "SupplierName", 'DepartmentName', "DepartmentName",
            'CompanyName', "CompanyName", 'OrderTotalFrom', "OrderTotalFrom", 'OrderTotalTo', "OrderTotalTo", 'Status', "Status",
            'InternalComments', "InternalComments", 'SupplierComments', "SupplierComments", 'FSRC', "FSRC", 'Recipient', "Recipient",
            'CategoryId', "CategoryId", 'DeliveryDateFrom', "DeliveryDateFrom", 'DeliveryDateTo', "DeliveryDateTo", 'ParentDepartmentId', "ParentDepartmentId",
            'DocumentName', "DocumentName", 'DocumentAttached', "DocumentAttached", 'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo",
            'RequestedOnDateFrom', "RequestedOnDateFrom", 'RequestedOnDateTo', "RequestedOnDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '-"Purchase_Request_Order_ID"')
$$;

-- The search arguments of the order query objects' lists, for OpenPage's $1.
CREATE FUNCTION "qvOrder_Args"("UserId" integer, "OrderNumber" varchar, "RequisitionNumber" varchar, "PersonName" varchar,
    "ProductName" varchar, "ProductCode" varchar, "ChargeToName" varchar, "SupplierName" varchar, "DepartmentName" varchar,
    "DeliveryLocationName" varchar, "CompanyName" varchar, "OrderDateFrom" timestamp, "OrderDateTo" timestamp, "OrderTotalFrom" numeric,
    "OrderTotalTo" numeric, "Status" integer, "InternalComments" varchar, "SupplierComments" varchar, "FSRC" integer,
    "AllApproversInclude" boolean, "Recipient" varchar, "RequestedBy" text, "AuthorizedBy" text) RETURNS jsonb
LANGUAGE sql IMMUTABLE AS $$
    SELECT jsonb_build_object('UserId', "UserId", 'OrderNumber', "OrderNumber", 'RequisitionNumber', "RequisitionNumber", 'PersonName', "PersonName",
        'ProductName', "ProductName", 'ProductCode', "ProductCode", 'ChargeToName', "ChargeToName", 'SupplierName', "SupplierName",
        'DepartmentName', "DepartmentName", 'DeliveryLocationName', "DeliveryLocationName", 'CompanyName', "CompanyName",
        'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo", 'OrderTotalFrom', "OrderTotalFrom", 'OrderTotalTo', "OrderTotalTo",
        'StatusGroup', "Status", 'InternalComments', "InternalComments", 'SupplierComments', "SupplierComments", 'FSRC', "FSRC",
        'AllApproversInclude', "AllApproversInclude", 'Recipient', "Recipient", 'RequestedBy', "RequestedBy", 'AuthorizedBy', "AuthorizedBy")
$$;

-- qvPurchaseRequestRequsition (QvPurchaseRequestRequsition), BySearchParameters: the requisitions, orders
-- not authorised yet (PurchaseRequisition, RejectedPurchaseRequisition, Forwarded, CancelledRequisition),
-- current and not deleted, that the user may see, newest first, narrowed by Purchase_Request_Order_Filter.
CREATE FUNCTION "qvPurchaseRequestRequsition_GetBySearchParameters"("UserId" integer, "OrderNumber" varchar, "RequisitionNumber" varchar,
    "PersonName" varchar, "ProductName" varchar, "ProductCode" varchar, "ChargeToName" varchar, "SupplierName" varchar,
    "DepartmentName" varchar, "DeliveryLocationName" varchar, "CompanyName" varchar, "OrderDateFrom" timestamp, "OrderDateTo" timestamp,
    "OrderTotalFrom" numeric, "OrderTotalTo" numeric, "Status" integer, "InternalComments" varchar, "SupplierComments" varchar,
    "FSRC" integer, "AllApproversInclude" boolean, "Recipient" varchar, "RequestedBy" varchar, "AuthorizedBy" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvOrder_Select"('', '') || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)
            AND o."Status" IN (1, 2, 3, 11) AND ' || "Purchase_Request_Order_Visible"() || ' AND ' || "Purchase_Request_Order_Filter"(),
        "qvOrder_Args"("UserId", "OrderNumber", "RequisitionNumber", "PersonName", "ProductName", "ProductCode", "ChargeToName", "SupplierName",
            "DepartmentName", "DeliveryLocationName", "CompanyName", "OrderDateFrom", "OrderDateTo", "OrderTotalFrom", "OrderTotalTo", "Status",
            "InternalComments", "SupplierComments", "FSRC", "AllApproversInclude", "Recipient", "RequestedBy"::text, "AuthorizedBy"::text),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '-"Purchase_Request_Order_ID"')
$$;

-- qvOrderApproval (QvOrderApproval), BySearchParameters: a row per approval of each current order the
-- user may see (not deleted unless IncludeArchived), newest first, narrowed by
-- Purchase_Request_Order_Filter: its order's row (qvOrder_Select; its Department_name is the one
-- Department_Name column the entity reads, names matching without regard to case) and the approval's
-- rule (name, revision, process type), threshold, step (number, type), required approvers, approver,
-- date and status. Attributes narrow nothing here.
CREATE FUNCTION "qvOrderApproval_GetBySearchParameters"("UserId" integer, "OrderNumber" varchar, "RequisitionNumber" varchar,
    "PersonName" varchar, "ProductName" varchar, "ProductCode" varchar, "ChargeToName" varchar, "SupplierName" varchar,
    "DepartmentName" varchar, "DeliveryLocationName" varchar, "CompanyName" varchar, "OrderDateFrom" timestamp, "OrderDateTo" timestamp,
    "OrderTotalFrom" numeric, "OrderTotalTo" numeric, "Status" integer, "InternalComments" varchar, "SupplierComments" varchar,
    "FSRC" integer, "AllApproversInclude" boolean, "Recipient" varchar, "RequestedBy" integer, "AuthorizedBy" integer,
    "IncludeArchived" boolean, "Attributes" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvOrder_Select"(', ar."Name" AS "ApprovalRuleName", a."Threshold",
            ar."EditRevisionNumber" AS "ApprovalRuleVersion", ar."ProcessType" AS "ApprovalRuleType", a."StepNumber", st."StepType",
            a."NumberOfRequiredApprovers", nullif(concat_ws('' '', au."User_FirstName", au."User_LastName"), '''') AS "ApprovedByUserName",
            a."Date", a."Status" AS "ApprovalStatus", a."Id" AS "ApprovalId"',
            ' JOIN "PurchaseOrderApproval" a ON a."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
        LEFT JOIN "ApprovalRuleStep" st ON st."Id" = a."ApprovalRuleStepId"
        LEFT JOIN "ApprovalRule" ar ON ar."RuleID" = st."RuleId"
        LEFT JOIN "User_Master" au ON au."User_Id" = a."UserId"')
            || ' WHERE (NOT o."IsDeleted" OR coalesce(($1->>''IncludeArchived'')::boolean, false)) AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)
            AND ' || "Purchase_Request_Order_Visible"() || ' AND ' || "Purchase_Request_Order_Filter"(),
        "qvOrder_Args"("UserId", "OrderNumber", "RequisitionNumber", "PersonName", "ProductName", "ProductCode", "ChargeToName", "SupplierName",
            "DepartmentName", "DeliveryLocationName", "CompanyName", "OrderDateFrom", "OrderDateTo", "OrderTotalFrom", "OrderTotalTo", "Status",
            "InternalComments", "SupplierComments", "FSRC", "AllApproversInclude", "Recipient", "RequestedBy"::text, "AuthorizedBy"::text)
            || jsonb_build_object('IncludeArchived', "IncludeArchived"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"Date" DESC, -"ApprovalId"')
$$;

-- What qvOrdersNotInvoiced and qvOrdersNotInvoicedWithItems select and how they narrow: the authorised
-- orders (Unsent to ClosedIncomplete), current, not deleted unless IncludeArchived ('true' or '1'),
-- invoicing not completed by hand, with a line whose quantity is not all on invoices that are not
-- deleted, that the user may see; each value given narrows them: an invoice of the order whose
-- number holds the text, the order number, supplier, department and a line's charge-to as parts of
-- the text, the authorised date range (OrderDate) and OrdersInvoicableFrom, the order currency and
-- terms (0 none), the companies (ids, comma separated), the delivery and budgeting date ranges.
-- Amounts: the order's (OrderTotal, Invoiced on invoices not deleted, Uninvoiced the rest) and the
-- same in the base currency (OrdersTotal, InvoicedTotal, UninvoicedTotal); BudgetMonth is the budgeting
-- (else authorised) month, yyyy-mm. Attributes narrow nothing here and the ExpAtt columns (custom
-- attributes) are not given.
CREATE FUNCTION "qvOrdersNotInvoiced_Select"("Columns" text, "Joins" text) RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT o."Purchase_Request_Order_ID", o."PO_No", o."Supplier_Name", o."Order_total" AS "OrderTotal",
            round(o."Order_total" / rate.r, 2) AS "OrdersTotal", o."Authorized_Date", o."Department_Name", d."Code" AS "DepartmentCode",
            (SELECT string_agg(DISTINCT ct."Name", '', '') FROM "PurchaseRequestOrderItem" i JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
                WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID") AS "Charge_Name",
            coalesce(inv.total, 0) AS "Invoiced", round(coalesce(inv.total, 0) / rate.r, 2) AS "InvoicedTotal",
            o."Order_total" - coalesce(inv.total, 0) AS "Uninvoiced", round((o."Order_total" - coalesce(inv.total, 0)) / rate.r, 2) AS "UninvoicedTotal",
            cu."ThreeLetterCode", cu."Name" AS "CurrencyName", cu."Symbol" AS "Currency_Symbol", o."Currency_Conv_Rate", o."Comments",
            o."SupplierComments", EXISTS (SELECT FROM shared."ExternalReference" e WHERE e."Integration" = 8 AND e."Object" = 23
                AND e."ObjectId" = o."Purchase_Request_Order_ID") AS "FromPunchOut",
            o."Delivery_Date", o."IsDeleted" AS "IsDelete", to_char(coalesce(o."BudgetingDate", o."Authorized_Date"), ''YYYY-MM'') AS "BudgetMonth"'
        || "Columns" || '
        FROM "Purchase_Request_Order" o' || "Joins" || '
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        CROSS JOIN LATERAL (SELECT CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Currency_Conv_Rate" ELSE 1 END AS r) rate
        LEFT JOIN LATERAL (SELECT sum(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100) AS total FROM "InvoiceItem" ii
            JOIN "Invoice" v ON v."Id" = ii."InvoiceId" WHERE ii."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND NOT v."IsDeleted") inv ON true
        WHERE (NOT o."IsDeleted" OR lower(coalesce($1->>''IncludeArchived'', '''')) IN (''true'', ''1''))
            AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4) AND o."Status" BETWEEN 4 AND 8 AND NOT coalesce(o."IsInvoicingManuallyCompleted", false)
            AND EXISTS (SELECT FROM "PurchaseRequestOrderItem" i WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
                AND i."Quantity" > coalesce((SELECT sum(ii."Quantity") FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
                    WHERE ii."PurchaseRequestOrderItemId" = i."Id" AND NOT v."IsDeleted"), 0))
            AND ' || "Purchase_Request_Order_Visible"() || '
            AND (($1->>''InvoiceNumber'') IS NULL OR EXISTS (SELECT FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
                WHERE ii."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND NOT v."IsDeleted" AND v."Number" ILIKE ''%'' || ($1->>''InvoiceNumber'') || ''%''))
            AND (($1->>''OrderNumber'') IS NULL OR o."PO_No" ILIKE ''%'' || ($1->>''OrderNumber'') || ''%'')
            AND (($1->>''SupplierName'') IS NULL OR o."Supplier_Name" ILIKE ''%'' || ($1->>''SupplierName'') || ''%'')
            AND (($1->>''DepartmentName'') IS NULL OR o."Department_Name" ILIKE ''%'' || ($1->>''DepartmentName'') || ''%'')
            AND (($1->>''ChargeToName'') IS NULL OR EXISTS (SELECT FROM "PurchaseRequestOrderItem" i JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
                WHERE i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND ct."Name" ILIKE ''%'' || ($1->>''ChargeToName'') || ''%''))
            AND (($1->>''OrderDateFrom'')::timestamp IS NULL OR o."Authorized_Date" >= ($1->>''OrderDateFrom'')::timestamp)
            AND (($1->>''OrderDateTo'')::timestamp IS NULL OR o."Authorized_Date" < ($1->>''OrderDateTo'')::timestamp + interval ''1 day'')
            AND (($1->>''OrdersInvoicableFrom'')::timestamp IS NULL OR o."Authorized_Date" >= ($1->>''OrdersInvoicableFrom'')::timestamp)
            AND (coalesce(($1->>''CurrencyId'')::integer, 0) = 0 OR o."OrderCurrencyId" = ($1->>''CurrencyId'')::integer)
            AND (coalesce(($1->>''TermId'')::integer, 0) = 0 OR o."TermId" = ($1->>''TermId'')::integer)
            AND (coalesce($1->>''CompanyId'', '''') = '''' OR o."Company_ID" = ANY (string_to_array($1->>''CompanyId'', '','')::integer[]))
            AND (($1->>''DeliveryDateFrom'')::timestamp IS NULL OR o."Delivery_Date" >= ($1->>''DeliveryDateFrom'')::timestamp)
            AND (($1->>''DeliveryDateTo'')::timestamp IS NULL OR o."Delivery_Date" < ($1->>''DeliveryDateTo'')::timestamp + interval ''1 day'')
            AND (($1->>''BudgetDateFrom'')::timestamp IS NULL OR o."BudgetingDate" >= ($1->>''BudgetDateFrom'')::timestamp)
            AND (($1->>''BudgetDateTo'')::timestamp IS NULL OR o."BudgetingDate" < ($1->>''BudgetDateTo'')::timestamp + interval ''1 day'')' $f$;

-- QvOrdersNotInvoicedCollection (with the user and OrdersInvoicableFrom alone, or all the values).
CREATE FUNCTION "qvOrdersNotInvoiced_GetBySearchParameters"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "OrdersInvoicableFrom" timestamp DEFAULT NULL,
    "InvoiceNumber" varchar DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL, "OrderDateFrom" timestamp DEFAULT NULL,
    "OrderDateTo" timestamp DEFAULT NULL, "CurrencyId" integer DEFAULT NULL, "SupplierName" varchar DEFAULT NULL,
    "DepartmentName" varchar DEFAULT NULL, "ChargeToName" varchar DEFAULT NULL, "CompanyId" varchar DEFAULT NULL,
    "TermId" integer DEFAULT NULL, "DeliveryDateFrom" timestamp DEFAULT NULL, "DeliveryDateTo" timestamp DEFAULT NULL,
    "IncludeArchived" varchar DEFAULT NULL, "BudgetDateFrom" timestamp DEFAULT NULL, "BudgetDateTo" timestamp DEFAULT NULL,
    "Attributes" varchar DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvOrdersNotInvoiced_Select"('', ''),
        jsonb_build_object('UserId', "UserId", 'OrdersInvoicableFrom', "OrdersInvoicableFrom", 'InvoiceNumber', "InvoiceNumber",
            'OrderNumber', "OrderNumber", 'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo", 'CurrencyId', "CurrencyId",
            'SupplierName', "SupplierName", 'DepartmentName', "DepartmentName", 'ChargeToName', "ChargeToName", 'CompanyId', "CompanyId",
            'TermId', "TermId", 'DeliveryDateFrom', "DeliveryDateFrom", 'DeliveryDateTo', "DeliveryDateTo", 'IncludeArchived', "IncludeArchived",
            'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '"PO_No"')
$$;

-- QvOrdersNotInvoicedWithItemsCollection: a row per line of those orders, with the line's price,
-- quantity, total, charge-to, description, unit, received, remaining, received not invoiced (IRNI),
-- invoiced and not invoiced quantities, rounded to NumberOfDecimals, its department's code and its
-- general ledger (item account's, else item's, else department's). TableDateFormat formats nothing here.
CREATE FUNCTION "qvOrdersNotInvoicedWithItems_GetBySearchParameters"("UserId" integer, "PageNumber" integer, "RowsPerPage" integer,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1, "OrdersInvoicableFrom" timestamp DEFAULT NULL,
    "InvoiceNumber" varchar DEFAULT NULL, "OrderNumber" varchar DEFAULT NULL, "OrderDateFrom" timestamp DEFAULT NULL,
    "OrderDateTo" timestamp DEFAULT NULL, "CurrencyId" integer DEFAULT NULL, "SupplierName" varchar DEFAULT NULL,
    "DepartmentName" varchar DEFAULT NULL, "ChargeToName" varchar DEFAULT NULL, "CompanyId" varchar DEFAULT NULL,
    "TermId" integer DEFAULT NULL, "NumberOfDecimals" integer DEFAULT 2, "DeliveryDateFrom" timestamp DEFAULT NULL,
    "DeliveryDateTo" timestamp DEFAULT NULL, "IncludeArchived" varchar DEFAULT NULL, "BudgetDateFrom" timestamp DEFAULT NULL,
    "BudgetDateTo" timestamp DEFAULT NULL, "Attributes" varchar DEFAULT NULL, "TableDateFormat" varchar DEFAULT NULL,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvOrdersNotInvoiced_Select"(', round(i."Price", dec.n) AS "ItemPrice", round(i."Quantity", dec.n) AS "Item_Qty",
            round(i."Quantity" * i."Price" * (100 - i."Discount") / 100, dec.n) AS "ItemTotal", ict."Name" AS "Item_ChargeToName",
            i."Description" AS "ItemDescription", i."UnitOfMeasure" AS "ItemUnitOfMeasure", round(i."QuantityReceived", dec.n) AS "ItemReceived",
            round(greatest(i."Quantity" - i."QuantityReceived", 0), dec.n) AS "ItemRemaining",
            round(greatest(i."QuantityReceived" - iq.q, 0), dec.n) AS "IRNI", round(iq.q, dec.n) AS "ItemInvoiced",
            round(greatest(i."Quantity" - iq.q, 0), dec.n) AS "ItemUninvoiced", d."Code" AS "Department_Code",
            coalesce(gia."Code", git."Code", gd."Code") AS "GLCode", i."Position" AS "ItemPosition", i."Id" AS "ItemId"',
            ' JOIN "PurchaseRequestOrderItem" i ON i."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
        CROSS JOIN LATERAL (SELECT coalesce(($1->>''NumberOfDecimals'')::integer, 2) AS n) dec
        CROSS JOIN LATERAL (SELECT coalesce((SELECT sum(ii."Quantity") FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
            WHERE ii."PurchaseRequestOrderItemId" = i."Id" AND NOT v."IsDeleted"), 0) AS q) iq
        LEFT JOIN "ChargeTo" ict ON ict."Id" = i."ChargeToId"
        LEFT JOIN "Item" it ON it."Item_ID" = i."ItemId"
        LEFT JOIN "ItemAccount" ia ON ia."Id" = it."ItemAccountId"
        LEFT JOIN "GeneralLedger" gia ON gia."Id" = ia."GeneralLedgerId"
        LEFT JOIN "GeneralLedger" git ON git."Id" = it."GeneralLedgerId"
        LEFT JOIN "Department" dd ON dd."Id" = o."Department_ID"
        LEFT JOIN "GeneralLedger" gd ON gd."Id" = dd."GeneralLedgerId"'),
        jsonb_build_object('UserId', "UserId", 'OrdersInvoicableFrom', "OrdersInvoicableFrom", 'InvoiceNumber', "InvoiceNumber",
            'OrderNumber', "OrderNumber", 'OrderDateFrom', "OrderDateFrom", 'OrderDateTo', "OrderDateTo", 'CurrencyId', "CurrencyId",
            'SupplierName', "SupplierName", 'DepartmentName', "DepartmentName", 'ChargeToName', "ChargeToName", 'CompanyId', "CompanyId",
            'TermId', "TermId", 'NumberOfDecimals', "NumberOfDecimals", 'DeliveryDateFrom', "DeliveryDateFrom", 'DeliveryDateTo', "DeliveryDateTo",
            'IncludeArchived', "IncludeArchived", 'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW("PO_No", "ItemPosition", "ItemId")')
$$;

-- The line rows of the order query objects with items (qvPurchaseRequestOrderWithItems,
-- qvPurchaseRequestRequsitionWithItems): a row per line (i) of an order (o, with co, d and s as
-- Purchase_Request_Order_Filter reads them): the order's numbers, revision, status, totals (also in
-- the base currency, invoiced on invoices not deleted and on approved ones), currencies, supplier,
-- department, company, terms, delivery, names and comments; the line's position, descriptions (its
-- own, its item's, its supplier item's), code, price, discount, quantities, unit, total (also in the
-- base currency), charge-to, tax code, general ledger (item account's, else item's, else department's),
-- item category and master category, the values of the line it was revised from (Initial...), and
-- what was received and not invoiced (TotalAccrued); BudgetMonth is the budgeting (else authorised)
-- month, yyyy-mm. The ExpAtt columns (custom attributes) are not given.
CREATE FUNCTION "qvOrderWithItems_Select"() RETURNS text
LANGUAGE sql IMMUTABLE AS $f$ SELECT 'SELECT o."Purchase_Request_Order_ID" AS "PurchaseRequestOrderId", o."PO_No" AS "PurchaseOrderNumber",
            o."PR_No" AS "PurchaseRequisitionNumber", o."EditRevisionNumber", o."Status", o."Seen", o."Order_total" AS "OrderTotal",
            cu."ThreeLetterCode", cu."Symbol" AS "CurrencySymbol", o."Currency_Conv_Rate" AS "CurrencyConvRate", cu."Name" AS "CurrencyName",
            o."Supplier_Name" AS "SupplierName", s."Code" AS "SupplierCode", o."Supplier_Phone" AS "SupplierPhone", o."Supplier_Address",
            o."Supplier_Email", s."ContactName" AS "Supplier_Contact_Name", s."ContactEmail" AS "Supplier_Contact_Email",
            s."ContactPhone" AS "SupplierContactPhone", s."Comment" AS "Supplier_Comment", o."Supplier_FAO" AS "SupplierFAO", o."Supplier_FAO" AS "Attn",
            ct."Name" AS "ChargeTo", ct."Name" AS "Charge_Name", ct."Description" AS "Charge_Description", o."Department_Name" AS "DepartmentName",
            d."Location" AS "Department_Location", d."Code" AS "Department_Code", co."Code" AS "CompanyCode", o."Company_ID" AS "CompanyId",
            co."Name" AS "Company_Name", co."Address" AS "Company_Address", co."Phone" AS "Company_Phone", co."Email" AS "Company_Email",
            co."StartOfFinancialYear", coalesce(o."Terms", tm."Name") AS "TermName", o."Delivery_Name" AS "DeliveryName",
            o."Delivery_Address" AS "DeliveryAddress", o."Delivery_Phone" AS "DeliveryPhone", o."Delivery_PaidBy" AS "DeliveryPaidBy",
            o."Delivery_Date" AS "DateDelivered", o."Requested_Date" AS "DateRequested",
            nullif(concat_ws('' '', o."Requested_First_Name", o."Requested_Last_Name"), '''') AS "RequestedBy", o."Authorized_Date" AS "DateAuthorized",
            nullif(concat_ws('' '', o."Authorized_First_Name", o."Authorized_Last_Name"), '''') AS "AuthorizedBy", o."RejectedDate" AS "DateRejected",
            nullif(concat_ws('' '', o."RejectedBy_First_Name", o."RejectedBy_Last_Name"), '''') AS "RejectedBy", o."Cancelled_Date" AS "DateCancelled",
            nullif(concat_ws('' '', o."Cancelled_First_Name", o."Cancelled_Last_Name"), '''') AS "CancelledBy",
            nullif(concat_ws('' '', o."ForwardTo_First_Name", o."ForwardTo_Last_Name"), '''') AS "ForwardTo", o."Comments" AS "Notes",
            o."SupplierComments" AS "SupplierNotes", i."Position" AS "ItemPosition", i."Description" AS "LineItemDescription",
            it."Item_Description" AS "ItemDescription", si."Description" AS "SupplierItemDescription", i."Code" AS "ItemCode", i."Price" AS "ItemPrice",
            i."Discount" AS "ItemDiscount", i."Quantity" AS "ItemQuantityOrdered", i."QuantityReceived" AS "ItemQuantityReceived",
            i."UnitOfMeasure" AS "ItemUnitOfMeasure", round(i."Quantity" * i."Price" * (100 - i."Discount") / 100, 2) AS "ItemTotal",
            round(i."Quantity" * i."Price" * (100 - i."Discount") / 100 / rate.r, 2) AS "ItemTotalBaseCurrency",
            coalesce(pi."Price", i."Price") AS "InitialItemPrice", coalesce(pi."Discount", i."Discount") AS "InitialItemDiscount",
            coalesce(pi."Quantity", i."Quantity") AS "InitialItemQty",
            round(coalesce(pi."Quantity", i."Quantity") * coalesce(pi."Price", i."Price") * (100 - coalesce(pi."Discount", i."Discount")) / 100, 2) AS "InitialItemTotal",
            round(greatest(i."QuantityReceived" - iq.q, 0) * i."Price" * (100 - i."Discount") / 100, 2) AS "TotalAccrued",
            s."FederalSunshineReportingClasification" AS "FSRC", cat."Name" AS "CategoryName", cat."Code" AS "CategoryCode", mc."Name" AS "MasterCategory",
            coalesce(gia."Code", git."Code", gd."Code") AS "GLCode", round(o."Order_total" / rate.r, 2) AS "Order_total_base_currency",
            inv.total AS "TotaInvoiced", inv.approved AS "TotalInvoicedApproved",
            to_char(coalesce(o."BudgetingDate", o."Authorized_Date"), ''YYYY-MM'') AS "BudgetMonth", o."Base_Currency", o."Base_Currency_Symbol",
            bc."ThreeLetterCode" AS "BaseCurrencyThreeLetterCode", tx."Code" AS "TaxCode", i."Id" AS "ItemId"
        FROM "PurchaseRequestOrderItem" i
        JOIN "Purchase_Request_Order" o ON o."Purchase_Request_Order_ID" = i."PurchaseRequestOrderId"
        LEFT JOIN "PurchaseRequestOrderItem" pi ON pi."Id" = i."PreviousRevisionId"
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        LEFT JOIN "Currency" bc ON bc."Id" = o."BaseCurrencyId"
        LEFT JOIN "Company" co ON co."Id" = o."Company_ID"
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN "Term" tm ON tm."Id" = o."TermId"
        LEFT JOIN "ChargeTo" ct ON ct."Id" = i."ChargeToId"
        LEFT JOIN "Tax" tx ON tx."Id" = i."TaxId"
        LEFT JOIN "Item" it ON it."Item_ID" = i."ItemId"
        LEFT JOIN "ItemAccount" ia ON ia."Id" = it."ItemAccountId"
        LEFT JOIN "GeneralLedger" gia ON gia."Id" = ia."GeneralLedgerId"
        LEFT JOIN "GeneralLedger" git ON git."Id" = it."GeneralLedgerId"
        LEFT JOIN "GeneralLedger" gd ON gd."Id" = d."GeneralLedgerId"
        LEFT JOIN LATERAL (SELECT x."Description" FROM "SupplierItem" x WHERE x."ItemId" = i."ItemId" AND x."SupplierId" = o."Supplier_ID"
            AND NOT x."IsDeleted" ORDER BY x."Id" LIMIT 1) si ON true
        LEFT JOIN LATERAL (SELECT c.* FROM "ItemCategory" ic JOIN "Category" c ON c."Id" = ic."CategoryId" WHERE ic."ItemId" = i."ItemId"
            ORDER BY ic."Id" LIMIT 1) cat ON true
        LEFT JOIN "Category" mc ON mc."Id" = cat."ParentId"
        CROSS JOIN LATERAL (SELECT CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Currency_Conv_Rate" ELSE 1 END AS r) rate
        CROSS JOIN LATERAL (SELECT coalesce((SELECT sum(ii."Quantity") FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
            WHERE ii."PurchaseRequestOrderItemId" = i."Id" AND NOT v."IsDeleted"), 0) AS q) iq
        LEFT JOIN LATERAL (SELECT sum(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100) AS total,
                sum(ii."Quantity" * ii."Price" * (100 - ii."Discount") / 100) FILTER (WHERE v."ApprovalStatus" = 2) AS approved
            FROM "InvoiceItem" ii JOIN "Invoice" v ON v."Id" = ii."InvoiceId"
            WHERE ii."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID" AND NOT v."IsDeleted") inv ON true' $f$;

-- qvPurchaseRequestRequsitionWithItems (QvPurchaseRequestRequsitionWithItems), BySearchParameters: the
-- lines of the requisitions qvPurchaseRequestRequsition_GetBySearchParameters lists. Attributes narrow
-- nothing here.
CREATE FUNCTION "qvPurchaseRequestRequsitionWithItems_GetBySearchParameters"("UserId" integer, "OrderNumber" varchar, "RequisitionNumber" varchar,
    "PersonName" varchar, "ProductName" varchar, "ChargeToName" varchar, "SupplierName" varchar, "DepartmentName" varchar,
    "DeliveryLocationName" varchar, "CompanyName" varchar, "OrderDateFrom" timestamp, "OrderDateTo" timestamp, "OrderTotalFrom" numeric,
    "OrderTotalTo" numeric, "Status" integer, "InternalComments" varchar, "SupplierComments" varchar, "FSRC" integer,
    "AllApproversInclude" boolean, "Recipient" varchar, "RequestedBy" varchar, "AuthorizedBy" varchar, "Attributes" varchar,
    "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1,
    OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvOrderWithItems_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)
            AND o."Status" IN (1, 2, 3, 11) AND ' || "Purchase_Request_Order_Visible"() || ' AND ' || "Purchase_Request_Order_Filter"(),
        "qvOrder_Args"("UserId", "OrderNumber", "RequisitionNumber", "PersonName", "ProductName", NULL, "ChargeToName", "SupplierName",
            "DepartmentName", "DeliveryLocationName", "CompanyName", "OrderDateFrom", "OrderDateTo", "OrderTotalFrom", "OrderTotalTo", "Status",
            "InternalComments", "SupplierComments", "FSRC", "AllApproversInclude", "Recipient", "RequestedBy"::text, "AuthorizedBy"::text),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW(-"PurchaseRequestOrderId", "ItemPosition", "ItemId")')
$$;

-- qvPurchaseRequestOrderWithItems (QvPurchaseRequestOrderWithItem), BySearchParameters: the lines of the
-- current orders the user may see (not deleted), newest order first, narrowed by
-- Purchase_Request_Order_Filter and by documents (DocumentName, DocumentAttached as in
-- Purchase_Request_Order_GetBySearchParameters), the master category of a line's item
-- (MasterCategoryId: its category or that category's parent) and the supplier's code (SupplierDefaultCode,
-- part of the text). Attributes, ArchivedStatus, IsOriginalItemIncludedInReport and TableDateFormat
-- narrow nothing here.
CREATE FUNCTION "qvPurchaseRequestOrderWithItems_GetBySearchParameters"("UserId" integer, "OrderNumber" varchar, "RequisitionNumber" varchar,
    "PersonName" varchar, "ProductName" varchar, "ChargeToName" varchar, "SupplierName" varchar, "DepartmentName" varchar,
    "DeliveryLocationName" varchar, "CompanyName" varchar, "OrderDateFrom" timestamp, "OrderDateTo" timestamp, "OrderTotalFrom" numeric,
    "OrderTotalTo" numeric, "Status" integer, "InternalComments" varchar, "SupplierComments" varchar, "FSRC" integer,
    "AllApproversInclude" boolean, "Recipient" varchar, "RequestedBy" integer, "AuthorizedBy" integer, "CategoryId" integer,
    "DeliveryDateFrom" timestamp, "DeliveryDateTo" timestamp, "ParentDepartmentId" integer, "ProductCode" varchar, "DocumentName" varchar,
    "DocumentAttached" boolean, "Attributes" varchar, "ArchivedStatus" integer, "BudgetDateFrom" timestamp, "BudgetDateTo" timestamp,
    "RequestedOnDateFrom" timestamp, "RequestedOnDateTo" timestamp, "SupplierDefaultCode" varchar, "IsOriginalItemIncludedInReport" boolean,
    "MasterCategoryId" integer, "TableDateFormat" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvOrderWithItems_Select"() || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)
            AND ' || "Purchase_Request_Order_Visible"() || ' AND ' || "Purchase_Request_Order_Filter"() || '
            AND (($1->>''MasterCategoryId'')::integer IS NULL OR ($1->>''MasterCategoryId'')::integer IN (cat."Id", cat."ParentId"))
            AND (($1->>''SupplierDefaultCode'') IS NULL OR s."Code" ILIKE ''%'' || ($1->>''SupplierDefaultCode'') || ''%'')
            AND (($1->>''DocumentName'') IS NULL AND ($1->>''DocumentAttached'') IS NULL
                OR EXISTS (SELECT FROM shared."Document" doc WHERE doc."Object" = 23 AND doc."ObjectId" = o."Purchase_Request_Order_ID" AND NOT doc."IsArchived"
                    AND (($1->>''DocumentName'') IS NULL OR doc."Name" ILIKE ''%'' || ($1->>''DocumentName'') || ''%'')) = coalesce(($1->>''DocumentAttached'')::boolean, true))',
        "qvOrder_Args"("UserId", "OrderNumber", "RequisitionNumber", "PersonName", "ProductName", "ProductCode", "ChargeToName", "SupplierName",
            "DepartmentName", "DeliveryLocationName", "CompanyName", "OrderDateFrom", "OrderDateTo", "OrderTotalFrom", "OrderTotalTo", "Status",
            "InternalComments", "SupplierComments", "FSRC", "AllApproversInclude", "Recipient", "RequestedBy"::text, "AuthorizedBy"::text)
            || jsonb_build_object('CategoryId', "CategoryId", 'DeliveryDateFrom', "DeliveryDateFrom", 'DeliveryDateTo', "DeliveryDateTo",
                'ParentDepartmentId', "ParentDepartmentId", 'DocumentName', "DocumentName", 'DocumentAttached', "DocumentAttached",
                'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo", 'RequestedOnDateFrom', "RequestedOnDateFrom",
                'RequestedOnDateTo', "RequestedOnDateTo", 'SupplierDefaultCode', "SupplierDefaultCode", 'MasterCategoryId', "MasterCategoryId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => 'ROW(-"PurchaseRequestOrderId", "ItemPosition", "ItemId")')
$$;

-- qvPurchaseRequestOrder (QvPurchaseRequestOrder), BySearchParameters: the current orders the user may
-- see (not deleted), newest first, narrowed as qvPurchaseRequestOrderWithItems narrows their lines: an
-- order's row (qvOrder_Select) with its revision, whether the supplier saw it, its tax, the approved
-- invoices and its total in the base currency, its budgeting (else authorised) month, yyyy-mm, and its
-- base currency. Attributes, ArchivedStatus and TableDateFormat narrow nothing here and the ExpAtt
-- columns (custom attributes) are not given.
CREATE FUNCTION "qvPurchaseRequestOrder_GetBySearchParameters"("UserId" integer, "OrderNumber" varchar, "RequisitionNumber" varchar,
    "PersonName" varchar, "ProductName" varchar, "ProductCode" varchar, "ChargeToName" varchar, "SupplierName" varchar, "DepartmentName" varchar,
    "DeliveryLocationName" varchar, "CompanyName" varchar, "OrderDateFrom" timestamp, "OrderDateTo" timestamp, "OrderTotalFrom" numeric,
    "OrderTotalTo" numeric, "Status" integer, "InternalComments" varchar, "SupplierComments" varchar, "FSRC" integer,
    "AllApproversInclude" boolean, "Recipient" varchar, "RequestedBy" integer, "AuthorizedBy" integer, "CategoryId" integer,
    "DeliveryDateFrom" timestamp, "DeliveryDateTo" timestamp, "ParentDepartmentId" integer, "DocumentName" varchar,
    "DocumentAttached" boolean, "Attributes" varchar, "ArchivedStatus" integer, "BudgetDateFrom" timestamp, "BudgetDateTo" timestamp,
    "RequestedOnDateFrom" timestamp, "RequestedOnDateTo" timestamp, "SupplierDefaultCode" varchar, "MasterCategoryId" integer,
    "TableDateFormat" varchar, "PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT * FROM "OpenPage"("qvOrder_Select"(', o."EditRevisionNumber", o."Seen", o."OrderTax", o."IsDeleted" AS "IsDelete",
            round(inv.approved / CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Currency_Conv_Rate" ELSE 1 END, 2) AS "TotalInvoicedApprovedBaseCurrency",
            round(o."Order_total" / CASE WHEN o."Currency_Conv_Rate" <> 0 THEN o."Currency_Conv_Rate" ELSE 1 END, 2) AS "Order_total_base_currency",
            to_char(coalesce(o."BudgetingDate", o."Authorized_Date"), ''YYYY-MM'') AS "BudgetMonth", o."Base_Currency", o."Base_Currency_Symbol"', '')
            || ' WHERE NOT o."IsDeleted" AND coalesce(o."EditStatus", 1) NOT IN (2, 3, 4)
            AND ' || "Purchase_Request_Order_Visible"() || ' AND ' || "Purchase_Request_Order_Filter"() || '
            AND (($1->>''MasterCategoryId'')::integer IS NULL OR EXISTS (SELECT FROM "PurchaseRequestOrderItem" mi JOIN "ItemCategory" mic ON mic."ItemId" = mi."ItemId"
                JOIN "Category" mcat ON mcat."Id" = mic."CategoryId" WHERE mi."PurchaseRequestOrderId" = o."Purchase_Request_Order_ID"
                AND ($1->>''MasterCategoryId'')::integer IN (mcat."Id", mcat."ParentId")))
            AND (($1->>''SupplierDefaultCode'') IS NULL OR s."Code" ILIKE ''%'' || ($1->>''SupplierDefaultCode'') || ''%'')
            AND (($1->>''DocumentName'') IS NULL AND ($1->>''DocumentAttached'') IS NULL
                OR EXISTS (SELECT FROM shared."Document" doc WHERE doc."Object" = 23 AND doc."ObjectId" = o."Purchase_Request_Order_ID" AND NOT doc."IsArchived"
                    AND (($1->>''DocumentName'') IS NULL OR doc."Name" ILIKE ''%'' || ($1->>''DocumentName'') || ''%'')) = coalesce(($1->>''DocumentAttached'')::boolean, true))',
        "qvOrder_Args"("UserId", "OrderNumber", "RequisitionNumber", "PersonName", "ProductName", "ProductCode", "ChargeToName", "SupplierName",
            "DepartmentName", "DeliveryLocationName", "CompanyName", "OrderDateFrom", "OrderDateTo", "OrderTotalFrom", "OrderTotalTo", "Status",
            "InternalComments", "SupplierComments", "FSRC", "AllApproversInclude", "Recipient", "RequestedBy"::text, "AuthorizedBy"::text)
            || jsonb_build_object('CategoryId', "CategoryId", 'DeliveryDateFrom', "DeliveryDateFrom", 'DeliveryDateTo', "DeliveryDateTo",
                'ParentDepartmentId', "ParentDepartmentId", 'DocumentName', "DocumentName", 'DocumentAttached', "DocumentAttached",
                'BudgetDateFrom', "BudgetDateFrom", 'BudgetDateTo', "BudgetDateTo", 'RequestedOnDateFrom', "RequestedOnDateFrom",
                'RequestedOnDateTo', "RequestedOnDateTo", 'SupplierDefaultCode', "SupplierDefaultCode", 'MasterCategoryId', "MasterCategoryId"),
        "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection", "DefaultOrder" => '-"Purchase_Request_Order_ID"')
$$;
