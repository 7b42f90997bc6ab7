using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using static VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// An invoice whose lines are billed against purchase orders. It is stored as an Invoice and
    /// shares the Invoice attribute container; its lines are InvoiceItemWithPO.
    /// </summary>
    public class InvoiceWithPO : Invoice
    {
        #region Fields

        private InvoiceItemWithPOCollection items;

        #endregion

        #region Constructors

        public InvoiceWithPO()
        {
        }

        public InvoiceWithPO(int id) : base(id)
        {
        }

        public InvoiceWithPO(Guid guid) : base(guid)
        {
        }

        public InvoiceWithPO(Guid guid, Guid companyGuid) : base(guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        public new InvoiceItemWithPOCollection Items
        {
            get
            {
                if (items == null && Id != 0)
                {
                    items = new InvoiceItemWithPOCollection(InvoiceItemWithPOCollection.Filter.ByInvoice, Id);
                }

                return items;
            }
            set { items = value; }
        }

        public override ShAttributeContainerDefinition ContainerDefinition => AttributeManager.ContainerManager.GetContainerByType(this.GetType().BaseType.FullName);

        #endregion

        #region Methods

        /// <summary>
        /// An invoice can be entered against an order the user may add invoices for.
        /// </summary>
        public static bool CanAddNew(int orderId)
        {
            var order = new PurchaseRequestOrder(orderId);
            return order.Load() && CanAddNew(order);
        }

        public static bool CanAddNew(PurchaseRequestOrder order)
        {
            return order != null && order.Id != 0 && CanAddNew();
        }

        /// <summary>
        /// The total of this invoice's lines for the given order, tax included.
        /// </summary>
        public decimal GetGrossTotalByPONumber(string poNumber)
        {
            Items.Load();
            return Items.Where(item => item.PurchaseOrderNumber == poNumber).Sum(item => item.Total + item.TaxAmount);
        }

        protected override bool SaveItems()
        {
            foreach (InvoiceItemWithPO item in Items)
            {
                item.InvoiceId = Id;
                if (!item.Save(out List<string> itemMessages))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
