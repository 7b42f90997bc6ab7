namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class Report
    {
        /// <summary>
        /// What a report is about: the entity or query view its rows come from. Stored in
        /// ReportEntityTypeId, so existing numbers must not change; add new members at the end.
        /// </summary>
        public enum ReportEntityType
        {
            CategoryExpenditureView = 1,
            Charge = 2,
            ChargesTo = 3,
            Company = 4,
            CompanyExpenditureBySupplier = 5,
            DecreasingDepartmentBudget = 6,
            DeliveryLocations = 7,
            DepartmentBudgetAuditTrailExport = 8,
            DepartmentExpenditure = 9,
            DepartmentExpenditureBySupplier = 10,
            DepartmentExport = 11,
            Departments = 12,
            GeneralLedger = 13,
            GoodsInwards = 14,
            GoodsInwardsWithItems = 15,
            InvoiceAuditTrail = 16,
            Item = 17,
            ItemExpenditureByCompany = 18,
            ItemExpenditureByDepartment = 19,
            NotInvoicedPOReport = 20,
            OrderReportByUser = 21,
            PendingExpenditureByDepartment = 22,
            PurchaseInvoiceCategoryExpenditure = 23,
            PurchaseInvoiceChargeToExpediture = 24,
            PurchaseOrderInvoiceCustomIntegration = 25,
            PurchaseOrderReceiving = 26,
            PurchaseOrderReceivingDetailsAdvancedReporting = 27,
            PurchaseRequest = 28,
            PurchaseRequestOrder = 29,
            PurchaseRequestOrders = 30,
            PurchaseRequestToSupplierView = 31,
            PurchaseRequisition = 32,
            QvGoodsReceivedNotInvoiced = 33,
            QvInvoiceExport = 34,
            QvPurchaseRequestOrderWithItem = 35,
            QvReportExpenditureAndInvoicedBarChart = 36,
            ReportInvoice = 37,
            ReportItemExpenditure = 38,
            ReportOrderAuditTrail = 39,
            ReportOrdersInvoiceStatus = 40,
            ReportOrdersNotInvoiced = 41,
            ReportUserExpenditureByCompanyCsv = 42,
            ReportUserExpenditureByDepartmentCsv = 43,
            RptDepartmentExpenditure = 44,
            SlQvExpenditureForLast12MonthsChart = 45,
            SlQvGoodsInwardsWithItems = 46,
            SlQvGoodsReceivedNotInvoicedWithItems = 47,
            SlQvInvoiceCustomIntegrationWithItems = 48,
            SlQvInvoiceExportWithItem = 49,
            SlQvOrdersNotInvoicedWithItems = 50,
            SlQvPurchaseRequestOrderWithItem = 51,
            Supplier = 52,
            SupplierItemHistory = 53,
            User = 54,
            UserExpenditureBySupplier = 55,
            UsersPermissions = 56,
            WorksOrderWithItemPdf = 57,
            WorksOrders = 58
        }
    }
}
