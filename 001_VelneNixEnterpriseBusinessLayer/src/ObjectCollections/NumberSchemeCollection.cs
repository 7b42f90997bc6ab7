/*
 * Builds collections of NumberScheme entities by choosing a named load method and a set of named
 * parameters for the base persistent collection. The filter constructor first passes its
 * positional arguments through ConvertIntoMethodParams, which pairs each one with a key from
 * SearchArgs and checks the count for the chosen filter. The constructor body then sets LoadMethod
 * to the string matching that filter. The parameterless constructor loads "All" without
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NumberScheme = VelneNix.Enterprise.BusinessLayer.Objects.NumberScheme;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
	public class NumberSchemeCollection : VelneNix.Shared.BusinessLayer.Entities.Base.PersistentEntityCollection<NumberScheme>
	{
		#region Constructors

		public NumberSchemeCollection() : base()
		{
			base.LoadMethod = "All";
		}

		/// <summary>
		/// ConvertIntoMethodParams runs as the base-constructor argument, so a wrong argument count
		/// throws before this body ever assigns LoadMethod.
		/// </summary>
		public NumberSchemeCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
		{
			switch ( filter )
			{
				case Filter.All:
					base.LoadMethod = "All";
					break;

				case Filter.AllValid:
					base.LoadMethod = "AllValid";
					break;

				case Filter.BySearchParameters:
					base.LoadMethod = "BySearchParameters";
					break;

				case Filter.ByPrefixAndSuffix:
					base.LoadMethod = "ByPrefixAndSuffix";
					break;
				case Filter.ByTableName:
					base.LoadMethod = "ByTableName";
					break;

				// This is reached only for integer values cast to Filter that match no declared
				// member, and it falls back to loading everything.
				default:
					base.LoadMethod = "All";
					break;
			}
		}

		#endregion

		#region Enumerators

		public enum Filter
		{
			All,
			AllValid,
			ByTableName,
			BySearchParameters,
			ByPrefixAndSuffix,
		}

		#endregion

		#region Private Subsidiary Stuff

		/// <summary>
		/// These are the keys under which positional constructor arguments are passed on, so a
		/// renamed key changes what the load method receives.
		/// </summary>
		internal struct SearchArgs
		{
			public const string SEARCH_STRING = "SearchString";
			public const string TABLE_NAME = "TableName";
			public const string COMPANY_ID = "CompanyId";
			public const string INCLUDE_ARCHAIVED = "IncludeArchived";
			public const string LOCALIZED_VALUES = "NumberSchemeLocalizedValues";

			public const string VELNENIX = "IsVelneNixVisible";
			public const string STOCK_ROOM = "IsStockRoomVisible";
			public const string ASSET_MANAGER = "IsAssetManagerVisible";
			public const string FLEET_MANAGER = "IsFleetManagerVisible";
			public const string WORKS_ORDER = "IsWorksOrderVisible";

			public const string STATUS = "Status";
			public const string PREFIX = "Prefix";
			public const string SUFFIX = "Suffix";
			public const string NOT_EQUAL_TO_ID = "NotEqualToId";
		}

		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			// With zero arguments this returns null before any count check, so ByTableName with no
			// arguments yields null parameters instead of an exception.
			if ( args.Count() == 0 )
				return null;

			List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

			switch ( filter )
			{
				// All and AllValid ignore the arguments they are given, so passing any of them
				// produces an empty array rather than null.
				case Filter.All:
					break;

				case Filter.AllValid:
					break;

				// For example, (Filter.ByTableName, "Orders", 3) gives TableName = "Orders" and
				// CompanyId = 3, and any count other than two throws.
				case Filter.ByTableName:
					if ( args.Count() != 2 )
					{
						throw new Exception("Wrong number of parameters!");
					}

					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_NAME, args[0]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[1]));
					break;

				case Filter.ByPrefixAndSuffix:
					if ( args.Count() != 3 )
					{
						throw new Exception("Wrong number of parameters!");
					}
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PREFIX, args[0]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUFFIX, args[1]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOT_EQUAL_TO_ID, args[2]));
					break;

				// The thirteen arguments are read by position, so callers must follow this exact
				// order: args[8] becomes CompanyId and args[12] the localized values.
				case Filter.BySearchParameters:
					if ( args.Count() != 13 )
					{
						throw new Exception("Wrong number of parameters!");
					}
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHAIVED, args[1]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.VELNENIX, args[2]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_ROOM, args[3]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_MANAGER, args[4]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_MANAGER, args[5]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER, args[6]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[7]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[8]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PREFIX, args[9]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUFFIX, args[10]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_NAME, args[11]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCALIZED_VALUES, args[12]));
					break;
			}

			return methodParams.ToArray();
		}

		#endregion
	}
}
