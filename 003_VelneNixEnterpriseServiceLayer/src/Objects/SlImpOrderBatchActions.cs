/*
 * Wraps an ImpOrderBatchActions business object, which holds a number, validation state and an
 * optional purchase request order id, for service-layer callers. Properties pass through to
 * Target, Update delegates to it and casts its result, and implicit operators convert between
 * wrapper and business object.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlImpOrderBatchActions : SlObject<ImpOrderBatchActions>, ISinglePrimaryKeyEntity
    {
        #region Public properties

        public Int32 Id => Target.Id;

        public String Number
        {
            get => Target.Number;
            set => Target.Number = value;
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

        public Boolean IsValid => Target.IsValid;

        /// <summary>
        /// Nullable, so null is a valid value both when read from Target and when written to it.
        /// </summary>
        public Int32? PurchaseRequestOrderId { get => Target.PurchaseRequestOrderId; set => Target.PurchaseRequestOrderId = value; }

        #endregion

        #region Contructors

        public SlImpOrderBatchActions()
        {
        }

        public SlImpOrderBatchActions(Int32 id) : base(id)
        {
        }

        protected internal SlImpOrderBatchActions(ImpOrderBatchActions ImpOrderBatchActions) : base(ImpOrderBatchActions)
        {
        }

        #endregion

        #region Public methods

        public SlImpOrderBatchActions.ValidationResult Update(out List<String> validationMessages)
        {
            // Cast by number, so 0, 1 and 2 from Target.Update become NoPermissions, Error and
            // Success.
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

        public static implicit operator ImpOrderBatchActions(SlImpOrderBatchActions slImpOrderBatchActions)
        {
            // Null stays null; otherwise the wrapped business object itself is returned.
            return slImpOrderBatchActions == null ? null : slImpOrderBatchActions.Target;
        }

        public static implicit operator SlImpOrderBatchActions(ImpOrderBatchActions ImpOrderBatchActions)
        {
            // Builds a new wrapper for each non-null business object.
            return ImpOrderBatchActions == null ? null : new SlImpOrderBatchActions(ImpOrderBatchActions);
        }

        #endregion
    }
}
