/*
 * Serves the invoice audit trail for one user as service-layer objects or a DataTable. It filters
 * by invoice, supplier, order, date range, approval and posting state, people, codes and an
 * attributes table. Each public method passes all filter values by position into a new
 * QvInvoiceAuditTrailCollection, converting service-layer enums to business-layer enums on the
 * way, and copies ordering and paging from the descriptor. It then runs Load, NextPage or
 * PreviousPage and writes RowCount back, plus PageNumber for the paging and table forms. Nothing
 * is kept between calls, and a failed query returns null with RowCount 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvInvoiceAuditTrailCollection
	{
		#region Public constants

		public const string ORDER_BY_INVOICE_NUMBER = "InvoiceNumber";
		/// <summary>
		/// This constant holds two sort keys in one comma-separated string, because OrderBy is a
		/// single value passed through to the query unchanged.
		/// </summary>
		public const string ORDER_BY_INVOICE_NUMBER_AND_COMMENT_DATE = "InvoiceNumber, Invoice_Comment_Date";

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Here postedStatus and federalSunshineClasification cannot be null, so the converted
		/// posted status always carries a value; PreviousPage and GetAsDataTable take a nullable
		/// postedStatus and can pass null through.
		/// </summary>
		public static IEnumerable<SlQvInvoiceAuditTrail> Load(
			SlObjectCollectionDescriptor descriptor,
			int userId,
			string invoiceNumber,
			string supplierName,
			string orderNumber,
			DateTime? invoiceDateFrom,
			DateTime? invoiceDateTo,
			SlInvoice.StatusApproval? status,
			string departmentName,
			string chargeToName,
			string generalLedgerCode,
			string taxCode,
			string companyCode,
			SlInvoice.StatusPosted postedStatus,
			SlSupplier.FederalSunshineClasification federalSunshineClasification,
			string notes,
			string authorizedBy,
			string forwardedTo,
			string rejectedBy,
			string postedBy,
			string createdBy,
			System.Data.DataTable attributes)
		{
			// Arguments match by position only, and many neighbouring parameters are strings, so
			// swapping two of them still compiles but filters on the wrong field. The
			// service-layer enums are cast to business-layer enums by underlying number, so their
			// members must stay in step; a null status stays null through the nullable cast.
			QvInvoiceAuditTrailCollection instance = new QvInvoiceAuditTrailCollection(
				userId,
				invoiceNumber,
				supplierName,
				orderNumber,
				invoiceDateFrom,
				invoiceDateTo,
				(VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval?)status,
				departmentName,
				chargeToName,
				generalLedgerCode,
				taxCode,
				companyCode,
				(VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus,
				(BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification,
				notes,
				authorizedBy,
				forwardedTo,
				rejectedBy,
				postedBy,
				createdBy,
				attributes);

			SetLoadParameters(descriptor, instance);
			bool result = instance.Load();
			// RowCount is set to 0 on failure; PageNumber is not written back here, so the
			// descriptor keeps the page it was sent with.
			descriptor.RowCount = result ? instance.RowCount : 0;

			if (result)
				return FillList(instance);
			else
				return null;
		}

		/// <summary>
		/// The collection is rebuilt from these arguments on every call, so the filters have to be
		/// repeated unchanged to keep moving through the same result set that Load started.
		/// </summary>
		public static IEnumerable<SlQvInvoiceAuditTrail> NextPage(
			SlObjectCollectionDescriptor descriptor,
			int userId,
			string invoiceNumber,
			string supplierName,
			string orderNumber,
			DateTime? invoiceDateFrom,
			DateTime? invoiceDateTo,
			SlInvoice.StatusApproval? status,
			string departmentName,
			string chargeToName,
			string generalLedgerCode,
			string taxCode,
			string companyCode,
			SlInvoice.StatusPosted postedStatus,
			SlSupplier.FederalSunshineClasification federalSunshineClasification,
			string notes,
			string authorizedBy,
			string forwardedTo,
			string rejectedBy,
			string postedBy,
			string createdBy,
			DataTable attributes)
		{
			QvInvoiceAuditTrailCollection instance = new QvInvoiceAuditTrailCollection(
				userId,
				invoiceNumber,
				supplierName,
				orderNumber,
				invoiceDateFrom,
				invoiceDateTo,
				(VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval?)status,
				departmentName,
				chargeToName,
				generalLedgerCode,
				taxCode,
				companyCode,
				(VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus,
				(BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification,
				notes,
				authorizedBy,
				forwardedTo,
				rejectedBy,
				postedBy,
				createdBy,
				attributes);

			SetLoadParameters(descriptor, instance);
			bool result = instance.NextPage(true);
			descriptor.RowCount = result ? instance.RowCount : 0;
			// PageNumber is read back after the move, so the next paging call continues from the
			// page the collection now reports.
			descriptor.PageNumber = instance.PageNumber;

			if (result)
				return FillList(instance);
			else
				return null;
		}

		public static IEnumerable<SlQvInvoiceAuditTrail> PreviousPage(
			SlObjectCollectionDescriptor descriptor,
			int userId,
			string invoiceNumber,
			string supplierName,
			string orderNumber,
			DateTime? invoiceDateFrom,
			DateTime? invoiceDateTo,
			SlInvoice.StatusApproval? status,
			string departmentName,
			string chargeToName,
			string generalLedgerCode,
			string taxCode,
			string companyCode,
			SlInvoice.StatusPosted? postedStatus,
			SlSupplier.FederalSunshineClasification federalSunshineClasification,
			string notes,
			string authorizedBy,
			string forwardedTo,
			string rejectedBy,
			string postedBy,
			string createdBy,
			DataTable attributes)
		{
			QvInvoiceAuditTrailCollection instance = new QvInvoiceAuditTrailCollection(
				userId,
				invoiceNumber,
				supplierName,
				orderNumber,
				invoiceDateFrom,
				invoiceDateTo,				
				(VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval?)status,
				departmentName,
				chargeToName,
				generalLedgerCode,
				taxCode,
				companyCode,
				(VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus,
				(BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification,
				notes,
				authorizedBy,
				forwardedTo,
				rejectedBy,
				postedBy,
				createdBy,
				attributes);

			SetLoadParameters(descriptor, instance);
			bool result = instance.PreviousPage(true);
			descriptor.RowCount = result ? instance.RowCount : 0;
			descriptor.PageNumber = instance.PageNumber;

			if (result)
				return FillList(instance);
			else
				return null;

		}

		/// <summary>
		/// This runs the same Load as the list form but returns the collection's own
		/// ConvertToDataTable result instead of service-layer objects, and it also writes
		/// PageNumber back.
		/// </summary>
		public static DataTable GetAsDataTable(
			SlObjectCollectionDescriptor descriptor,
			int userId,
			string invoiceNumber,
			string supplierName,
			string orderNumber,
			DateTime? invoiceDateFrom,
			DateTime? invoiceDateTo,
			SlInvoice.StatusApproval? status,
			string departmentName,
			string chargeToName,
			string generalLedgerCode,
			string taxCode,
			string companyCode,
			SlInvoice.StatusPosted? postedStatus,
			SlSupplier.FederalSunshineClasification federalSunshineClasification,
			string notes,
			string authorizedBy,
			string forwardedTo,
			string rejectedBy,
			string postedBy,
			string createdBy,
			DataTable attributes)
		{
			QvInvoiceAuditTrailCollection instance = new QvInvoiceAuditTrailCollection(
				userId,
				invoiceNumber,
				supplierName,
				orderNumber,
				invoiceDateFrom,
				invoiceDateTo,
				(VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval?)status,
				departmentName,
				chargeToName,
				generalLedgerCode,
				taxCode,
				companyCode,
				(VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus,
				(BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification,
				notes,
				authorizedBy,
				forwardedTo,
				rejectedBy,
				postedBy,
				createdBy,
				attributes);
			SetLoadParameters(descriptor, instance);
			bool result = instance.Load();
			descriptor.RowCount = result ? instance.RowCount : 0;
			descriptor.PageNumber = instance.PageNumber;

			if (result)
				return instance.ConvertToDataTable();
			else
				return null;
		}

		#endregion

		#region Private Static Methods

		/// <summary>
		/// Copies the sort and paging settings onto the collection; every public method calls it
		/// after construction and before the query call, so the settings are in place when Load or
		/// a page move runs.
		/// </summary>
		private static void SetLoadParameters(
			SlObjectCollectionDescriptor descriptor,
			QvInvoiceAuditTrailCollection invoiceAuditTrails
			)
		{
			invoiceAuditTrails.OrderBy = descriptor.OrderBy;
			invoiceAuditTrails.OrderDirection = descriptor.OrderDirection;
			invoiceAuditTrails.PageNumber = descriptor.PageNumber;
			invoiceAuditTrails.RowsPerPage = descriptor.RowsPerPage;
		}

		#endregion

		#region Internal Static Methods

		/// <summary>
		/// Casts each row to SlQvInvoiceAuditTrail in enumeration order; an empty result gives an
		/// empty list, so a null from the public methods signals only a failed query.
		/// </summary>
		internal static IEnumerable<SlQvInvoiceAuditTrail> FillList(QvInvoiceAuditTrailCollection invoiceAuditTrails)
		{
			List<SlQvInvoiceAuditTrail> list = new List<SlQvInvoiceAuditTrail>();
			foreach (QvInvoiceAuditTrail item in invoiceAuditTrails)
				list.Add((SlQvInvoiceAuditTrail)item);

			return list;
		}

		#endregion
	}
}
