/*
 * Exposes fuel-cost query results to service-layer callers as pages, by wrapping
 * QvFleetFuelCostsCollection. Every public method builds a fresh business collection from the same
 * fifteen filter arguments. It then copies sort and paging settings from the descriptor through
 * SetLoadParameters and runs one fetch. Afterwards it writes the row count back into the
 * descriptor, and the page number too except in Load. The descriptor is the only state carried
 * between calls, so a caller paging through results must pass the same descriptor and filter
 * values each time. A successful fetch comes back as a list built by FillList or as a DataTable; a
 * failed one yields null and a RowCount of 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvFleetFuelCostsCollection
    {
        /// <summary>
        /// Sort keys for descriptor.OrderBy. SetLoadParameters copies the chosen string to the
        /// collection exactly as written, including any prefix such as O. or FI.
        /// </summary>
        public const String ORDER_BY_IDENTIFIER = "O.Identifier";
        public const String ORDER_BY_ITEM_NAME = "O.ItemName";
        public const String ORDER_BY_IMPORT_NUMBER = "FI.ImportNumber";
        public const String ORDER_BY_TRANSACTION_DATE = "TransactionDate";
        public const String ORDER_BY_TRANSACTION_ID = "TransactionId";
        public const String ORDER_BY_QUANTITY = "Quantity";
        public const String ORDER_BY_COST = "Cost";
        public const String ORDER_BY_LOCATION = "Location";

        /// <summary>
        /// Fetches the page that descriptor.PageNumber names. On success RowCount comes from the
        /// collection. Unlike the paging methods, this one never writes descriptor.PageNumber back,
        /// so it keeps the caller's value.
        /// </summary>
        public static IEnumerable<SlQvFleetFuelCosts> Load(SlObjectCollectionDescriptor descriptor, Int32 userId, String productName, String makerName, String departmentName, String userName, String vehicleLocationName, String identifier, String licenseNumber, String attributes, DateTime? transactionDateFrom, DateTime? transactionDateTo, String transactionId, String location, Int32 inputType, Boolean includeArchived)
        {
            QvFleetFuelCostsCollection instances = new QvFleetFuelCostsCollection(userId, productName, makerName, departmentName, userName, vehicleLocationName, identifier, licenseNumber, attributes, transactionDateFrom, transactionDateTo, transactionId, location, inputType, includeArchived);
            // Sort and paging must be set before Load runs, or the descriptor's settings would not
            // reach the fetch.
            SetLoadParameters(descriptor, instances);
            Boolean loadOk = instances.Load();
            // A failed load sets RowCount to 0, and the method then returns null rather than an
            // empty list, so callers must check for null.
            descriptor.RowCount = loadOk ? instances.RowCount : 0;
            if (loadOk) return FillList(instances);

            return null;
        }

        /// <summary>
        /// Runs the collection's NextPage step starting from descriptor.PageNumber. It writes the
        /// collection's PageNumber back into the descriptor even when the step fails, so the
        /// descriptor always follows where the collection ended.
        /// </summary>
        public static IEnumerable<SlQvFleetFuelCosts> NextPage(SlObjectCollectionDescriptor descriptor, Int32 userId, String productName, String makerName, String departmentName, String userName, String vehicleLocationName, String identifier, String licenseNumber, String attributes, DateTime? transactionDateFrom, DateTime? transactionDateTo, String transactionId, String location, Int32 inputType, Boolean includeArchived)
        {
            QvFleetFuelCostsCollection instances = new QvFleetFuelCostsCollection(userId, productName, makerName, departmentName, userName, vehicleLocationName, identifier, licenseNumber, attributes, transactionDateFrom, transactionDateTo, transactionId, location, inputType, includeArchived);
            SetLoadParameters(descriptor, instances);
            Boolean nextOk = instances.NextPage(true);

            descriptor.RowCount = nextOk ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (nextOk) return FillList(instances);

            return null;
        }

        /// <summary>
        /// Same flow as NextPage but through the collection's PreviousPage step; the flag named
        /// nextOk holds the PreviousPage outcome.
        /// </summary>
        public static IEnumerable<SlQvFleetFuelCosts> PreviousPage(SlObjectCollectionDescriptor descriptor, Int32 userId, String productName, String makerName, String departmentName, String userName, String vehicleLocationName, String identifier, String licenseNumber, String attributes, DateTime? transactionDateFrom, DateTime? transactionDateTo, String transactionId, String location, Int32 inputType, Boolean includeArchived)
        {
            QvFleetFuelCostsCollection instances = new QvFleetFuelCostsCollection(userId, productName, makerName, departmentName, userName, vehicleLocationName, identifier, licenseNumber, attributes, transactionDateFrom, transactionDateTo, transactionId, location, inputType, includeArchived);
            SetLoadParameters(descriptor, instances);
            Boolean nextOk = instances.PreviousPage(true);

            descriptor.RowCount = nextOk ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (nextOk) return FillList(instances);

            return null;
        }

        /// <summary>
        /// Performs the same fetch as Load and also copies PageNumber back. It returns the
        /// collection's own DataTable conversion instead of service-layer objects, or null when the
        /// load fails.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, Int32 userId, String productName, String makerName, String departmentName, String userName, String vehicleLocationName, String identifier, String licenseNumber, String attributes, DateTime? transactionDateFrom, DateTime? transactionDateTo, String transactionId, String location, Int32 inputType, Boolean includeArchived)
        {
            QvFleetFuelCostsCollection instances = new QvFleetFuelCostsCollection(userId, productName, makerName, departmentName, userName, vehicleLocationName, identifier, licenseNumber, attributes, transactionDateFrom, transactionDateTo, transactionId, location, inputType, includeArchived);
            SetLoadParameters(descriptor, instances);
            Boolean loadOk = instances.Load();
            descriptor.RowCount = loadOk ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loadOk) return instances.ConvertToDataTable();

            return null;
        }

        /// <summary>
        /// Copies the four sort and paging settings from the descriptor. The filters arrive only
        /// through the collection's constructor, so these four are the only caller settings that
        /// travel inside the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvFleetFuelCostsCollection instances)
        {
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies each business object into a new list. The Add compiles only because
        /// QvFleetFuelCosts is assignable to SlQvFleetFuelCosts, whether by inheritance or by an
        /// implicit conversion. An empty collection gives an empty list, not null.
        /// </summary>
        internal static IEnumerable<SlQvFleetFuelCosts> FillList(QvFleetFuelCostsCollection instances)
        {
            List<SlQvFleetFuelCosts> slInstances = new List<SlQvFleetFuelCosts>();

            foreach (QvFleetFuelCosts instance in instances)
            {
                slInstances.Add(instance);
            }

            return slInstances;
        }
    }
}
