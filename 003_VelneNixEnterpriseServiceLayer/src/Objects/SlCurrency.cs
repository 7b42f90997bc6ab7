/*
 * Wraps a business-layer Currency entity for the service layer, reading and writing every property
 * straight through to Target, so the annotations validate input without keeping separate state.
 * Filters and validation results cross to the Currency types by numeric cast. Create, Update and
 * Archive raise their notification only on Success, and implicit conversions let SlCurrency and
 * Currency stand in for each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Metadata;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlCurrency : SlAuditBase<Currency>, ISinglePrimaryKeyEntity
    {
        #region Enums
        /// <summary>
        /// Cast to Currency.Filter by number in the filter constructor; ByGuid is also what the
        /// two-GUID constructor uses.
        /// </summary>
        public enum Filter
        {
            ByCode = 0,
            ByName = 1,
            ByThreeLetterCode = 2,
            ByUsage = 3,
            ByGuid = 4
        }

        /// <summary>
        /// Mapped from Target's result by number. NoPermissions is 0 and Success is 5 here, one
        /// higher than in SlCompany because of CodeNotValid, so each enum must follow the numbering
        /// of its own entity.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            CodeNotValid,
            CodeNotUnique,
            NameNotUnique,
            Error,
            Success
        }

        #endregion
        #region Properties
        
        [CustomFieldSelectorExportColumn("CustomField_Currency_ExportId")]
        public int Id => Target.Id;

        [CustomFieldSelectorExportColumn("CustomField_Currency_ExportName")]
        [StringLength(60)]
        public string Name
        {
            get
            {
                return Target.Name;
            }
            set
            {
                Target.Name = value;
            }
        }

        [CustomFieldSelectorExportColumn("CustomField_Currency_ExportSymbol")]
        [StringLength(4)]
        public string Symbol
        {
            get
            {
                return Target.Symbol;
            }
            set
            {
                Target.Symbol = value;
            }
        }

        /// <summary>
        /// Both bounds of Range are inclusive. Required rejects null even though the type is
        /// nullable, so an unset rate reaches validation and fails there.
        /// </summary>
        [DisplayNameLocalized]
        [Required, Range(0, 99999.99)]
        public decimal? Rate
        {
            get
            {
                return Target.Rate;
            }
            set
            {
                Target.Rate = value;
            }
        }

        [Required]
        public bool IsActive
        {
            get
            {
                return Target.IsActive;
            }
            set
            {
                Target.IsActive = value;
            }
        }

        public bool IsDeleted
        {
            get
            {
                return Target.IsDeleted;
            }
            set
            {
                Target.IsDeleted = value;
            }
        }

        /// <summary>
        /// Validation keeps the code between 1 and 99, so 0 or 100 fails even though int? could
        /// hold them; null fails Required.
        /// </summary>
        [Required, Range(1, 99)]
        public int? Code
        {
            get
            {
                return Target.Code;
            }
            set
            {
                Target.Code = value;
            }
        }

        [StringLength(3)]
        public string ThreeLetterCode
        {
            get
            {
                return Target.ThreeLetterCode;
            }
            set
            {
                Target.ThreeLetterCode = value;
            }
        }

        public Guid Guid => Target.Guid;
        #endregion

        #region Constructors
        public SlCurrency()
            : base()
        {
        }

        public SlCurrency(int id)
            : base(id)
        {
        }

        public SlCurrency(Guid guid) : base()
        {
            targetEntity = new Currency(guid);
        }

        /// <summary>
        /// Chains to the filter constructor with ByGuid and both GUIDs as args, unlike SlCompany,
        /// which calls its entity's two-GUID constructor directly.
        /// </summary>
        public SlCurrency(Guid guid, Guid companyGuid)
            : this(Filter.ByGuid, guid, companyGuid)
        {
        }

        public SlCurrency(Filter filter, params object[] args)
            : base()
        {
            this.targetEntity = new Currency((Currency.Filter)filter, args);
        }

        /// <summary>
        /// Hands the currency to the base constructor rather than assigning targetEntity itself as
        /// the other constructors do; the implicit conversion from Currency uses this constructor.
        /// </summary>
        protected internal SlCurrency(Currency currency)
            : base(currency)
        {
        } 
        #endregion

        #region Methods
        /// <summary>
        /// Notifies only when the entity reports Success; other outcomes return with the messages
        /// the entity filled.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            var result = (ValidationResult)Target.Create(out validationMessages);
            if (result == ValidationResult.Success)
                NotifyOnCreate();
            return result;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            var result = (ValidationResult)Target.Update(out validationMessages);
            if (result == ValidationResult.Success)
                NotifyOnUpdate();
            return result;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            var result = (ValidationResult)Target.Archive(out validationMessages);
            if (result == ValidationResult.Success)
                NotifyOnArchive();
            return result;
        }
        #endregion

        #region Operators and cast
        public static implicit operator Currency(SlCurrency slCurrency)
        {
            // Returns the wrapped entity itself; null maps to null.
            return (slCurrency == null) ? null : slCurrency.Target;
        }

        public static implicit operator SlCurrency(Currency currency)
        {
            // Builds a new wrapper on each conversion, so SlCompany.BaseCurrency returns a fresh
            // SlCurrency on every read.
            return (currency == null) ? null : new SlCurrency(currency);
        } 
        #endregion
    }
}
