/*
 * Wraps a business-layer AddressCountryCode so the service layer can read and edit a country's
 * codes, names and flags; every property reads or writes straight through Target. Instances come
 * from one of four routes: a blank object, a load by Id, a load by a Filter with arguments, or
 * wrapping an existing business object. Create, Update and Archive hand the work to the business
 * object and convert its result enum into this class's ValidationResult. Two implicit operators
 * let the wrapper and the business object stand in for each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;


namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlAddressCountryCode : SlAuditBase<AddressCountryCode>, ISinglePrimaryKeyEntity
    {   
        #region Enumerators

        /// <summary>
        /// Converted to the business Filter by numeric value, so the order of members here must
        /// match that enum: ByAlpha2Code (0) becomes the business member whose value is 0.
        /// </summary>
        public enum Filter
        {
            ByAlpha2Code
        }

        /// <summary>
        /// Create, Update and Archive cast the business result to this enum by number, not by name,
        /// so reordering these members would silently change what callers see.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        #endregion
		
        #region Attributes

        public Int32 Id => Target.Id;

        /// <summary>
        /// The new modifier hides an inherited CountryCode member; code that holds this object as
        /// its base type still reaches the base member, not this one.
        /// </summary>
        [Required]
        [StringLength(3)]
        public new String CountryCode
        {
            get { return Target.CountryCode; }
            set { Target.CountryCode = value; }
        }

        [Required]
        [StringLength(250)]
        public String Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        [Required]
        [StringLength(100)]
        public String DropDownDisplayName
        {
            get { return Target.DropDownDisplayName; }
            set { Target.DropDownDisplayName = value; }
        }

        [Required]
        [StringLength(3)]
        public String Alpha2Code
        {
            get { return Target.Alpha2Code; }
            set { Target.Alpha2Code = value; }
        }

        [Required]
        [StringLength(3)]
        public String Alpha3Code
        {
            get { return Target.Alpha3Code; }
            set { Target.Alpha3Code = value; }
        }

        [Required]
        public Boolean IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public Boolean IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        #endregion
		
        #region Life Cycle

        public SlAddressCountryCode()
        {
        }

        public SlAddressCountryCode(Int32 id) : base(id)
        {
        }

        /// <summary>
        /// Does not chain to base(id); it builds the business object itself from the filter and
        /// arguments and stores it in targetEntity.
        /// </summary>
        public SlAddressCountryCode(Filter filter, params object[] args)
        {
            targetEntity = new AddressCountryCode((AddressCountryCode.Filter)filter, args);
        }

        protected internal SlAddressCountryCode(AddressCountryCode addressCountryCode)
            : base(addressCountryCode)
        {
        }

        #endregion
		
        #region Methods

        public ValidationResult Create(out List<String> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages);

            return result;
        }

        public ValidationResult Update(out List<String> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages);

            return result;
        }

        public ValidationResult Archive(out List<String> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);
            
            return result;
        }

        #endregion

        #region Operators

        public static implicit operator AddressCountryCode(SlAddressCountryCode slAddressCountryCode)
        {
            return slAddressCountryCode == null ? null : slAddressCountryCode.Target;
        }

        /// <summary>
        /// A null business object gives null, not an empty wrapper; otherwise each conversion
        /// builds a new wrapper around the given object.
        /// </summary>
        public static implicit operator SlAddressCountryCode(AddressCountryCode addressCountryCode)
        {
            return addressCountryCode == null ? null : new SlAddressCountryCode(addressCountryCode);
        }

        #endregion
    }
}
