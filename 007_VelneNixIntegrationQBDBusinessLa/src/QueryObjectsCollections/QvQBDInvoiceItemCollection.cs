/*
 * Builds a typed collection of QvQBDInvoiceItem rows, selected through a Filter value. Its filter
 * constructor maps positional arguments to named parameter pairs before the base constructor runs,
 * then records the filter's name in LoadMethod. The filters, the parameter names and the argument
 * rules are the same as in QvQBDInvoiceCollection, so a change to one class usually needs the same
 * change in the other.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Utilities;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Integration.QBD.BusinessLayer.QueryObjects;

namespace VelneNix.Integration.QBD.BusinessLayer.QueryObjectsCollections
{
	public class QvQBDInvoiceItemCollection : PersistentEntityCollection<QvQBDInvoiceItem>

	{
		/// <summary>
		/// Parameter names used as keys in the pairs that ConvertIntoMethodParams returns.
		/// </summary>
		public struct SearchArgs
		{
			public const string USER_ID = "UserId";
			public const string COMPANY_CODE = "CompanyCode";
			
		}
		public QvQBDInvoiceItemCollection() : base()
		{
		}

		/// <summary>
		/// Example: Filter.All with the single argument 12 passes the pair UserId=12 to the base,
		/// and LoadMethod is then set to "All". An undefined filter value yields an empty parameter
		/// array and leaves LoadMethod untouched.
		/// </summary>
		public QvQBDInvoiceItemCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
		{
			switch (filter)
			{
				case Filter.All:
					LoadMethod = "All";
					break;

				case Filter.ByCompanyCode:
					LoadMethod = "ByCompanyCode";
					break;
			}
		}

		#region Constructors

		/// <summary>
		/// Custom constructor
		/// </summary>
		/// <param name="methodParams"></param>		
		protected QvQBDInvoiceItemCollection(params KeyValuePair<string,object>[] methodParams) : base(methodParams)
		{
			
		}
		/// <summary>
		/// Custom constructor
		/// </summary>
		/// <param name="methodName"> Custom method name </param>
		/// <param name="methodParams"> Custom method parameters </param>
		protected QvQBDInvoiceItemCollection(string methodName, params KeyValuePair<string,object>[] methodParams) : base(methodName, methodParams)
		{
			
		}
		#endregion

		/// <summary>
		/// With no arguments it returns null instead of an empty array. Otherwise the count must
		/// match the filter exactly, one for All and two for ByCompanyCode, or an exception is
		/// thrown. Values are named by their position: the first is always the user id, and the
		/// second, when present, is the company code.
		/// </summary>
		private static KeyValuePair<string,object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			if (args.Count() == 0)
			{
				return null;
			}

			var queryParams = new List<KeyValuePair<string, object>>();
			switch (filter)
			{
				case Filter.All:
				if (args.Count() != 1)
				{
					throw new Exception("Not enough parameters for query!");
				}

				queryParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
				break;

				case Filter.ByCompanyCode:
				if (args.Count() != 2)
				{
					throw new Exception("Not enough parameters for query!");
				}

				queryParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
				queryParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
				break;
			}
			return queryParams.ToArray();
		} 
		#region Nested type: Filter

		/// <summary>
		/// Available filter enumerator,
		/// can be passed to the constructor
		/// to filter the collection results
		/// </summary>
		public enum Filter
		{
			All,
			ByCompanyCode
			
		}

		#endregion
	}
}
