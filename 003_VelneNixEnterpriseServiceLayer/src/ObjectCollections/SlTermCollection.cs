/*
 * Gives service callers sorted, paged lists of SlTerm, or a DataTable, built from the
 * business-layer term collection. Each call makes a new business collection and copies the
 * descriptor's sort and page settings into it. It then loads or pages and writes RowCount, plus
 * PageNumber for paging and the DataTable, back into the descriptor. The caller keeps that
 * descriptor to move between pages. When the business step reports failure, the methods return
 * null and set RowCount to 0.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using blEntCollections = VelneNix.Enterprise.BusinessLayer.ObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlTermCollection
    {
        /// <summary>
        /// A chosen constant is copied unchanged into the business collection's OrderBy.
        /// ORDER_BY_COMPANY keeps its prefixed form, unlike the other three.
        /// </summary>
        public const String ORDER_BY_ID = "TermID";
        public const String ORDER_BY_NAME = "Name";
        public const String ORDER_BY_VALUE = "Value";
        public const String ORDER_BY_COMPANY = "C.Company_Name";

        /// <summary>
        /// On success the row count comes from the collection. PageNumber is not written back here,
        /// unlike in NextPage and PreviousPage.
        /// </summary>
        public static IEnumerable<SlTerm> Load(SlObjectCollectionDescriptor descriptor)
        {
            blEntCollections.TermCollection terms = new blEntCollections.TermCollection();
            SetLoadParameters(descriptor, terms);
            if (terms.Load())
            {
                descriptor.RowCount = terms.RowCount;
                return FillList(terms);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        public static IEnumerable<SlTerm> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Casting by numeric value means this Filter must match the business
            // TermCollection.Filter member for member. Its numbers differ from the tax filter:
            // ByCompany is 8 here but 9 in SlTaxCollection.
            blEntCollections.TermCollection terms = new blEntCollections.TermCollection((blEntCollections.TermCollection.Filter)filter, args);
            SetLoadParameters(descriptor, terms);
            if (terms.Load())
            {
                descriptor.RowCount = terms.RowCount;
                return FillList(terms);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        public static IEnumerable<SlTerm> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            blEntCollections.TermCollection terms = new blEntCollections.TermCollection();
            SetLoadParameters(descriptor, terms);
            // Starts from the page the descriptor holds. PageNumber is copied back whether or not
            // the move succeeds, so a failed step still updates the descriptor's page.
            if (terms.NextPage(true))
            {
                descriptor.RowCount = terms.RowCount;
                descriptor.PageNumber = terms.PageNumber;
                return FillList(terms);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = terms.PageNumber;
                return null;
            }
        }

        public static IEnumerable<SlTerm> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            blEntCollections.TermCollection terms = new blEntCollections.TermCollection();
            SetLoadParameters(descriptor, terms);
            if (terms.PreviousPage(true))
            {
                descriptor.RowCount = terms.RowCount;
                descriptor.PageNumber = terms.PageNumber;
                return FillList(terms);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = terms.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Runs the same load as Load but returns the collection's DataTable form, and it also
        /// reports the page number.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            blEntCollections.TermCollection terms = new blEntCollections.TermCollection();
            SetLoadParameters(descriptor, terms);
            if (terms.Load())
            {
                descriptor.RowCount = terms.RowCount;
                descriptor.PageNumber = terms.PageNumber;
                return terms.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = terms.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Sort and paging are the only settings carried across; this must precede the load or page
        /// call that reads them.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, blEntCollections.TermCollection terms)
        {
            terms.OrderBy = descriptor.OrderBy;
            terms.OrderDirection = descriptor.OrderDirection;
            terms.PageNumber = descriptor.PageNumber;
            terms.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a separate list by adding each business Term. This relies on Term converting to
        /// SlTerm, so the result stays valid after the collection goes away.
        /// </summary>
        internal static IEnumerable<SlTerm> FillList(blEntCollections.TermCollection terms)
        {
            List<SlTerm> list = new List<SlTerm>();
            foreach (Term term in terms)
            {
                list.Add(term);
            }
            return list;
        }

        /// <summary>
        /// Cast to the business filter by number in the filtered Load, so members must not be
        /// renumbered independently of it.
        /// </summary>
        public enum Filter
        {
            All = 0,
            AllValid = 1,
            ByUserCreated = 2,
            ByName = 3,
            ByValue = 4,
            BySearchParameters = 5,
            IntegrationNotExisting = 6,
            ValidByCompany = 7,
            ByCompany = 8,
        }
    }
}
