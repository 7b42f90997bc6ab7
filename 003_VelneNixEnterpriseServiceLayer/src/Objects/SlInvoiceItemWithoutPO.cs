/*
 * Presents an invoice line that has no purchase-order object link as a service-layer object,
 * passing each property get and set through to the wrapped entity and putting validation rules on
 * the bound values through attributes. Unlike the purchase-order line, it offers no navigation to
 * order objects, though it still carries the order id, item id and number fields. Extended
 * attributes are copied from the entity into service-layer objects and filtered for export or
 * search. The nested comparer keys lines on invoice id plus position.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using Entities = VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlInvoiceItemWithoutPO : SlAuditBase<Entities.InvoiceItemWithoutPO>, IAttributeContainer
	{
		/// <summary>
		/// Returns the position, not the invoice id, so two lines of different invoices can share
		/// an Id; use InvoiceId with it to pick out one line.
		/// </summary>
		public int Id => this.Target.InvoicePosition;

		public int InvoiceId
		{
			get
			{
				return this.Target.InvoiceId;
			}
			set
			{
				this.Target.InvoiceId = value;
			}
		}

		public int Position
		{
			get
			{
				return this.Target.InvoicePosition;
			}
			set
			{
				this.Target.InvoicePosition = value;
			}
		}

		[DisplayFormat(ConvertEmptyStringToNull = false)]
		public string Code
		{
			get
			{
				return this.Target.Code;
			}
			set
			{
				this.Target.Code = value;
			}
		}

		public int? PurchaseRequestOrderId
		{
			get
			{
				return this.Target.PurchaseRequestOrderId;
			}
			set
			{
				this.Target.PurchaseRequestOrderId = value;
			}
		}

		public int? PurchaseRequestOrderItemId
		{
			get
			{
				return this.Target.PurchaseRequestOrderItemId;
			}
			set
			{
				this.Target.PurchaseRequestOrderItemId = value;
			}
		}

		/// <summary>
		/// Required here, so a line still needs a purchase order number to pass validation even
		/// though it has no order object.
		/// </summary>
		[Required]
		public string PurchaseOrderNumber
		{
			get
			{
				return this.Target.PurchaseOrderNumber;
			}
			set
			{
				this.Target.PurchaseOrderNumber = value;
			}
		}

		[Required]
		public string Description
		{
			get
			{
				return this.Target.Description;
			}
			set
			{
				this.Target.Description = value;
			}
		}

		public decimal Price
		{
			get
			{
				return this.Target.Price;
			}
			set
			{
				this.Target.Price = value;
			}
		}

		public decimal Quantity
		{
			get
			{
				return this.Target.Quantity;
			}
			set
			{
				this.Target.Quantity = value;
			}
		}

		public string UnitOfMeasure
		{
			get
			{
				return this.Target.UnitOfMeasure;
			}
			set
			{
				this.Target.UnitOfMeasure = value;
			}
		}

		public int UnitOfMeasureId
		{
			get
			{
				return this.Target.UnitOfMeasureId;
			}
			set
			{
				this.Target.UnitOfMeasureId = value;
			}
		}

		public decimal Discount
		{
			get
			{
				return this.Target.Discount;
			}
			set
			{
				this.Target.Discount = value;
			}
		}

		/// <summary>
		/// Read-only and set by the entity; any value under 0.00001, zero or negative included,
		/// fails the range check.
		/// </summary>
		[Required]
		[Range(0.00001, int.MaxValue)]
		public decimal Total
		{
			get
			{
				return this.Target.Total;
			}
		}

		[DisplayFormat(ConvertEmptyStringToNull = false)]
		public string GeneralLedgerCode
		{
			get
			{
				return this.Target.GeneralLedgerCode;
			}
			set
			{
				this.Target.GeneralLedgerCode = value;
			}
		}

		public string TaxCode
		{
			get
			{
				return this.Target.TaxCode;
			}
			set
			{
				this.Target.TaxCode = value;
			}
		}

		public decimal TaxRate
		{
			get
			{
				return this.Target.TaxRate;
			}
			set
			{
				this.Target.TaxRate = value;
			}
		}

		public int TaxId
		{
			get
			{
				return this.Target.TaxId;
			}
			set
			{
				this.Target.TaxId = value;
			}
		}

		/// <summary>
		/// From here, properties without setters take their values only from the entity.
		/// </summary>
		public int DepartmentId
		{
			get
			{
				return this.Target.DepartmentId;
			}
		}

		public int OrderAuthorizedBy
		{
			get
			{
				return this.Target.OrderAuthorizedBy;
			}
		}

		public string ChargeToName
		{
			get
			{
				return this.Target.ChargeToName;
			}
		}

		public decimal QuantityReceived
		{
			get
			{
				return this.Target.QuantityReceived;
			}
		}

		public int GeneralLedgerId
		{
			get
			{
				return this.Target.GeneralLedgerId;
			}
			set
			{
				this.Target.GeneralLedgerId = value;
			}
		}

		public bool TaxArchived
		{
			get
			{
				return this.Target.TaxArchived;
			}
		}

		public decimal TaxAmount
		{
			get
			{
				return this.Target.TaxAmount;
			}
		}

		/// <summary>
		/// Converts on each access between SlInvoice and the entity type through the conversions
		/// SlInvoice must define.
		/// </summary>
		public SlInvoice Invoice
		{
			get
			{
				return (SlInvoice)this.Target.Invoice;
			}
			set
			{
				this.Target.Invoice = value;
			}
		}

		public SlInvoiceItemWithoutPO()
		{
		}

		public SlInvoiceItemWithoutPO(int id, int position)
		{
			// Sets the entity field directly; the invoice id and position passed in are what the
			// comparer below matches on.
			this.targetEntity = new Entities.InvoiceItemWithoutPO(id, position);
		}

		protected internal SlInvoiceItemWithoutPO(Entities.InvoiceItemWithoutPO invoiceItemWithoutPO)
			: base(invoiceItemWithoutPO)
		{
		}

		public static implicit operator Entities.InvoiceItemWithoutPO(SlInvoiceItemWithoutPO slInvoiceItemWithoutPO)
		{
			return slInvoiceItemWithoutPO?.Target;
		}

		public static implicit operator SlInvoiceItemWithoutPO(Entities.InvoiceItemWithoutPO invoiceItemWithoutPO)
		{
			// A null entity gives null rather than an empty wrapper; otherwise a new wrapper is
			// made per call.
			return invoiceItemWithoutPO != null ? new SlInvoiceItemWithoutPO(invoiceItemWithoutPO) : null;
		}


		/// <summary>
		/// Devuelve los atributos (campos extendidos) del objeto.
		/// </summary>
		/// <param name="reload">Establece si se fuerzan nuevamente en la bd.</param>
		public IEnumerable<ShSlAttribute> GetAttributes(bool reload = false)
		{
			var shSlAttributes = new List<ShSlAttribute>();

			// With reload false and no collection on the entity, the empty list is returned;
			// otherwise each entity attribute is converted into the new list.
			if (reload || this.Target.Attributes != null)
			{
				foreach (var attribute in this.Target.Attributes)
				{
					var shSlAttribute = (ShSlAttribute)attribute;

					shSlAttributes.Add(shSlAttribute);
				}
				return shSlAttributes;
			}
			else
				return shSlAttributes;
		}

		/// <summary>
		/// Devuelve los atributos (campos extendidos) del objeto que se pueden exportar.
		/// </summary>
		public IEnumerable<ShSlAttribute> GetExportableAttributes()
		{
			// The Where filter is lazy but runs over the list already built, so it sees the
			// attributes as of this call.
			var attributes = this.GetAttributes(true);

			return attributes.Where(m => m.IsExportable);
		}

		/// <summary>
		/// Devuelve los atributos (campos extendidos) del objeto que se pueden buscar.
		/// </summary>
		public IEnumerable<ShSlAttribute> GetSearchableAttributes()
		{
			var attributes = this.GetAttributes(true);

			return attributes.Where(m => m.IsSearchable);
		}

		#region IAttributeContainer

		/// <summary>
		/// Devuelve el definidor de contenedor asociado.
		/// </summary>
		public ShAttributeContainerDefinition ContainerDefinition
		{
			get
			{
				return this.Target.ContainerDefinition;
			}
		}

		/// <summary>
		/// Devuelve la colección de atributos.
		/// </summary>
		public ShAttributeCollection Attributes
		{
			get
			{
				return this.Target.Attributes;
			}
		}

		/// <summary>
		/// Carga los atributos del objeto.
		/// </summary>
		public void LoadAttributes(bool loadValues = false)
		{
			// Guards against an entity that has no collection; loadValues is handed on as given.
			if (this.Attributes != null)
				this.Attributes.Load(loadValues);
		}

		#endregion
		#region PrimaryEqualityComparer
		public class PrimaryEqualityComparer : IEqualityComparer<SlInvoiceItemWithoutPO>
		{
			public bool Equals(SlInvoiceItemWithoutPO item1, SlInvoiceItemWithoutPO item2)
			{
				return item1.InvoiceId == item2.InvoiceId && item1.Position == item2.Position;
			}

			public int GetHashCode(SlInvoiceItemWithoutPO item)
			{
				// Hash by XOR: invoice 12 with position 4 gives 8, as does invoice 8 with position
				// 0; such collisions are allowed since Equals compares both fields.
				var result = item.InvoiceId ^ item.Position;

				return result.GetHashCode();
			}
		}
		#endregion
	}
}
