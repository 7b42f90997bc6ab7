/*
 * Loads execution history details through the base persistent collection, either all of them or
 * those belonging to one execution history record. The filter constructor builds named parameters
 * from positional args for the base constructor, then sets LoadMethod from the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Shared.BusinessLayer.ObjectCollections
{
	public class ShJobExecutionHistoryDetailCollection : PersistentEntityCollection<ShJobExecutionHistoryDetail>
	{

		#region Enumerations

		public enum Filter
		{
			All,
			ByJobExecutionHistory
		}
		#endregion

		#region Inner Classes

		public struct SearchArgs
		{
			public const string ID = "Id";
			public const string JOB_EXECUTION_HISTORY_ID = "JobExecutionHistoryId";
		}
		#endregion

		#region Constructors
		public ShJobExecutionHistoryDetailCollection()
			: base()
		{
		}

		/// <summary>
		/// For ByJobExecutionHistory, passing two ids throws before the base constructor runs.
		/// </summary>
		public ShJobExecutionHistoryDetailCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))

		{
			switch (filter)
			{
				case Filter.All:
					LoadMethod = "All";
					break;
				case Filter.ByJobExecutionHistory:
					LoadMethod = "ByJobExecutionHistory";
					break;
				// Any unlisted filter value falls back to All.
				default:
					LoadMethod = "All";
					break;
			}

		}

		protected ShJobExecutionHistoryDetailCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{

		}

		protected ShJobExecutionHistoryDetailCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{

		}
		#endregion

		#region Private

		/// <summary>
		/// Returns null when no args are passed, which skips the count check. Otherwise
		/// ByJobExecutionHistory takes exactly one arg, the history id, sent as
		/// JobExecutionHistoryId. All returns an empty array.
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
				case Filter.ByJobExecutionHistory:
					if (args.Count() != 1)
					{
						throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
					}
					methodParams.Add(new KeyValuePair<string, object>("JobExecutionHistoryId", args[0]));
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
