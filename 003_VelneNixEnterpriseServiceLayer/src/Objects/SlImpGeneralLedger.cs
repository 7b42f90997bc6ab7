/*
 * Wraps an ImpGeneralLedger business object, which holds a code, a description and a company code,
 * for service-layer callers. Properties pass through to the wrapped Target, with IsActive and
 * IsArchive kept as strings. Update delegates to Target and casts its result, and implicit
 * operators convert between wrapper and business object.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlImpGeneralLedger : SlObject<ImpGeneralLedger>, ISinglePrimaryKeyEntity
    {
        #region Public properties

        public Int32 Id => Target.Id;

        public String Code
        {
            get => Target.Code;
            set => Target.Code = value;
        }

        public String Description
        {
            get => Target.Description;
            set => Target.Description = value;
        }

        public String CompanyCode
        {
            get => Target.CompanyCode;
            set => Target.CompanyCode = value;
        }

        /// <summary>
        /// Held as text rather than Boolean, and the wrapper does not interpret the value; the same
        /// goes for IsArchive.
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
        /// There is no setter, so the value comes from Target on each read.
        /// </summary>
        public Boolean IsValid => Target.IsValid;

        #endregion

        #region Contructors

        public SlImpGeneralLedger()
        {
        }

        public SlImpGeneralLedger(Int32 id) : base(id)
        {
        }

        protected internal SlImpGeneralLedger(ImpGeneralLedger impGeneralLedger) : base(impGeneralLedger)
        {
        }

        #endregion

        #region Public methods

        public SlImpGeneralLedger.ValidationResult Update(out List<String> validationMessages)
        {
            // Target's result is cast by number, so 0, 1 and 2 become NoPermissions, Error and
            // Success. The messages are passed back from Target.Update unchanged.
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

        public static implicit operator ImpGeneralLedger(SlImpGeneralLedger slImpGeneralLedger)
        {
            // Null stays null; otherwise the wrapped business object itself is returned.
            return slImpGeneralLedger == null ? null : slImpGeneralLedger.Target;
        }

        public static implicit operator SlImpGeneralLedger(ImpGeneralLedger impGeneralLedger)
        {
            // A new wrapper is made for each non-null business object.
            return impGeneralLedger == null ? null : new SlImpGeneralLedger(impGeneralLedger);
        }

        #endregion
    }
}
