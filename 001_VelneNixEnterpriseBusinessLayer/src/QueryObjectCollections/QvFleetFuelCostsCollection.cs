/*
 * Wraps a fleet fuel cost search. The constructor takes fifteen typed filters and passes them
 * positionally to ConvertIntoMethodParams, which pairs each with its SearchArgs key and turns
 * nulls into DBNull.Value. The resulting array goes to the PersistentEntityCollection base before
 * LoadMethod is set to "BySearchParameters". Because pairing is by position only, the argument
 * order in the base call must match the index order in ConvertIntoMethodParams.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Collections.Generic;
using System.Linq;
using System;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	public class QvFleetFuelCostsCollection : PersistentEntityCollection<QvFleetFuelCosts>
	{
		#region Public Constructors

		public QvFleetFuelCostsCollection(int userId, string productName, string makerName, string departmentName, string userName, string vehicleLocationName, string identifier, string licenseNumber, string attributes, DateTime? transactionDateFrom, DateTime? transactionDateTo, string transactionId, string location, int inputType, bool includeArchived)
			: base(ConvertIntoMethodParams(userId, productName, makerName, departmentName, userName, vehicleLocationName, identifier, licenseNumber, attributes, transactionDateFrom, transactionDateTo, transactionId, location, inputType, includeArchived))
		{
			this.LoadMethod = "BySearchParameters";
		}

		#endregion Public Constructors



		//----------------------------------------------------------------------------------

		#region Private Static Interface

		/// <summary>
		/// Struct containing search options for 
		/// </summary>
		internal struct SearchArgs
		{
			/// <summary>
			/// Each constant is the key under which one constructor argument is stored in the pair
			/// array.
			/// </summary>
			public const string USER_ID = "UserId";
			public const string PRODUCT_NAME = "ProductName";
			public const string MAKER_NAME = "MakerName";
			public const string DEPARTMENT_NAME = "DepartmentName";
			public const string USER_NAME = "UserName";
			public const string LOCATION_NAME = "LocationName";
			public const string IDENTIFIER = "Identifier";
			public const string LICENSE_NUMBER = "LicenseNumber";
			public const string ATTRIBUTES = "Attributes";
			public const string TRANSACTION_DATE_FROM = "TransactionDateFrom";
			public const string TRANSACTION_DATE_TO = "TransactionDateTo";
			public const string TRANSACTION_ID = "TransactionId";
			public const string LOCATION = "Location";
			public const string INPUT_TYPE = "InputType";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
		}

		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
		{
			// The constructor always passes fifteen values, so it never reaches this null return.
			if (args.Count() == 0) return null;

			var returnValue = new List<KeyValuePair<string, object>>();

			// Thrown for any count other than fifteen, whether higher or lower.
			if (args.Count() != 15) throw new Exception("Not enough parameters for query!");

			// userId is a boxed int, so it needs no DBNull fallback.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
			// A null string, or a DateTime? with no value (which boxes to null), is replaced by
			// DBNull.Value. For example, a missing transactionDateFrom is stored as DBNull.Value
			// under "TransactionDateFrom".
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.MAKER_NAME, args[2] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[3] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, args[4] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_NAME, args[5] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[6] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.LICENSE_NUMBER, args[7] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[8] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.TRANSACTION_DATE_FROM, args[9] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.TRANSACTION_DATE_TO, args[10] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.TRANSACTION_ID, args[11] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[12] ?? DBNull.Value));
			// inputType and includeArchived are boxed value types and are never null, so the
			// fallback never applies to them.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.INPUT_TYPE, args[13] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[14] ?? DBNull.Value));

			// The array keeps the same fifteen-entry order as the arguments.
			return returnValue.ToArray();

		}
		#endregion Private Static Interface
	}
}
