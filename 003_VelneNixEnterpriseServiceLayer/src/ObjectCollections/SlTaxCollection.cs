/*
 * Wraps the business-layer tax collection so service callers get lists of SlTax, or a DataTable,
 * sorted and paged as an SlObjectCollectionDescriptor asks. Every public method builds a fresh
 * business collection and copies the descriptor's sort and paging settings into it through
 * SetLoadParameters. It then runs the load or page step and writes the resulting RowCount, and for
 * paging also PageNumber, back into that same descriptor. The descriptor is therefore both input
 * and output, and paging works by passing one descriptor into successive calls. A failed load
 * gives null rather than an empty list.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using blEntCollections = VelneNix.Enterprise.BusinessLayer.ObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlTaxCollection
    {
        /// <summary>
        /// These values only become a sort key when a caller puts one in descriptor.OrderBy.
        /// SetLoadParameters passes it to the business collection unchecked, so a string outside
        /// this list goes through as written.
        /// </summary>
        public const String ORDER_BY_ID = "TaxID";
        public const String ORDER_BY_CODE = "TaxCode";
        public const String ORDER_BY_DESCRIPTION = "Description";
        public const String ORDER_BY_TAX_RATE = "TaxRate";
        public const String ORDER_BY_ACTIVE = "Active";
        public const String ORDER_BY_DEFAULT_TAX = "DefaultTax";
        public const String ORDER_BY_CREATED_BY = "CreatedBy";
        public const String ORDER_BY_MODIFIED_BY = "ModifiedBy";
        public const String ORDER_BY_CREATED_ON = "CreatedOn";
        public const String ORDER_BY_MODIFIED_ON = "ModifiedOn";
        public const String ORDER_BY_COMPANY_NAME = "CompanyName";

        /// <summary>
        /// No state is kept here between calls; the descriptor alone carries sort and page. On
        /// success RowCount is taken from the collection but PageNumber is left as the caller set
        /// it. On failure RowCount is forced to 0 and null is returned.
        /// </summary>
        public static IEnumerable<SlTax> Load(SlObjectCollectionDescriptor descriptor)
        {
            blEntCollections.TaxCollection taxes = new blEntCollections.TaxCollection();
            SetLoadParameters(descriptor, taxes);
            if (taxes.Load())
            {
                descriptor.RowCount = taxes.RowCount;
                return FillList(taxes);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        public static IEnumerable<SlTax> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The cast maps by number, not by name. For example, Filter.ByCompany (9) becomes
            // business filter value 9, so both enums must stay aligned. The args array is handed
            // on untouched.
            blEntCollections.TaxCollection taxes = new blEntCollections.TaxCollection((blEntCollections.TaxCollection.Filter)filter, args);
            SetLoadParameters(descriptor, taxes);
            if (taxes.Load())
            {
                descriptor.RowCount = taxes.RowCount;
                return FillList(taxes);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Moves from the descriptor's current PageNumber. The collection's page number is written
        /// back on both success and failure, so a caller reusing the descriptor steps through pages
        /// one call at a time.
        /// </summary>
        public static IEnumerable<SlTax> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            blEntCollections.TaxCollection institutions = new blEntCollections.TaxCollection();
            SetLoadParameters(descriptor, institutions);
            if (institutions.NextPage(true))
            {
                descriptor.RowCount = institutions.RowCount;
                descriptor.PageNumber = institutions.PageNumber;
                return FillList(institutions);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = institutions.PageNumber;
                return null;
            }
        }

        public static IEnumerable<SlTax> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            blEntCollections.TaxCollection institutions = new blEntCollections.TaxCollection();
            SetLoadParameters(descriptor, institutions);
            if (institutions.PreviousPage(true))
            {
                descriptor.RowCount = institutions.RowCount;
                descriptor.PageNumber = institutions.PageNumber;
                return FillList(institutions);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = institutions.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Follows Load, except that it returns the collection's own DataTable conversion instead
        /// of SlTax objects. It also writes PageNumber back.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            blEntCollections.TaxCollection institutions = new blEntCollections.TaxCollection();
            SetLoadParameters(descriptor, institutions);
            if (institutions.Load())
            {
                descriptor.RowCount = institutions.RowCount;
                descriptor.PageNumber = institutions.PageNumber;
                return institutions.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = institutions.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Must run before Load, NextPage or PreviousPage so those steps use the caller's sort and
        /// page. Only these four settings are copied; a filter comes in through the constructor
        /// instead.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, blEntCollections.TaxCollection taxes)
        {
            taxes.OrderBy = descriptor.OrderBy;
            taxes.OrderDirection = descriptor.OrderDirection;
            taxes.PageNumber = descriptor.PageNumber;
            taxes.RowsPerPage = descriptor.RowsPerPage;
            
        }

        /// <summary>
        /// Copies each business Tax into a new list, so the result does not depend on the
        /// collection afterwards. Add compiles only because Tax converts to SlTax.
        /// </summary>
        internal static IEnumerable<SlTax> FillList(blEntCollections.TaxCollection taxes)
        {
            List<SlTax> list = new List<SlTax>();
            foreach (Tax tax in taxes)
            {
                
                list.Add(tax);
            }
            return list;
        }

        /// <summary>
        /// Values are cast by number in the filtered Load, so adding or reordering members here
        /// shifts which business filter is chosen.
        /// </summary>
        public enum Filter
        {
            All = 0,
            AllValid = 1,
            ByUserCreated = 2,
            ByUserUpdated = 3,
            BySearchParameters = 4,
            IntegrationNotExisting = 5,
            ByPurchaseOrder = 6,
            BySearchParametersIncludingInactive = 7,
            BySearchParametersAndCompanyIdList = 8,
            ByCompany = 9,
            ByOrderSearchParameters = 10,
        }
    }
}
