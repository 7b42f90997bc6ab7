/*
 * Wraps a business shipment package for the service layer. ShipmentId (Required), the weight and
 * its unit of measure are forwarded to the business object. Create, Update and Archive forward to
 * the business object and convert the result through EnumMap.ByName. A package holds a list of
 * activities that is created on the business object on first add. That list is read back through
 * GetShipmentPackageActivities, which gives null for an unsaved package or a failed reload. The
 * implicit operators convert between the two layers.
 */
using VelneNix.Enterprise.ServiceLayer.Base;
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
    using VelneNix.Shared.ServiceLayer.Base;
    using BlShipmentPackage = VelneNix.Enterprise.BusinessLayer.Objects.ShipmentPackage;
    using BlShipmentPackageActivity = VelneNix.Enterprise.BusinessLayer.Objects.ShipmentPackageActivity;

    public class SlShipmentPackage : SlObject<BlShipmentPackage>
    {
        #region SlShipmentPackage Public Properties

        public int Id
        {
            get
            {
                return this.Target.Id;
            }
        }

        [Required]
        public int ShipmentId
        {
            get
            {
                return this.Target.ShipmentId;
            }
            set
            {
                this.Target.ShipmentId = value;
            }
        }

        /// <summary>
        /// The weight is kept as a string, with PackageWeightUOM holding its unit separately; no
        /// number parsing or unit check happens here.
        /// </summary>
        public string PackageWeight
        {
            get
            {
                return this.Target.PackageWeight;
            }
            set
            {
                this.Target.PackageWeight = value;
            }
        }

        public string PackageWeightUOM
        {
            get
            {
                return this.Target.PackageWeightUOM;
            }
            set
            {
                this.Target.PackageWeightUOM = value;
            }
        }

        #endregion SlShipmentPackage Public Properties

        #region SlShipmentPackage Public Functions

        /// <summary>
        /// Returns null while the package has no Id. Without reload it wraps the activities the
        /// business object already holds. With reload it calls Load first and returns null if Load
        /// reports failure.
        /// </summary>
        public IEnumerable<SlShipmentPackageActivity> GetShipmentPackageActivities(bool reload = false)
        {
            if (this.Target.Id == 0)
            {
                return null;
            }

            if (!reload)
            {
                return SlShipmentPackageActivityCollection.FillList(this.Target.ShipmentPackageActivities);
            }
            return this.Target.ShipmentPackageActivities.Load() ? SlShipmentPackageActivityCollection.FillList(this.Target.ShipmentPackageActivities) : null;
        }

        /// <summary>
        /// Creates the activity collection on the business package if none exists, then passes
        /// items and clear to AddItems.
        /// </summary>
        public void AddShipmentPackageActivities(IEnumerable<SlShipmentPackageActivity> items, bool clear = false)
        {
            if (this.Target.ShipmentPackageActivities == null)
            {
                this.Target.ShipmentPackageActivities = new BusinessLayer.ObjectCollections.ShipmentPackageActivityCollection();
            }

            SlShipmentPackageActivityCollection.AddItems(this.Target.ShipmentPackageActivities, items, clear);
        }

        /// <summary>
        /// Adds one activity straight to the business collection, creating the collection first if
        /// needed; no duplicate check is made.
        /// </summary>
        public void AddShipmentPackageActivity(SlShipmentPackageActivity item)
        {
            if (this.Target.ShipmentPackageActivities == null)
            {
                this.Target.ShipmentPackageActivities = new BusinessLayer.ObjectCollections.ShipmentPackageActivityCollection();
            }

            this.Target.ShipmentPackageActivities.Add(item);
        }

        #endregion SlShipmentPackage Public Functions

        #region SlShipmentPackage Constructors

        public SlShipmentPackage() : base()
        {
        }

        public SlShipmentPackage(int id) : base(id)
        {
        }

        public SlShipmentPackage(BlShipmentPackage shipmentPackage) : base(shipmentPackage)
        {
        }

        #endregion SlShipmentPackage Constructors

        #region SlShipmentPackage Public Functions

        /// <summary>
        /// The business result is converted through EnumMap.ByName into NoPermission, Error or
        /// Success. validationMessages is filled by the business layer.
        /// </summary>
        public SlShipmentPackage.ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Create(out validationMessages));
        }

        public SlShipmentPackage.ValidationResult Update(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Update(out validationMessages));
        }

        public SlShipmentPackage.ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Archive(out validationMessages));
        }
        #endregion SlShipmentPackage Public Functions

        #region SlShipmentPackage Operators

        /// <summary>
        /// Null maps to null; otherwise the wrapped business package in Target is returned.
        /// </summary>
        public static implicit operator BlShipmentPackage(SlShipmentPackage slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator SlShipmentPackage(BlShipmentPackage blObject)
        {
            // Each conversion of a non-null business package creates a new SlShipmentPackage
            // wrapper.
            return blObject == null ? null : new SlShipmentPackage(blObject);
        }

        #endregion SlShipmentPackage Operators

        #region SlShipmentPackage Public Enumerators

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }

        #endregion SlShipmentPackage Public Enumerators
    }
}
