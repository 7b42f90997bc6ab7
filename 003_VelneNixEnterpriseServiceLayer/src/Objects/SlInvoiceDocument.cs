/*
 * Wraps an invoice document business entity for the service layer, exposing each of its fields as
 * a property that reads and writes straight through to the wrapped Target, so no value is held
 * twice. Instances come from the default, id, entity or filter constructors. The two implicit
 * operators let code pass wrappers and entities in place of each other, mapping null to null. Load
 * hands off to the entity's own Load and returns its result.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using Entities = VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlInvoiceDocument : SlAuditBase<Entities.InvoiceDocument>, ISinglePrimaryKeyEntity
	{
		/// <summary>
		/// Read-only here, so the key can only change inside the entity.
		/// </summary>
		public int Id => base.Target.Id;

		public string MessageId { get => base.Target.MessageId; set => base.Target.MessageId = value; }

		public string EmailSubject { get => base.Target.EmailSubject; set => base.Target.EmailSubject = value; }

		public DateTime EmailDateTime { get => base.Target.EmailDateTime; set => base.Target.EmailDateTime = value; }

		public string FromEmailAddress { get => base.Target.FromEmailAddress; set => base.Target.FromEmailAddress = value; }

		public string Po_No { get => base.Target.Po_No; set => base.Target.Po_No = value; }

		public int? SupplierId { get => base.Target.SupplierId; set => base.Target.SupplierId = value; }

		public string SupplierName { get => base.Target.SupplierName; set => base.Target.SupplierName = value; }

		public int? InvoiceId { get => base.Target.InvoiceId; set => base.Target.InvoiceId = value; }

		public int? EmailBodyDocumentId { get => base.Target.EmailBodyDocumentId; set => base.Target.EmailBodyDocumentId = value; }

		public bool IsArchived { get => base.Target.IsArchived; set => base.Target.IsArchived = value; }

		public int? CompanyId { get => base.Target.CompanyId; set => base.Target.CompanyId = value; }

		public string ItemIds { get => base.Target.ItemIds; set => base.Target.ItemIds = value; }

		public string InvoiceNumber { get => base.Target.InvoiceNumber; set => base.Target.InvoiceNumber = value; }

		public DateTime? InvoiceDate { get => base.Target.InvoiceDate; set => base.Target.InvoiceDate = value; }

		public decimal? InvoiceTotal { get => base.Target.InvoiceTotal; set => base.Target.InvoiceTotal = value; }

		public string LineItemsFromTemplate { get => base.Target.LineItemsFromTemplate; set => base.Target.LineItemsFromTemplate = value; }
	

		public SlInvoiceDocument() 
		{
		}

		public SlInvoiceDocument(int id)
			: base(id)
		{
		}

		protected internal SlInvoiceDocument(Entities.InvoiceDocument InvoiceDocument)
			: base(InvoiceDocument)
		{
		}

		/// <summary>
		/// Builds the entity directly instead of through a base constructor. The enum cast maps by
		/// numeric value, so None and ByInvoice must keep the same order as the entity's Filter for
		/// each case to reach the matching query.
		/// </summary>
		public SlInvoiceDocument(SlInvoiceDocument.Filter filter, params object[] args)
		{
			this.targetEntity = new InvoiceDocument((InvoiceDocument.Filter)filter, args);
		}

		public static implicit operator Entities.InvoiceDocument(SlInvoiceDocument slInvoiceDocument)
		{
			return slInvoiceDocument?.Target;
		}

		public static implicit operator SlInvoiceDocument(Entities.InvoiceDocument InvoiceDocument)
		{
			// Each conversion wraps in a new object, so converting the same entity twice gives two
			// wrappers that are not reference-equal.
			return InvoiceDocument != null ? new SlInvoiceDocument(InvoiceDocument) : null;
		}

		public override bool Load()
		{
			return base.Target.Load();
		}

		public enum Filter
		{
			None,
			ByInvoice
		}
	}
}
