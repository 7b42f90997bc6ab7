/*
 * Gives the service layer fleet import records, built on the business-layer FleetImportCollection.
 * Each public method creates its own business collection and copies sort order, direction, page
 * number and page size onto it from the descriptor. It then loads, or moves one page forward or
 * back, and writes the row count, and for paging and table exports the page number, back to the
 * descriptor. On success the rows come back as a new list or a DataTable. On failure the result is
 * null with RowCount 0.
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

    public class SlFleetImportCollection
    {
        #region Enumerations

        /// <summary>
        /// Cast to the business-layer filter by its underlying number, so order matters: ByStatus,
        /// value 4, is read as the business filter with value 4, and inserting a member here would
        /// shift every later mapping.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            Revisions,
            ByStatus,
            ByFleetImportNumber,
            AllAuthorizedBySearchParameters
        }

        #endregion

        #region Constant Fields

        /// <summary>
        /// Sort keys for a descriptor's OrderBy. The person-name keys below are expressions joining
        /// first and last name with a space, so rows sort by full name rather than by a single
        /// column.
        /// </summary>
        public const string ORDER_BY_IMPORT_NUMBER = "ImportNumber";
        public const string ORDER_BY_DATE_REQUESTED = "RequestedDate";
        public const string ORDER_BY_DATE_REJECTED = "RejectedDate";
        public const string ORDER_BY_REQUESTED_BY = "RequestedFirstName + ' ' + RequestedLastName";
        public const string ORDER_BY_AUTHORISED_BY = "AuthorizedFirstName + ' ' + AuthorizedLastName";
        public const string ORDER_BY_FORWARD_TO = "ForwardToFirstName + ' ' + ForwardToLastName";
        public const string ORDER_BY_REJECT_BY = "RejectedByFirstName + ' ' + RejectedByLastName";
        public const string ORDER_BY_FILE_NAME = "FileName";
        public const string ORDER_BY_DATE_AUTHORISED = "AuthorizedDate";
        public const string ORDER_BY_DATE_IMPORT = "ImportDate";
        public const string ORDER_BY_COMMENT = "Comments";

        #endregion

        #region Public Methods

        public static IEnumerable<Objects.SlFleetImport> Load(SlObjectCollectionDescriptor descriptor)
        {
            var fleetImports = new FleetImportCollection();

            SetLoadParameters(descriptor, fleetImports);

            var loaded = fleetImports.Load();

            descriptor.RowCount = loaded ? fleetImports.RowCount : 0;

            return loaded ? FillList(fleetImports) : null;
        }

        /// <summary>
        /// args are passed to the business constructor untouched; their count and types depend on
        /// the chosen filter.
        /// </summary>
        public static IEnumerable<Objects.SlFleetImport> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var fleetImports = new FleetImportCollection((FleetImportCollection.Filter)filter, args);

            SetLoadParameters(descriptor, fleetImports);

            var loaded = fleetImports.Load();

            descriptor.RowCount = loaded ? fleetImports.RowCount : 0;

            return loaded ? FillList(fleetImports) : null;
        }

        /// <summary>
        /// Uses the parameterless constructor, so no filter applies here. The business collection's
        /// PageNumber after the move is copied back whether or not the move succeeded.
        /// </summary>
        public static IEnumerable<Objects.SlFleetImport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var fleetImports = new FleetImportCollection();

            SetLoadParameters(descriptor, fleetImports);

            var loaded = fleetImports.NextPage(true);

            descriptor.RowCount = loaded ? fleetImports.RowCount : 0;
            descriptor.PageNumber = fleetImports.PageNumber;

            return loaded ? FillList(fleetImports) : null;
        }

        /// <summary>
        /// Same steps as NextPage but moving back a page; PageNumber is again copied from the
        /// business collection afterwards.
        /// </summary>
        public static IEnumerable<Objects.SlFleetImport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var fleetImports = new FleetImportCollection();

            SetLoadParameters(descriptor, fleetImports);

            var loaded = fleetImports.PreviousPage(true);

            descriptor.RowCount = loaded ? fleetImports.RowCount : 0;
            descriptor.PageNumber = fleetImports.PageNumber;

            return loaded ? FillList(fleetImports) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var fleetImports = new FleetImportCollection();

            SetLoadParameters(descriptor, fleetImports);

            // This export loads through Load, so the table is the page at the descriptor's
            // PageNumber, and that number is written back unchanged.
            var loaded = fleetImports.Load();

            descriptor.RowCount = loaded ? fleetImports.RowCount : 0;
            descriptor.PageNumber = fleetImports.PageNumber;

            // Returns the loaded page as a DataTable instead of service objects, or null if
            // loading failed.
            return loaded ? fleetImports.ConvertToDataTable() : null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends imports to the supplied business collection, clearing it first when clear is
        /// true; imports must be non-null because foreach over null throws.
        /// </summary>
        internal static void AddItems(FleetImportCollection importCollection, IEnumerable<Objects.SlFleetImport> imports, Boolean clear)
        {
            if (importCollection == null)
            {
                importCollection = new FleetImportCollection();
            }

            if (clear)
            {
                importCollection.Clear();
            }

            foreach (var fleetImport in imports)
            {
                importCollection.Add(fleetImport);
            }
        }

        /// <summary>
        /// Sets ordering and paging on the business collection; it must run before Load, NextPage
        /// or PreviousPage so those calls use the descriptor's values.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetImportCollection imports)
        {
            imports.OrderBy = descriptor.OrderBy;
            imports.OrderDirection = descriptor.OrderDirection;
            imports.PageNumber = descriptor.PageNumber;
            imports.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies every item into a new List, so changes to the list leave the business collection
        /// as it was.
        /// </summary>
        internal static IEnumerable<Objects.SlFleetImport> FillList(FleetImportCollection imports)
        {
            var fleetImportList = new List<Objects.SlFleetImport>();

            foreach (var fleetImport in imports)
            {
                fleetImportList.Add(fleetImport);
            }

            return fleetImportList;
        }

        #endregion
    }
}
