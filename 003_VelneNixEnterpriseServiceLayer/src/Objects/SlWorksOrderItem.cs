/*
 * Wraps one line of a works order for the service layer: quantities, authorisation and rejection
 * state, unit, and read-only fields from the related order, purchase order and supplier. Almost
 * every property passes through to the wrapped Target, while FullName is composed here. The class
 * also acts as an attribute container by exposing the business object's attribute collection.
 * Reject forwards to the business layer and converts its result to this class's enum.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlWorksOrderItem : SlObject<WorksOrderItem>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        public int Id { get { return Target.Id; } }
        public int WorksOrderId
        {
            get { return Target.WorksOrderId; }
            set { Target.WorksOrderId = value; }
        }
        public int? ItemId
        {
            get { return Target.ItemId; }
            set { Target.ItemId = value; }
        }
        public string ItemName
        {
            get { return Target.ItemName; }
            set { Target.ItemName = value; }
        }
        public decimal Quantity
        {
            get { return Target.Quantity; }
            set { Target.Quantity = value; }
        }
        public decimal? QuantityReceived
        {
            get { return Target.QuantityReceived; }
            set { Target.QuantityReceived = value; }
        }
        /// <summary>
        /// Read-only here; the value is taken from the business object as it is.
        /// </summary>
        public decimal QuantityRemaining
        {
            get { return Target.QuantityRemaining; }
        }
        public bool IsAuthorized
        {
            get { return Target.IsAuthorized; }
            set { Target.IsAuthorized = value; }
        }
        public bool IsRejected
        {
            get { return Target.IsRejected; }
            set { Target.IsRejected = value; }
        }
        public int? RejectedById
        {
            get { return Target.RejectedById; }
            set { Target.RejectedById = value; }
        }
        public DateTime? RejectedDate
        {
            get { return Target.RejectedDate; }
            set { Target.RejectedDate = value; }
        }
        public int UnitOfMeasureId
        {
            get { return Target.UnitOfMeasureId; }
            set { Target.UnitOfMeasureId = value; }
        }
        public string Comment
        {
            get { return Target.Comment; }
            set { Target.Comment = value; }
        }
        public string WorksOrderNumber { get { return Target.WorksOrderNumber; } }
        public string DepartmentNameCodeCompanyCode { get { return Target.DepartmentNameCodeCompanyCode; } }
        public string RequestedByFullName { get { return Target.RequestedByFullName; } }
        public string UnitOfMeasureSymbol { get { return Target.UnitOfMeasureSymbol; } }
        public DateTime? RequestedDeliveryDate { get { return Target.RequestedDeliveryDate; } }
        /// <summary>
        /// Built on each read from other properties: order "WO1", item "Bolt" and quantity 5 give
        /// "WO1 Bolt (", then 5 as formatted by ConvertToFormatedNumberAtViewPage with an empty
        /// argument, then ")".
        /// </summary>
        public string FullName
        {
            get { return WorksOrderNumber + " " + ItemName + " (" + Quantity.ConvertToFormatedNumberAtViewPage("") + ")"; }
        }
        public string PurchaseOrderNumber { get { return Target.PurchaseOrderNumber; } }
        public string SupplierName { get { return Target.SupplierName; } }
        public decimal? Price { get { return Target.Price; } }
        /// <summary>
        /// Hides the base Status and returns the business enum WorksOrder.WorksOrderStatus
        /// unchanged, with no mapping to a service-layer enum.
        /// </summary>
        public new WorksOrder.WorksOrderStatus Status { get { return Target.Status; } }
        /// <summary>
        /// Service Layer wrapper: This Property is used to determine whether the current
        /// works order item has been connected to a purchase order item
        /// </summary>
        public bool? ConnectedToPOItem { get => Target.ConnectedToPOItem; set => Target.ConnectedToPOItem = value; }
        public SlWorksOrder CurrentWorksOrder
        {
            get { return (SlWorksOrder)Target.CurrentWorksOrder; }
            set { Target.CurrentWorksOrder = value; }
        }

        public SlWorksOrderItem() { }
        public SlWorksOrderItem(int id) : base(id) { }
        protected internal SlWorksOrderItem(WorksOrderItem item) : base(item) { }

        /// <summary>
        /// Copies the attribute collection into a new list on each call, so callers can change the
        /// list without touching Target. A null collection gives an empty list, and the explicit
        /// cast to ShSlAttribute must succeed for every element.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            var list = new List<ShSlAttribute>();
            if (Target.Attributes != null)
                foreach (var a in Target.Attributes)
                {
                    var attr = (ShSlAttribute)a;
                    list.Add(attr);
                }

            return list;
        }

        /// <summary>
        /// Success is 0 and Error is 1; Reject converts by these numbers, so the business-layer
        /// result must use the same values.
        /// </summary>
        public enum RejectValidationResult { Success, Error }
        /// <summary>
        /// Hides the base Reject. The business call fills validationMessages, and comments is
        /// passed on unchanged.
        /// </summary>
        public new RejectValidationResult Reject(out List<string> validationMessages, string comments)
        {
            return (RejectValidationResult)Target.Reject(out validationMessages, comments);
        }

        #region IAttributeContainer Members

        public Shared.BusinessLayer.ConfigurationManagement.Data.ShAttributeContainerDefinition ContainerDefinition
        { get { return Target.ContainerDefinition; } }

        public Shared.BusinessLayer.Attributes.NonDb.ShAttributeCollection Attributes
        { get { return Target.Attributes; } }

        /// <summary>
        /// Does nothing when Attributes is null; otherwise it passes loadValues, false by default,
        /// on to Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false) { Attributes?.Load(loadValues); }

        #endregion IAttributeContainer Members

        public static implicit operator WorksOrderItem(SlWorksOrderItem slItem)
        {
            return slItem == null ? null as WorksOrderItem : slItem.Target;
        }
        /// <summary>
        /// Wraps the item in a new SlWorksOrderItem each time; null stays null.
        /// </summary>
        public static implicit operator SlWorksOrderItem(WorksOrderItem item)
        {
            return item == null ? null as SlWorksOrderItem : new SlWorksOrderItem(item);
        }
    }
}
