/*
 * Wraps an ImpSupplier business entity for the service layer, with every property reading and
 * writing straight through to Target, mostly as strings. CustomAddress is the one derived value,
 * rebuilt from Address on each read. Update runs on the entity and casts its outcome into this
 * class's ValidationResult. The implicit operators let a wrapper and an entity be passed for each
 * other, with null mapping to null.
 */
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region Usings

    using Shared.BusinessLayer.Interfaces;
    using Shared.BusinessLayer.Shared;
    using Shared.ServiceLayer.Base;
    using System.Collections.Generic;

    #endregion

    public class SlImpSupplier : SlObject<BusinessLayer.Objects.ImpSupplier>, ISinglePrimaryKeyEntity
    {
        #region Exposed entity properties

        public int Id => Target.Id;
        public string Name { get => Target.Name; set => Target.Name = value; }
        public string SupplierCode { get => Target.SupplierCode; set => Target.SupplierCode = value; }
        public string SupplierCodeByCompany { get => Target.SupplierCodeByCompany; set => Target.SupplierCodeByCompany = value; }
        public string CompanyCode { get => Target.CompanyCode; set => Target.CompanyCode = value; }
        public string Phone { get => Target.Phone; set => Target.Phone = value; }
        public string Address { get => Target.Address; set => Target.Address = value; }
        /// <summary>
        /// Has no setter and builds a new CustomAddress from the current Address string on every
        /// read, so it always reflects the latest Address assigned.
        /// </summary>
        public CustomAddress CustomAddress => new CustomAddress(Address);
        public string Email { get => Target.Email; set => Target.Email = value; }
        public string ContactName { get => Target.ContactName; set => Target.ContactName = value; }
        public string ContactPhone { get => Target.ContactPhone; set => Target.ContactPhone = value; }
        public string ContactEmail { get => Target.ContactEmail; set => Target.ContactEmail = value; }
        public string Comment { get => Target.Comment; set => Target.Comment = value; }
        public string CurrencyThreeLetterCode { get => Target.CurrencyThreeLetterCode; set => Target.CurrencyThreeLetterCode = value; }
        public string TermName { get => Target.TermName; set => Target.TermName = value; }
        public string IsActive { get => Target.IsActive; set => Target.IsActive = value; }
        public string IsArchive { get => Target.IsArchive; set => Target.IsArchive = value; }
        /// <summary>
        /// RemoveSupplierCodeByCompany and the two action properties are kept as strings, exactly
        /// as the entity exposes them.
        /// </summary>
        public string RemoveSupplierCodeByCompany { get => Target.RemoveSupplierCodeByCompany; set => Target.RemoveSupplierCodeByCompany = value; }
        public string GeneralLedgerCode { get => Target.GeneralLedgerCode; set => Target.GeneralLedgerCode = value; }
        public string ImpAction { get => Target.ImpAction; set => Target.ImpAction = value; }
        public string ImpSupplierCodeByCompanyAction { get => Target.ImpSupplierCodeByCompanyAction; set => Target.ImpSupplierCodeByCompanyAction = value; }
        public bool IsValidated { get => Target.IsValidated; set => Target.IsValidated = value; }
        public string ErrorMessage { get => Target.ErrorMessage; set => Target.ErrorMessage = value; }

        #endregion Exposed entity properties

        #region Other properties

        public bool IsValid => Target.IsValid;

        /// <summary>
        /// The cast in Update maps by numeric value, so NoPermissions, Error and Success must stay
        /// at 0, 1 and 2 to line up with the entity's results; any other value casts without error
        /// to an unnamed number.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        #endregion Other properties

        #region Constructors

        public SlImpSupplier()
            : base()
        {
        }

        public SlImpSupplier(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Being protected internal, this constructor is used from outside the assembly only by
        /// derived classes; the implicit operator below is the public way to wrap an existing
        /// entity.
        /// </summary>
        protected internal SlImpSupplier(BusinessLayer.Objects.ImpSupplier impSupplier)
            : base(impSupplier)
        {
        }

        #endregion Constructors

        #region Other methods

        public ValidationResult Update(out List<string> validationMessages)
        {
            // The values set through the properties go to the entity's Update, which fills
            // validationMessages, and the result is cast rather than mapped by name.
            return (ValidationResult)Target.Update(out validationMessages);
        }

        #endregion Other methods

        #region Implicit Operators

        public static implicit operator BusinessLayer.Objects.ImpSupplier(SlImpSupplier slImpSupplier)
        {
            return slImpSupplier == null ? (BusinessLayer.Objects.ImpSupplier)null : slImpSupplier.Target;
        }

        /// <summary>
        /// A new wrapper is created for every conversion, and a null entity converts to null.
        /// </summary>
        public static implicit operator SlImpSupplier(BusinessLayer.Objects.ImpSupplier impSupplier)
        {
            return impSupplier == null ? null : new SlImpSupplier(impSupplier);
        }

        #endregion Implicit Operators
    }
}
