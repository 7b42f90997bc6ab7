/*
 * Wraps an ImpItem business entity so the service layer can read and set its imported fields, all
 * strings except the id and IsValidated, and every property goes straight to Target. Update runs
 * on the entity and casts the outcome to this class's ValidationResult. Two implicit operators
 * turn a wrapper and an entity into each other, and null maps to null.
 */
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region Usings

    using Shared.BusinessLayer.Interfaces;
    using Shared.ServiceLayer.Base;
    using System.Collections.Generic;

    #endregion

    public class SlImpItem : SlObject<BusinessLayer.Objects.ImpItem>, ISinglePrimaryKeyEntity
    {
        #region Exposed entity properties

        public int Id => Target.Id;
        public string Name { get => Target.Name; set => Target.Name = value; }
        public string Description { get => Target.Description; set => Target.Description = value; }
        /// <summary>
        /// Price and Tax are strings, as the entity exposes them, and this wrapper does no parsing.
        /// </summary>
        public string Price { get => Target.Price; set => Target.Price = value; }
        public string GeneralLedger { get => Target.GeneralLedger; set => Target.GeneralLedger = value; }
        public string SupplierDefaultCode { get => Target.SupplierDefaultCode; set => Target.SupplierDefaultCode = value; }
        public string SupplierName { get => Target.SupplierName; set => Target.SupplierName = value; }
        public string SupplierItemCode { get => Target.SupplierItemCode; set => Target.SupplierItemCode = value; }
        public string SupplierItemDescription { get => Target.SupplierItemDescription; set => Target.SupplierItemDescription = value; }
        public string CategoryCode { get => Target.CategoryCode; set => Target.CategoryCode = value; }
        public string UnitOfMeasure { get => Target.UnitOfMeasure; set => Target.UnitOfMeasure = value; }
        public string Maker { get => Target.Maker; set => Target.Maker = value; }
        public string Tax { get => Target.Tax; set => Target.Tax = value; }
        public string IsActive { get => Target.IsActive; set => Target.IsActive = value; }
        public string IsArchive { get => Target.IsArchive; set => Target.IsArchive = value; }
        /// <summary>
        /// RemoveSupplierItem and the two action properties are strings passed through unchanged;
        /// the wrapper attaches no meaning of its own to them.
        /// </summary>
        public string RemoveSupplierItem { get => Target.RemoveSupplierItem; set => Target.RemoveSupplierItem = value; }
        public string CompanyCode { get => Target.CompanyCode; set => Target.CompanyCode = value; }
        public string ImpItemAction { get => Target.ImpItemAction; set => Target.ImpItemAction = value; }
        public string ImpSupplierItemAction { get => Target.ImpSupplierItemAction; set => Target.ImpSupplierItemAction = value; }
        public bool IsValidated { get => Target.IsValidated; set => Target.IsValidated = value; }
        public string ErrorMessage { get => Target.ErrorMessage; set => Target.ErrorMessage = value; }

        #endregion Exposed entity properties

        #region Other properties

        public bool IsValid => Target.IsValid;

        /// <summary>
        /// Update turns the entity's result into this enum with a numeric cast, so the member order
        /// 0, 1, 2 has to match what the entity returns; an unmatched value casts to an unnamed
        /// number rather than failing.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        #endregion Other properties

        #region Constructors

        public SlImpItem()
            : base()
        {
        }

        public SlImpItem(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Outside the assembly, only derived classes can reach this constructor directly; other
        /// callers use the implicit operator, which wraps an existing entity with it.
        /// </summary>
        protected internal SlImpItem(BusinessLayer.Objects.ImpItem impitem)
            : base(impitem)
        {
        }

        #endregion Constructors

        #region Other methods

        public ValidationResult Update(out List<string> validationMessages)
        {
            // The entity's Update fills the out list, which is handed back as is, and the result
            // is converted by cast rather than through a name lookup.
            return (ValidationResult)Target.Update(out validationMessages);
        }

        #endregion Other methods

        #region Implicit Operators

        public static implicit operator BusinessLayer.Objects.ImpItem(SlImpItem slImpItem)
        {
            return slImpItem == null ? (BusinessLayer.Objects.ImpItem)null : slImpItem.Target;
        }

        /// <summary>
        /// Builds a new wrapper on every conversion, and a null entity gives null instead of a
        /// wrapper around null.
        /// </summary>
        public static implicit operator SlImpItem(BusinessLayer.Objects.ImpItem impItem)
        {
            return impItem == null ? null : new SlImpItem(impItem);
        }

        #endregion Implicit Operators
    }
}
