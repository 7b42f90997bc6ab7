using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Enterprise.ServiceLayer.Base;
using System;
using AttributesNonDb = VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using ConfigurationManagementData = VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using Interfaces = VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Enterprise.Common.Infrastructure;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over ChargeTo. Every property below reads or writes the wrapped
    /// entity, so changes take effect on Target immediately.
    /// </summary>
    public class SlChargeTo : SlIntegrationBase<ChargeTo>, ISinglePrimaryKeyEntity, Interfaces.IAttributeContainer
    {
        public enum Filter
        {
            Single,
            ByExternalReference,
            ByGuid,
            ByGuidAndCompanyGuid
        }

        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            Error,
            Success
        }

        #region Properties

        /// <summary>
        /// This is used by the UI when exporing the Charge To's in the system to Excel.
        /// <para />
        /// Do not use for lookups or filters. Use <see cref="Guid" /> instead.
        /// </summary>
        [CustomFieldSelectorExportColumn("CustomField_ChargeTo_ExportId")]
        public int Id => Target.Id;

        /// <summary>
        /// The name is required and at most 50 characters, checked by data annotations validation.
        /// </summary>
        [Required]
        [StringLength(50)]
        [CustomFieldSelectorExportColumn("CustomField_ChargeTo_ExportName")]
        public string Name { get => Target.Name; set => Target.Name = value; }

        [StringLength(200)]
        [CustomFieldSelectorExportColumn("CustomField_ChargeTo_ExportDescription")]
        public string Description { get => Target.Description; set => Target.Description = value; }

        public int? DeliveryLocationId { get => Target.DeliveryLocationId; set => Target.DeliveryLocationId = value; }

        public bool IsActive { get => Target.IsActive; set => Target.IsActive = value; }
        
        public bool IsDeleted { get => Target.IsDeleted; set => Target.IsDeleted = value; }

        public int AccountId { get => Target.AccountId; set => Target.AccountId = value; }

        public int? CompanyId { get => Target.CompanyId; set => Target.CompanyId = value; }
        public string CompanyName { get => Target.CompanyName; set => Target.CompanyName = value; }
        public decimal SpendThisPeriod => Target.SpendThisPeriod;

        public decimal TotalSpend => Target.TotalSpend;

        #endregion

        #region Constructors

        public SlChargeTo()
        {
        }

        public SlChargeTo(int id) : base(id)
        {
        }

        /// <summary>
        /// The args are passed unchanged to ChargeTo, which decides how to read them for the chosen
        /// filter. Their number and order must match what that filter expects.
        /// </summary>
        public SlChargeTo(Filter filter, params object[] args)
        {
            targetEntity = new ChargeTo((ChargeTo.Filter)filter, args);
        }

        protected internal SlChargeTo(ChargeTo chargeTo)
            : base(chargeTo)
        {
        }

        public SlChargeTo(Guid guid)
        {
            targetEntity = new ChargeTo(guid);
        }

        public SlChargeTo(Guid guid, Guid companyGuid)
        {
            targetEntity = new ChargeTo(guid, companyGuid);
        }

        #endregion


        #region Navigational Properties

        /// <summary>
        /// Gets the Attributes for the current entity.
        /// <para />
        /// You will need to call <see cref="BusinessLayerCommon.IStorageManagerExtended{Interfaces.IAttributeContainer, int}.GetAttributesAsync(Interfaces.IAttributeContainer)" />
        /// before you can expect to see any Attributes.
        /// </summary>
        /// <returns>A collection of Attributes.</returns>
        public IEnumerable<ShSlAttribute> GetAttributes(bool reload = false)
        {
            // Builds a fresh list on every call, so adding to or removing from the result leaves
            // Target.Attributes unchanged.
            var attributes = new List<ShSlAttribute>();
            foreach (var attribute in Target.Attributes)
            {
                var listAttribute = (ShSlAttribute)attribute;
                attributes.Add(listAttribute);
            }

            return attributes;
        }

        /// <summary>
        /// Gets the Attributes that can be searched on.
        /// <para />
        /// You will need to call <see cref="BusinessLayerCommon.IStorageManagerExtended{Interfaces.IAttributeContainer, int}.GetAttributesAsync(Interfaces.IAttributeContainer)" />
        /// before you can expect to see any Attributes.
        /// </summary>
        /// <returns>A collection of searchable Attributes.</returns>
        public IEnumerable<ShSlAttribute> GetSearchableAttributes(bool reload = false)
        {
            var attributes = GetAttributes(reload);
            // Where is deferred, so IsSearchable is checked when the result is enumerated, against
            // the list copied above.
            return attributes.Where(m => m.IsSearchable);
        }

        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            if (clear)
                Target.Attributes.Clear();

            // A null attributes argument throws as soon as the loop starts.
            foreach (var attribute in attributes)
                Target.Attributes.Add(attribute);
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Creates the Charge To.
        /// </summary>
        /// <param name="validationMessages">Any validation messages returned by the validation runner.</param>
        public ValidationResult Create(out List<string> validationMessages)
        {
            // NotifyOnCreate runs only on Success. NoPermissions, NameNotUnique and Error return
            // without notifying, with any messages left in validationMessages.
            var response = Target.Create(out validationMessages);
            if (response == (ChargeTo.ValidationResult)ValidationResult.Success)
                NotifyOnCreate();

            return (ValidationResult)response;
        }

        /// <summary>
        /// Updates the Charge To.
        /// </summary>
        /// <param name="validationMessages">Any validation messages returned by the validation runner.</param>
        public ValidationResult Update(out List<string> validationMessages)
        {
            // As with Create, NotifyOnUpdate runs only when the update succeeds.
            var response = Target.Update(out validationMessages);
            if (response == (ChargeTo.ValidationResult)ValidationResult.Success)
                NotifyOnUpdate();

            return (ValidationResult)response;
        }

        /// <summary>
        /// Archives the Charge To.
        /// </summary>
        /// <param name="validationMessages">Any validation messages returned by the validation runner.</param>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            // As with Create, NotifyOnArchive runs only when the archive succeeds.
            var response = Target.Archive(out validationMessages);
            if (response == (ChargeTo.ValidationResult)ValidationResult.Success)
                NotifyOnArchive();

            return (ValidationResult)response;
        }

        #endregion

        #region Attribute Implementation

        public ConfigurationManagementData.ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;
        public AttributesNonDb.ShAttributeCollection Attributes => Target.Attributes;

        /// <summary>
        /// This goes through the implicit conversion, so each read returns a new wrapper, or null
        /// if ChargeTo.SingleChargeTo is null.
        /// </summary>
        public static SlChargeTo SingleChargeTo => ChargeTo.SingleChargeTo;

        public Guid Guid => Target.Guid;
        /// <summary>
        /// The getter wraps Target.Account in a new SlAccount on every read. The setter unwraps it,
        /// and null stays null in both directions.
        /// </summary>
        public SlAccount Account { get => (SlAccount)Target.Account; set => Target.Account = value; }

        public Guid? DeliveryLocationGuid => Target.DeliveryLocationGuid;

        public SlDeliveryLocation DeliveryLocation { get => (SlDeliveryLocation)Target.DeliveryLocation; set => Target.DeliveryLocation = value; }

        public string DeliveryLocationName { get => Target.DeliveryLocationName; set => Target.DeliveryLocationName = value; }

        /// <summary>
        /// Loads the Attributes to the underlying Target.
        /// </summary>
        /// <param name="loadValues">If true the Attribute values will be loaded, if false only the Attributes will be loaded.</param>
        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing when Attributes is null.
            Attributes?.Load(loadValues);
        }

        #endregion

        #region Operators

        public static implicit operator ChargeTo(SlChargeTo slChargeTo)
        {
            return slChargeTo?.Target;
        }

        /// <summary>
        /// Null maps to null, and each conversion builds a new wrapper, so wrappers over the same
        /// ChargeTo are different objects.
        /// </summary>
        public static implicit operator SlChargeTo(ChargeTo chargeTo)
        {
            return chargeTo != null ? new SlChargeTo(chargeTo) : null;
        }

        #endregion
    }
}
