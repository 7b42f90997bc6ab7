/*
 * Wraps a business-layer unit of measure, forwarding its properties to the Target entity and
 * marking several of them as custom-field export columns. Create, Update and Archive cast the
 * entity's integer result into this class's ValidationResult. Each raises the matching base-class
 * notification only on Success, so a failed save sends no notification. Instances can also be
 * built from a Guid, from a Guid plus a company Guid, or from a filter with arguments.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Enterprise.Common.Infrastructure;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Defines the UnitOfMeasure object.
	/// </summary>
	public class SlUnitOfMeasure : SlAuditBase<UnitOfMeasure>, ISinglePrimaryKeyEntity
	{
		#region Properties

		[CustomFieldSelectorExportColumn("CustomField_UnitOfMeasure_ExportId")]
		public int Id { get { return Target.Id; } }
		[StringLength(100)]
		[CustomFieldSelectorExportColumn("CustomField_UnitOfMeasure_ExportName")]
		public string Name { get { return Target.Name; } set { Target.Name = value; } }
		[StringLength(100)]
		[CustomFieldSelectorExportColumn("CustomField_UnitOfMeasure_ExportSymbol")]
		public string Symbol { get { return Target.Symbol; } set { Target.Symbol = value; } }
		public bool IsBaseUnitOfMeasure { get { return Target.IsBaseUnitOfMeasure; } set { Target.IsBaseUnitOfMeasure = value; } }
		/// <summary>
		/// Accepts 0 up to 999999999.99 inclusive; negative rates fail validation.
		/// </summary>
		[Range(0d, 999999999.99d)]
		public decimal RateOfConversion { get { return Target.RateOfConversion; } set { Target.RateOfConversion = value; } }
		public int Type { get { return Target.Type; } set { Target.Type = value; } }
		public string TypeName { get { return Target.TypeName; } set { Target.TypeName = value; } }
		public string UNUOM { get { return Target.UNUOM; } set { Target.UNUOM = value; } }
		[Required]
		public bool IsActive { get { return Target.IsActive; } set { Target.IsActive = value; } }
		public bool IsDeleted { get { return Target.IsDeleted; } set { Target.IsDeleted = value; } }
		public bool IsDefault { get { return Target.IsDefault; } set { Target.IsDefault = value; } }
		/// <summary>
		/// Read-only, taken from the entity, as is the base symbol below.
		/// </summary>
		public int BaseUnitOfMeasureId { get { return Target.BaseUnitOfMeasureId; } }
		public string BaseUnitOfMeasureSymbol { get { return Target.BaseUnitOfMeasureSymbol; } }
		public System.Guid Guid { get { return Target.Guid; } }
		/// <summary>
		/// Converted from UnitOfMeasure.DefaultUnitOfMeasure through the implicit operator, so a
		/// null default gives null and each read builds a new wrapper.
		/// </summary>
		public static SlUnitOfMeasure DefaultUnitOfMeasure { get { return UnitOfMeasure.DefaultUnitOfMeasure; } }

		#endregion

		/// <summary>
		/// Mapped to UnitOfMeasure.Filter by integer value, so the order from BySymbol = 0 through
		/// ByUNUOM = 5 must match that enum.
		/// </summary>
		public enum Filter
		{
			BySymbol,
			ByName,
			ByDefault,
			ByTypeAndIsBaseUnitOfMeasure,
			ByGuid,
			ByUNUOM,
		}

		/// <summary>
		/// Values come from integer casts of the entity's result; only Success (4) triggers a
		/// notification.
		/// </summary>
		public enum ValidationResult
		{
			NoPermissions,
			SymbolNotUnique,
			NameNotUnique,
			Error,
			Success
		}

		#region Constructors

		public SlUnitOfMeasure() { }
		public SlUnitOfMeasure(int id) : base(id) { }
		/// <summary>
		/// The parameterless base constructor runs, then targetEntity is replaced by the entity
		/// built from the guid; the two-guid overload below does the same with a company guid.
		/// </summary>
		public SlUnitOfMeasure(System.Guid guid)
		{
			targetEntity = new UnitOfMeasure(guid);
		}

		public SlUnitOfMeasure(System.Guid guid, System.Guid companyGuid)
		{
			targetEntity = new UnitOfMeasure(guid, companyGuid);
		}

		/// <summary>
		/// The filter is cast by integer value and args are passed through unchanged.
		/// </summary>
		public SlUnitOfMeasure(Filter filter, params object[] args)
		{
			targetEntity = new UnitOfMeasure((UnitOfMeasure.Filter)filter, args);
		}
		
		protected internal SlUnitOfMeasure(UnitOfMeasure unitOfMeasure) : base(unitOfMeasure) { }

		#endregion

		#region Methods

		public ValidationResult Create(out List<string> validationMessages)
		{
			ValidationResult  result = (ValidationResult)Target.Create(out validationMessages);
			if (result == ValidationResult.Success)
				NotifyOnCreate();

			return result;
		}

		public ValidationResult Update(out List<string> validationMessages)
		{
			ValidationResult result = (ValidationResult)Target.Update(out validationMessages);
			if (result == ValidationResult.Success)
				NotifyOnUpdate();

			return result;
		}

		public ValidationResult Archive(out List<string> validationMessages)
		{
			ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);
			if (result == ValidationResult.Success)
				NotifyOnArchive();

			return result;
		}

		#endregion

		#region Operators

		public static implicit operator UnitOfMeasure(SlUnitOfMeasure slUnitOfMeasure)
		{
			return slUnitOfMeasure == null ? null : slUnitOfMeasure.Target;
		}

		/// <summary>
		/// Null stays null; otherwise each conversion builds a new wrapper.
		/// </summary>
		public static implicit operator SlUnitOfMeasure(UnitOfMeasure unitOfMeasure)
		{
			return unitOfMeasure == null ? null : new SlUnitOfMeasure(unitOfMeasure);
		}

		#endregion
	}
}
