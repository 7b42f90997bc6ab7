/*
 * Wraps a business-layer StockRequisitionReason, a named reason tied to a stock requisition type,
 * and forwards its fields to Target. Create and Archive delegate to the business object and
 * translate its result into the nested ValidationResult, which can report a name clash besides a
 * general error.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockRequisitionReason : SlAuditBase<StockRequisitionReason>
    {
        #region properties

        public int Id => Target.Id;

        /// <summary>
        /// Name
        /// </summary>
        [Required]
        public string Name
        {
            get => Target.Name;
            set => Target.Name = value;
        }

        /// <summary>
        /// Type
        /// </summary>
        public SlStockRequisition.StockRequisitionType Type
        {
            // Both directions are plain numeric casts between
            // SlStockRequisition.StockRequisitionType and the business
            // StockRequisition.StockRequisitionType, so the two enums must keep the same numbers.
            // A value defined on only one side is carried over as a bare number.
            get => (SlStockRequisition.StockRequisitionType)Target.Type;
            set => Target.Type = (StockRequisition.StockRequisitionType)value;
        }

        public bool IsDeleted
        {
            get => Target.IsDeleted;
            set => Target.IsDeleted = value;
        }

        #endregion

        #region constructors

        public SlStockRequisitionReason()
        {
        }

        public SlStockRequisitionReason(int id) : base(id)
        {
        }

        public SlStockRequisitionReason(StockRequisitionReason blObject) : base(blObject)
        {
        }

        #endregion

        #region actions

        /// <summary>
        /// Create stock requisition reason
        /// </summary>
        /// <param name="validationMessages">List of validation messages that occured during user property validation</param>
        /// <returns>Validation result of the save</returns>
        public ValidationResult Create(out List<string> validationMessages)
        {
            // Create and Archive both map the business result into ValidationResult through
            // EnumMap.ByName, and the messages list is filled by the business call.
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Archive stock requisition reason
        /// </summary>
        /// <param name="validationMessages">List of validation messages that occured during user property validation</param>
        /// <returns>Validation result of the save</returns>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
        }

        #endregion

        #region operators

        public static implicit operator StockRequisitionReason(SlStockRequisitionReason slObject)
        {
            // Unwrapping a null wrapper yields null.
            return slObject?.Target;
        }

        public static implicit operator SlStockRequisitionReason(StockRequisitionReason blObject)
        {
            // A null business object converts to a null wrapper; anything else gets a new wrapper.
            return blObject == null ? null : new SlStockRequisitionReason(blObject);
        }

        #endregion

        /// <summary>
        /// Besides Success, the outcomes are a general Error and NameNotUnique for a duplicate
        /// reason name.
        /// </summary>
        public enum ValidationResult
        {
            Error,
            NameNotUnique,
            Success
        }
    }
}
