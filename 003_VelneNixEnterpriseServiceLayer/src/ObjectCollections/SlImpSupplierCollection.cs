/*
 * Wraps the business-layer ImpSupplierCollection for service callers. Each public method builds a
 * fresh business collection and copies ordering and paging from the caller's descriptor through
 * SetLoadParameters. It then runs a load or a page move and writes the row count back into the
 * same descriptor; the paging and table methods also write back the page number. No state is kept
 * between calls, so the descriptor alone carries position from one request to the next. FillList
 * copies successful results into a new list of service-level objects, while failed loads return
 * null with RowCount set to zero.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Pcp import supplier collection class at service level.
    /// </summary>
    public static class SlImpSupplierCollection
    {
        /// <summary>
        /// The filtered Load casts this enum to ImpSupplierCollection.Filter by its underlying
        /// integer value, so the member order is what matters: All is 0, ByIdCollection 1 and
        /// ByError 2.
        /// </summary>
        public enum Filter
        {
            All, ByIdCollection, ByError
        }

        /// <summary>
        /// Sort keys for the descriptor's OrderBy. SetLoadParameters passes that string unchanged
        /// to the business collection, so a key works only if it matches a name the collection
        /// accepts.
        /// </summary>
        public const string ORDER_BY_ID = "Id";
        public const string ORDER_BY_NAME = "Supplier_Name";
        public const string ORDER_BY_CODE = "Supplier_Code";
        public const string ORDER_BY_SUPPLIER_CODE_BY_COMPANY = "SupplierCodeByCompany";
        public const string ORDER_BY_COMPANY_CODE = "CompanyCode";
        public const string ORDER_BY_PHONE = "Supplier_Phone";
        public const string ORDER_BY_FAX = "Supplier_Fax";
        public const string ORDER_BY_CONTACT_PHONE = "Supplier_Contact_Phone";
        public const string ORDER_BY_CONTACT_NAME = "Supplier_Contact_Name";
        public const string ORDER_BY_ADDRESS = "Supplier_Address";
        public const string ORDER_BY_EMAIL = "Supplier_Email";
        public const string ORDER_BY_CONTACT_EMAIL = "Supplier_Contact_Email";
        public const string ORDER_BY_COMMENT = "Supplier_Comment";
        public const string ORDER_BY_CURRENCY_THREELETTERCODE = "Currency_ThreeLetterCode";
        public const string ORDER_BY_TERM = "Supplier_Term_Name";
        public const string ORDER_BY_IS_ACTIVE = "IsActive";
        public const string ORDER_BY_IS_ARCHIVE = "IsArchive";
        public const string ORDER_BY_IS_REMOVE_SUPPLIER_CODE_BY_COMPANY = "RemoveSupplierCodeByCompany";

        /// <summary>
        /// These import-specific keys are spelled in a different case style from the ones above,
        /// and they are passed exactly as written.
        /// </summary>
        public const string ORDER_BY_ERROR_MESSAGE = "errormessage";
        public const string ORDER_BY_IMPORT_ACTION = "impaction";
        public const string ORDER_BY_IMPORT_SUPPLIER_CODE_BY_COMPANY_ACTION = "ImpSupplierCodeByCompanyAction";

        /// <summary>
        /// Loads the ImpSupplier collection at service level.
        /// </summary>
        /// <returns>A list of filled objects.</returns>
        public static IEnumerable<SlImpSupplier> Load(SlObjectCollectionDescriptor descriptor)
        {
            ImpSupplierCollection ImpSupplierCollection = new ImpSupplierCollection();
            SetLoadParameters(descriptor, ImpSupplierCollection);

            // On failure RowCount becomes 0 and null is returned rather than an empty list, so
            // callers must check for null. Unlike the paging methods, this does not write
            // PageNumber back.
            bool result = ImpSupplierCollection.Load();
            descriptor.RowCount = result ? ImpSupplierCollection.RowCount : 0;

            if (result)
            {
                return FillList(ImpSupplierCollection);
            }
            else
                return null;
        }

        public static IEnumerable<SlImpSupplier> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // args is forwarded untouched, so how many values each filter needs, and of what type,
            // is left to the business collection.
            ImpSupplierCollection ImpSupplierCollection = new ImpSupplierCollection((ImpSupplierCollection.Filter)filter, args);
            SetLoadParameters(descriptor, ImpSupplierCollection);

            bool result = ImpSupplierCollection.Load();
            descriptor.RowCount = result ? ImpSupplierCollection.RowCount : 0;

            if (result)
            {
                return FillList(ImpSupplierCollection);
            }
            else
                return null;
        }

        /// <summary>
        /// Gets the next page.
        /// </summary>
        public static IEnumerable<SlImpSupplier> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ImpSupplierCollection ImpSupplierCollection = new ImpSupplierCollection();
            SetLoadParameters(descriptor, ImpSupplierCollection);

            // PageNumber is copied back even when the move fails. If the descriptor started on
            // page 2, it then holds whatever page the collection ended on, and the next NextPage
            // call starts from that page.
            bool result = ImpSupplierCollection.NextPage(true);
            descriptor.RowCount = result ? ImpSupplierCollection.RowCount : 0;
            descriptor.PageNumber = ImpSupplierCollection.PageNumber;

            if (result)
            {
                return FillList(ImpSupplierCollection);
            }
            else
                return null;
        }

        /// <summary>
        /// Gets the previous page.
        /// </summary>
        public static IEnumerable<SlImpSupplier> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ImpSupplierCollection ImpSupplierCollection = new ImpSupplierCollection();
            SetLoadParameters(descriptor, ImpSupplierCollection);

            // Works like NextPage but moves backward. Copying PageNumber back keeps the descriptor
            // in step for the following call.
            bool result = ImpSupplierCollection.PreviousPage(true);
            descriptor.RowCount = result ? ImpSupplierCollection.RowCount : 0;
            descriptor.PageNumber = ImpSupplierCollection.PageNumber;

            if (result)
            {
                return FillList(ImpSupplierCollection);
            }
            else
                return null;
        }

        /// <summary>
        /// Gets a DataTable with the filled list of objects.
        /// </summary>
        /// <returns>Returns a DataTable with the filled list of objects.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ImpSupplierCollection ImpSupplierCollection = new ImpSupplierCollection();
            SetLoadParameters(descriptor, ImpSupplierCollection);

            // Loads the same page that Load would but returns it as a DataTable instead of service
            // objects. It also writes the page number back.
            bool result = ImpSupplierCollection.Load();
            descriptor.RowCount = result ? ImpSupplierCollection.RowCount : 0;
            descriptor.PageNumber = ImpSupplierCollection.PageNumber;

            if (result)
            {
                return ImpSupplierCollection.ConvertToDataTable();
            }
            else
                return null;
        }

        /// <summary>
        /// Adds service-level items to a business collection. With clear false they are appended to
        /// what it already holds, and this method does not filter duplicates. ImpSuppliers must not
        /// be null, because foreach over null throws.
        /// </summary>
        internal static void AddImpItems(ImpSupplierCollection ImpSupplierCollection, IEnumerable<SlImpSupplier> ImpSuppliers, bool clear)
        {
            if (ImpSupplierCollection == null)
            {
                ImpSupplierCollection = new ImpSupplierCollection();
            }

            if (clear == true)
            {
                ImpSupplierCollection.Clear();
            }

            foreach (SlImpSupplier ImpSupplier in ImpSuppliers)
            {
                ImpSupplierCollection.Add(ImpSupplier);
            }
        }

        /// <summary>
        /// Copies only ordering and paging, so a filter given to the collection's constructor stays
        /// in effect.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpSupplierCollection ImpSuppliers)
        {
            ImpSuppliers.OrderBy = descriptor.OrderBy;
            ImpSuppliers.OrderDirection = descriptor.OrderDirection;
            ImpSuppliers.PageNumber = descriptor.PageNumber;
            ImpSuppliers.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Each business-layer item is added straight to a List of SlImpSupplier, so it must be
        /// assignable to that type. The result is a separate list, so later adds to or removals
        /// from the collection do not change it.
        /// </summary>
        internal static IEnumerable<SlImpSupplier> FillList(ImpSupplierCollection ImpSuppliers)
        {
            List<SlImpSupplier> list = new List<SlImpSupplier>();

            foreach (BusinessLayer.Objects.ImpSupplier ImpSupplier in ImpSuppliers)
            {
                list.Add(ImpSupplier);
            }

            return list;
        }

    }
}
