/*
 * Loads users through the base persistent collection: all users, only active ones, or users
 * matching search criteria. The filter constructor turns positional args into named parameters for
 * the base constructor, then sets LoadMethod from the filter. The parameterless constructor also
 * sets LoadMethod to All.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Shared.BusinessLayer.ObjectCollections
{
	public class ShUserCollection : PersistentEntityCollection<ShUser>
	{

		#region Enumerations

		public enum Filter
		{
			All,
			AllActive,
			BySearchParameters
		}
		#endregion

		#region Inner Classes

		/// <summary>
		/// These names match the literals that ConvertIntoMethodParams writes for
		/// BySearchParameters.
		/// </summary>
		public struct SearchArgs
		{
			//FilterBy
			public const string CLIENT = "Client";
			public const string USERNAME = "Username";
			public const string NAME = "Name";
			public const string DATE_FROM = "DateFrom";
			public const string DATE_TO = "DateTo";
			public const string APPLICATION = "Application";
		}
		#endregion

		#region Constructors
		public ShUserCollection() : base()
		{
			LoadMethod = "All";
		}

		public ShUserCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))

		{
			switch (filter)
			{
				case Filter.All:
					LoadMethod = "All";
					break;
				case Filter.AllActive:
					LoadMethod = "AllActive";
					break;
				case Filter.BySearchParameters:
					LoadMethod = "BySearchParameters";
					break;
				default:
					LoadMethod = "All";
					break;
			}

		}

		protected ShUserCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{

		}

		protected ShUserCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{

		}
		#endregion

		#region Private

		/// <summary>
		/// No args returns null before the count check. BySearchParameters needs exactly six args
		/// in order: client, username, name, date from, date to and application. All and AllActive
		/// ignore their args and give an empty array.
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
				case Filter.BySearchParameters:
					if (args.Count() != 6)
					{
						throw new Exception("Wrong number of parameters for query!");
					}

					// Each null arg is sent as DBNull.Value, so the parameter is still passed but
					// carries a database null. For example, (null, "admin", null, from, to, null)
					// sends Username and the two dates with values and DBNull for the other three.
					methodParams.Add(new KeyValuePair<string, object>("Client", args[0] == null ? DBNull.Value : args[0]));
					methodParams.Add(new KeyValuePair<string, object>("Username", args[1] == null ? DBNull.Value : args[1]));
					methodParams.Add(new KeyValuePair<string, object>("Name", args[2] == null ? DBNull.Value : args[2]));
					methodParams.Add(new KeyValuePair<string, object>("DateFrom", args[3] == null ? DBNull.Value : args[3]));
					methodParams.Add(new KeyValuePair<string, object>("DateTo", args[4] == null ? DBNull.Value : args[4]));
					methodParams.Add(new KeyValuePair<string, object>("Application", args[5] == null ? DBNull.Value : args[5]));

					break;
				case Filter.All:
				case Filter.AllActive:
				default:
					break;
			}

			return methodParams.ToArray();

		}
		#endregion
	}

}
