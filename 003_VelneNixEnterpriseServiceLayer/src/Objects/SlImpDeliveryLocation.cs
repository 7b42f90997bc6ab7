/*
 * Wraps an ImpDeliveryLocation business object for service-layer callers, passing each property
 * through to the wrapped Target and adding a CustomAddress view built from the address text.
 * Update delegates to Target and casts its result, and implicit operators convert between wrapper
 * and business object. Text flags such as IsActive and UseSpecialPermission stay strings, while
 * IsValidated and IsValid are booleans.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlImpDeliveryLocation : SlObject<ImpDeliveryLocation>, ISinglePrimaryKeyEntity
    {
        #region Public properties

        public Int32 Id => Target.Id;

        public String DeliveryLocation_Name
        {
            get => Target.DeliveryLocation_Name;
            set => Target.DeliveryLocation_Name = value;
        }

        public String DeliveryLocation_Address
        {
            get => Target.DeliveryLocation_Address;
            set => Target.DeliveryLocation_Address = value;
        }

        /// <summary>
        /// Builds a new CustomAddress from the current address string on every read and stores
        /// nothing. Changes made to the returned object are therefore not written back to
        /// DeliveryLocation_Address; set that property instead.
        /// </summary>
        public CustomAddress CustomDeliveryLocationAddress => new CustomAddress(DeliveryLocation_Address);

        public String DeliveryLocation_Phone
        {
            get => Target.DeliveryLocation_Phone;
            set => Target.DeliveryLocation_Phone = value;
        }

        public String UseSpecialPermission
        {
            get => Target.UseSpecialPermission;
            set => Target.UseSpecialPermission = value;
        }

        public String IsActive
        {
            get => Target.IsActive;
            set => Target.IsActive = value;
        }

        public String IsArchive
        {
            get => Target.IsArchive;
            set => Target.IsArchive = value;
        }

        public String ImpAction
        {
            get => Target.ImpAction;
            set => Target.ImpAction = value;
        }

        public Boolean IsValidated
        {
            get => Target.IsValidated;
            set => Target.IsValidated = value;
        }

        public String ErrorMessage
        {
            get => Target.ErrorMessage;
            set => Target.ErrorMessage = value;
        }

        /// <summary>
        /// Read-only; the value is supplied by Target.
        /// </summary>
        public Boolean IsValid => Target.IsValid;

        public String CompanyCode 
        {
            get => Target.CompanyCode;
            set => Target.CompanyCode = value;
        }
        public String CompanyName
        {
            get => Target.CompanyName;
            set => Target.CompanyName = value;
        }

        #endregion

        #region Contructors

        public SlImpDeliveryLocation()
        {
        }

        public SlImpDeliveryLocation(Int32 id) : base(id)
        {
        }

        protected internal SlImpDeliveryLocation(ImpDeliveryLocation impDeliveryLocation) : base(impDeliveryLocation)
        {
        }

        #endregion

        #region Public methods

        public SlImpDeliveryLocation.ValidationResult Update(out List<String> validationMessages)
        {
            // Cast by number, so 0, 1 and 2 from Target.Update become NoPermissions, Error and
            // Success. The messages are passed back unchanged.
            return (ValidationResult)Target.Update(out validationMessages);
        }

        #endregion

        #region Enums

        public enum ValidationResult
        {
            NoPermissions,

            Error,

            Success
        }

        #endregion

        #region Operators overloads

        public static implicit operator ImpDeliveryLocation(SlImpDeliveryLocation slImpDeliveryLocation)
        {
            // Null stays null; otherwise the wrapped business object itself is returned.
            return slImpDeliveryLocation == null ? null : slImpDeliveryLocation.Target;
        }

        public static implicit operator SlImpDeliveryLocation(ImpDeliveryLocation impDeliveryLocation)
        {
            // Each non-null business object is given a new wrapper via the protected internal
            // constructor.
            return impDeliveryLocation == null ? null : new SlImpDeliveryLocation(impDeliveryLocation);
        }

        #endregion
    }
}
