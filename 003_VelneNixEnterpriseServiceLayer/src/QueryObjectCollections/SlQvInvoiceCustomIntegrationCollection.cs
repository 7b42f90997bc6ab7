/*
 * Runs the filtered invoice custom-integration search through QvInvoiceCustomIntegrationCollection
 * and returns the matching rows as SlQvInvoiceCustomIntegration items or as a DataTable. Each
 * public method takes the same eighteen search values after the descriptor and builds a new
 * business collection from them. It applies ordering and paging through SetLoadParameters, then
 * performs one Load, NextPage or PreviousPage. Counts flow back through the descriptor: RowCount
 * in every method, and PageNumber in the paging and table calls. Nothing is cached, so moving
 * between pages repeats the full search, and the caller must resend the same filter values with
 * the descriptor it got back.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvInvoiceCustomIntegrationCollection
	{
        #region Order By

        /// <summary>
        /// A value a caller can place in the descriptor's OrderBy, which SetLoadParameters forwards
        /// unchanged.
        /// </summary>
        public const string ORDER_BY_AUTHORIZED_DATE = "PoNumber";

        #endregion //Order By

        /// <summary>
        /// Every search value, including the nullable date bounds and the attributes table, goes
        /// unchanged to the business collection's constructor in the order shown.
        /// </summary>
        public static IEnumerable<SlQvInvoiceCustomIntegration> Load(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber,
            DateTime? invoiceDateFrom, DateTime? invoiceDateTo, string status, string departmentName, string chargeToName, string generalLedgerCode,
            string taxCode, string companyName, int postedStatus, string notes, string documentName, string documentAttached, DataTable attributes, string includeArchived) 
		{
			QvInvoiceCustomIntegrationCollection requsitions = new QvInvoiceCustomIntegrationCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom,
                invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, postedStatus, notes, documentName, documentAttached,
                attributes, includeArchived); 
			SetLoadParameters(descriptor, requsitions);
			bool success = requsitions.Load();
			// On failure RowCount is set to 0 and null is returned, so callers must test for null
			// before enumerating.
			descriptor.RowCount = success ? requsitions.RowCount : 0;

			if (success)
			{
				return FillList(requsitions);
			}

			return null;
		}

		public static IEnumerable<SlQvInvoiceCustomIntegration> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber,
            DateTime? invoiceDateFrom, DateTime? invoiceDateTo, string status, string departmentName, string chargeToName, string generalLedgerCode,
            string taxCode, string companyName, int postedStatus, string notes, string documentName, string documentAttached, DataTable attributes, string includeArchived)
        {
			// Rebuilding the collection with the same arguments keeps the next page in the same
			// result set as the page just shown. Different filter values would page through a
			// different set.
			QvInvoiceCustomIntegrationCollection requsitions = new QvInvoiceCustomIntegrationCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom,
                invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, postedStatus, notes, documentName, documentAttached,
                attributes, includeArchived);
			SetLoadParameters(descriptor, requsitions);
			// The descriptor's page number was set on the collection just before this call. The
			// page the collection reports afterwards is copied back below, whether or not the move
			// succeeded.
			bool success = requsitions.NextPage(true);
			descriptor.RowCount = success ? requsitions.RowCount : 0;
			descriptor.PageNumber = requsitions.PageNumber;

			if (success)
			{
				return FillList(requsitions);
			}

			return null;
		}

		public static IEnumerable<SlQvInvoiceCustomIntegration> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber,
            DateTime? invoiceDateFrom, DateTime? invoiceDateTo, string status, string departmentName, string chargeToName, string generalLedgerCode,
            string taxCode, string companyName, int postedStatus, string notes, string documentName, string documentAttached, DataTable attributes, string includeArchived)
        {
			QvInvoiceCustomIntegrationCollection requsitions = new QvInvoiceCustomIntegrationCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom,
                invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, postedStatus, notes, documentName, documentAttached,
                attributes, includeArchived);
            SetLoadParameters(descriptor, requsitions);
			// Mirrors NextPage in the other direction. PageNumber is copied back unconditionally
			// here too, so a failed move still writes whatever page the collection reports into
			// the descriptor.
			bool success = requsitions.PreviousPage(true);
			descriptor.RowCount = success ? requsitions.RowCount : 0;
			descriptor.PageNumber = requsitions.PageNumber;

			if (success)
			{
				return FillList(requsitions);
			}

			return null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber,
            DateTime? invoiceDateFrom, DateTime? invoiceDateTo, string status, string departmentName, string chargeToName, string generalLedgerCode,
            string taxCode, string companyName, int postedStatus, string notes, string documentName, string documentAttached, DataTable attributes, string includeArchived)
        {
			// Uses a plain Load with the descriptor's sort and paging values, then converts the
			// loaded collection to a DataTable instead of a typed list.
			QvInvoiceCustomIntegrationCollection requsitions = new QvInvoiceCustomIntegrationCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom,
                invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, postedStatus, notes, documentName, documentAttached,
                attributes, includeArchived);
			SetLoadParameters(descriptor, requsitions);
			bool success = requsitions.Load();
			descriptor.RowCount = success ? requsitions.RowCount : 0;
			descriptor.PageNumber = requsitions.PageNumber;

			if (success)
			{
				return requsitions.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Copies ordering and paging from the descriptor. It must run before Load, NextPage or
		/// PreviousPage so that those calls use the requested sort and page.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvInvoiceCustomIntegrationCollection requsitions)
		{
			requsitions.OrderBy = descriptor.OrderBy;
			requsitions.OrderDirection = descriptor.OrderDirection;
			requsitions.PageNumber = descriptor.PageNumber;
			requsitions.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Builds a new typed list from the loaded business objects, which relies on each
		/// QvInvoiceCustomIntegration being assignable to SlQvInvoiceCustomIntegration. An empty
		/// load yields an empty list, not null.
		/// </summary>
		internal static IEnumerable<SlQvInvoiceCustomIntegration> FillList(QvInvoiceCustomIntegrationCollection requsitions)
		{
			List<SlQvInvoiceCustomIntegration> invoices = new List<SlQvInvoiceCustomIntegration>();
			foreach (QvInvoiceCustomIntegration invoice in requsitions)
			{
				invoices.Add(invoice);
			}
			return invoices;
		}
	}
}
