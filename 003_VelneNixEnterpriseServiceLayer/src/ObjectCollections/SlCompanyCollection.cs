/*
 * Wraps the business-layer CompanyCollection so service callers can load, page and export
 * companies as SlCompany objects. Every public method builds a fresh CompanyCollection, copies
 * sort and paging settings from the descriptor through SetLoadParameters, and makes one load or
 * page call. It then writes the row count back onto the descriptor, and for paging and export the
 * page number as well. A failed load yields null rather than an empty list, with RowCount set to
 * 0. AddItems goes the other way, pushing SlCompany objects into a CompanyCollection.
 */
#region

using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlCompanyCollection
    {
        /// <summary>
        /// Sort keys for descriptor.OrderBy. SetLoadParameters passes that string to the collection
        /// unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "Company_ID";
        public const string ORDER_BY_NAME = "Company_Name";
        public const string ORDER_BY_CODE = "Company_Code";
        public const string ORDER_BY_ADDRESS = "Company_Address";
        public const string ORDER_BY_PHONE = "Company_Phone";
        public const string ORDER_BY_EMAIL = "Company_EMail";
        public const string ORDER_BY_STATUS = "IsActive";
        public const string ORDER_BY_MAIN_COMPANY = "MainCompany";

        /// <summary>
        /// Loads one page with no filter. When Load reports failure, RowCount is 0 and null is
        /// returned, so callers must check for null before enumerating.
        /// </summary>
        public static IEnumerable<SlCompany> Load(SlObjectCollectionDescriptor descriptor)
        {
            var companies = new CompanyCollection();
            SetLoadParameters(descriptor, companies);

            var loaded = companies.Load();
            descriptor.RowCount = loaded ? companies.RowCount : 0;

            return !loaded ? null : FillList(companies);
        }

        public static IEnumerable<SlCompany> Load(SlObjectCollectionDescriptor descriptor, Filter filter,
            params object[] args)
        {
            // The cast converts by underlying integer value, not by name. Filter.AllValid is 1 and
            // becomes whichever CompanyCollection.Filter member has value 1, so both enums must
            // keep the same order. The args are passed through as given.
            var companies = new CompanyCollection((CompanyCollection.Filter)filter, args);
            SetLoadParameters(descriptor, companies);

            var loaded = companies.Load();
            descriptor.RowCount = loaded ? companies.RowCount : 0;

            return !loaded ? null : FillList(companies);
        }

        public static IEnumerable<SlCompany> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var companies = new CompanyCollection();
            SetLoadParameters(descriptor, companies);

            // PageNumber is copied back after the call, so the caller's descriptor follows the
            // page the collection actually moved to.
            var loaded = companies.NextPage(true);
            descriptor.RowCount = loaded ? companies.RowCount : 0;
            descriptor.PageNumber = companies.PageNumber;

            return !loaded ? null : FillList(companies);
        }

        public static IEnumerable<SlCompany> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var companies = new CompanyCollection();
            SetLoadParameters(descriptor, companies);

            var loaded = companies.PreviousPage(true);
            descriptor.RowCount = loaded ? companies.RowCount : 0;
            descriptor.PageNumber = companies.PageNumber;

            return !loaded ? null : FillList(companies);
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var companies = new CompanyCollection();
            SetLoadParameters(descriptor, companies);

            // Unlike Load, this also copies PageNumber back. It returns the rows as a DataTable
            // instead of SlCompany objects.
            var loaded = companies.Load();
            descriptor.RowCount = loaded ? companies.RowCount : 0;
            descriptor.PageNumber = companies.PageNumber;

            return !loaded ? null : companies.ConvertToDataTable();
        }

        internal static void AddItems(CompanyCollection companyCollection, IEnumerable<SlCompany> companies, bool clear)
        {
            if (companyCollection == null)
            {
                companyCollection = new CompanyCollection();
            }

            // With clear false, the items are appended to whatever the collection already holds. A
            // null companies sequence throws in the foreach.
            if (clear)
            {
                companyCollection.Clear();
            }

            foreach (var company in companies)
            {
                companyCollection.Add((Company) company);
            }
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, CompanyCollection companies)
        {
            companies.OrderBy = descriptor.OrderBy;
            companies.OrderDirection = descriptor.OrderDirection;
            companies.PageNumber = descriptor.PageNumber;
            companies.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlCompany> FillList(CompanyCollection companies)
        {
            // Typing the range variable as Company makes the query cast every element, throwing if
            // one is not a Company. ToList builds a snapshot rather than a lazy query.
            return (from Company company in companies select (SlCompany) company).ToList();
        }

        /// <summary>
        /// Member order matters, because Load casts this enum by value to CompanyCollection.Filter.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            ByAutocompleteTerm,
            ForOrderingByUser,
            ForInvoicingByUser,
            ByCodeCollection,
            ForInvoicingByCodeCollectionAndUser,
            IntegrationNotExisting,
            ByIntegration,
            ByCodeAutocompleteTerm,
            AllNotArchived,
            ByIdCollection,
            ForPermissions
        }
    }
}
