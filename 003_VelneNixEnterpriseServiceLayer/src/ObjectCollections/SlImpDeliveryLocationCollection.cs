/*
 * Provides delivery-location import rows to the service layer, mirroring the other import
 * collections in this namespace. Every public method creates a new ImpDeliveryLocationCollection
 * and copies the descriptor's OrderBy, OrderDirection, PageNumber and RowsPerPage into it. It then
 * performs a single Load, NextPage or PreviousPage and returns either a new list of
 * SlImpDeliveryLocation or a DataTable. Results flow back to the caller through the return value
 * and the descriptor: RowCount on every call, and PageNumber on paging and export. Failure is
 * signalled by null.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Exceptions;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.Common;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlImpDeliveryLocationCollection
    {
        #region Public CONSTS (OrderBy.)
        /// <summary>
        /// Strings intended for the descriptor's OrderBy. They travel unchanged into the business
        /// collection, so keep their text exactly as written.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_Name = "DeliveryLocation_Name";
        public const string ORDER_BY_ADDRESS = "DeliveryLocation_Address";
        public const string ORDER_BY_PHONE = "DeliveryLocation_Phone";
        public const string ORDER_BY_USESPECIALPERMISSION = "UseSpecialPermission";
        public const string ORDER_BY_ISACTIVE = "IsActive";
        public const string ORDER_BY_ISARCHIVE = "IsArchive";
        public const string ORDER_BY_IMPORT_ACTION = "ImpAction";
        public const string ORDER_BY_ERROR_MESSAGE = "errormessage";
        #endregion

        #region Public enums (Filter.)
        /// <summary>
        /// Cast to ImpDeliveryLocationCollection.Filter by value. ByError has no explicit number
        /// and takes 2 from the preceding member, and that must match the business enum.
        /// </summary>
        public enum Filter
        {
            All = 0,
            ByIdCollection = 1,
            ByError
        }
        #endregion

        #region	Public methods
        /// <summary>
        /// Unfiltered page load. On failure RowCount becomes 0 and null is returned; on success
        /// RowCount comes from the collection.
        /// </summary>
        public static IEnumerable<Objects.SlImpDeliveryLocation> Load(SlObjectCollectionDescriptor descriptor)
        {
            var impDLs = new ImpDeliveryLocationCollection();
            SetLoadParameters(descriptor, impDLs);
            var result = impDLs.Load();
            descriptor.RowCount = result ? impDLs.RowCount : 0;
            return result ? FillList(impDLs) : null;
        }

        /// <summary>
        /// Filtered page load. The filter and args go to the constructor; ByIdCollection and
        /// ByError take whatever args the business filter requires.
        /// </summary>
        public static IEnumerable<Objects.SlImpDeliveryLocation> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var impDLs = new ImpDeliveryLocationCollection((ImpDeliveryLocationCollection.Filter)filter, args);
            SetLoadParameters(descriptor, impDLs);
            var result = impDLs.Load();
            descriptor.RowCount = result ? impDLs.RowCount : 0;
            return result ? FillList(impDLs) : null;
        }
		
        /// <summary>
        /// Advances from the descriptor's current PageNumber and writes the resulting page back, so
        /// repeated calls step forward one page each time the collection succeeds.
        /// </summary>
        public static IEnumerable<Objects.SlImpDeliveryLocation> NextPage(SlObjectCollectionDescriptor descriptor)
        {
			var impDLs = new ImpDeliveryLocationCollection();
			SetLoadParameters(descriptor, impDLs);
            var result = impDLs.NextPage(true);
            descriptor.RowCount = result ? impDLs.RowCount : 0;
            descriptor.PageNumber = impDLs.PageNumber;
            return result ? FillList(impDLs) : null;
        }

        /// <summary>
        /// Steps back a page from the descriptor's PageNumber and stores the page the collection
        /// ends on.
        /// </summary>
        public static IEnumerable<Objects.SlImpDeliveryLocation> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
			var impDLs = new ImpDeliveryLocationCollection();
			SetLoadParameters(descriptor, impDLs);
            var result = impDLs.PreviousPage(true);
            descriptor.RowCount = result ? impDLs.RowCount : 0;
            descriptor.PageNumber = impDLs.PageNumber;
            return result ? FillList(impDLs) : null;
        }

        /// <summary>
        /// Unfiltered load rendered as a DataTable through ConvertToDataTable. PageNumber is copied
        /// back here, unlike in Load.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
			var impDLs = new ImpDeliveryLocationCollection();
			SetLoadParameters(descriptor, impDLs);
            var result = impDLs.Load();
            descriptor.RowCount = result ? impDLs.RowCount : 0;
            descriptor.PageNumber = impDLs.PageNumber;
            return result ? impDLs.ConvertToDataTable() : null;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Fills the given business collection from service-layer items. When clear is true, the
        /// collection's prior contents are dropped first.
        /// </summary>
        internal static void AddImpDeliveryLocation(ImpDeliveryLocationCollection impDLCollection, IEnumerable<Objects.SlImpDeliveryLocation> impDls, bool clear)
        {
            if (impDLCollection == null)
            {
                impDLCollection = new ImpDeliveryLocationCollection();
            }

            if (clear)
            {
                impDLCollection.Clear();
            }

            foreach (var impDl in impDls)
            {
                impDLCollection.Add(impDl);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Order and paging come only from the descriptor, so a zero or unset RowsPerPage reaches
        /// the collection as is.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpDeliveryLocationCollection ImpDLs)
		{
            ImpDLs.OrderBy = descriptor.OrderBy;
            ImpDLs.OrderDirection = descriptor.OrderDirection;
            ImpDLs.PageNumber = descriptor.PageNumber;
            ImpDLs.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Enumerates the loaded collection into a new list, preserving order. An empty page yields
        /// an empty list rather than null.
        /// </summary>
        internal static IEnumerable<Objects.SlImpDeliveryLocation> FillList(ImpDeliveryLocationCollection ImpDls)
        {
            var result = new List<Objects.SlImpDeliveryLocation>();
            foreach (var impDl in ImpDls)
            {
                result.Add(impDl);
            }
            return result;
        }
        #endregion
    }
}
