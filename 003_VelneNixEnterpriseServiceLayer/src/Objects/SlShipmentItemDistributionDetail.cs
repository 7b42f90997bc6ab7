/*
 * Wraps one business-layer shipment item distribution detail for the service layer. It links a
 * stock item instance to a distribution through the two Id properties, plus location section,
 * batch and shipped flag, all of which can be set. Identifier, information and the two dates can
 * only be supplied through the four-argument constructor. Operator, owner department and Booked
 * are read-only here. Update converts the business result through EnumMap.ByName, and the implicit
 * operators turn null into null.
 */
using VelneNix.Enterprise.ServiceLayer.Base;
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    using VelneNix.Shared.ServiceLayer.Base;
    using System;
    using System.Collections.Generic;
    using BlShipmentItemDistributionDetail = VelneNix.Enterprise.BusinessLayer.Objects.ShipmentItemDistributionDetail;

    public class SlShipmentItemDistributionDetail : SlObject<BlShipmentItemDistributionDetail>
    {
        public int Id
        {
            get
            {
                return this.Target.Id;
            }
        }

        public int StockItemInstanceInfoId
        {
            get
            {
                return this.Target.StockItemInstanceInfoId;
            }
            set
            {
                this.Target.StockItemInstanceInfoId = value;
            }
        }

        public int ShipmentItemDistributionId
        {
            get
            {
                return this.Target.ShipmentItemDistributionId;
            }
            set
            {
                this.Target.ShipmentItemDistributionId = value;
            }
        }

        public string Identifier
        {
            get
            {
                return this.Target.Identifier;
            }
        }

        public string Information
        {
            get
            {
                return this.Target.Information;
            }
        }

        public DateTime? ServiceDate
        {
            get
            {
                return this.Target.ServiceDate;
            }
        }

        public DateTime? ExpiryDate
        {
            get
            {
                return this.Target.ExpiryDate;
            }
        }

        public int? OperatorUserId
        {
            get
            {
                return this.Target.OperatorUserId;
            }
        }

        public int? OwnerDepartmentId
        {
            get
            {
                return this.Target.OwnerDepartmentId;
            }
        }

        public bool Booked
        {
            get
            {
                return this.Target.Booked;
            }
        }

        public int? LocationSectionId
        {
            get
            {
                return this.Target.LocationSectionId;
            }
            set
            {
                this.Target.LocationSectionId = value;
            }
        }

        public int? StockItemBatchId
        {
            get
            {
                return this.Target.StockItemBatchId;
            }
            set
            {
                this.Target.StockItemBatchId = value;
            }
        }

        public bool IsShipped
        {
            get
            {
                return this.Target.IsShipped;
            }
            set
            {
                this.Target.IsShipped = value;
            }
        }

        public SlStockItemInstanceInfo StockItemInstanceInfo
        {
            get
            {
                // Read with an explicit cast to the service type; written by assigning the service
                // object to the business property, which relies on a conversion to the business
                // type.
                return (SlStockItemInstanceInfo)this.Target.StockItemInstanceInfo;
            }
            set
            {
                this.Target.StockItemInstanceInfo = value;
            }
        }

        public SlShipmentItemDistributionDetail() : base()
        {
        }

        public SlShipmentItemDistributionDetail(int id) : base(id)
        {
        }

        public SlShipmentItemDistributionDetail(BlShipmentItemDistributionDetail ShipmentItemDistributionDetail) : base(ShipmentItemDistributionDetail)
        {
        }

        /// <summary>
        /// Goes through the StockItemInstanceInfo setter after the parameterless base constructor,
        /// so the new detail starts out linked to the given instance info.
        /// </summary>
        public SlShipmentItemDistributionDetail(SlStockItemInstanceInfo instanceInfo) : base()
        {
            this.StockItemInstanceInfo = instanceInfo;
        }

        /// <summary>
        /// Replaces the target with a business detail built from these values, because Identifier,
        /// Information and the two dates have no setters on this class.
        /// </summary>
        public SlShipmentItemDistributionDetail(string identifier, DateTime? serviceDate, DateTime? expiryDate, string information) : base()
        {
            this.targetEntity = new BlShipmentItemDistributionDetail(identifier, serviceDate, expiryDate, information);
        }

        public SlShipmentItemDistributionDetail.ValidationResult Update(out List<string> validationMessages)
        {
            // Only Update is offered for this type; its business result is converted through
            // EnumMap.ByName into the three-member ValidationResult below.
            return EnumMap.ByName<ValidationResult>(this.Target.Update(out validationMessages));
        }

        public static implicit operator BlShipmentItemDistributionDetail(SlShipmentItemDistributionDetail slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator SlShipmentItemDistributionDetail(BlShipmentItemDistributionDetail blObject)
        {
            // Null stays null; otherwise a new wrapper is made around the business detail each
            // time.
            return blObject == null ? null : new SlShipmentItemDistributionDetail(blObject);
        }

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
    }
}
