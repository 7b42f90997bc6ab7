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
	/// Same load and paging facade for invoice documents. It is not static, but every member is,
	/// and it has no sort-key constants and no Add helper.
	/// </summary>
	public class SlInvoiceDocumentCollection
	{
		// Enum para a coleção
		public enum Filter
		{
			/// <summary>
			/// Only All exists; it is cast by value to InvoiceDocumentCollection.Filter, so new
			/// values must match that enum in order.
			/// </summary>
			All,
		}

		/// <summary>
		/// Carrega os registros (para Grids e afins)
		/// </summary>
		/// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
		/// <returns>Lista com registros (apenas visualização)</returns>
		public static IEnumerable<SlInvoiceDocument> Load(SlObjectCollectionDescriptor descriptor)
		{
			InvoiceDocumentCollection InvoiceDocuments = new InvoiceDocumentCollection();

			// Sorting and paging must be copied before Load uses them.
			SetLoadParameters(descriptor, InvoiceDocuments);

			bool resultado = InvoiceDocuments.Load();
			// The count is forced to 0 on failure so the grid shows no old total.
			descriptor.RowCount = resultado ? InvoiceDocuments.RowCount : 0;

            if (resultado)
                return FillList(InvoiceDocuments);
            else
                return null;
        }

        /// <summary>
        /// Carrega os registros (para Grids e afins) de acordo com um filtro específico e argumentos
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <param name="filter">Filtro selecionado</param>
        /// <param name="args">Argumentos adicionais (de acordo com o filtro selecionado)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlInvoiceDocument> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The args are passed as given; which ones are needed depends on the filter.
			InvoiceDocumentCollection InvoiceDocuments = new InvoiceDocumentCollection((InvoiceDocumentCollection.Filter)filter, args);

			SetLoadParameters(descriptor, InvoiceDocuments);

			bool resultado = InvoiceDocuments.Load();
			descriptor.RowCount = resultado ? InvoiceDocuments.RowCount : 0;

            if (resultado)
                return FillList(InvoiceDocuments);
            else
                return null;
        }

        /// <summary>
        /// Avança para a próxima página da coleção
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlInvoiceDocument> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			InvoiceDocumentCollection InvoiceDocuments = new InvoiceDocumentCollection();
			SetLoadParameters(descriptor, InvoiceDocuments);

			// The move starts from the page the descriptor holds, so a caller must keep PageNumber
			// between calls.
			bool resultado = InvoiceDocuments.NextPage(true);
			descriptor.RowCount = resultado ? InvoiceDocuments.RowCount : 0;
			// Always written back, even when no page was loaded.
			descriptor.PageNumber = InvoiceDocuments.PageNumber;

            if (resultado)
                return FillList(InvoiceDocuments);
            else
                return null;
        }

        /// <summary>
        /// Retorna para a página anterior da coleção
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <returns>Lista com registros (apenas visualização)</returns>
        public static IEnumerable<SlInvoiceDocument> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			InvoiceDocumentCollection InvoiceDocuments = new InvoiceDocumentCollection();
			SetLoadParameters(descriptor, InvoiceDocuments);

			// The move starts from the page the descriptor holds, and the new page is written back
			// whatever the result.
			bool resultado = InvoiceDocuments.PreviousPage(true);
			descriptor.RowCount = resultado ? InvoiceDocuments.RowCount : 0;
			descriptor.PageNumber = InvoiceDocuments.PageNumber;

            if (resultado)
                return FillList(InvoiceDocuments);
            else
                return null;
        }

        /// <summary>
        /// Retorna o DataTable correspondente a coleção
        /// </summary>
        /// <param name="descriptor">Descritor de coleção (para paginação e afins)</param>
        /// <returns>DataTable correspondente a coleção</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			InvoiceDocumentCollection InvoiceDocuments = new InvoiceDocumentCollection();
			SetLoadParameters(descriptor, InvoiceDocuments);

			bool resultado = InvoiceDocuments.Load();
			descriptor.RowCount = resultado ? InvoiceDocuments.RowCount : 0;
			// Export also writes the collection's page number into the descriptor.
			descriptor.PageNumber = InvoiceDocuments.PageNumber;

            if (resultado)
                return InvoiceDocuments.ConvertToDataTable();
            else
                return null;
        }

        /// <summary>
        /// Sets the sort and page window on the business collection; it is called before every
        /// Load, NextPage, PreviousPage and export.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, InvoiceDocumentCollection InvoiceDocuments)
        {
            InvoiceDocuments.OrderBy = descriptor.OrderBy;
            InvoiceDocuments.OrderDirection = descriptor.OrderDirection;
            InvoiceDocuments.PageNumber = descriptor.PageNumber;
            InvoiceDocuments.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlInvoiceDocument> FillList(InvoiceDocumentCollection InvoiceDocuments)
        {
            List<SlInvoiceDocument> slInvoiceDocuments = new List<SlInvoiceDocument>();

            foreach (InvoiceDocument InvoiceDocument in InvoiceDocuments)
                slInvoiceDocuments.Add(InvoiceDocument);

            return slInvoiceDocuments;
        }
    }
}
