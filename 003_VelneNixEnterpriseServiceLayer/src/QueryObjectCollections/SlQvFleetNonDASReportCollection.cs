/*
 * Wraps QvFleetNonDASReportCollection so service-layer callers can load and page NonDAS report
 * rows. Each method creates a new business collection and applies sort and paging from the
 * descriptor via SetLoadParameters. It then runs one fetch and writes RowCount back to the
 * descriptor, plus PageNumber for the paging calls, before converting the results with FillList.
 * Load can run unfiltered or with a Filter and arguments, while NextPage and PreviousPage use only
 * the parameterless collection. A failed fetch returns null with RowCount 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvFleetNonDASReportCollection
    {
        public const String ORDER_BY_AGENCYNAME = "AgencyName";

        /// <summary>
        /// Values must stay numerically equal to those of QvFleetNonDASReportCollection.Filter,
        /// because the filtered Load converts between the two enums by a plain cast of the
        /// underlying number.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0,
        }

        public static IEnumerable<SlQvFleetNonDASReport> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvFleetNonDASReportCollection vehicles = new QvFleetNonDASReportCollection();
            SetLoadParameters(descriptor, vehicles);
            Boolean loadOk = vehicles.Load();
            descriptor.RowCount = loadOk ? vehicles.RowCount : 0;
            if (loadOk) return FillList(vehicles);

            return null;
        }

        /// <summary>
        /// The args go to the business constructor unchanged and unchecked here. For example,
        /// Filter.BySearchParameters arrives there as the business Filter with value 0.
        /// </summary>
        public static IEnumerable<SlQvFleetNonDASReport> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params Object[] args)
        {
            QvFleetNonDASReportCollection instances = new QvFleetNonDASReportCollection((QvFleetNonDASReportCollection.Filter)filter, args);
            SetLoadParameters(descriptor, instances);
            Boolean loadOk = instances.Load();
            descriptor.RowCount = loadOk ? instances.RowCount : 0;
            if (loadOk) return FillList(instances);

            return null;
        }

        /// <summary>
        /// Builds the parameterless collection, so any filter and args given to an earlier Load are
        /// not applied to this page. PageNumber is written back even when the step fails.
        /// </summary>
        public static IEnumerable<SlQvFleetNonDASReport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvFleetNonDASReportCollection vehicles = new QvFleetNonDASReportCollection();
            SetLoadParameters(descriptor, vehicles);
            Boolean nextOk = vehicles.NextPage(true);

            descriptor.RowCount = nextOk ? vehicles.RowCount : 0;
            descriptor.PageNumber = vehicles.PageNumber;

            if (nextOk) return FillList(vehicles);

            return null;
        }

        /// <summary>
        /// Mirror of NextPage using the collection's PreviousPage step, with the same unfiltered
        /// collection and the same write-back of PageNumber.
        /// </summary>
        public static IEnumerable<SlQvFleetNonDASReport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvFleetNonDASReportCollection vehicles = new QvFleetNonDASReportCollection();
            SetLoadParameters(descriptor, vehicles);
            Boolean previousOk = vehicles.PreviousPage(true);

            descriptor.RowCount = previousOk ? vehicles.RowCount : 0;
            descriptor.PageNumber = vehicles.PageNumber;

            if (previousOk) return FillList(vehicles);

            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvFleetNonDASReportCollection vehicles)
        {
            vehicles.OrderBy = descriptor.OrderBy;
            vehicles.OrderDirection = descriptor.OrderDirection;
            vehicles.PageNumber = descriptor.PageNumber;
            vehicles.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list from the business rows. The Add relies on each QvFleetNonDASReport
        /// being assignable to SlQvFleetNonDASReport. An empty result yields an empty list.
        /// </summary>
        internal static IEnumerable<SlQvFleetNonDASReport> FillList(QvFleetNonDASReportCollection vehicles)
        {
            List<SlQvFleetNonDASReport> slVehicles = new List<SlQvFleetNonDASReport>();

            foreach (QvFleetNonDASReport vehicle in vehicles)
            {
                slVehicles.Add(vehicle);
            }

            return slVehicles;
        }
    }
}
