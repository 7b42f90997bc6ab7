/*
 * Serves fleet import audit trail records to the service layer by wrapping the business-layer
 * FleetImportAuditTrailCollection. Each public call builds a fresh business collection and copies
 * ordering and paging settings onto it from the descriptor through SetLoadParameters. It then runs
 * one load or page move and writes RowCount back onto the descriptor, plus PageNumber for the
 * paging and table calls. A successful load is copied into a new list or turned into a DataTable.
 * A failed load returns null and leaves RowCount at zero.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;

    using BusinessLayer.ObjectCollections;

    using Shared.ServiceLayer.Descriptors;

    #endregion

    public static class SlFleetImportAuditTrailCollection
    {
        #region Constant Fields

        /// <summary>
        /// Sort key a caller can put in a descriptor's OrderBy; it reaches the business collection
        /// unchanged.
        /// </summary>
        public const string ORDER_BY_DATE = "EventDate";

        #endregion

        #region Enumerations

        /// <summary>
        /// Converted to the business-layer filter by numeric value, so these members must stay in
        /// the same order as that enum: ByUser, value 2, becomes the business filter whose value is
        /// 2.
        /// </summary>
        public enum Filter
        {
            All,
            ByFleetImport,
            ByUser,
            BySecondaryUser,
            ByEvent
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads with no filter. A null result means the load failed, and RowCount is then 0.
        /// </summary>
        public static IEnumerable<Objects.SlFleetImportAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
        {
            var fleetImportAuditTrails = new FleetImportAuditTrailCollection();

            SetLoadParameters(descriptor, fleetImportAuditTrails);

            var loaded = fleetImportAuditTrails.Load();

            descriptor.RowCount = loaded ? fleetImportAuditTrails.RowCount : 0;

            return loaded ? FillList(fleetImportAuditTrails) : null;
        }

        /// <summary>
        /// The values in args go to the business constructor as given; what each filter expects is
        /// decided there.
        /// </summary>
        public static IEnumerable<Objects.SlFleetImportAuditTrail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var fleetImportAuditTrails = new FleetImportAuditTrailCollection((FleetImportAuditTrailCollection.Filter)filter, args);

            SetLoadParameters(descriptor, fleetImportAuditTrails);

            var loaded = fleetImportAuditTrails.Load();

            descriptor.RowCount = loaded ? fleetImportAuditTrails.RowCount : 0;

            return loaded ? FillList(fleetImportAuditTrails) : null;
        }

        /// <summary>
        /// Starts from an unfiltered collection, so only ordering and paging carry over. The page
        /// number left on the business collection is written back even when the move fails, so the
        /// next call starts from it.
        /// </summary>
        public static IEnumerable<Objects.SlFleetImportAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var fleetImportAuditTrails = new FleetImportAuditTrailCollection();

            SetLoadParameters(descriptor, fleetImportAuditTrails);

            var loaded = fleetImportAuditTrails.NextPage(true);

            descriptor.RowCount = loaded ? fleetImportAuditTrails.RowCount : 0;
            descriptor.PageNumber = fleetImportAuditTrails.PageNumber;

            return loaded ? FillList(fleetImportAuditTrails) : null;
        }

        public static IEnumerable<Objects.SlFleetImportAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var fleetImportAuditTrails = new FleetImportAuditTrailCollection();

            SetLoadParameters(descriptor, fleetImportAuditTrails);

            var loaded = fleetImportAuditTrails.PreviousPage(true);

            descriptor.RowCount = loaded ? fleetImportAuditTrails.RowCount : 0;
            descriptor.PageNumber = fleetImportAuditTrails.PageNumber;

            return loaded ? FillList(fleetImportAuditTrails) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var fleetImportAuditTrails = new FleetImportAuditTrailCollection();
            SetLoadParameters(descriptor, fleetImportAuditTrails);

            // This export loads through Load, so the table holds the page at the descriptor's
            // PageNumber and that number is left as it is.
            var loaded = fleetImportAuditTrails.Load();

            descriptor.RowCount = loaded ? fleetImportAuditTrails.RowCount : 0;
            descriptor.PageNumber = fleetImportAuditTrails.PageNumber;

            return loaded ? fleetImportAuditTrails.ConvertToDataTable() : null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends items to the given business collection in enumeration order, emptying it first
        /// when clear is true; auditTrails must not be null, since the foreach would throw.
        /// </summary>
        internal static void AddItems(FleetImportAuditTrailCollection auditTrailCollection, IEnumerable<Objects.SlFleetImportAuditTrail> auditTrails, Boolean clear)
        {
            if (auditTrailCollection == null)
            {
                auditTrailCollection = new FleetImportAuditTrailCollection();
            }

            if (clear)
            {
                auditTrailCollection.Clear();
            }

            foreach (var fleetImportAuditTrail in auditTrails)
            {
                auditTrailCollection.Add(fleetImportAuditTrail);
            }
        }

        /// <summary>
        /// Copies the four load settings from descriptor to collection; it has to run before the
        /// load call so the load sees them.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetImportAuditTrailCollection auditTrails)
        {
            auditTrails.OrderBy = descriptor.OrderBy;
            auditTrails.OrderDirection = descriptor.OrderDirection;
            auditTrails.PageNumber = descriptor.PageNumber;
            auditTrails.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Returns a new List, so adding to or removing from it does not change the business
        /// collection.
        /// </summary>
        internal static IEnumerable<Objects.SlFleetImportAuditTrail> FillList(FleetImportAuditTrailCollection auditTrails)
        {
            var fleetImportAuditTrailList = new List<Objects.SlFleetImportAuditTrail>();

            foreach (var fleetImportAuditTrail in auditTrails)
            {
                fleetImportAuditTrailList.Add(fleetImportAuditTrail);
            }

            return fleetImportAuditTrailList;
        }

        #endregion
    }
}
