/*
 * Adapts one row of the orders and invoice status report for the service layer and loads pages of
 * such rows. SlQvReportOrdersInvoiceStatus exposes the query object's fields read-only and turns
 * the two nullable status enums into localized text. The static collection class copies sort and
 * paging settings from a descriptor into a business-layer collection, then runs a load or a page
 * move. It writes the resulting row count back into the same descriptor, and for paging and table
 * export also the page number. It returns wrapped rows, or null when the load reports failure.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Enterprise.Common.Infrastructure;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Shared.WebCommon.Extensions;

    #endregion

    /// <summary>
    /// Class for serialize and deserialize a <see cref="QvReportOrdersInvoiceStatus"/>
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ReportOrdersInvoiceStatus)]
    public class SlQvReportOrdersInvoiceStatus : SlObject<QvReportOrdersInvoiceStatus>
    {
        #region Properties

        /// <summary>
        /// Row key read from Target and marked Invisible; it is the only property in this class
        /// carrying that attribute.
        /// </summary>
        [Invisible]
        public int Id
        {
            get { return this.Target.Id; }
        }

        public string PoNo
        {
            get { return this.Target.PoNo; }
        }

        public string SupplierName
        {
            get { return this.Target.SupplierName; }
        }

        public string SupplierCode
        {
            get { return this.Target.SupplierCode; }
        }

        public string DepartmentName
        {
            get { return this.Target.DepartmentName; }
        }

        public string DepartmentCode
        {
            get { return this.Target.DepartmentCode; }
        }

        public string CompanyName
        {
            get { return this.Target.CompanyName; }
        }

        public string CompanyCode
        {
            get { return this.Target.CompanyCode; }
        }

        public string DeliveryName
        {
            get { return this.Target.DeliveryName; }
        }

        /// <summary>
        /// PoAuthorizedDate is a plain DateTime, whereas the invoice dates and amounts below are
        /// nullable and pass null through unchanged.
        /// </summary>
        public DateTime PoAuthorizedDate
        {
            get { return this.Target.PoAuthorizedDate; }
        }

        public string Comments
        {
            get { return this.Target.Comments; }
        }

        public string SupplierComments
        {
            get { return this.Target.SupplierComments; }
        }

        public string BudgetMonth
        {
            get { return this.Target.BudgetMonth; }
        }

        public string CurrencySymbol
        {
            get { return this.Target.CurrencySymbol; }
        }

        public string CurrencyThreeLetterCode
        {
            get { return this.Target.CurrencyThreeLetterCode; }
        }

        /// <summary>
        /// OrderTotal, Invoiced and Uninvoiced are returned exactly as stored; this class does not
        /// compute or check any relationship between them.
        /// </summary>
        public decimal OrderTotal
        {
            get { return this.Target.OrderTotal; }
        }

        public decimal Invoiced
        {
            get { return this.Target.Invoiced; }
        }

        public decimal Uninvoiced
        {
            get { return this.Target.Uninvoiced; }
        }

        public string InvoiceNumber
        {
            get { return this.Target.InvoiceNumber; }
        }

        public DateTime? InvoiceDate
        {
            get { return this.Target.InvoiceDate; }
        }

        public decimal? InvoiceNetTotal
        {
            get { return this.Target.InvoiceNetTotal; }
        }

        public decimal? InvoiceTax
        {
            get { return this.Target.InvoiceTax; }
        }

        public decimal? InvoiceTotal
        {
            get { return this.Target.InvoiceTotal; }
        }

        public DateTime? DueDate
        {
            get { return this.Target.DueDate; }
        }

        public string ApprovalStatus
        {
            // Converts the nullable approval status enum to its localized text, and returns an
            // empty string when no status is set, so callers always get a string.
            get { return this.Target.ApprovalStatus.HasValue ? this.Target.ApprovalStatus.Value.ToLocalizedString() : string.Empty; }
        }

        public string AuthorizedBy
        {
            get { return this.Target.AuthorizedBy; }
        }

        public DateTime? InvoiceAuthorizedDate
        {
            get { return this.Target.InvoiceAuthorizedDate; }
        }

        public string RejectedBy
        {
            get { return this.Target.RejectedBy; }
        }

        public DateTime? RejectedDate
        {
            get { return this.Target.RejectedDate; }
        }

        public string ForwardedTo
        {
            get { return this.Target.ForwardedTo; }
        }

        public DateTime? ForwardedDate
        {
            get { return this.Target.ForwardedDate; }
        }

        public string PostedStatus
        {
            // Uses the same null handling as ApprovalStatus: localized text when PostedStatus has
            // a value, otherwise an empty string.
            get { return this.Target.PostedStatus.HasValue ? this.Target.PostedStatus.Value.ToLocalizedString() : string.Empty; }
        }

        public DateTime? PostingDate
        {
            get { return this.Target.PostingDate; }
        }

        public string Notes
        {
            get { return this.Target.Notes; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvReportOrdersInvoiceStatus"/> class.
        /// </summary>
        public SlQvReportOrdersInvoiceStatus()
        {
            return;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvReportOrdersInvoiceStatus"/> class.
        /// </summary>
        /// <param name="qvReportOrdersInvoiceStatus">The User Report Invoice Status query object.</param>
        public SlQvReportOrdersInvoiceStatus(QvReportOrdersInvoiceStatus qvReportOrdersInvoiceStatus)
            : base(qvReportOrdersInvoiceStatus)
        {
            return;
        }

        #endregion

        #region Define Implicit Conversions

        /// <summary>
        /// Implicit cast from <see cref="SlQvReportOrdersInvoiceStatus"/> to <see cref="QvReportOrdersInvoiceStatus"/>.
        /// </summary>
        /// <param name="slQvReportOrdersInvoiceStatus">The service layer entity.</param>
        public static implicit operator QvReportOrdersInvoiceStatus(SlQvReportOrdersInvoiceStatus slQvReportOrdersInvoiceStatus)
        {
            // Returns the wrapped Target itself; a null wrapper gives null.
            return slQvReportOrdersInvoiceStatus == null ? null : slQvReportOrdersInvoiceStatus.Target;
        }

        /// <summary>
        /// Implicit cast from <see cref="QvReportOrdersInvoiceStatus"/> to <see cref="SlQvReportOrdersInvoiceStatus"/>.
        /// </summary>
        /// <param name="qvReportOrdersInvoiceStatus">The business layer entity.</param>
        public static implicit operator SlQvReportOrdersInvoiceStatus(QvReportOrdersInvoiceStatus qvReportOrdersInvoiceStatus)
        {
            // Creates a new wrapper around the query object, or returns null for null input.
            return qvReportOrdersInvoiceStatus == null ? null : new SlQvReportOrdersInvoiceStatus(qvReportOrdersInvoiceStatus);
        }

        #endregion
    }

    #region SlQvReportOrdersInvoiceStatusCollection

    /// <summary>
    /// Each method creates its own business collection, so nothing is kept between calls except
    /// what is written back into the descriptor.
    /// </summary>
    public static class SlQvReportOrdersInvoiceStatusCollection
    {
        /// <summary>
        /// Load casts a member of this enum to the business collection's Filter by its underlying
        /// integer. BySearchParameters, value 0, must therefore keep the same value as the matching
        /// member there.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        /// <summary>
        /// Loads one page with no filter. On failure RowCount is reset to 0 and null is returned.
        /// On success the result is a list that can be empty, so callers must tell null, meaning
        /// failure, apart from an empty list, meaning no rows.
        /// </summary>
        public static IEnumerable<SlQvReportOrdersInvoiceStatus> Load(SlObjectCollectionDescriptor descriptor)
        {
            var reportCategories = new QvReportOrdersInvoiceStatusCollection();

            // Copies the descriptor's sort and paging settings onto the collection before Load is
            // called, so the load runs with those settings.
            SetLoadParameters(descriptor, reportCategories);

            var wasSuccessful = reportCategories.Load();
            descriptor.RowCount = wasSuccessful ? reportCategories.RowCount : 0;

            return wasSuccessful ? FillList(reportCategories) : null;
        }

        /// <summary>
        /// Follows the same flow as the unfiltered Load, but passes the filter and its args to the
        /// collection's constructor; args is forwarded as given.
        /// </summary>
        public static IEnumerable<SlQvReportOrdersInvoiceStatus> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var reportCategories = new QvReportOrdersInvoiceStatusCollection((QvReportOrdersInvoiceStatusCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reportCategories);

            var wasSuccessful = reportCategories.Load();
            descriptor.RowCount = wasSuccessful ? reportCategories.RowCount : 0;

            return wasSuccessful ? FillList(reportCategories) : null;
        }

        /// <summary>
        /// Moves one page forward from the descriptor's PageNumber. It copies the collection's
        /// PageNumber back even when the move fails, so the descriptor shows the page the
        /// collection ended on.
        /// </summary>
        public static IEnumerable<SlQvReportOrdersInvoiceStatus> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var reportCategories = new QvReportOrdersInvoiceStatusCollection();

            SetLoadParameters(descriptor, reportCategories);

            var wasSuccessful = reportCategories.NextPage(true);
            descriptor.RowCount = wasSuccessful ? reportCategories.RowCount : 0;
            descriptor.PageNumber = reportCategories.PageNumber;

            return wasSuccessful ? FillList(reportCategories) : null;
        }

        /// <summary>
        /// Mirrors NextPage in the other direction, with the same write-back of RowCount and
        /// PageNumber.
        /// </summary>
        public static IEnumerable<SlQvReportOrdersInvoiceStatus> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var reportCategories = new QvReportOrdersInvoiceStatusCollection();

            SetLoadParameters(descriptor, reportCategories);

            var wasSuccessful = reportCategories.PreviousPage(true);
            descriptor.RowCount = wasSuccessful ? reportCategories.RowCount : 0;
            descriptor.PageNumber = reportCategories.PageNumber;

            return wasSuccessful ? FillList(reportCategories) : null;
        }

        /// <summary>
        /// Runs the same unfiltered load as Load but returns the rows as a DataTable from
        /// ConvertToDataTable instead of wrapped objects. It also writes PageNumber back, and null
        /// means the load failed.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var reportCategories = new QvReportOrdersInvoiceStatusCollection();

            SetLoadParameters(descriptor, reportCategories);

            var wasSuccessful = reportCategories.Load();
            descriptor.RowCount = wasSuccessful ? reportCategories.RowCount : 0;
            descriptor.PageNumber = reportCategories.PageNumber;

            return wasSuccessful ? reportCategories.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Copies the order column, direction, page number and page size from descriptor to
        /// collection. Every loader above calls it before fetching, so a new sort or paging option
        /// added here reaches all of them.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportOrdersInvoiceStatusCollection reportCategories)
        {
            reportCategories.OrderBy = descriptor.OrderBy;
            reportCategories.OrderDirection = descriptor.OrderDirection;
            reportCategories.PageNumber = descriptor.PageNumber;
            reportCategories.RowsPerPage = descriptor.RowsPerPage;

            return;
        }

        /// <summary>
        /// Materializes the collection into a list of service-layer wrappers. The foreach casts
        /// each item to QvReportOrdersInvoiceStatus, and an empty collection yields an empty list,
        /// not null.
        /// </summary>
        internal static IEnumerable<SlQvReportOrdersInvoiceStatus> FillList(QvReportOrdersInvoiceStatusCollection reportCategories)
        {
            var list = new List<SlQvReportOrdersInvoiceStatus>();

            foreach (QvReportOrdersInvoiceStatus reportCategory in reportCategories)
            {
                // The list holds the wrapper type, so Add goes through the implicit operator above
                // and creates a new SlQvReportOrdersInvoiceStatus around each row.
                list.Add(reportCategory);
            }

            return list;
        }
    }

    #endregion
}
