/*
 * Gives service-layer callers access to supplier code search results, backed by
 * QvSupplierCodeCollection. Every call hands a single searchString to a new business collection.
 * SetLoadParameters then copies sort column, direction, page number and page size from the
 * descriptor before the fetch runs. Load and GetAsDataTable perform the same fetch and differ only
 * in output: a list built by FillList, or the collection's DataTable. Nothing persists between
 * calls except the descriptor, so paging callers must resend the same searchString; failure always
 * gives null with RowCount 0.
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
    public static class SlQvSupplierCodeCollection
    {
        /// <summary>
        /// Sort keys for descriptor.OrderBy, passed to the collection exactly as written. Some
        /// values differ from the constant names: ORDER_BY_STATUS sorts on isActive and
        /// ORDER_BY_DATE_MODIFIED on modifiedon.
        /// </summary>
        public const String ORDER_BY__ID = "id";
        public const String ORDER_BY_NAME = "name";
        public const String ORDER_BY_COMPANY_NAME = "companyName";
        public const String ORDER_BY_CODE = "code";
        public const String ORDER_BY_DATE_MODIFIED = "modifiedon";
        public const String ORDER_BY_SUPPLIER_ID = "supplierId";
        public const String ORDER_BY_ADDRESS = "address";
        public const String ORDER_BY_EMAIL = "email";
        public const String ORDER_BY_PHONE = "phone";
        public const String ORDER_BY_CONTACTNAME = "contactName";
        public const String ORDER_BY_STATUS = "isActive";
        public const String ORDER_BY_THREE_LETTER_CODE = "currencyThreeLetterCode";

        /// <summary>
        /// The searchString goes only to the business constructor, which decides how it matches
        /// rows. On success RowCount is taken from the collection, but descriptor.PageNumber is
        /// left as the caller set it.
        /// </summary>
        public static IEnumerable<SlQvSupplierCode> Load(SlObjectCollectionDescriptor descriptor, String searchString)
        {
            QvSupplierCodeCollection instances = new QvSupplierCodeCollection(searchString);
            SetLoadParameters(descriptor, instances);
            Boolean loadOk = instances.Load();
            descriptor.RowCount = loadOk ? instances.RowCount : 0;
            if (loadOk) return FillList(instances);

            return null;
        }

        public static IEnumerable<SlQvSupplierCode> NextPage(SlObjectCollectionDescriptor descriptor, String searchString)
        {
            QvSupplierCodeCollection instances = new QvSupplierCodeCollection(searchString);
            SetLoadParameters(descriptor, instances);
            // The NextPage step starts from the page that SetLoadParameters just copied from the
            // descriptor, so the descriptor's page number must be current before this call.
            Boolean nextOk = instances.NextPage(true);

            descriptor.RowCount = nextOk ? instances.RowCount : 0;
            // Written back whether or not the step succeeded, so the descriptor reflects the
            // collection's final page.
            descriptor.PageNumber = instances.PageNumber;

            if (nextOk) return FillList(instances);

            return null;
        }

        public static IEnumerable<SlQvSupplierCode> PreviousPage(SlObjectCollectionDescriptor descriptor, String searchString)
        {
            QvSupplierCodeCollection instances = new QvSupplierCodeCollection(searchString);
            SetLoadParameters(descriptor, instances);
            // The flag named nextOk holds the PreviousPage outcome; the rest of the flow matches
            // NextPage.
            Boolean nextOk = instances.PreviousPage(true);

            descriptor.RowCount = nextOk ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (nextOk) return FillList(instances);

            return null;
        }

        /// <summary>
        /// Runs a normal Load, then returns the collection's DataTable instead of a list. Unlike
        /// Load, it copies PageNumber back to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, String searchString)
        {
            QvSupplierCodeCollection instances = new QvSupplierCodeCollection(searchString);
            SetLoadParameters(descriptor, instances);
            Boolean loadOk = instances.Load();
            descriptor.RowCount = loadOk ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loadOk) return instances.ConvertToDataTable();

            return null;
        }

        /// <summary>
        /// Must run before any fetch, since the business collection gets its sort and paging only
        /// from these four assignments.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvSupplierCodeCollection instances)
        {
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies each QvSupplierCode into a new list, relying on it being assignable to
        /// SlQvSupplierCode. An empty collection yields an empty list.
        /// </summary>
        internal static IEnumerable<SlQvSupplierCode> FillList(QvSupplierCodeCollection instances)
        {
            List<SlQvSupplierCode> slInstances = new List<SlQvSupplierCode>();

            foreach (QvSupplierCode instance in instances)
            {
                slInstances.Add(instance);
            }

            return slInstances;
        }
    }
}
