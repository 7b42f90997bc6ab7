/*
 * Loads job definitions through the base persistent collection, picking a load method by Filter.
 * For searches it builds named parameters from positional args. The parameter array is built
 * before the base constructor runs, and LoadMethod is set afterwards in the body. All and
 * AllByBatchEngine send no parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Shared.BusinessLayer.ObjectCollections
{
	public class ShJobDefinitionCollection : PersistentEntityCollection<ShJobDefinition>
	{

		#region Enumerations

		public enum Filter
		{
			All,
			AllByBatchEngine,
			BySearchParameters
		}
		#endregion

		#region Inner Classes

		public struct SearchArgs
		{
			public const string ID = "Id";
			public const string NAME = "Name";
			public const string INCLUDE_ACTIVE = "IncludeActive";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
			public const string SCHEDULE_MODIFIED_ON = "ScheduleModifiedOn";
			public const string RECCURENCE_MODIFIED_ON = "RecurrenceModifiedOn";
		}
		#endregion

		#region Constructors
		public ShJobDefinitionCollection()
			: base()
		{
		}

		/// <summary>
		/// Args are read only for BySearchParameters. A wrong count throws inside
		/// ConvertIntoMethodParams before the base constructor runs.
		/// </summary>
		public ShJobDefinitionCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))

		{
			switch (filter)
			{
				case Filter.All:
					LoadMethod = "All";
					break;
				case Filter.AllByBatchEngine:
					LoadMethod = "AllByBatchEngine";
					break;
				case Filter.BySearchParameters:
					LoadMethod = "BySearchParameters";
					break;
				// Unrecognised filter values load everything.
				default:
					LoadMethod = "All";
					break;
			}

		}

		protected ShJobDefinitionCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{

		}

		protected ShJobDefinitionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{

		}
		#endregion

		#region Private

		/// <summary>
		/// Returns null when no args are given, whatever the filter. Otherwise BySearchParameters
		/// needs exactly three args in order: name, include-active flag and include-archived flag,
		/// e.g. ("Nightly", true, false). Any other filter yields an empty array.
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
					if (args.Count() != 3)
					{
						throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
					}

					methodParams.Add(new KeyValuePair<string, object>("Name", args[0]));
					methodParams.Add(new KeyValuePair<string, object>("IncludeActive", args[1]));
					methodParams.Add(new KeyValuePair<string, object>("IncludeArchived", args[2]));
					break;
				case Filter.All:
				case Filter.AllByBatchEngine:
				default:
					break;
			}

			return methodParams.ToArray();
		}
		#endregion

	}

}
