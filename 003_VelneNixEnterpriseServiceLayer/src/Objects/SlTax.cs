/*
 * Wraps a Tax business entity for the service layer, exposing its fields as validated properties
 * that read and write straight through to the wrapped Target. Instances can be built by id, by
 * guid, by guid plus company guid, by a filter with arguments, or around an existing Tax. The
 * Tax-taking constructor and the implicit conversions let callers move between the two types.
 * Create, Update and Archive delegate to the entity and raise the matching notification only when
 * the entity reports success. The attribute methods read and fill the entity's attribute
 * collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.WebCommon.Metadata;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlTax : SlIntegrationBase<Tax>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        [CustomFieldSelectorExportColumn("CustomField_Tax_ExportId")]
        public int Id => Target.Id;

        [Required]
        [StringLength(25)]
        [CustomFieldSelectorExportColumn("CustomField_Tax_ExportCode")]
        public string Code
        {
            get { return Target.Code; }
            set { Target.Code = value; }
        }

        /// <summary>
        /// Exposes the stored fraction as a percentage: a stored Rate of 0.2 reads as 20, and
        /// writing 20 stores 0.2. Both directions format the value with the configured
        /// DecimalFormat and parse it back, so that format decides how many decimal places survive.
        /// Formatting and parsing both use the current culture, which keeps the round trip
        /// consistent. The Range check applies to the percentage, not to the stored fraction.
        /// </summary>
        [DisplayNameLocalized]
        [Required]
        [Range(0d, Int32.MaxValue)]
        public decimal Rate
        {
            get { return Decimal.Parse((Target.Rate * 100).ToString(ShConfigurationManager.Instance.Formatting.DecimalFormat)); }
            set { Target.Rate = Decimal.Parse(value.ToString(ShConfigurationManager.Instance.Formatting.DecimalFormat)) / 100; }
        }

        [StringLength(250)]
        [CustomFieldSelectorExportColumn("CustomField_Tax_ExportDescription")]
        public string Description
        {
            get { return Target.Description; }
            set { Target.Description = value; }
        }

        public bool DefaultTax
        {
            get { return Target.DefaultTax; }
            set { Target.DefaultTax = value; }
        }

        public int TaxCodeForSage
        {
            get { return Target.TaxCodeForSage; }
            set { Target.TaxCodeForSage = value; }
        }

        [StringLength(50)]
        public string Label
        {
            get { return Target.Label; }
            set { Target.Label = value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public bool IsArchived
        {
            get { return Target.IsArchived; }
            set { Target.IsArchived = value; }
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

        public string CodeCompanyCode => Target.CodeCompanyCode;

        public Guid Guid => Target.Guid;

        public SlTax()
        {
        }

        public SlTax(int id)
        :
            base(id)
        {
        }

        public SlTax(Guid guid)
        {
            targetEntity = new Tax(guid);
        }

        public SlTax(Guid guid, Guid companyGuid)
        {
            targetEntity = new Tax(guid, companyGuid);
        }

        protected internal SlTax(Tax tax)
        :
            base(tax)
        {
        }

        public SlTax(Filter filter, params object[] args)
        {
            // The cast converts by underlying integer, so Tax.Filter must list its members in the
            // same order as Filter below, with ByDefault as 0 through ByGuidAndCompanyGuid as 3.
            targetEntity = new Tax((Tax.Filter)filter,args);
        }

        public IEnumerable<ShSlAttribute> GetAttributes(bool reload = false)
        {
            var list = new List<ShSlAttribute>();

            // Each entry is cast to the service-layer type and copied into a new list, so adding
            // to or removing from the returned list does not change the entity's collection.
            foreach (ShAttribute attribute in (NonDbEntityCollection<ShAttribute>)Target.Attributes)
            {
                var shSlAttribute = (ShSlAttribute)attribute;
                list.Add(shSlAttribute);
            }

            return list;
        }

        public IEnumerable<ShSlAttribute> GetSearchableAttributes(bool reload = false)
        {
            var attributes = GetAttributes(reload);
            // Keeps only the attributes whose IsSearchable is exactly true.
            return attributes.Where(m => m.IsSearchable == true);
        }

        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            // With clear set, existing attributes are dropped first, so passing an empty sequence
            // empties the collection; otherwise the given attributes are added to the existing
            // ones.
            if (clear)
                ((NonDbEntityCollection<ShAttribute>)Target.Attributes).Clear();

            foreach (var attribute in attributes)
            {
                ((NonDbEntityCollection<ShAttribute>)Target.Attributes).Add((ShAttribute)attribute);
            }
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            ((NonDbEntityCollection<ShAttribute>)Target.Attributes).Add((ShAttribute)attribute);
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            var result = Target.Create(out validationMessages);

            // Success is 2 in this enum. Casting it to Tax.ValidationResult and casting the
            // entity's result back both go by that number, so the two enums must declare matching
            // values in the same order. Subscribers are notified only after a successful create,
            // and any other result is returned without notifying.
            if(result == (Tax.ValidationResult)ValidationResult.Success)
                NotifyOnCreate();

            return (ValidationResult)result;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            var result = Target.Update(out validationMessages);

            // Uses the same numeric mapping as Create; NotifyOnUpdate runs only on success.
            if (result == (Tax.ValidationResult)ValidationResult.Success)
                NotifyOnUpdate();

            return (ValidationResult)result;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            var result = Target.Archive(out validationMessages);

            // Uses the same numeric mapping as Create; NotifyOnArchive runs only on success.
            if (result == (Tax.ValidationResult)ValidationResult.Success)
                NotifyOnArchive();

            return (ValidationResult)result;
        }

        public ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;

        public ShAttributeCollection Attributes => Target.Attributes;

        public void LoadAttributes(bool loadValues = false)
        {
            // Skips loading when the entity has no attribute collection; loadValues is passed
            // through unchanged.
            Attributes?.Load(loadValues);
        }

        public static implicit operator Tax(SlTax slTax)
        {
            // A null wrapper converts to null rather than throwing.
            return slTax?.Target;
        }

        public static implicit operator SlTax(Tax tax)
        {
            // Each conversion wraps the entity in a new SlTax, so converting the same Tax twice
            // yields two distinct wrappers over one entity.
            return tax == null ? null : new SlTax(tax);
        }

        public enum Filter
        {
            ByDefault,
            ByExternalReference,
            ByGuid,
            ByGuidAndCompanyGuid
        }

        /// <summary>
        /// The numeric values, NoPermissions 0 through NameNotUnique 3, must match
        /// Tax.ValidationResult, because results are exchanged by casting.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success,
            NameNotUnique
        }
    }
}
