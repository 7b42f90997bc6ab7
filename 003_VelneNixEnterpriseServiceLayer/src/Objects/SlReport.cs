using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Localization;
using VelneNix.Enterprise.Common;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.Common.Infrastructure.ReportAttributes;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper around a business-layer Report. Every mapped property reads and writes
    /// Target directly, so nothing is copied or cached on this object.
    /// </summary>
    public class SlReport : SlAuditBase<BusinessLayer.Objects.Report>, ISinglePrimaryKeyEntity
    {
        #region Properties

        public int Id
        {
            get { return Target.Id; }
            set { Target.Id = value; }
        }

        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        [StringLength(255)]
        public string Description
        {
            get { return Target.Description; }
            set { Target.Description = value; }
        }

        public bool IsDefault
        {
            get { return Target.IsDefault; }
            set { Target.IsDefault = value; }
        }

        public ReportEntityType ReportEntityTypeId
        {
            get { return Target.ReportEntityTypeId; }
            set { Target.ReportEntityTypeId = value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        public PlaceholderType Placeholder
        {
            get { return (PlaceholderType)Target.Placeholder; }
            set { Target.Placeholder = (BusinessLayer.Objects.Report.PlaceholderType)value; }
        }

        public bool IncludeTitle
        {
            get { return Target.IncludeTitle; }
            set { Target.IncludeTitle = value; }
        }

        public bool IncludeAuditTrail
        {
            get { return Target.IncludeAuditTrail; }
            set { Target.IncludeAuditTrail = value; }
        }

        public bool? SharedWithAllUsers
        {
            get { return Target.SharedWithAllUsers; }
            set { Target.SharedWithAllUsers = value; }
        }

        public bool? SharedWithSpecificUsers
        {
            get { return Target.SharedWithSpecificUsers; }
            set { Target.SharedWithSpecificUsers = value; }
        }

        public bool IsExport
        {
            get { return Target.IsExport; }
            set { Target.IsExport = value; }
        }

        public bool IsCustomizable
        {
            get { return Target.IsCustomizable; }
            set { Target.IsCustomizable = value; }
        }

        public ExportFormat DefaultExportFormat
        {
            get { return (ExportFormat)Target.DefaultExportFormat; }
            set { Target.DefaultExportFormat = (BusinessLayer.Objects.Report.ExportFormat)value; }
        }

        /// <summary>
        /// Read-only here. The value comes from Target and cannot be set through this wrapper.
        /// </summary>
        public bool? SharedOnlyWithMe => Target.SharedOnlyWithMe;

        /// <summary>
        /// Field IsInFavorite is a Field that demonstrate if a report is in the
        /// favorite list or not.
        /// </summary>
        public bool IsInFavorite
        {
            get { return Target.IsInFavorite; }
            set { Target.IsInFavorite = value; }
        }

        public bool IncludeHeader
        {
            get { return Target.IncludeHeader; }
            set { Target.IncludeHeader = value; }
        }

        public bool IncludeGraph
        {
            get { return Target.IncludeGraph; }
            set { Target.IncludeGraph = value; }
        }

        #endregion

        #region Constructor

        public SlReport()
        {
        }

        public SlReport(int id)
            : base(id)
        {
        }

        protected internal SlReport(BusinessLayer.Objects.Report report)
            : base(report)
        {
        }

        #endregion

        #region Implicit Operators

        /// <summary>
        /// Null maps to null. Otherwise the same Target instance is returned, so edits through
        /// either view change one object.
        /// </summary>
        public static implicit operator BusinessLayer.Objects.Report(SlReport report)
        {
            return report == null ? null : report.Target;
        }

        /// <summary>
        /// Each conversion builds a new wrapper around the given Report. Two conversions of one
        /// Report give distinct wrappers that share a Target.
        /// </summary>
        public static implicit operator SlReport(BusinessLayer.Objects.Report report)
        {
            return report == null ? null : new SlReport(report);
        }

        #endregion

        #region Methods (IPersistentEntity)

        /// <summary>
        /// The create notification fires only on Success. NoPermissions, NameNotUnique, Error and
        /// NewVersion are returned without it, and Target fills validationMessages either way.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnCreate();

            return result;
        }

        /// <summary>
        /// Same rule as Create: the update notification fires only on Success.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnUpdate();

            return result;
        }

        /// <summary>
        /// Same rule as Create: the archive notification fires only on Success.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnArchive();

            return result;
        }

        #endregion

        #region Methods
        
        #region SlReportFilter

        /// <summary>
        /// A report with Id 0 is unsaved, so its in-memory filters are returned without a load. A
        /// saved report is reloaded only when reload is true. Whatever Load returns, the list is
        /// built from Target.ReportFilters as it then stands.
        /// </summary>
        public IEnumerable<SlReportFilter> GetReportFilters(bool reload = false)
        {
            if (Target.Id == 0)
                return SlReportFilterCollection.FillList(Target.ReportFilters);

            if (!reload)
                return SlReportFilterCollection.FillList(Target.ReportFilters);

            return Target.ReportFilters.Load()
                ? SlReportFilterCollection.FillList(Target.ReportFilters)
                : SlReportFilterCollection.FillList(Target.ReportFilters);
        }

        /// <summary>
        /// The collection is created on first use, so adding works on a report that has no filters
        /// yet.
        /// </summary>
        public void AddReportFilter(SlReportFilter reportFilter)
        {
            if (Target.ReportFilters == null)
                Target.ReportFilters = new BusinessLayer.ObjectCollections.ReportFilterCollection();

            Target.ReportFilters.Add(reportFilter);
        }

        /// <summary>
        /// Removing from a report with no filter collection does nothing.
        /// </summary>
        public void RemoveReportFilter(SlReportFilter reportFilter)
        {
            Target.ReportFilters?.Remove(reportFilter);
        }

        #endregion
        #region SlReportColumn

        /// <summary>
        /// Same rules as GetReportFilters: unsaved reports skip the load, and the result of Load
        /// does not change which collection is returned.
        /// </summary>
        public IEnumerable<SlReportColumn> GetReportColumns(bool reload = false)
        {
            if (Target.Id == 0)
                return SlReportColumnCollection.FillList(Target.ReportColumns);

            if (!reload)
                return SlReportColumnCollection.FillList(Target.ReportColumns);

            return Target.ReportColumns.Load()
                ? SlReportColumnCollection.FillList(Target.ReportColumns)
                : SlReportColumnCollection.FillList(Target.ReportColumns);
        }

        /// <summary>
        /// The collection is created on first use, so adding works on a report that has no columns
        /// yet.
        /// </summary>
        public void AddReportColumn(SlReportColumn slReportColumn)
        {
            if (Target.ReportColumns == null)
                Target.ReportColumns = new BusinessLayer.ObjectCollections.ReportColumnCollection();

            Target.ReportColumns.Add(slReportColumn);
        }

        /// <summary>
        /// Removing from a report with no column collection does nothing.
        /// </summary>
        public void RemoveReportColumn(SlReportColumn item)
        {
            Target.ReportColumns?.Remove(item);
        }

        #endregion
        #region SlSharedWithUser

        /// <summary>
        /// Same rules as GetReportFilters, applied to the users the report is shared with.
        /// </summary>
        public IEnumerable<SlReportSharedWithUser> GetReportSharedWithUsers(bool reload = false)
        {
            if (Target.Id == 0)
                return SlReportSharedWithUserCollection.FillList(Target.ReportSharedWithUsers);

            if (!reload)
                return SlReportSharedWithUserCollection.FillList(Target.ReportSharedWithUsers);

            return Target.ReportSharedWithUsers.Load()
                ? SlReportSharedWithUserCollection.FillList(Target.ReportSharedWithUsers)
                : SlReportSharedWithUserCollection.FillList(Target.ReportSharedWithUsers);
        }

        /// <summary>
        /// The collection is created on first use, so adding works on a report not yet shared with
        /// anyone.
        /// </summary>
        public void AddReportSharedWithUsers(SlReportSharedWithUser slReportSharedWithUser)
        {
            if (Target.ReportSharedWithUsers == null)
                Target.ReportSharedWithUsers = new BusinessLayer.ObjectCollections.ReportSharedWithUserCollection();

            Target.ReportSharedWithUsers.Add(slReportSharedWithUser);
        }

        /// <summary>
        /// Removing from a report with no sharing collection does nothing.
        /// </summary>
        public void RemoveReportSharedWithUsers(SlReportSharedWithUser item)
        {
            Target.ReportSharedWithUsers?.Remove(item);
        }

        #endregion
        #region LookUp Methods

        /// <summary>
        /// True only for the five kinds listed here. Every other kind returns false, including
        /// others whose names end in WithItem or WithItems.
        /// </summary>
        public bool IsWithItemReport()
        {
            switch (ReportEntityTypeId)
            {
                case ReportEntityType.SlQvPurchaseRequestOrderWithItem:
                case ReportEntityType.SlQvInvoiceExportWithItem:
                case ReportEntityType.SlQvGoodsInwardsWithItems:
                case ReportEntityType.SlQvGoodsReceivedNotInvoicedWithItems:
                case ReportEntityType.SlQvOrdersNotInvoicedWithItems:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the exported class of this assembly whose EntityRelatedTo attribute matches the
        /// kind, or null if none does.
        /// </summary>
        public static Type GetObject(ReportEntityType objType)
        {
            return GetTypeWithEntityRelatedToAttribute(objType);
        }
        
        /// <summary>
        /// <see cref="ReportGraphKeyAndValueColumnsAttribute"/>
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        public static ReportGraphKeyAndValueColumnsAttribute
            GetGraphKeyAndValueColumnsForEntityRelatedToAttribute(
                ReportEntityType entityType) =>
            Assembly.GetExecutingAssembly()
                .GetExportedTypes().Where(t => t.IsClass).Select(i => new
                {
                    EntityRelatedToAttribute =
                        (EntityRelatedToAttribute) i.GetCustomAttribute(
                            typeof(EntityRelatedToAttribute),
                            true),
                    ReportGraphKeyAndValueColumnsAttribute =
                        (ReportGraphKeyAndValueColumnsAttribute) i
                            .GetCustomAttribute(
                                typeof(ReportGraphKeyAndValueColumnsAttribute),
                                false)
                })
                .FirstOrDefault(v => v.EntityRelatedToAttribute != null &&
                                     (int) v.EntityRelatedToAttribute.EntityRelatedType ==
                                     (int) entityType)
                ?.ReportGraphKeyAndValueColumnsAttribute;
        
        /// <summary>
        /// <see cref="ReportGraphKeyAndValueColumnsAttribute"/>
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        public static string
            GetGraphLabelPropertyName(
                ReportEntityType entityType) =>
            Assembly.GetExecutingAssembly()
                .GetExportedTypes().Where(t => t.IsClass)
                .Where(i => IsEntityRelatedTo(i, entityType))
                .SelectMany(i => i.GetProperties())
                .FirstOrDefault(p =>
                    p.GetCustomAttribute(
                        typeof(GraphLabelAttribute),
                        false) !=
                    null)
                ?.Name;
        
        
        /// <summary>
        /// <see cref="ReportGraphKeyAndValueColumnsAttribute"/>
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        public static string GetGraphValuePropertyName(
            ReportEntityType entityType) =>
            Assembly.GetExecutingAssembly()
                .GetExportedTypes().Where(t => t.IsClass)
                .Where(i => IsEntityRelatedTo(i, entityType))
                .SelectMany(i => i.GetProperties())
                .FirstOrDefault(p =>
                    p.GetCustomAttribute(
                        typeof(GraphValueAttribute),
                        false) !=
                    null)
                ?.Name;

        /// <summary>
        /// Each call scans every exported class by reflection. If several classes carry the same
        /// kind, only the first one found is returned.
        /// </summary>
        private static Type GetTypeWithEntityRelatedToAttribute(
            ReportEntityType entityType,
            bool isSearchCriteria = false) =>
            Assembly.GetExecutingAssembly()
                .GetExportedTypes().Where(t => t.IsClass)
                .FirstOrDefault(i => IsEntityRelatedTo(i, entityType));

        /// <summary>
        /// The attribute is looked up with inheritance, so a subclass of a tagged class also
        /// matches. The kinds are compared as integers, so the numbers in EntityRelatedType must
        /// line up with ReportEntityType values, whatever the member names.
        /// </summary>
        private static bool IsEntityRelatedTo(Type type, ReportEntityType entityType)
        {
            var entityRelatedToAttribute =
                (EntityRelatedToAttribute) type.GetCustomAttribute(
                    typeof(EntityRelatedToAttribute),
                    true);

            return entityRelatedToAttribute != null &&
                   (int) entityRelatedToAttribute.EntityRelatedType == (int) entityType;
        }
        #endregion
        #endregion
        #region ReportEntityType/Placeholder

        /// <summary>
        /// Treat these values as distinct ids, not bits: 1 | 2 gives 3, which is SlQvInvoiceExport.
        /// Do not renumber members, because IsEntityRelatedTo matches classes by number.
        /// </summary>
        [Flags]
        public enum ReportEntityType
        {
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
            /// Kinds carrying this Display attribute take their display name from the "Report" key
            /// of PcKeys.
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

            [Display(ResourceType = typeof(PcKeys), Name = "Report")]
            SlQvExpenditureForLast12MonthsChart = 55,
        }

        /// <summary>
        /// Also sequential ids rather than bit masks. Note that 15 is not used.
        /// </summary>
        [Flags]
        public enum PlaceholderType
        {
            ExGoodsInwards = 1,
            ExOrdersNotInvoiced = 2,
            ExGoodsReceivedNotInvoiced = 3,
            ExPurchaseRequestOrder = 4,
            ExInvoice = 5,
            ExUserExport = 6,
            ExDepartmentExport = 7,
            ExSupplierExport = 8,
            ExItemExport = 9,
            PurchasingReport = 10,
            ReceivingReport = 11,
            AccountsPayableReport = 12,
            ExpenditureReport = 13,
            AuditReport = 14,
            MyReports = 16,
            ExChargeToAccountExport = 17,
            ExGeneralLedgerExport = 18,
            ExDeliveryLocationExport = 19,
            ExWorksOrder = 20,
            ExWorksOrderWithItems = 21,
            ControlPanelReport = 22,
        }

        #endregion

        #region Enums

        /// <summary>
        /// Member order sets the numbers, so csv is 0.
        /// </summary>
        public enum ExportFormat
        {
            csv,
            xls,
            xlsx,
            html,
            pdf
        }

        /// <summary>
        /// Success is 3, not 0, so a default value reads as NoPermissions. Callers should compare
        /// against Success rather than rely on the default.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            Error,
            Success,
            NewVersion
        }

        #endregion
    }
}
