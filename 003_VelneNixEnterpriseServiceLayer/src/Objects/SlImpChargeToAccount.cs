/*
 * Wraps an ImpChargeToAccount business object for service-layer callers, with every property
 * passing through to the wrapped Target. Update delegates to Target and casts its result, and
 * implicit operators convert between wrapper and business object. Flags such as IsActive and
 * IsArchive are strings here, while IsValidated and IsValid are booleans.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlImpChargeToAccount : SlObject<ImpChargeToAccount>, ISinglePrimaryKeyEntity
    {
        #region Public properties

        public Int32 Id => Target.Id;

        public String ChargeName
        {
            get => Target.ChargeName;
            set => Target.ChargeName = value;
        }

        public String Description
        {
            get => Target.Description;
            set => Target.Description = value;
        }

        public String DeliveryLocationName
        {
            get => Target.DeliveryLocationName;
            set => Target.DeliveryLocationName = value; 
        }

        public String CompanyName
        {
            get => Target.CompanyName;
            set => Target.CompanyName = value;
        }

        public String CompanyCode 
        {
            get => Target.CompanyCode;
            set => Target.CompanyCode = value;
        }

        /// <summary>
        /// Typed as String, so this wrapper passes the flag through as text without converting it
        /// to Boolean; the same goes for IsArchive.
        /// </summary>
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
        /// There is no setter, so the value is read from Target each time it is requested.
        /// </summary>
        public Boolean IsValid => Target.IsValid;

        #endregion

        #region Contructors

        public SlImpChargeToAccount()
        {
        }

        public SlImpChargeToAccount(Int32 id) : base(id)
        {
        }

        protected internal SlImpChargeToAccount(ImpChargeToAccount impchargeToAccount) : base(impchargeToAccount)
        {
        }
        #endregion

        #region Public methods

        public SlImpChargeToAccount.ValidationResult Update(out List<String> validationMessages)
        {
            // Cast by number from Target's result, so 0, 1 and 2 become NoPermissions, Error and
            // Success, and this enum's order must match what Target.Update returns.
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

        public static implicit operator ImpChargeToAccount(SlImpChargeToAccount slImpChargeToAccount)
        {
            // Null converts to null; a non-null wrapper gives back its Target itself.
            return slImpChargeToAccount == null ? null : slImpChargeToAccount.Target;
        }

        public static implicit operator SlImpChargeToAccount(ImpChargeToAccount impChargeToAccount)
        {
            // A non-null business object is wrapped in a new instance each time.
            return impChargeToAccount == null ? null : new SlImpChargeToAccount(impChargeToAccount);
        }
    }
}
