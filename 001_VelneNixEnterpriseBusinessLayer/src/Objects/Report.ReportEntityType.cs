/*
 * Lists the kinds of source data a saved report can be built on, each with a fixed number, and
 * then gives a second set of names that share those numbers. The first block assigns 1 to 55
 * explicitly. The second block only points names at first-block members, so it adds no new values.
 * Twenty first-block members carry a Display attribute whose name comes from the PcKeys resource
 * key Report, so each of them shows the same display text.
 */
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Localization;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class Report
    {
        /// <summary>
        /// What a report is about: the query view its rows come from. Stored in ReportEntityTypeId
        /// and compared by number with the service layer's ReportEntityType, so the numbers are
        /// its numbers. The names the report views are marked with stand for the same numbers.
        /// </summary>
        public enum ReportEntityType
        {
            /// <summary>
            /// Each value is written out, so inserting or reordering members shifts no number. The
            /// lowest value is 1, so 0, the default of an unset field of this type, names no
            /// member.
            /// </summary>
            SlQvPurchaseRequestOrder = 1,
            SlQvPurchaseRequestOrderWithItem = 2,
            SlQvInvoiceExport = 3,
            SlQvInvoiceExportWithItem = 4,
            SlQvOrdersNotInvoiced = 5,
            SlQvOrdersNotInvoicedWithItems = 6,
            SlQvGoodsReceivedNotInvoiced = 7,
            SlQvGoodsReceivedNotInvoicedWithItems = 8,
            SlQvUserExport = 9,
            SlQvDepartmentExportToCsv = 10,
            Supplier = 11,
            Item = 12,
            /// <summary>
            /// DataAnnotations' Display resolves Name as a static property called Report on PcKeys
            /// when GetName is called, instead of using the literal word.
            /// </summary>
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportUserExpenditure = 13,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportDepartmentExpenditure = 14,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportCompanyExpenditure = 15,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportChargeToExpenditure = 16,
            SlQvGoodsInwards = 17,
            SlQvGoodsInwardsWithItems = 18,
            SlQvSupplierExport = 19,
            SlQvItemExport = 20,
            SlQvDepartmentExport = 21,
            SlQvInvoiceAuditTrail = 22,
            SlQvOrderAuditTrail = 23,
            SlQvOrderApproval = 24,

            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportItemExpenditure = 25,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportUserExpenditureBySupplier = 26,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportUserExpenditureByDepartment = 27,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportUserExpenditureByCompany = 28,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportDepartmentExpenditureBySupplier = 29,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportCompanyExpenditureBySupplier = 30,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportItemExpenditureByDepartment = 31,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportItemExpenditureByCompany = 32,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportDecreasingDepartmentBudget = 33,

            /// <summary>
            /// The aliases PurchaseRequisition and PurchaseRequestToSupplierView refer to these two
            /// members by name, so renaming either member means changing its alias too.
            /// </summary>
            SlQvPurchaseRequestRequsition = 34,
            SlQvPurchaseRequestRequsitionWithItems = 35,
            SlQvChargeTo = 36,
            SlQvGeneralLedger = 37,
            SlQvDeliveryLocation = 38,

            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportMasterDepartmentExpenditure = 39,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportCategoryExpenditure = 40,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportChargeToExpenditureByDepartment = 41,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportCategoryExpenditureByDepartment = 42,
            SlQvInvoiceCustomIntegration = 43,
            SlQvInvoiceCustomIntegrationWithItems = 44,
            SlQvUserPermissionExport = 45,
            SlQvReportOrdersInvoiceStatus = 46,
            SlQvDepartmentBudgetAuditTrailExport = 47,
            SlQvPurchaseOrderReceivingDetails = 48,
            SlQvSupplierItemPriceAuditTrailExport = 49,
            SlQvWorksOrder = 50,
            SlQvWorksOrderWithItem = 51,
            SlQvPurchaseOrderReceivingDetailsAdvancedReporting = 52,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvReportExpenditureAndInvoicedBarChart = 53,
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvPendingExpenditureByDepartment = 54,

            /// <summary>
            /// 55 is the highest value here; a member added after this one without an explicit
            /// value would get 56.
            /// </summary>
            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvExpenditureForLast12MonthsChart = 55,

            #region Names the report views are marked with
            /// <summary>
            /// Each alias takes its target's number: CategoryExpenditureView is 40 and Charge is
            /// 16, so parsing or comparing by either name gives the same value. When a value has
            /// several names, Enum.ToString may return any of them, so turning a value back into a
            /// name may not give the first-block name. An alias carries no attributes of its own,
            /// so reflection on CategoryExpenditureView finds no Display even though
            /// SlQvReportCategoryExpenditure has one. The 49 aliases each point at a different
            /// number, and 11, 12, 19, 20, 44 and 55 have none.
            /// </summary>
            CategoryExpenditureView = SlQvReportCategoryExpenditure,
            Charge = SlQvReportChargeToExpenditure,
            ChargesTo = SlQvChargeTo,
            Company = SlQvReportCompanyExpenditure,
            CompanyExpenditureBySupplier = SlQvReportCompanyExpenditureBySupplier,
            DecreasingDepartmentBudget = SlQvReportDecreasingDepartmentBudget,
            DeliveryLocations = SlQvDeliveryLocation,
            DepartmentBudgetAuditTrailExport = SlQvDepartmentBudgetAuditTrailExport,
            /// <summary>
            /// Similar names can point at different numbers: DepartmentExpenditure is 39 while
            /// RptDepartmentExpenditure is 14, and Departments is 10 while DepartmentExport is 21.
            /// </summary>
            DepartmentExpenditure = SlQvReportMasterDepartmentExpenditure,
            DepartmentExpenditureBySupplier = SlQvReportDepartmentExpenditureBySupplier,
            DepartmentExport = SlQvDepartmentExport,
            Departments = SlQvDepartmentExportToCsv,
            GeneralLedger = SlQvGeneralLedger,
            GoodsInwards = SlQvGoodsInwards,
            GoodsInwardsWithItems = SlQvGoodsInwardsWithItems,
            InvoiceAuditTrail = SlQvInvoiceAuditTrail,
            ItemExpenditureByCompany = SlQvReportItemExpenditureByCompany,
            ItemExpenditureByDepartment = SlQvReportItemExpenditureByDepartment,
            /// <summary>
            /// An alias name does not always echo its target. NotInvoicedPOReport is 6,
            /// SlQvOrdersNotInvoicedWithItems, and PurchaseRequestOrders further down is 8,
            /// SlQvGoodsReceivedNotInvoicedWithItems.
            /// </summary>
            NotInvoicedPOReport = SlQvOrdersNotInvoicedWithItems,
            OrderReportByUser = SlQvReportUserExpenditure,
            PendingExpenditureByDepartment = SlQvPendingExpenditureByDepartment,
            PurchaseInvoiceCategoryExpenditure = SlQvReportCategoryExpenditureByDepartment,
            PurchaseInvoiceChargeToExpediture = SlQvReportChargeToExpenditureByDepartment,
            PurchaseOrderInvoiceCustomIntegration = SlQvInvoiceCustomIntegration,
            PurchaseOrderReceiving = SlQvPurchaseOrderReceivingDetails,
            PurchaseOrderReceivingDetailsAdvancedReporting = SlQvPurchaseOrderReceivingDetailsAdvancedReporting,
            PurchaseRequest = SlQvOrderApproval,
            PurchaseRequestOrder = SlQvPurchaseRequestOrder,
            PurchaseRequestOrders = SlQvGoodsReceivedNotInvoicedWithItems,
            PurchaseRequestToSupplierView = SlQvPurchaseRequestRequsitionWithItems,
            PurchaseRequisition = SlQvPurchaseRequestRequsition,
            QvGoodsReceivedNotInvoiced = SlQvGoodsReceivedNotInvoiced,
            QvInvoiceExport = SlQvInvoiceExport,
            QvPurchaseRequestOrderWithItem = SlQvPurchaseRequestOrderWithItem,
            QvReportExpenditureAndInvoicedBarChart = SlQvReportExpenditureAndInvoicedBarChart,
            ReportInvoice = SlQvInvoiceExportWithItem,
            ReportItemExpenditure = SlQvReportItemExpenditure,
            ReportOrderAuditTrail = SlQvOrderAuditTrail,
            ReportOrdersInvoiceStatus = SlQvReportOrdersInvoiceStatus,
            ReportOrdersNotInvoiced = SlQvOrdersNotInvoiced,
            ReportUserExpenditureByCompanyCsv = SlQvReportUserExpenditureByCompany,
            ReportUserExpenditureByDepartmentCsv = SlQvReportUserExpenditureByDepartment,
            RptDepartmentExpenditure = SlQvReportDepartmentExpenditure,
            SupplierItemHistory = SlQvSupplierItemPriceAuditTrailExport,
            User = SlQvUserExport,
            UserExpenditureBySupplier = SlQvReportUserExpenditureBySupplier,
            UsersPermissions = SlQvUserPermissionExport,
            WorksOrderWithItemPdf = SlQvWorksOrderWithItem,
            /// <summary>
            /// WorksOrders is the last member and equals 50. A member appended after it with no
            /// value would become 51 and would collide with SlQvWorksOrderWithItem and
            /// WorksOrderWithItemPdf.
            /// </summary>
            WorksOrders = SlQvWorksOrder

            #endregion
        }
    }
}
