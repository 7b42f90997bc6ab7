using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System.Collections.Generic;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects;

/// <summary>
/// Service Layer <see cref="SlLocationSection"/> object.
/// </summary>
public class SlLocationSection : SlObject<LocationSection>
{
	/// <summary>
	/// Values are explicit and start at 1, so 0, the enum's default, names no member. Keep the
	/// existing numbers when adding types.
	/// </summary>
	public enum LocationSectionType
	{
		Generic = 1,
		InnerWarehouse = 2,
		InnerStoreRoom = 3,
		InnerLocker = 4,
		InnerParking = 5,
		StorageContainer = 6,
		ParkingSpace = 7
	}

	/// <summary>
	/// Members have implicit numbers (NoPermission 0 to Success 3), so inserting one shifts every
	/// later value.
	/// </summary>
	public enum ValidationResult
	{
		NoPermission,
		SectionNotUnique,
		Error,
		Success
	}

	public int Id => Target.Id;

	public int LocationId
	{
		get => Target.LocationId;
		set => Target.LocationId = value;
	}

	public string Name
	{
		get => Target.Name;
		set => Target.Name = value;
	}

	public string Description
	{
		get => Target.Description;
		set => Target.Description = value;
	}

	/// <summary>
	/// ParentLocationSectionId and ParentLocationSection are set independently here. Setting one
	/// does not change the other in this wrapper.
	/// </summary>
	public int? ParentLocationSectionId
	{
		get => Target.ParentLocationSectionId;
		set => Target.ParentLocationSectionId = value;
	}

	public bool IsActive
	{
		get => Target.IsActive;
		set => Target.IsActive = value;
	}

	public bool IsDeleted
	{
		get => Target.IsDeleted;
		set => Target.IsDeleted = value;
	}

	public bool IsRoot
	{
		get => Target.IsRoot;
		set => Target.IsRoot = value;
	}

	/// <summary>
	/// Holds up to three coordinate values plus a count, and all of them are nullable.
	/// </summary>
	public int? NumberOfCoordinates
	{
		get => Target.NumberOfCoordinates;
		set => Target.NumberOfCoordinates = value;
	}

	public int? Coordinate1
	{
		get => Target.Coordinate1;
		set => Target.Coordinate1 = value;
	}

	public int? Coordinate2
	{
		get => Target.Coordinate2;
		set => Target.Coordinate2 = value;
	}

	public int? Coordinate3
	{
		get => Target.Coordinate3;
		set => Target.Coordinate3 = value;
	}

	public LocationSectionType Type
	{
		get => (LocationSectionType)Target.Type;
		set => Target.Type = (LocationSection.LocationSectionType)value;
	}

	/// <summary>
	/// LocationId and Location are set independently here. Setting one does not change the other in
	/// this wrapper.
	/// </summary>
	public SlDeliveryLocation Location
	{
		get => (SlDeliveryLocation)Target.Location;
		set => Target.Location = (DeliveryLocation)value;
	}

	public SlLocationSection ParentLocationSection
	{
		// Each read wraps the parent in a new SlLocationSection, and a missing parent reads as
		// null.
		get => (SlLocationSection)Target.ParentLocationSection;
		set => Target.ParentLocationSection = (LocationSection)value;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SlLocationSection"/> class.
	/// </summary>
	public SlLocationSection()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SlLocationSection"/> class.
	/// </summary>
	/// <param name="id">The custom object Id.</param>
	public SlLocationSection(int id) : base(id)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SlLocationSection"/> class.
	/// With custom <see cref="BusinessLayer.Objects.LocationSection"/> object.
	/// </summary>
	/// <param name="locationSection">A custom <see cref="BusinessLayer.Objects.LocationSection"/> object.</param>
	protected internal SlLocationSection(LocationSection locationSection) : base(locationSection)
	{
	}

	/// <summary>
	/// Creates this object on the database.
	/// </summary>
	/// <param name="validationMessages">A list of error or warning messages.</param>
	/// <returns>The result of the validation.</returns>
	public ValidationResult Create(out List<string> validationMessages)
	{
		var validationResult = Target.Create(out validationMessages);
		return EnumMap.ByName<ValidationResult>(validationResult);
	}

	/// <summary>
	/// Updates this object on the database.
	/// </summary>
	/// <param name="validationMessages">A list of error or warning messages.</param>
	/// <returns>The result of the validation.</returns>
	public ValidationResult Update(out List<string> validationMessages)
	{
		var validationResult = Target.Update(out validationMessages);
		return EnumMap.ByName<ValidationResult>(validationResult);
	}

	/// <summary>
	/// Archives this object on the database.
	/// </summary>
	/// <param name="validationMessages">A list of error or warning messages.</param>
	/// <returns>The result of the validation.</returns>
	public ValidationResult Archive(out List<string> validationMessages)
	{
		var validationResult = Target.Archive(out validationMessages);
		return EnumMap.ByName<ValidationResult>(validationResult);
	}

	/// <summary>
	/// Cast operator <see cref="SlLocationSection"/> -> <see cref="LocationSection"/>.
	/// </summary>
	/// <param name="slObject"><see cref="SlLocationSection"/> to be converted.</param>
	public static implicit operator LocationSection(SlLocationSection slObject)
	{
		return slObject?.Target;
	}

	/// <summary>
	/// Cast operator <see cref="LocationSection"/> -> <see cref="SlLocationSection"/>.
	/// </summary>
	/// <param name="blObject"><see cref="LocationSection"/> to be converted.</param>
	public static implicit operator SlLocationSection(LocationSection blObject)
	{
		// Null stays null. Every call builds a new wrapper, so repeated conversions never give the
		// same reference.
		return blObject == null ? null : new SlLocationSection(blObject);
	}
}
