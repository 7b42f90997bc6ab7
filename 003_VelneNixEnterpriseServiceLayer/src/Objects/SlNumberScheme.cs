/*
 * Wraps a number scheme entity for the service layer. The entity holds prefix, suffix, padding,
 * start and current values, the owning company, and a SchemeType. Every property reads or writes
 * the wrapped Target, and NumberSchemeTemplate and Id have no setter. Create, Update and Archive
 * pass through to the entity, cast its result into this class's ValidationResult, and notify only
 * on success. The Filter and SchemeType enums are converted to the entity's enums by numeric cast,
 * so their numbering has to stay aligned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using Entities = VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlNumberScheme : SlAuditBase<Entities.NumberScheme>, ISinglePrimaryKeyEntity
    {
        public int Id
        {
            get { return Target.Id; }
        }

        /// <summary>
        /// Prefix and Suffix are each limited to 10 characters for annotation-based validators; the
        /// setters assign whatever they are given.
        /// </summary>
        [StringLength(10)]
        public string Prefix
        {
            get { return Target.Prefix; }
            set { Target.Prefix = value; }
        }

        [StringLength(10)]
        public string Suffix
        {
            get { return Target.Suffix; }
            set { Target.Suffix = value; }
        }

        /// <summary>
        /// Padding, StartValue and CurrentValue are decimals passed straight through; no range or
        /// ordering check between them happens in this wrapper.
        /// </summary>
        public decimal Padding
        {
            get { return Target.Padding; }
            set { Target.Padding = value; }
        }

        public decimal StartValue
        {
            get { return Target.StartValue; }
            set { Target.StartValue = value; }
        }

        public decimal CurrentValue
        {
            get { return Target.CurrentValue; }
            set { Target.CurrentValue = value; }
        }

        /// <summary>
        /// Both directions cast by number between SchemeType and Entities.NumberScheme.SchemeType.
        /// </summary>
        public SchemeType Type
        {
            get { return (SchemeType)Target.Type; }
            set { Target.Type = (Entities.NumberScheme.SchemeType)value; }
        }

        public bool IsCompanyCodeIncluded
        {
            get { return Target.IsCompanyCodeIncluded; }
            set { Target.IsCompanyCodeIncluded = value; }
        }

        public bool IsDepartmentCodeIncluded
        {
            get { return Target.IsDepartmentCodeIncluded; }
            set { Target.IsDepartmentCodeIncluded = value; }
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

        /// <summary>
        /// Read-only here; the text comes entirely from the entity.
        /// </summary>
        public string NumberSchemeTemplate
        {
            get { return Target.NumberSchemeTemplate; }
        }

        public SlCompany Company
        {
            get { return (SlCompany)Target.Company; }
            set { Target.Company = value; }
        }

        public SlNumberScheme()
        {
        }

        public SlNumberScheme(int id) : base(id)
        {
        }

        protected internal SlNumberScheme(Entities.NumberScheme scheme) : base(scheme)
        {
        }

        /// <summary>
        /// The implicit base constructor runs first, then targetEntity is replaced by an entity
        /// found through the filter. The Filter value is cast by number to the entity's filter
        /// enum.
        /// </summary>
        public SlNumberScheme(Filter filter, params object[] args)
        {
            targetEntity = new Entities.NumberScheme((Entities.NumberScheme.Filter)filter, args);
        }

        /// <summary>
        /// Success is 3 in this class's ValidationResult, not 4 as in SlItem, so each wrapper's
        /// numbers follow its own entity's result. NotifyOnCreate runs only on Success.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages);
            if (result == ValidationResult.Success) NotifyOnCreate();
            return result;
        }

        /// <summary>
        /// Same pattern as Create, with NotifyOnUpdate raised only when the cast result is Success.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages);
            if (result == ValidationResult.Success) NotifyOnUpdate();
            return result;
        }

        /// <summary>
        /// Same pattern again, with NotifyOnArchive raised only on Success.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);
            if (result == ValidationResult.Success) NotifyOnArchive();
            return result;
        }

        public static implicit operator Entities.NumberScheme(SlNumberScheme slNumberScheme)
        {
            return ReferenceEquals(slNumberScheme, null) ? null : slNumberScheme.Target;
        }

        public static implicit operator SlNumberScheme(Entities.NumberScheme scheme)
        {
            // Each conversion from an entity builds a new wrapper object.
            return ReferenceEquals(scheme, null) ? null : new SlNumberScheme(scheme);
        }

        public enum Filter
        {
            ByTableName = 0,
            NotComplexNumberScheme = 1,
            AllValid = 2
        }

        /// <summary>
        /// Cast by number to and from the entity enum in the Type property, so these numbers must
        /// agree with it.
        /// </summary>
        public enum SchemeType
        {
            Requisition = 0,
            Order = 1,
            StockRequisition = 2,
            AssetAssignment = 3,
            SRGroup = 4,
            FleetAssignment = 5,
            FleetImport = 6,
            AssetImport = 7,
            Shipment = 8,
            PurchaseOrderReceiving = 9,
            PurchaseOrderReturn = 10,
            Requesting = 11
        }

        public enum ValidationResult
        {
            NoPermissions = 0,
            CodeNotUnique = 1,
            Error = 2,
            Success = 3
        }
    }
}
