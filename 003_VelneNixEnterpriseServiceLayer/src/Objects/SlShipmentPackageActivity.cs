/*
 * Wraps one business-layer activity entry of a shipment package so the service layer can read and
 * edit it. Each property passes straight through to the wrapped object. ShipmentPackageId is
 * marked Required and links the activity to its package. Create, Update and Archive forward to the
 * business object and convert its result through EnumMap.ByName. The two implicit operators
 * convert between layers, keeping null as null.
 */
using VelneNix.Enterprise.ServiceLayer.Base;
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    using VelneNix.Shared.ServiceLayer.Base;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using BlShipmentPackageActivity = VelneNix.Enterprise.BusinessLayer.Objects.ShipmentPackageActivity;

    public class SlShipmentPackageActivity : SlObject<BlShipmentPackageActivity>
    {
        #region SlShipmentPackageActivity Public Properties

        public int Id
        {
            get
            {
                return this.Target.Id;
            }
        }

        [Required]
        public int ShipmentPackageId
        {
            get
            {
                return this.Target.ShipmentPackageId;
            }
            set
            {
                this.Target.ShipmentPackageId = value;
            }
        }

        public string ActivityLocationAddress
        {
            get
            {
                return this.Target.ActivityLocationAddress;
            }
            set
            {
                this.Target.ActivityLocationAddress = value;
            }
        }

        /// <summary>
        /// Status type, code and description are three separate strings stored as given; nothing in
        /// this class checks that they agree with each other.
        /// </summary>
        public string ActivityStatusType
        {
            get
            {
                return this.Target.ActivityStatusType;
            }
            set
            {
                this.Target.ActivityStatusType = value;
            }
        }

        public string ActivityStatusCode
        {
            get
            {
                return this.Target.ActivityStatusCode;
            }
            set
            {
                this.Target.ActivityStatusCode = value;
            }
        }

        public string ActivityStatusDescription
        {
            get
            {
                return this.Target.ActivityStatusDescription;
            }
            set
            {
                this.Target.ActivityStatusDescription = value;
            }
        }

        /// <summary>
        /// Nullable, so the wrapper accepts an activity with no date.
        /// </summary>
        public DateTime? ActivityDate
        {
            get
            {
                return this.Target.ActivityDate;
            }
            set
            {
                this.Target.ActivityDate = value;
            }
        }

        #endregion SlShipmentPackageActivity Public Properties

        #region SlShipmentPackageActivity Constructors

        public SlShipmentPackageActivity() : base()
        {
        }

        public SlShipmentPackageActivity(int id) : base(id)
        {
        }

        public SlShipmentPackageActivity(BlShipmentPackageActivity shipmentPackageActivity) : base(shipmentPackageActivity)
        {
        }

        #endregion SlShipmentPackageActivity Constructors

        #region SlShipmentPackageActivity Public Functions

        /// <summary>
        /// validationMessages is filled by the business layer; this method only converts the result
        /// to NoPermission, Error or Success.
        /// </summary>
        public SlShipmentPackageActivity.ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Create(out validationMessages));
        }

        public SlShipmentPackageActivity.ValidationResult Update(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Update(out validationMessages));
        }

        public SlShipmentPackageActivity.ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(this.Target.Archive(out validationMessages));
        }

        #endregion SlShipmentPackageActivity Public Functions

        #region SlShipmentPackageActivity Operators

        public static implicit operator BlShipmentPackageActivity(SlShipmentPackageActivity slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator SlShipmentPackageActivity(BlShipmentPackageActivity blObject)
        {
            // Null stays null; otherwise a new wrapper is built around the business activity on
            // each conversion.
            return blObject == null ? null : new SlShipmentPackageActivity(blObject);
        }

        #endregion SlShipmentPackageActivity Operators

        #region SlShipmentPackageActivity Public Enumerators

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }

        #endregion SlShipmentPackageActivity Public Enumerators
    }
}
