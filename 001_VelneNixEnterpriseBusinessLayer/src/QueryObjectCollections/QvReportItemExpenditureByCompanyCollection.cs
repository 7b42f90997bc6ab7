/*
 * Loads QvReportItemExpenditureByCompany rows through a search that takes named parameters. Its
 * only constructor turns ten positional values into named pairs with ConvertIntoMethodParams,
 * which is evaluated as the base constructor's argument, and then sets LoadMethod to
 * "BySearchParameters". The conversion adds the current UTC time, the default zone's hour offset
 * and the current user's Id, so callers pass neither the clock nor the user.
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
	/// A generic collection of <see cref="QvReportItemExpenditureByCompany"/>
	/// </summary>
	[Serializable]
	public class QvReportItemExpenditureByCompanyCollection : PersistentEntityCollection<QvReportItemExpenditureByCompany> {
		#region Constructors...
		/// <summary>
		/// Create the collection with parameters
		/// </summary>
		public QvReportItemExpenditureByCompanyCollection (Filter filter, params object[] args)
			: base ( ConvertIntoMethodParams ( filter, args ) ) {

			// Both branches give the same load method for any Filter value.
			switch ( filter ) {
				case Filter.BySearchParameters : LoadMethod = "BySearchParameters"; break;
				default: LoadMethod = "BySearchParameters"; break;
			}
		}
		#endregion
		/// <summary>
		/// No args gives null. Ten args for BySearchParameters give thirteen pairs, three of them
		/// computed here.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args) {
			if(args.Count() == 0) return null;
			var listOfParams = new List<KeyValuePair<string, object>>();
			switch ( filter ) {
				//selects...
				case Filter.BySearchParameters:
					// Other counts throw before the base constructor runs. Every slot must be
					// filled, with null for an unused filter, and values pass through unchanged.
					if(args.Count() == 10) {
						listOfParams.Add(new KeyValuePair<string, object>("Code", args[0]));
						listOfParams.Add(new KeyValuePair<string, object>("Name", args[1]));
						listOfParams.Add(new KeyValuePair<string, object>("Status", args[2]));
						DateTime utcNow = DateTime.UtcNow;
						DateTime localNow = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
						listOfParams.Add(new KeyValuePair<string, object>("Now", utcNow));
						// Only the Hours part of the zone offset is kept, so UTC+9:30 gives 9 and
						// UTC+1 gives 1, using the daylight rule in force at this instant.
						listOfParams.Add(new KeyValuePair<string, object>("Offset", (localNow - utcNow).Hours));
						// From here on, the args indices trail the pair positions by two: From
						// reads args[3] but is the sixth pair.
						listOfParams.Add(new KeyValuePair<string, object>("From", args[3]));
						listOfParams.Add(new KeyValuePair<string, object>("To", args[4]));
						listOfParams.Add(new KeyValuePair<string, object>("SupplierId", args[5]));
						listOfParams.Add(new KeyValuePair<string, object>("Description", args[6]));
						listOfParams.Add(new KeyValuePair<string, object>("CategoryId", args[7]));
						listOfParams.Add(new KeyValuePair<string, object>("CompanyId", args[8]));
						// UserID comes from User.CurrentUser, and IncludeArchived then reads the
						// last arg, args[9].
						listOfParams.Add(new KeyValuePair<string, object>("UserID", User.CurrentUser.Id));
						listOfParams.Add(new KeyValuePair<string, object>("IncludeArchived", args[9]));
					}
					else {
						throw new Exception("Wrong number of parameters for query!");
					}
					break;
				//default
				default:
					break;
			}

			// An unmatched Filter value returns an empty array rather than null.
			return listOfParams.ToArray();
		}

		/// <summary>
		/// The possible filter types to choose from
		/// </summary>
		public enum Filter {
			/// <summary>
			/// A collection of <see cref="QvReportItemExpenditureByCompany"/> with Parameters: <see cref="SearchArgs.CODE"/>, <see cref="SearchArgs.NAME"/>, <see cref="SearchArgs.STATUS"/>, <see cref="SearchArgs.FROM"/>, <see cref="SearchArgs.TO"/>, <see cref="SearchArgs.SUPPLIER_ID"/>, <see cref="SearchArgs.DESCRIPTION"/>, <see cref="SearchArgs.CATEGORY_ID"/>, <see cref="SearchArgs.COMPANY_ID"/>, <see cref="SearchArgs.INCLUDE_ARCHIVED"/>.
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
			/// These constants repeat the literal keys in ConvertIntoMethodParams, so editing them
			/// does not change the keys sent.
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
