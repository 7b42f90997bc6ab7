/*
 * Wraps a business-layer StockRequisitionItemDistributionDetail, which links one requisition item
 * distribution to one stock item instance. The two ids and the instance info can be set. The
 * identifier, information, service date, operator, owner department and booked flag are read-only
 * views of Target. Implicit operators convert both ways and keep null as null.
 */
using System;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockRequisitionItemDistributionDetail : SlObject<StockRequisitionItemDistributionDetail>
    {
        #region properties

        public int Id => Target.Id;

        public int StockRequisitionItemDistributionId
        {
            get => Target.StockRequisitionItemDistributionId;
            set => Target.StockRequisitionItemDistributionId = value;
        }
        
        public int StockItemInstanceInfoId
        {
            get => Target.StockItemInstanceInfoId;
            set => Target.StockItemInstanceInfoId = value;
        }

        /// <summary>
        /// These values can only be read through this wrapper; it offers no way to change them.
        /// </summary>
        public string Identifier => Target.Identifier;
        public string Information => Target.Information;
        public DateTime? ServiceDate => Target.ServiceDate;

        public int? OperatorUserId => Target.OperatorUserId;
        public int? OwnerDepartmentId => Target.OwnerDepartmentId;

        public bool Booked => Target.Booked;

        public SlStockItemInstanceInfo StockItemInstanceInfo
        {
            // The getter and setter rely on implicit conversion between the business and service
            // instance-info types.
            get => Target.StockItemInstanceInfo;
            set => Target.StockItemInstanceInfo = value;
        }

        #endregion

        #region constructors

        public SlStockRequisitionItemDistributionDetail()
        {
        }

        public SlStockRequisitionItemDistributionDetail(int id) : base(id)
        {
        }

        public SlStockRequisitionItemDistributionDetail(
            StockRequisitionItemDistributionDetail stockRequisitionItemDistributionDetail)
            : base(stockRequisitionItemDistributionDetail)
        {
        }

        public SlStockRequisitionItemDistributionDetail(SlStockItemInstanceInfo instanceInfo)
        {
            // Assigns only the instance info object, going through the property so it lands on
            // Target. StockItemInstanceInfoId is not set here.
            StockItemInstanceInfo = instanceInfo;
        }

        #endregion

        #region operators

        public static implicit operator StockRequisitionItemDistributionDetail(
            SlStockRequisitionItemDistributionDetail slObject)
        {
            return slObject?.Target;
        }

        public static implicit operator SlStockRequisitionItemDistributionDetail(
            StockRequisitionItemDistributionDetail blObject)
        {
            // A null business object converts to a null wrapper; anything else gets a new wrapper.
            return blObject == null ? null : new SlStockRequisitionItemDistributionDetail(blObject);
        }

        #endregion
    }
}
