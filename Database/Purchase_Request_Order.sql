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

-- The orders of ids, with what an order shows beside its own columns (currency symbol, total in
-- the base currency, the names with codes of its company, department, parent department and
-- supplier, its punch-out reference: the order-level PunchOut reference of object 23, the order), one page in the order asked for (by column, else the order
-- of ids). The procedures below hand their rows over through it.
CREATE FUNCTION "Purchase_Request_Order_Rows"(ids integer[], "PageNumber" integer DEFAULT 1, "RowsPerPage" integer DEFAULT -1,
    "OrderBy" text DEFAULT NULL, "OrderDirection" integer DEFAULT 1) RETURNS refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    OPEN c FOR EXECUTE format('SELECT * FROM (SELECT o.*, cu."Symbol" AS "OrderCurrencySymbol",
            CASE WHEN o."Currency_Conv_Rate" <> 0 THEN round(o."Order_total" / o."Currency_Conv_Rate", 2) ELSE o."Order_total" END AS "Order_total_base_currency",
            concat_ws('' - '', co."Code", co."Name") AS "CompanyNameCode", d."Code" AS "Department_Code",
            concat_ws('' - '', d."Code", d."Name") AS "DepartmentNameCode", concat_ws('' - '', pd."Code", pd."Name") AS "MasterDepartmentNameCode",
            concat_ws('' - '', s."Code", s."Name") AS "SupplierNameCode", concat_ws('' - '', s."Code", co."Code") AS "SupplierCodeCompanyCode",
            x."ExternalRef" IS NOT NULL AS "FromPunchOut", x."ExternalRef" AS "PunchOutExternalReference"
        FROM "Purchase_Request_Order" o
        LEFT JOIN "Currency" cu ON cu."Id" = o."OrderCurrencyId"
        LEFT JOIN "Company" co ON co."Id" = o."Company_ID"
        LEFT JOIN "Department" d ON d."Id" = o."Department_ID"
        LEFT JOIN "Department" pd ON pd."Id" = d."ParentId"
        LEFT JOIN "Supplier" s ON s."Id" = o."Supplier_ID"
        LEFT JOIN LATERAL (SELECT e."ExternalReference" AS "ExternalRef" FROM shared."ExternalReference" e
            WHERE e."Integration" = 8 AND e."Object" = 23 AND e."ObjectId" = o."Purchase_Request_Order_ID" LIMIT 1) x ON true
        WHERE o."Purchase_Request_Order_ID" = ANY($1)) q ORDER BY %s %s LIMIT $2 OFFSET $3',
        CASE WHEN "OrderBy" IS NULL THEN 'array_position($1, q."Purchase_Request_Order_ID")' ELSE quote_ident("OrderBy") END,
        CASE WHEN "OrderDirection" = 2 THEN 'DESC' ELSE 'ASC' END)
        USING ids, CASE WHEN "RowsPerPage" > 0 THEN "RowsPerPage" END,
            CASE WHEN "RowsPerPage" > 0 THEN ("PageNumber" - 1) * "RowsPerPage" ELSE 0 END;
    RETURN c;
END
$$;

CREATE FUNCTION "Purchase_Request_Order_Get"("Purchase_Request_Order_ID" integer, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Purchase_Request_Order_Rows"(ARRAY["Purchase_Request_Order_Get"."Purchase_Request_Order_ID"])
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

-- The order of an order number (an invoice line names its order by number).
CREATE FUNCTION "Purchase_Request_Order_GetByOrderNumber"("OrderNumber" varchar, OUT "Rows" refcursor)
LANGUAGE sql AS $$
    SELECT "Purchase_Request_Order_Rows"(array_agg(o."Purchase_Request_Order_ID")) FROM "Purchase_Request_Order" o
    WHERE o."PO_No" = "Purchase_Request_Order_GetByOrderNumber"."OrderNumber" AND NOT o."IsDeleted"
$$;

-- The orders an invoice bills (its lines name them).
CREATE FUNCTION "Purchase_Request_Order_GetByInvoice"("PageNumber" integer, "RowsPerPage" integer, "OrderBy" text DEFAULT NULL,
    "OrderDirection" integer DEFAULT 1, "InvoiceId" integer DEFAULT NULL, OUT "RowCount" integer, OUT "Rows" refcursor)
LANGUAGE plpgsql AS $$
DECLARE ids integer[];
BEGIN
    SELECT array_agg(DISTINCT ii."PurchaseRequestOrderId") INTO ids FROM "InvoiceItem" ii
        WHERE ii."InvoiceId" = "Purchase_Request_Order_GetByInvoice"."InvoiceId" AND ii."PurchaseRequestOrderId" IS NOT NULL;
    "RowCount" := coalesce(array_length(ids, 1), 0);
    "Rows" := "Purchase_Request_Order_Rows"(ids, "PageNumber", "RowsPerPage", "OrderBy", "OrderDirection");
END
$$;
