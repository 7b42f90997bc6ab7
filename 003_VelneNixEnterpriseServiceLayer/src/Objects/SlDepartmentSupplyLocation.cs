using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects;

/// <summary>
/// Service layer <see cref="SlDepartmentSupplyLocation"/> object.
/// </summary>
public class SlDepartmentSupplyLocation : SlObject<DepartmentSupplyLocation>
{
	/// <summary>
	/// Numbers are explicit and skip 1 and 2. Keep them unchanged wherever the results are compared
	/// or stored as integers.
	/// </summary>
	public enum ValidationResult
	{
		NoPermission = 0,
		Error = 3,
		Success = 4
	}

	public int Id => Target.Id;

	public int DepartmentId
	{
		get => Target.DepartmentId;
		set => Target.DepartmentId = value;
	}

	public int LocationId
	{
		get => Target.LocationId;
		set => Target.LocationId = value;
	}

	/// <summary>
	/// These are read-only values taken from Target and cannot be set through this wrapper.
	/// </summary>
	public string LocationName => Target.LocationName;
	public string LocationAddress => Target.LocationAddress;
	public int? DeliveryCompanyId => Target.DeliveryCompanyId;

	public bool DefaultLocation
	{
		get => Target.DefaultLocation;
		set => Target.DefaultLocation = value;
	}

	/// <summary>
	/// DepartmentId and Department are set independently here. Setting one does not change the
	/// other in this wrapper.
	/// </summary>
	public SlDepartment Department
	{
		get => (SlDepartment)Target.Department;
		set => Target.Department = (Department)value;
	}

	/// <summary>
	/// LocationId and Location are likewise set independently.
	/// </summary>
	public SlDeliveryLocation Location
	{
		get => (SlDeliveryLocation)Target.Location;
		set => Target.Location = (DeliveryLocation)value;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SlDepartmentSupplyLocation"/> class.
	/// </summary>
	public SlDepartmentSupplyLocation()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SlDepartmentSupplyLocation"/> class.
	/// </summary>
	/// <param name="id">The custom object Id.</param>
	public SlDepartmentSupplyLocation(int id) : base(id)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SlDepartmentSupplyLocation"/> class.
	/// With custom <see cref="DepartmentSupplyLocation"/> object.
	/// </summary>
	/// <param name="departmentSupplyLocation">A custom <see cref="DepartmentSupplyLocation"/> object.</param>
	protected internal SlDepartmentSupplyLocation(
		DepartmentSupplyLocation departmentSupplyLocation
	) : base(departmentSupplyLocation)
	{
	}

	/// <summary>
	/// Cast operator <see cref="SlDepartmentSupplyLocation"/> -> <see cref="DepartmentSupplyLocation"/>.
	/// </summary>
	/// <param name="slObject"><see cref="SlDepartmentSupplyLocation"/> to be converted.</param>
	public static implicit operator DepartmentSupplyLocation(
		SlDepartmentSupplyLocation slObject
	)
	{
		return slObject?.Target;
	}

	/// <summary>
	/// Cast operator <see cref="DepartmentSupplyLocation"/> -> <see cref="SlDepartmentSupplyLocation"/>.
	/// </summary>
	/// <param name="blObject"><see cref="DepartmentSupplyLocation"/> to be converted.</param>
	public static implicit operator SlDepartmentSupplyLocation(
		DepartmentSupplyLocation blObject
	)
	{
		// Null stays null, and each call builds a new wrapper around the business object.
		return blObject == null ? null : new SlDepartmentSupplyLocation(blObject);
	}
}
