/*
 * Loads job execution history through the base persistent collection, either all records or those
 * of one job definition. The filter constructor turns positional args into named parameters for
 * the base constructor, then sets LoadMethod to the matching name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Shared.BusinessLayer.ObjectCollections
{
	public class ShJobExecutionHistoryCollection : PersistentEntityCollection<ShJobExecutionHistory>
	{

		#region Enumerations

		public enum Filter
		{
			All,
			ByJobDefinition
		}
		#endregion

		#region Inner Classes

		public struct SearchArgs
		{
			public const string ID = "Id";
			public const string JOB_DEFINITION_ID = "JobDefinitionId";
		}
		#endregion

		#region Constructors
		public ShJobExecutionHistoryCollection()
			: base()
		{
		}

		/// <summary>
		/// A wrong argument count throws while the base constructor's arguments are evaluated, so
		/// no instance is created.
		/// </summary>
		public ShJobExecutionHistoryCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))

		{
			switch (filter)
			{
				case Filter.All:
					LoadMethod = "All";
					break;
				case Filter.ByJobDefinition:
					LoadMethod = "ByJobDefinition";
					break;
				// Values outside the enum load all records.
				default:
					LoadMethod = "All";
					break;
			}

		}

		protected ShJobExecutionHistoryCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{

		}

		protected ShJobExecutionHistoryCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{

		}
		#endregion

		#region Private

		/// <summary>
		/// No args returns null for any filter. Otherwise ByJobDefinition requires exactly one arg,
		/// sent under JobDefinitionId, and any other count throws. All ignores its args and returns
		/// an empty array.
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
				case Filter.ByJobDefinition:
					if (args.Count() != 1)
					{
						throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
					}
					methodParams.Add(new KeyValuePair<string, object>("JobDefinitionId", args[0]));
					break;
				case Filter.All:
				default:
					break;
			}

			return methodParams.ToArray();
		}
		#endregion


	}

}
