using System.ComponentModel;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
	/// <summary>
	/// Defines the possible values for Revenue micro service
	/// </summary>
	public enum NumberOfLicencesChangeType
	{
		/// <summary>
		/// When an Organisation buys or deletes first time licences of a building.
		/// </summary>
		[Description("Order")]
		Order = 1,
		/// <summary>
		/// Licences are expired and they will renew.
		/// </summary>
		[Description("Renew")]
		Renew = 2,
		/// <summary>
		/// The building has more rooms than planned to so they buy more licences for rooms.
		/// </summary>
		[Description("Add")]
		Add = 3,
		/// <summary>
		/// Values start at 1, so the default 0 matches no change type; Description holds the text
		/// form of each value.
		/// </summary>
		[Description("Remove")]
		Remove = 4,
	}
}
