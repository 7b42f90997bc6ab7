/*
 * Exposes unit of measure types to the service layer by wrapping the business-layer collection.
 * Two Load overloads copy order and paging from a descriptor through SetLoadParameters and report
 * RowCount back. A third overload loads by filter alone, with no descriptor, using whatever
 * ordering and paging the collection starts with. All three pass the loaded rows through FillList,
 * and any failed load returns null.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlUnitOfMeasureTypeCollection
    {
        /// <summary>
        /// The enum cast to the business-layer Filter goes by numeric value, so member order must
        /// match there.
        /// </summary>
        public enum Filter
        {
            All,
            ByName,
            AllValid
        }

        public static IEnumerable<SlUnitOfMeasureType> Load(SlObjectCollectionDescriptor descriptor)
        {
            UnitOfMeasureTypeCollection uomTypes = new UnitOfMeasureTypeCollection();
            SetLoadParameters(descriptor, uomTypes);

            bool operationResult = uomTypes.Load();

            // A failed load leaves RowCount at 0 in the descriptor, and the method returns null.
            descriptor.RowCount = operationResult ? uomTypes.RowCount : 0;

            if (operationResult)
            {
                return FillList(uomTypes);
            }
            else
            {
                return null;
            }
        }

        public static IEnumerable<SlUnitOfMeasureType> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            UnitOfMeasureTypeCollection uomTypes = new UnitOfMeasureTypeCollection((UnitOfMeasureTypeCollection.Filter)filter, args);
            SetLoadParameters(descriptor, uomTypes);

            bool operationResult = uomTypes.Load();

            descriptor.RowCount = operationResult ? uomTypes.RowCount : 0;

            if (operationResult)
            {
                return FillList(uomTypes);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// No descriptor is involved, so no order or paging is set and no row count is reported.
        /// </summary>
        public static IEnumerable<SlUnitOfMeasureType> Load(Filter filter, params object[] args)
        {
            UnitOfMeasureTypeCollection uomTypes = new UnitOfMeasureTypeCollection((UnitOfMeasureTypeCollection.Filter)filter, args);

            bool operationResult = uomTypes.Load();

            if (operationResult)
            {
                return FillList(uomTypes);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Must be applied before Load so the query uses the caller's sort and page settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, UnitOfMeasureTypeCollection uomTypes)
        {
            uomTypes.OrderBy = descriptor.OrderBy;
            uomTypes.OrderDirection = descriptor.OrderDirection;
            uomTypes.PageNumber = descriptor.PageNumber;
            uomTypes.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlUnitOfMeasureType> FillList(UnitOfMeasureTypeCollection uomTypes)
        {
            List<SlUnitOfMeasureType> list = new List<SlUnitOfMeasureType>();

            // A null uomTypes makes this foreach throw, so callers pass a loaded collection.
            foreach (UnitOfMeasureType domainItem in uomTypes)
            {
                // Each domain UnitOfMeasureType is turned into SlUnitOfMeasureType through a
                // conversion between the two types, keeping load order.
                SlUnitOfMeasureType listItem = domainItem;
                list.Add(listItem);
            }

            return list;
        }
    }
}
