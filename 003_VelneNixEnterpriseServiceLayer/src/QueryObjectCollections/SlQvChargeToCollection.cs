/*
 * Service-layer front for the business-layer charge-to query collection. Each public method builds
 * a fresh QvChargeToCollection and copies ordering and paging from the caller's
 * SlObjectCollectionDescriptor onto it through SetLoadParameters. It then runs one load or page
 * move and writes the row count back onto that descriptor. The result is a list built by FillList,
 * a DataTable, or null when the load reports failure. Nothing is kept between calls; paging
 * continues by passing the same descriptor back in.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public class SlQvChargeToCollection
    {
        /// <summary>
        /// The filtered Load casts this enum by its underlying value, so members must stay in the
        /// same order as QvChargeToCollection.Filter; reordering or inserting one here selects a
        /// different filter.
        /// </summary>
        public enum Filter { All, AllValid, BySearchParameters };

        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "Charge_Name";
        public const string ORDER_BY_DESCRITPION = "Charge_Description";
        public const string ORDER_BY_DATE_MODIFIED = "modifiedon";
        public const string ORDER_BY_COMPANY_ID = "companyId";
        public const string ORDER_BY_LOCATION = "locationId";
        public const string ORDER_BY_TOTAL_EXPENDITURE = "totalExpenditure";
        public const string ORDER_BY_MONTHLY_EXPENDITURE = "monthlyExpenditure";
        public const string ORDER_BY_IS_ACTIVE = "isActive";

        /// <summary>
        /// RowCount is forced to 0 on failure so an earlier count on a reused descriptor is not
        /// left behind; this overload does not write PageNumber back.
        /// </summary>
        public static IEnumerable<SlQvChargeTo> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvChargeToCollection chargeTos = new QvChargeToCollection();

            SetLoadParameters(descriptor, chargeTos);

            bool success = chargeTos.Load();

            descriptor.RowCount = success ? chargeTos.RowCount : 0;

            if (success)
            {
                return FillList(chargeTos);
            }

            return null;
        }

        /// <summary>
        /// args pass untouched to the business-layer constructor; how many are needed and of what
        /// type depends on the chosen filter and is not checked here.
        /// </summary>
        public static IEnumerable<SlQvChargeTo> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            QvChargeToCollection chargeTos = new QvChargeToCollection((QvChargeToCollection.Filter)filter, args);

            SetLoadParameters(descriptor, chargeTos);

            bool success = chargeTos.Load();

            descriptor.RowCount = success ? chargeTos.RowCount : 0;

            if (success)
            {
                return FillList(chargeTos);
            }

            return null;
        }

        /// <summary>
        /// The descriptor's page is set before the move, and the collection's resulting page is
        /// copied back even on failure, so the next call with the same descriptor starts where this
        /// one ended.
        /// </summary>
        public static IEnumerable<SlQvChargeTo> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvChargeToCollection chargeTos = new QvChargeToCollection();

            SetLoadParameters(descriptor, chargeTos);

            bool success = chargeTos.NextPage(true);

            descriptor.RowCount = success ? chargeTos.RowCount : 0;
            descriptor.PageNumber = chargeTos.PageNumber;

            if (success)
            {
                return FillList(chargeTos);
            }

            return null;
        }

        public static IEnumerable<SlQvChargeTo> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvChargeToCollection chargeTos = new QvChargeToCollection();

            SetLoadParameters(descriptor, chargeTos);

            bool success = chargeTos.PreviousPage(true);

            descriptor.RowCount = success ? chargeTos.RowCount : 0;
            descriptor.PageNumber = chargeTos.PageNumber;

            if (success)
            {
                return FillList(chargeTos);
            }

            return null;
        }

        /// <summary>
        /// Same load as the unfiltered Load, but returns the collection's own DataTable conversion
        /// and also copies PageNumber back to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvChargeToCollection chargeTos = new QvChargeToCollection();

            SetLoadParameters(descriptor, chargeTos);

            bool success = chargeTos.Load();

            descriptor.RowCount = success ? chargeTos.RowCount : 0;
            descriptor.PageNumber = chargeTos.PageNumber;

            if (success)
            {
                return chargeTos.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// With clear set, the collection ends up holding exactly the items of chargeTos; otherwise
        /// they are appended after existing items. A null chargeTos throws a NullReferenceException
        /// in the foreach.
        /// </summary>
        internal static void AddChargeTo(QvChargeToCollection chargeToCollection, IEnumerable<SlQvChargeTo> chargeTos, bool clear)
        {
            if (chargeToCollection == null)
            {
                chargeToCollection = new QvChargeToCollection();
            }

            if (clear)
            {
                chargeToCollection.Clear();
            }

            foreach (SlQvChargeTo chargeTo in chargeTos)
            {
                chargeToCollection.Add(chargeTo);
            }
        }

        static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvChargeToCollection chargeTos)
        {
            chargeTos.OrderBy = descriptor.OrderBy;
            chargeTos.OrderDirection = descriptor.OrderDirection;
            chargeTos.PageNumber = descriptor.PageNumber;
            chargeTos.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Relies on an implicit conversion from QvChargeTo to SlQvChargeTo. A successful load with
        /// no rows returns an empty list, not null, so callers can tell no matches from a failed
        /// load.
        /// </summary>
        internal static IEnumerable<SlQvChargeTo> FillList(QvChargeToCollection chargeTos)
        {
            List<SlQvChargeTo> records = new List<SlQvChargeTo>();

            foreach (QvChargeTo chargeTo in chargeTos)
            {
                records.Add(chargeTo);
            }

            return records;
        }
    }
}
