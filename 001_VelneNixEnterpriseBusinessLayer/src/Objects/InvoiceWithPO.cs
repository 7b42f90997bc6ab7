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

        protected override bool SaveItems(List<string> validationMessages)
        {
            foreach (InvoiceItemWithPO item in Items)
            {
                item.InvoiceId = Id;
                if (!item.Save(out List<string> itemMessages))
                {
                    validationMessages.AddRange(itemMessages);
                    return false;
                }
            }

            return Items.Select(item => item.PurchaseRequestOrderId).Where(orderId => orderId.HasValue).Distinct()
                .All(orderId => IsWithinInvoiceTolerance(orderId.Value, validationMessages));
        }

        /// <summary>
        /// What the order's invoices (this one's lines included) bill beyond the order's total
        /// stays within the company's invoice tolerance: an amount, a fraction of the order's
        /// total, or, with both set, each of them; with neither set nothing beyond it.
        /// </summary>
        private bool IsWithinInvoiceTolerance(int orderId, List<string> validationMessages)
        {
            var order = new PurchaseRequestOrder(orderId);
            var invoiced = new InvoiceItemWithPOCollection(InvoiceItemWithPOCollection.Filter.ByPurchaseOrder, orderId);
            if (!order.Load() || !invoiced.Load())
            {
                return true;
            }

            decimal invoicedTotal = invoiced.Sum(item => item.Total);
            decimal over = invoicedTotal - order.OrderTotal;
            if (over <= 0)
            {
                return true;
            }

            var company = CompanyId.HasValue ? new Company(CompanyId.Value) : Company.MainCompany;
            if (CompanyId.HasValue) company.Load();
            decimal overFraction = order.OrderTotal == 0 ? decimal.MaxValue : over / order.OrderTotal;
            bool amountApplies = company.InvoiceTolerancePercent == 0 || company.InvoiceTolerance > 0;
            bool fractionApplies = company.InvoiceTolerance == 0 || company.InvoiceTolerancePercent > 0;
            if ((amountApplies && over > company.InvoiceTolerance) || (fractionApplies && overFraction > company.InvoiceTolerancePercent))
            {
                validationMessages.Add(string.Format(Local.GetString("PurchaseOrder", "OrderSave_OverinvoicedItem_Message"), order.OrderNumber, order.OrderCurrencySymbol, invoicedTotal));
                return false;
            }

            return true;
        }

        #endregion
    }
}
