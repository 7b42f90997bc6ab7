/*
 * Loads audit trail entries through the base persistent collection, choosing a load method and its
 * named parameters from a Filter value. The filter constructor first builds the parameter array in
 * ConvertIntoMethodParams and hands it to the base constructor. Only then does the body set
 * LoadMethod to the filter's name, so the two must agree for a load to match. Positional args
 * become name/value pairs in a fixed order for each filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Shared.BusinessLayer.ObjectCollections
{
	public class ShAuditTrailCollection : PersistentEntityCollection<ShAuditTrail>
	{
		#region Enumerations

		public enum Filter
		{
			All,
			ByEntityType,
			ByEntityTypeAndEntityId,
			ByUserId
		}
		#endregion

		#region Inner Classes
		/// <summary>
		/// These are the parameter names the loads use. ConvertIntoMethodParams writes the same
		/// strings as literals, so renaming a constant here does not change what is sent.
		/// </summary>
		public struct SearchArgs
		{

			public const string ENTITY_TYPE = "EntityType";
			public const string ENTITY_ID = "EntityId";
			public const string USER_ID = "UserId";
			public const string SEARCH_STRING = "SearchString";
			public const string ACTION_LOCALIZED_VALUES = "ActionLocalizedValues";
			public const string LOGIN_PROXY_LOCALIZED_VALUES = "LogInProxyLocalizedValues";
		}
		#endregion

		#region Constructors
		public ShAuditTrailCollection()
			: base()
		{
		}

		public ShAuditTrailCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))

		{
			switch (filter)
			{
				case Filter.All:
					LoadMethod = "All";
					break;
				case Filter.ByEntityType:
					LoadMethod = "ByEntityType";
					break;
				case Filter.ByEntityTypeAndEntityId:
					LoadMethod = "ByEntityTypeAndEntityId";
					break;
				case Filter.ByUserId:
					LoadMethod = "ByUserId";
					break;
				// An unrecognised filter value falls back to the All load method.
				default:
					LoadMethod = "All";
					break;
			}
		}

		protected ShAuditTrailCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{

		}

		protected ShAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{

		}
		#endregion

		#region Private
		/// <summary>
		/// With no args this returns null before any count check runs, so a filter that needs args
		/// is not rejected when it is given none. All, or an unknown filter, gives an empty array
		/// and ignores its args.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			if (args.Count() == 0)
			{
				return null;
			}

			List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

			switch (filter)
			{
				case ShAuditTrailCollection.Filter.ByEntityType:
					if (args.Count() != 1)
					{
						throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
					}

					methodParams.Add(new KeyValuePair<string, object>("EntityType", args[0]));
					break;
				case ShAuditTrailCollection.Filter.ByEntityTypeAndEntityId:
					// Expects exactly five args, in this order: entity type, entity id, search
					// string, action localized values and login proxy localized values. Passing
					// four args throws.
					if (args.Count() != 5)
					{
						throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
					}

					methodParams.Add(new KeyValuePair<string, object>("EntityType", args[0]));
					methodParams.Add(new KeyValuePair<string, object>("EntityId", args[1]));
					methodParams.Add(new KeyValuePair<string, object>("SearchString", args[2]));
					methodParams.Add(new KeyValuePair<string, object>("ActionLocalizedValues", args[3]));
					methodParams.Add(new KeyValuePair<string, object>("LogInProxyLocalizedValues", args[4]));
					break;
				case ShAuditTrailCollection.Filter.ByUserId:
					if (args.Count() != 1)
					{
						throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
					}

					methodParams.Add(new KeyValuePair<string, object>("UserId", args[0]));
					break;
				case ShAuditTrailCollection.Filter.All:
				default:
					break;
			}

			return methodParams.ToArray();
		}
		#endregion

	}

}
