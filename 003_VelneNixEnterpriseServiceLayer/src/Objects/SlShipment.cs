/*
 * Presents a shipment to the service layer as an audit object whose properties read and write the
 * wrapped business shipment, converting the provider and status enums on the way. Child
 * collections of packages, item distributions and receivings are created on the business object
 * the first time something is added to them. The Get methods return null for an unsaved shipment
 * (Id 0) and can reload from the store first. Create, Update and Archive convert the business
 * result through EnumMap.ByName, Save passes its boolean through, and the permission checks are
 * answered by the business object.
 */
using VelneNix.Enterprise.ServiceLayer.Base;
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.WebCommon.Extensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using BlShipment = VelneNix.Enterprise.BusinessLayer.Objects.Shipment;
    using BlShipmentItemDistribution = VelneNix.Enterprise.BusinessLayer.Objects.ShipmentItemDistribution;
    using BlShipmentPackage = VelneNix.Enterprise.BusinessLayer.Objects.ShipmentPackage;
    using BlStockRequisition = VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition;

    public class SlShipment : SlAuditBase<BlShipment>
    {
        #region Public Properties

        public int Id
        {
            get
            {
                return this.Target.Id;
            }
        }

        [Required]
        public string ShipmentTrackNumber
        {
            get
            {
                return this.Target.ShipmentTrackNumber;
            }
            set
            {
                this.Target.ShipmentTrackNumber = value;
            }
        }

        public DateTime? ShipmentDate
        {
            get
            {
                return this.Target.ShipmentDate;
            }
            set
            {
                this.Target.ShipmentDate = value;
            }
        }

        [Required]
        public ShipmentDeliveryProvider ShipmentProvider
        {
            get
            {
                // ShipmentDeliveryProvider is cast by integer value in both directions, so None 0,
                // UPS 1 and FedEx 2 must match the business enum in order.
                return (ShipmentDeliveryProvider)this.Target.ShipmentProvider;
            }
            set
            {
                this.Target.ShipmentProvider = (BlShipment.ShipmentDeliveryProvider)value;
            }
        }

        public string ShipmentTypeDescription
        {
            get
            {
                return this.Target.ShipmentTypeDescription;
            }
            set
            {
                this.Target.ShipmentTypeDescription = value;
            }
        }

        public string ShipperNumber
        {
            get
            {
                return this.Target.ShipperNumber;
            }
            set
            {
                this.Target.ShipperNumber = value;
            }
        }

        public Status ShipmentStatus
        {
            get
            {
                // Reading converts through EnumMap.ByName while writing casts by integer value.
                // The business status must therefore agree with Status below both in member names
                // and in the values 1 to 5.
                return EnumMap.ByName<Status>(this.Target.ShipmentStatus);
            }
            set
            {
                this.Target.ShipmentStatus = (BlShipment.Status)value;
            }
        }

        public string ServiceDescription
        {
            get
            {
                return this.Target.ServiceDescription;
            }
            set
            {
                this.Target.ServiceDescription = value;
            }
        }

        public DateTime? PickupDate
        {
            get
            {
                return this.Target.PickupDate;
            }
            set
            {
                this.Target.PickupDate = value;
            }
        }

        public string ShipmentTrackingData
        {
            get
            {
                return this.Target.ShipmentTrackingData;
            }
            set
            {
                this.Target.ShipmentTrackingData = value;
            }
        }

        public string ShipmentNumber
        {
            get
            {
                return this.Target.ShipmentNumber;
            }
            set
            {
                this.Target.ShipmentNumber = value;
            }
        }

        public int StockRequisitionId
        {
            get
            {
                return this.Target.StockRequisitionId;
            }
            set
            {
                this.Target.StockRequisitionId = value;
            }
        }

        public int? EditRevisionNumber
        {
            get
            {
                return this.Target.EditRevisionNumber;
            }
            set
            {
                this.Target.EditRevisionNumber = value;
            }
        }

        public int? EditParentId
        {
            get
            {
                return this.Target.EditParentId;
            }
            set
            {
                this.Target.EditParentId = value;
            }
        }

        public int? EditByUserId
        {
            get
            {
                return this.Target.EditByUserId;
            }
            set
            {
                this.Target.EditByUserId = value;
            }
        }

		public string RequestorFullName { 
			get => this.Target.RequestorFullName;
			set => this.Target.RequestorFullName = value; 
		}
		
		public int? ShipmentReceivingId
		{
			get => this.Target.ShipmentReceivingId;
			set => this.Target.ShipmentReceivingId = value;
		}

        public BlStockRequisition.QueueStatus StockQueueStatus
        {
            get
            {
                return this.Target.StockQueueStatus;
            }
            set
            {
                this.Target.StockQueueStatus = value;
            }
        }

        public string Comments
        {
            get
            {
                return this.Target.Comments;
            }
            set
            {
                this.Target.Comments = value;
            }
        }

        /// <summary>
        /// Builds a display string from the localized shipment status, adding the stock queue
        /// status only when one is set and it is not Pending. For example, a Sent shipment with
        /// queue status 0 or Pending shows only the Sent text. Any other queue status gives "Sent
        /// text / queue text".
        /// </summary>
        public string StatusWithStockQueueStatus
        {
            get
            {
                // 0 is the default of an unassigned enum field and is treated the same as Pending,
                // so no queue part is appended.
                if (this.StockQueueStatus == 0 || this.StockQueueStatus == BlStockRequisition.QueueStatus.Pending)
                {
                    return this.ShipmentStatus.ToLocalizedString();
                }
                else
                {
                    return string.Format("{0} / {1}", this.ShipmentStatus.ToLocalizedString(), this.StockQueueStatus.ToLocalizedString());
                }
            }
        }
        #endregion Public Properties

        #region Public Functions

        /// <summary>
        /// Returns null while the shipment has no Id. Without reload it wraps whatever package
        /// collection the business object currently holds. With reload it calls Load first and
        /// returns null when Load reports failure, so callers must handle null in either case.
        /// </summary>
        public IEnumerable<SlShipmentPackage> GetShipmentPackages(bool reload = false)
        {
            if (this.Target.Id == 0)
            {
                return null;
            }

            if (!reload)
            {
                return SlShipmentPackageCollection.FillList(this.Target.ShipmentPackages);
            }
            return this.Target.ShipmentPackages.Load() ? SlShipmentPackageCollection.FillList(this.Target.ShipmentPackages) : null;
        }

        /// <summary>
        /// Creates the business package collection on first use so AddItems always has a target;
        /// clear is passed on to AddItems unchanged.
        /// </summary>
        public void AddShipmentPackages(IEnumerable<SlShipmentPackage> items, bool clear = false)
        {
            if (this.Target.ShipmentPackages == null)
            {
                this.Target.ShipmentPackages = new BusinessLayer.ObjectCollections.ShipmentPackageCollection();
            }

            SlShipmentPackageCollection.AddItems(this.Target.ShipmentPackages, items, clear);
        }

        /// <summary>
        /// Unlike AddShipmentPackages, this hands the single item straight to the business
        /// collection without going through SlShipmentPackageCollection, and it makes no duplicate
        /// check.
        /// </summary>
        public void AddShipmentPackage(SlShipmentPackage item)
        {
            if (this.Target.ShipmentPackages == null)
            {
                this.Target.ShipmentPackages = new BusinessLayer.ObjectCollections.ShipmentPackageCollection();
            }

            this.Target.ShipmentPackages.Add(item);
        }


        /// <summary>
        /// Follows the same rules as GetShipmentPackages: null for an unsaved shipment, and null
        /// after a reload whose Load call fails.
        /// </summary>
        public IEnumerable<SlShipmentItemDistribution> GetShipmentItemDistributions(bool reload = false)
        {
            if (this.Target.Id == 0)
            {
                return null;
            }

            if (!reload)
            {
                return SlShipmentItemDistributionCollection.FillList(this.Target.Distributions);
            }
            return this.Target.Distributions.Load() ? SlShipmentItemDistributionCollection.FillList(this.Target.Distributions) : null;
        }

        // Use this one for fastest performance, because it returns the distributions already loaded and doesn't access the database!
        public IEnumerable<SlShipmentItemDistribution> GetCurrentDistributions()
        {
            // Unlike GetShipmentItemDistributions, this does not check Id, so an unsaved shipment
            // with added distributions still returns them. Null comes back only when no collection
            // has been created yet.
            if (this.Target.Distributions == null)
            {
                return null;
            }

            return SlShipmentItemDistributionCollection.FillList(this.Target.Distributions);
        }

        /// <summary>
        /// Creates the distribution collection on the business shipment if needed, then lets
        /// AddItems append the items, clearing first when clear is true.
        /// </summary>
        public void AddShipmentItemDistributions(IEnumerable<SlShipmentItemDistribution> items, bool clear = false)
        {
            if (this.Target.Distributions == null)
            {
                this.Target.Distributions = new BusinessLayer.ObjectCollections.ShipmentItemDistributionCollection();
            }

            SlShipmentItemDistributionCollection.AddItems(this.Target.Distributions, items, clear);
        }

        public void AddShipmentItemDistribution(SlShipmentItemDistribution item)
        {
            if (this.Target.Distributions == null)
            {
                this.Target.Distributions = new BusinessLayer.ObjectCollections.ShipmentItemDistributionCollection();
            }

            this.Target.Distributions.Add(item);
        }

        /// <summary>
        /// Does nothing when no distribution collection exists, so removing from an untouched
        /// shipment is not an error.
        /// </summary>
        public void RemoveShipmentItemDistribution(SlShipmentItemDistribution item)
        {
            if (this.Target.Distributions != null)
            {
                this.Target.Distributions.Remove(item);
            }
        }

        /// <summary>
        /// Receivings have no Get method in this class; this method and the two below only build up
        /// or trim the business collection, creating it on first use.
        /// </summary>
        public void AddShipmentReceives(IEnumerable<SlShipmentReceiving> items, bool clear = false)
        {
            if (this.Target.ShipmentReceives == null)
            {
                this.Target.ShipmentReceives = new BusinessLayer.ObjectCollections.ShipmentReceivingCollection();
            }

            SlShipmentReceivingCollection.AddItems(this.Target.ShipmentReceives, items, clear);
        }

        public void AddShipmentReceive(SlShipmentReceiving item)
        {
            if (this.Target.ShipmentReceives == null)
            {
                this.Target.ShipmentReceives = new BusinessLayer.ObjectCollections.ShipmentReceivingCollection();
            }

            this.Target.ShipmentReceives.Add(item);
        }

        /// <summary>
        /// Like RemoveShipmentItemDistribution, this is a no-op while the receiving collection is
        /// still null.
        /// </summary>
        public void RemoveShipmentReceive(SlShipmentReceiving item)
        {
            if (this.Target.ShipmentReceives != null)
            {
                this.Target.ShipmentReceives.Remove(item);
            }
        }

        #endregion Public Functions

        #region Constructors

        public SlShipment() : base()
        {
        }

        public SlShipment(int id) : base(id)
        {
        }

        public SlShipment(BlShipment Shipment) : base(Shipment)
        {
        }

        /// <summary>
        /// The parameterless base constructor runs first, then targetEntity is replaced by a
        /// business shipment built from the filter and args. The filter is cast by integer value,
        /// so ByShipmentTrackNumber 0 and InCreationByStockRequisition 1 must keep their order.
        /// </summary>
        public SlShipment(Filter filter, params object[] args)
        {
            this.targetEntity = new BlShipment((BlShipment.Filter)filter, args);
        }

        #endregion Constructors

        #region Public Enumerators

        public enum Filter
        {
            ByShipmentTrackNumber,

            // Init for creation from Stock Requisition
            InCreationByStockRequisition
        }

		public enum ShipmentAction
        {
            None,
            Track
        }

        public enum ShipmentDeliveryProvider
        {
            None,
            UPS,
            FedEx
        }

        /// <summary>
        /// Values start at 1, so a status holding 0 is not any named member.
        /// </summary>
        public enum Status
        {
            [Description("Shipment has been created but it is not sent.")]
            InCreation = 1,
            [Description("Shipment has been sent from storage location.")]
            Sent = 2,
            [Description("Shipment is partially received.")]
            PartiallyReceived = 3,
            [Description("Shipment is fully received by person, department or storage location.")]
            FullyReceived = 4,
            [Description("Shipment is archived.")]
            Historic = 5
        }

        public enum ValidationResult
        {
            NoPermission,
            ShipmentTrackNumberNotUnique,
            Error,
            Success
        }
        #endregion Public Enumerators

        /// <summary>
        /// The business result is converted through EnumMap.ByName, unlike the integer casts used
        /// by ShipmentProvider and the ShipmentStatus setter.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Create(out validationMessages));
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Update(out validationMessages));
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Archive(out validationMessages));
        }

        // Save - validate the current shipment and save it
        public bool Save(out List<string> validationMessages, Guid guid = new Guid())
        {
            // Returns the business object's Save result unchanged. The guid, default new Guid(),
            // and validationMessages pass straight between the caller and the business layer.
            return this.Target.Save(out validationMessages, guid);
        }

        public static implicit operator BlShipment(SlShipment slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        /// <summary>
        /// Null stays null; any other business shipment gets a new SlShipment wrapper on each
        /// conversion.
        /// </summary>
        public static implicit operator SlShipment(BlShipment blObject)
        {
            return blObject == null ? null : new SlShipment(blObject);
        }

        /// <summary>
        /// The permission checks are answered entirely by the business shipment, and nothing is
        /// cached here, so each call asks again.
        /// </summary>
        public bool CanEditSendShipment()
        {
            return this.Target.CanEditSendShipment();
        }

        public bool CanViewShipment()
        {
            return this.Target.CanViewShipment();
        }

        public bool CanViewReceiveShipment()
        {
            return this.Target.CanViewReceiveShipment();
        }
        public bool CanEditReceiveShipment()
        {
            return this.Target.CanEditReceiveShipment();
        }
    }
}
