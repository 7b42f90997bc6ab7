/*
 * Loads QvReportItemExpenditureByDepartment rows through a search that takes named parameters. Its
 * single constructor converts eleven positional values into named pairs with
 * ConvertIntoMethodParams, then sets LoadMethod to "BySearchParameters". That call is the base
 * constructor's argument, so a wrong count throws before the base constructor starts. The
 * conversion itself adds the current UTC time, the default zone's hour offset and the current
 * user's Id, so callers supply only the search filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections {
	/// <summary>
	/// A generic collection of <see cref="QvReportItemExpenditureByDepartment"/>
	/// </summary>
	[Serializable]
	public class QvReportItemExpenditureByDepartmentCollection : PersistentEntityCollection<QvReportItemExpenditureByDepartment> {
		#region Constructors...
		/// <summary>
		/// Create the collection with parameters
		/// </summary>
		public QvReportItemExpenditureByDepartmentCollection (Filter filter, params object[] args)
			: base ( ConvertIntoMethodParams ( filter, args ) ) {

			// The filter does not change the outcome, because both branches choose
			// "BySearchParameters".
			switch ( filter ) {
				case Filter.BySearchParameters : LoadMethod = "BySearchParameters"; break;
				default: LoadMethod = "BySearchParameters"; break;
			}
		}
		#endregion
		/// <summary>
		/// No args gives null. Eleven args for BySearchParameters give fourteen pairs, since Now,
		/// Offset and UserID are added here.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args) {
			if(args.Count() == 0) return null;
			var listOfParams = new List<KeyValuePair<string, object>>();
			switch ( filter ) {
				//selects...
				case Filter.BySearchParameters:
					// Any other count throws. Unused filters need a null in their slot, and that
					// null passes through unchanged.
					if(args.Count() == 11) {
						listOfParams.Add(new KeyValuePair<string, object>("Code", args[0]));
						listOfParams.Add(new KeyValuePair<string, object>("Name", args[1]));
						listOfParams.Add(new KeyValuePair<string, object>("Status", args[2]));
						DateTime utcNow = DateTime.UtcNow;
						DateTime localNow = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
						listOfParams.Add(new KeyValuePair<string, object>("Now", utcNow));
						// Only whole hours of the zone offset survive: UTC+2 gives 2 and UTC+5:45
						// gives 5, with the daylight rule for this instant applied.
						listOfParams.Add(new KeyValuePair<string, object>("Offset", (localNow - utcNow).Hours));
						// Two computed pairs come before this one, so From reads args[3] although
						// it is the sixth pair.
						listOfParams.Add(new KeyValuePair<string, object>("From", args[3]));
						listOfParams.Add(new KeyValuePair<string, object>("To", args[4]));
						listOfParams.Add(new KeyValuePair<string, object>("SupplierId", args[5]));
						listOfParams.Add(new KeyValuePair<string, object>("Description", args[6]));
						listOfParams.Add(new KeyValuePair<string, object>("CategoryId", args[7]));
						// DepartmentId reads args[8]. The computed UserID follows it, and then
						// CompanyId and IncludeArchived take args[9] and args[10].
						listOfParams.Add(new KeyValuePair<string, object>("DepartmentId", args[8]));
						listOfParams.Add(new KeyValuePair<string, object>("UserID", User.CurrentUser.Id));
						listOfParams.Add(new KeyValuePair<string, object>("CompanyId", args[9]));
						listOfParams.Add(new KeyValuePair<string, object>("IncludeArchived", args[10]));
					}
					else {
						throw new Exception("Wrong number of parameters for query!");
					}
					break;
				//default
				default:
					break;
			}

			// A Filter value the switch does not match returns an empty array, not null.
			return listOfParams.ToArray();
		}

		/// <summary>
		/// The possible filter types to choose from
		/// </summary>
		public enum Filter {
			/// <summary>
			/// A collection of <see cref="QvReportItemExpenditureByDepartment"/> with Parameters: <see cref="SearchArgs.CODE"/>, <see cref="SearchArgs.NAME"/>, <see cref="SearchArgs.STATUS"/>, <see cref="SearchArgs.DEPARTMENT_ID"/>, <see cref="SearchArgs.FROM"/>, <see cref="SearchArgs.TO"/>, <see cref="SearchArgs.SUPPLIER_ID"/>, <see cref="SearchArgs.DESCRIPTION"/>, <see cref="SearchArgs.CATEGORY_ID"/>, <see cref="SearchArgs.COMPANY_ID"/>, <see cref="SearchArgs.INCLUDE_ARCHIVED"/>.
			/// </summary>
			BySearchParameters
		}

		#region Args...
		/// <summary>
		/// This struct defines the list of valid args that can be passed into the constructor.
		/// </summary>
#pragma warning disable 1591
		internal struct SearchArgs {
			/// <summary>
			/// These strings restate the literal keys in ConvertIntoMethodParams, so changing a
			/// constant leaves the sent keys as they are.
			/// </summary>
			public const string CODE = "Code";
			public const string NAME = "Name";
			public const string STATUS = "Status";
			public const string DEPARTMENT_ID = "DepartmentId";
			public const string COMPANY_ID = "CompanyId";
			public const string NOW = "Now";
			public const string OFFSET = "Offset";
			public const string FROM = "From";
			public const string TO = "To";
			public const string SUPPLIER_ID = "SupplierId";
			public const string DESCRIPTION = "Description";
			public const string CATEGORY_ID = "CategoryId";
			public const string USER_ID = "UserID";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
		}
#pragma warning restore 1591
		#endregion
	}
}
