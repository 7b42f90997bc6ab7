/*
 * Wraps a Term business entity for the service layer, passing each property through to the wrapped
 * Target and adding data-annotation validation. It can be constructed by id, by guid, by guid with
 * company guid, by a filter with arguments, or around an existing Term, and it converts implicitly
 * to and from Term. Create, Update and Archive delegate to the entity and raise the matching
 * notification only when the entity reports success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlTerm : SlIntegrationBase<Term>, ISinglePrimaryKeyEntity
    {
        public int Id => Target.Id;

        [Required]
        [StringLength(50)]
        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        /// <summary>
        /// Value is optional: Range validation skips null, so null passes, while negative numbers
        /// are rejected.
        /// </summary>
        [Range(0, Int32.MaxValue)]
        public int? Value
        {
            get { return Target.Value; }
            set { Target.Value = value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        [StringLength(250)]
        public string Description
        {
            get { return Target.Description; }
            set { Target.Description = value; }
        }

        public int? CompanyId
        {
            get { return Target.CompanyId; }
            set { Target.CompanyId = value; }
        }

        public string CompanyName
        {
            get { return Target.CompanyName; }
            set { Target.CompanyName = value; }
        }

        public string CompanyCode => Target.CompanyCode;

        public Guid Guid => Target.Guid;

        public SlTerm()
        {

        }

        public SlTerm(int id)
        :
            base(id)
        {

        }

        public SlTerm(Guid guid)
        {
            targetEntity = new Term(guid);
        }

        public SlTerm(Guid guid, Guid companyGuid)
        {
            targetEntity = new Term(guid, companyGuid);
        }

        protected internal SlTerm(Term term)
        :
            base(term)
        {

        }

        public SlTerm(Filter filter, params object[] args)
        {
            // The filter is cast by integer, so Term.Filter must keep the same order as Filter
            // below; for example, ByGuid is 3 in both.
            targetEntity = new Term((Term.Filter)filter,args);
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            var result = Target.Create(out validationMessages);

            // Success is 4 in this enum. The comparison and the returned cast both go by that
            // number, so Term.ValidationResult must line up value for value. The create
            // notification fires only on success.
            if(result == (Term.ValidationResult)ValidationResult.Success)
                NotifyOnCreate();

            return (ValidationResult)result;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            var result = Target.Update(out validationMessages);

            // Uses the same numeric mapping as Create; NotifyOnUpdate runs only on success.
            if (result == (Term.ValidationResult)ValidationResult.Success)
                NotifyOnUpdate();

            return (ValidationResult)result;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            var result = Target.Archive(out validationMessages);

            // Uses the same numeric mapping as Create; NotifyOnArchive runs only on success.
            if (result == (Term.ValidationResult)ValidationResult.Success)
                NotifyOnArchive();

            return (ValidationResult)result;
        }

        public static implicit operator Term(SlTerm slTerm)
        {
            // A null wrapper converts to null.
            return slTerm?.Target;
        }

        public static implicit operator SlTerm(Term term)
        {
            // Null maps to null; otherwise a fresh wrapper is created on every conversion.
            return term == null ? null : new SlTerm(term);
        }

        public enum Filter
        {
            ByValue,
            ByName,
            ByExternalReference,
            ByGuid,
            ByGuidAndCompanyGuid
        }

        /// <summary>
        /// Order matters: the values 0 through 5 are exchanged with Term.ValidationResult by cast.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            CodeNotUnique,
            Error,
            Success,
            IsNameValid
        }
    }
}
