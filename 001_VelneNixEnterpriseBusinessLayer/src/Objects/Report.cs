/*
 * Maps a saved report definition to a row, lazily loads its columns, filters and share entries by
 * report Id, and writes changes through three guarded operations. Create, Update and Archive
 * follow one pattern. Each starts a fresh out message list and checks permission, and Create and
 * Update also check that the name is free. Each then runs Save or the parameterless Update inside
 * a transaction context, committing on success and rolling back on a false result or an exception.
 * Each returns a ValidationResult and leaves at most one localized message, from the Admin
 * resource group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A saved report definition with its columns and filters.
    /// </summary>
    [Table("Report")]
    public partial class Report : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("DefaultExportFormat")]
        private Report.ExportFormat defaultExportFormat;
        [Column("Description")]
        private string description;
        [Column("IncludeAuditTrail")]
        private bool includeAuditTrail;
        [Column("IncludeGraph")]
        private bool includeGraph;
        [Column("IncludeHeader")]
        private bool includeHeader;
        [Column("IncludeTitle")]
        private bool includeTitle;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsCustomizable")]
        private bool isCustomizable;
        [Column("IsDefault")]
        private bool isDefault;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("IsExport")]
        private bool isExport;
        [VirtualColumn("IsInFavorite")]
        private bool isInFavorite;
        [Column("Name")]
        private string name;
        [Column("Placeholder")]
        private Report.PlaceholderType placeholder;
        /// <summary>
        /// The three collections carry no mapping attribute; they are filled by the lazy getters
        /// below or by assignment through their setters.
        /// </summary>
        private ReportColumnCollection reportColumns;
        /// <summary>
        /// An enum field can hold any integer, so a stored number with no ReportEntityType member
        /// still fits here. A new Report() starts at 0, which names no member.
        /// </summary>
        [Column("ReportEntityTypeId")]
        private Report.ReportEntityType reportEntityTypeId;
        private ReportFilterCollection reportFilters;
        private ReportSharedWithUserCollection reportSharedWithUsers;
        [VirtualColumn("SharedOnlyWithMe")]
        private bool? sharedOnlyWithMe;
        [Column("SharedWithAllUsers")]
        private bool? sharedWithAllUsers;
        [Column("SharedWithSpecificUsers")]
        private bool? sharedWithSpecificUsers;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its default: Id 0, DefaultExportFormat csv (0), and Placeholder
        /// and ReportEntityTypeId at 0, which name no member of their enums. The nullable sharing
        /// flags are null and the collections are unloaded.
        /// </summary>
        public Report()
        {
        }

        /// <summary>
        /// Sets only the key, and every other field keeps its default. With any id other than 0,
        /// the collection getters will query by it on first read.
        /// </summary>
        public Report(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public Report.ExportFormat DefaultExportFormat
        {
            get { return defaultExportFormat; }
            set { defaultExportFormat = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool IncludeAuditTrail
        {
            get { return includeAuditTrail; }
            set { includeAuditTrail = value; }
        }

        public bool IncludeGraph
        {
            get { return includeGraph; }
            set { includeGraph = value; }
        }

        public bool IncludeHeader
        {
            get { return includeHeader; }
            set { includeHeader = value; }
        }

        public bool IncludeTitle
        {
            get { return includeTitle; }
            set { includeTitle = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsCustomizable
        {
            get { return isCustomizable; }
            set { isCustomizable = value; }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public bool IsExport
        {
            get { return isExport; }
            set { isExport = value; }
        }

        public bool IsInFavorite
        {
            get { return isInFavorite; }
            set { isInFavorite = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Report.PlaceholderType Placeholder
        {
            get { return placeholder; }
            set { placeholder = value; }
        }

        public ReportColumnCollection ReportColumns
        {
            get
            {
                // Loads on first read, and only when Id is non-zero. For an unsaved report (Id 0)
                // with nothing assigned, it returns null, not an empty collection. The loaded
                // collection is cached, so later reads do not query again, and assigning null lets
                // the next read load afresh.
                if (reportColumns == null && Id != 0)
                {
                    reportColumns = new ReportColumnCollection(ReportColumnCollection.Filter.ByReport, Id);
                }

                return reportColumns;
            }
            set { reportColumns = value; }
        }

        public Report.ReportEntityType ReportEntityTypeId
        {
            get { return reportEntityTypeId; }
            set { reportEntityTypeId = value; }
        }

        public ReportFilterCollection ReportFilters
        {
            get
            {
                // Same lazy rule as ReportColumns: a query by Id on the first read, and null while
                // Id is 0 and nothing has been assigned.
                if (reportFilters == null && Id != 0)
                {
                    reportFilters = new ReportFilterCollection(ReportFilterCollection.Filter.ByReport, Id);
                }

                return reportFilters;
            }
            set { reportFilters = value; }
        }

        public ReportSharedWithUserCollection ReportSharedWithUsers
        {
            get
            {
                // Same lazy rule again, keyed on Id through
                // ReportSharedWithUserCollection.Filter.ByReport.
                if (reportSharedWithUsers == null && Id != 0)
                {
                    reportSharedWithUsers = new ReportSharedWithUserCollection(ReportSharedWithUserCollection.Filter.ByReport, Id);
                }

                return reportSharedWithUsers;
            }
            set { reportSharedWithUsers = value; }
        }

        /// <summary>
        /// There is no setter, and nothing in this class's code assigns sharedOnlyWithMe. The field
        /// carries the VirtualColumn attribute, and null is its default.
        /// </summary>
        public bool? SharedOnlyWithMe => sharedOnlyWithMe;

        public bool? SharedWithAllUsers
        {
            get { return sharedWithAllUsers; }
            set { sharedWithAllUsers = value; }
        }

        public bool? SharedWithSpecificUsers
        {
            get { return sharedWithSpecificUsers; }
            set { sharedWithSpecificUsers = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Soft-deletes the report: it marks the report deleted and inactive, records
        /// AuditableAction.Archive, and then writes with Update() in a transaction. Unlike Create
        /// and Update, it does no name check. The flag changes are made on this object before the
        /// write and are not undone when the write returns false or throws.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Permission is checked before any field changes, so a NoPermissions result leaves the
            // object as it was.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // Commit and Rollback are both called inside the using block, so the context is
            // disposed only after the outcome is decided.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // An exception from Update() or Commit is logged and returned as Error with
                    // the edit message, instead of reaching the caller.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts a new report after a permission check and then a name check. Because of that
        /// order, a caller without insert permission gets NoPermissions even when the name is also
        /// taken. The write is Save(); a false result or an exception gives Error with
        /// Report_AddError_Message.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The name check runs before the transaction context is created, so it is outside that
            // transaction.
            if (!IsNameUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Same steps as Create, but it checks CanUpdate and writes with the parameterless
        /// Update(). That call is a different overload, so it is not recursive. Unlike Archive, it
        /// does not set AuditAction.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (!IsNameUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Report_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Whether no other report that is not deleted has this name (any case).
        /// </summary>
        private bool IsNameUnique()
        {
            // The lookup runs on a throwaway Report, so whatever Load does to its target leaves
            // this instance alone. Name and Id go in as named parameters of the ByName query, and
            // a true Load result makes this method return false.
            return !new Report().Load("ByName", new KeyValuePair<string, object>("Name", Name), new KeyValuePair<string, object>("Id", Id));
        }

        #endregion

        /// <summary>
        /// Kept in the DefaultExportFormat column. csv is 0, so it is the format a new Report
        /// starts with. ToString gives these lowercase names, such as xlsx.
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
        /// No member has 0 or 15; the numbers run 1 to 14 and then 16 to 22.
        /// </summary>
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
            ControlPanelReport = 22
        }

        /// <summary>
        /// The result type of Create, Update and Archive. NoPermissions is 0, so it is also the
        /// default of an unset ValidationResult.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            Error,
            Success,
            NewVersion
        }
    }
}
