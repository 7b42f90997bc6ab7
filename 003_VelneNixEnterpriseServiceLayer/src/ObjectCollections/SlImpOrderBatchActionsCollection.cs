using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using System;
using System.Collections.Generic;
using System.Data;

// Type do objeto: Collection

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Same pattern as the general-ledger facade, over ImpOrderBatchActionsCollection: build, copy
    /// sorting and paging from the descriptor, load, then write the results back into the
    /// descriptor.
    /// </summary>
    public static class SlImpOrderBatchActionsCollection
    {
        // Constantes para ordenação (order by)
        public const string ORDER_BY_ID                        = "id";
        /// <summary>
        /// The first eight constants match the general-ledger set; Number and
        /// PurchaseRequestOrderId are the only extra sort keys.
        /// </summary>
        public const string ORDER_BY_CODE                      = "Code";
        public const string ORDER_BY_DESCRIPTION               = "Description";
        public const string ORDER_BY_COMPANY_CODE              = "Company_Code";
        public const string ORDER_BY_ISACTIVE                  = "IsActive";
        public const string ORDER_BY_ISARCHIVE                 = "IsArchive";
        public const string ORDER_BY_IMPORT_ACTION             = "ImpAction";
        public const string ORDER_BY_ERROR_MESSAGE             = "errormessage";
        /// <summary>
        /// These values are passed unchanged as OrderBy, so they must match the sortable column
        /// names of the business collection.
        /// </summary>
        public const string ORDER_BY_NUMBER                    = "Number";
        public const string ORDER_BY_PURCHASE_ORDER_ID         = "PurchaseRequestOrderId";

        // Enum para a coleção
        public enum Filter
        {
            /// <summary>
            /// The values are cast by position to ImpOrderBatchActionsCollection.Filter; adding or
            /// reordering values here without changing that enum gives the wrong filter.
            /// </summary>
            All,
            ByIdCollection,
            ByError
        }

        /// <summary>
        /// Carrega os registros (para Grids e afins)
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlImpOrderBatchActions> Load(SlObjectCollectionDescriptor descriptor)
        {
            ImpOrderBatchActionsCollection ImpGLs = new ImpOrderBatchActionsCollection();

            // This must run before Load, which uses the page number, rows per page and sort order.
            SetLoadParameters(descriptor, ImpGLs);

            bool resultado = ImpGLs.Load();
            // The count is zeroed on failure, while the return value becomes null.
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;

            if (resultado)
            {
                return FillList(ImpGLs);
            }

            return null;
        }

        /// <summary>
        /// Carrega os registros (para Grids e afins) de acordo com um filtro específico e argumentos
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <param name="filter">Filtro selecionado</param>
        /// <param name="args">Argumentos adicionais (de acordo com o filtro selecionado)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlImpOrderBatchActions> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The args are passed as given and must fit what the business collection expects for
            // the chosen filter.
            ImpOrderBatchActionsCollection ImpGLs = new ImpOrderBatchActionsCollection((ImpOrderBatchActionsCollection.Filter)filter, args);

            SetLoadParameters(descriptor, ImpGLs);

            bool resultado = ImpGLs.Load();
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;

            if (resultado)
            {
                return FillList(ImpGLs);
            }

            // A failed load returns null, not an empty sequence, so callers must check for null.
            return null;
        }

        /// <summary>
        /// Avança para a próxima página da coleção
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlImpOrderBatchActions> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ImpOrderBatchActionsCollection ImpGLs = new ImpOrderBatchActionsCollection();
            SetLoadParameters(descriptor, ImpGLs);

            // The current page is read from descriptor.PageNumber; the collection moves one page
            // forward from it.
            bool resultado = ImpGLs.NextPage(true);
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;
            // The new page number is written back whatever the result, so the next call moves on
            // from here.
            descriptor.PageNumber = ImpGLs.PageNumber;

            if (resultado)
            {
                return FillList(ImpGLs);
            }

            return null;
        }

        /// <summary>
        /// Retorna para a página anterior da coleção
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlImpOrderBatchActions> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ImpOrderBatchActionsCollection ImpGLs = new ImpOrderBatchActionsCollection();
            SetLoadParameters(descriptor, ImpGLs);

            bool resultado = ImpGLs.PreviousPage(true);
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;
            // Written back even on failure, so the descriptor matches the collection's page
            // position.
            descriptor.PageNumber = ImpGLs.PageNumber;

            if (resultado)
            {
                return FillList(ImpGLs);
            }

            return null;
        }

        /// <summary>
        /// Retorna o DataTable correspondente a coleção
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <returns>DataTable correspondente a coleção</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ImpOrderBatchActionsCollection ImpGLs = new ImpOrderBatchActionsCollection();
            SetLoadParameters(descriptor, ImpGLs);

            bool resultado = ImpGLs.Load();
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;
            // Export also changes the descriptor's page number, unlike the plain Load.
            descriptor.PageNumber = ImpGLs.PageNumber;

            if (resultado)
            {
                return ImpGLs.ConvertToDataTable();
            }

            return null;
        }
        internal static void AddImpOrderBatchActions(ImpOrderBatchActionsCollection impGLCollection, IEnumerable<SlImpOrderBatchActions> impGls, bool clear)
        {
            // The new collection created here stays local, so with a null target nothing is kept.
            if (impGLCollection == null)
            {
                impGLCollection = new ImpOrderBatchActionsCollection();
            }
            if (clear)
            {
                impGLCollection.Clear();
            }
            // impGls must not be null; with clear set and an empty sequence the target ends up
            // empty.
            foreach (SlImpOrderBatchActions impGL in impGls)
            {
                // This relies on a conversion from SlImpOrderBatchActions to the business record
                // type.
                impGLCollection.Add(impGL);
            }
        }
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpOrderBatchActionsCollection ImpGLs)
        {
            ImpGLs.OrderBy = descriptor.OrderBy;
            ImpGLs.OrderDirection = descriptor.OrderDirection;
            ImpGLs.PageNumber = descriptor.PageNumber;
            ImpGLs.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlImpOrderBatchActions> FillList(ImpOrderBatchActionsCollection ImpGls)
        {
            List<SlImpOrderBatchActions> slImpGls = new List<SlImpOrderBatchActions>();

            foreach (ImpOrderBatchActions impOrderBatch in ImpGls)
            {
                // This relies on a conversion from ImpOrderBatchActions to SlImpOrderBatchActions;
                // no records gives an empty list.
                slImpGls.Add(impOrderBatch);
            }
            return slImpGls;
        }
    }
}
