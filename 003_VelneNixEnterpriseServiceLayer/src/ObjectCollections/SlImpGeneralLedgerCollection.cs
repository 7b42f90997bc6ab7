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
    /// Static facade over ImpGeneralLedgerCollection: each call builds a fresh business collection,
    /// copies sorting and paging from the descriptor, loads, and writes the row count (and
    /// sometimes the page number) back into the descriptor.
    /// </summary>
    public static class SlImpGeneralLedgerCollection
    {
        // Constantes para ordenação (order by)
        public const string ORDER_BY_ID                        = "id";
        /// <summary>
        /// These strings go straight into OrderBy through the descriptor, so they must match the
        /// column names the business collection sorts on, including case.
        /// </summary>
        public const string ORDER_BY_CODE                      = "Code";
        public const string ORDER_BY_DESCRIPTION               = "Description";
        public const string ORDER_BY_COMPANY_CODE              = "Company_Code";
        public const string ORDER_BY_ISACTIVE                  = "IsActive";
        public const string ORDER_BY_ISARCHIVE                 = "IsArchive";
        public const string ORDER_BY_IMPORT_ACTION             = "ImpAction";
        public const string ORDER_BY_ERROR_MESSAGE             = "errormessage";

        // Enum para a coleção
        public enum Filter
        {
            /// <summary>
            /// The values are cast by position to ImpGeneralLedgerCollection.Filter, so the order
            /// and count here must stay in step with that enum.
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
        public static IEnumerable<SlImpGeneralLedger> Load(SlObjectCollectionDescriptor descriptor)
        {
            ImpGeneralLedgerCollection ImpGLs = new ImpGeneralLedgerCollection();

            // Paging and sorting must be set before Load, because Load reads them to pick the
            // page.
            SetLoadParameters(descriptor, ImpGLs);

            bool resultado = ImpGLs.Load();
            // On a failed load RowCount is reset to 0, so a grid never shows a stale total.
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;

            if (resultado)
            {
                return FillList(ImpGLs);
            }

            // Callers get null, not an empty list, when the load fails and must check for it.
            return null;
        }

        /// <summary>
        /// Carrega os registros (para Grids e afins) de acordo com um filtro específico e argumentos
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <param name="filter">Filtro selecionado</param>
        /// <param name="args">Argumentos adicionais (de acordo com o filtro selecionado)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlImpGeneralLedger> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The args are passed as given; their number and types depend on the chosen filter and
            // are not checked here.
            ImpGeneralLedgerCollection ImpGLs = new ImpGeneralLedgerCollection((ImpGeneralLedgerCollection.Filter)filter, args);

            SetLoadParameters(descriptor, ImpGLs);

            bool resultado = ImpGLs.Load();
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;

            if (resultado)
            {
                return FillList(ImpGLs);
            }

            return null;
        }

        /// <summary>
        /// Avança para a próxima página da coleção
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlImpGeneralLedger> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ImpGeneralLedgerCollection ImpGLs = new ImpGeneralLedgerCollection();
            SetLoadParameters(descriptor, ImpGLs);

            // Paging starts from the descriptor's current PageNumber, so the descriptor must hold
            // the page now shown.
            bool resultado = ImpGLs.NextPage(true);
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;
            // PageNumber is copied back even on failure, so the descriptor follows whatever page
            // the collection settled on.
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
        public static IEnumerable<SlImpGeneralLedger> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ImpGeneralLedgerCollection ImpGLs = new ImpGeneralLedgerCollection();
            SetLoadParameters(descriptor, ImpGLs);

            bool resultado = ImpGLs.PreviousPage(true);
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;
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
            ImpGeneralLedgerCollection ImpGLs = new ImpGeneralLedgerCollection();
            SetLoadParameters(descriptor, ImpGLs);

            bool resultado = ImpGLs.Load();
            descriptor.RowCount = resultado ? ImpGLs.RowCount : 0;
            // Unlike Load, this also copies PageNumber back, so an export can change the
            // descriptor's page.
            descriptor.PageNumber = ImpGLs.PageNumber;

            if (resultado)
            {
                return ImpGLs.ConvertToDataTable();
            }

            return null;
        }
        internal static void AddImpGeneralLedger(ImpGeneralLedgerCollection impGLCollection, IEnumerable<SlImpGeneralLedger> impGls, bool clear)
        {
            // A collection created here is local only; the caller's reference stays null and the
            // added records are lost.
            if (impGLCollection == null)
            {
                impGLCollection = new ImpGeneralLedgerCollection();
            }
            if (clear)
            {
                impGLCollection.Clear();
            }
            // A null impGls throws here; an empty one adds nothing, though a clear still empties
            // the target.
            foreach (SlImpGeneralLedger impGL in impGls)
            {
                // Each SlImpGeneralLedger is passed to Add as a business record, which relies on a
                // conversion between the two types.
                impGLCollection.Add(impGL);
            }
        }
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpGeneralLedgerCollection ImpGLs)
        {
            ImpGLs.OrderBy = descriptor.OrderBy;
            ImpGLs.OrderDirection = descriptor.OrderDirection;
            ImpGLs.PageNumber = descriptor.PageNumber;
            ImpGLs.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlImpGeneralLedger> FillList(ImpGeneralLedgerCollection ImpGls)
        {
            List<SlImpGeneralLedger> slImpGls = new List<SlImpGeneralLedger>();

            foreach (ImpGeneralLedger impGeneralLedger in ImpGls)
            {
                // The business record is added to a list of SlImpGeneralLedger, which relies on a
                // conversion from ImpGeneralLedger; an empty collection gives an empty list, not
                // null.
                slImpGls.Add(impGeneralLedger);
            }
            return slImpGls;
        }
    }
}
