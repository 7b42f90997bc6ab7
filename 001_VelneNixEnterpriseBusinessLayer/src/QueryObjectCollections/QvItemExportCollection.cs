/*
 * Builds a QvItemExport collection from a Filter and a loose argument list. The public filtered
 * constructor converts the arguments into named pairs for the PersistentEntityCollection base,
 * then maps the filter to a load method name. The protected constructors forward pairs, and
 * optionally a method name, straight to the base. Only BySearchParameters yields pairs: thirteen
 * caller values plus the CSV table date format read from ShConfigurationManager.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	/// <summary>
	/// A class that represents a collection of QvItemExportCollection.
	/// </summary>
	public class QvItemExportCollection : PersistentEntityCollection<QvItemExport>
	{
		/// <summary>
		/// Each value selects the LoadMethod name of the same spelling.
		/// </summary>
		public enum Filter { All, AllValid, BySearchParameters }

		//----------------------------------------------------------------------------------

		#region Public Constructors
		public QvItemExportCollection()
			: base()
		{

		}

		/// <summary>
		/// ConvertIntoMethodParams runs in the base call before the switch, so a wrong argument
		/// count throws before any LoadMethod is set.
		/// </summary>
		public QvItemExportCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))
		{
			switch (filter)
			{
				case Filter.All: LoadMethod = "All"; break;
				case Filter.AllValid: LoadMethod = "AllValid"; break;
				case Filter.BySearchParameters: LoadMethod = "BySearchParameters"; break;
				// Reached only for an integer cast to Filter outside its three names; such a
				// collection loads with "All".
				default: LoadMethod = "All"; break;
			}
		}

		#endregion Public Constructors



		//----------------------------------------------------------------------------------

		#region Protected Constructors

		protected QvItemExportCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
		protected QvItemExportCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
		#endregion Protected Constructors



		//----------------------------------------------------------------------------------

		#region Private Static Interface

		/// <summary>
		/// Struct containing search options for 
		/// </summary>
		internal struct SearchArgs
		{
			//Constructor arguments
			public const string USER_ID = "UserId";
			public const string SUPPLIER_ID = "SupplierId";
			public const string SUPPLIER_NAME = "SupplierName";
			public const string SEARCH_STRING = "SearchString";
			public const string ONLY_VALID = "OnlyValid";
			public const string NAME = "Name";
			public const string CODE = "Code";
			public const string CATEGORYID = "CategoryId";
			public const string MASTER_CATEGORY_ID = "MasterCategoryId";
			public const string DESCRIPTION = "Description";
			public const string STATUS = "Status";
			public const string PRICE_FROM = "PriceFrom";
			public const string PRICE_TO = "PriceTo";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
			public const string ID_COLLECTION = "IdCollection";
			public const string TERM = "Term";
			public const string MAKER_ID = "MakerId";
			public const string IS_STOCKABLE = "IsStockable";
			public const string ITEM_ACCOUNT_ID = "ItemAccountId";
			public const string IS_PURCHASABLE = "IsPurchasable";
			public const string TABLE_DATE_FORMAT = "TableDateFormat";
			public const string ATTRIBUTES = "Attributes";
		}

		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			// No arguments gives null; arguments with All or AllValid fall through the switch and
			// give an empty array rather than null.
			if (args.Count() == 0) return null;

			var returnValue = new List<KeyValuePair<string, object>>();
			switch (filter)
			{
				case Filter.BySearchParameters:
					// Expected order: code, name, description, category id, status,
					// include-archived, supplier id, maker id, item account id, is-purchasable,
					// is-stockable, attributes, master category id. Any other count throws.
					if (args.Count() != 13)
						throw new Exception("Wrong number of parameters!");

					// Values are stored as given, with no DBNull substitution, so a null argument
					// stays null in its pair.
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[2]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORYID, args[3]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[4]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[5]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[6]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.MAKER_ID, args[7]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[8]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.IS_PURCHASABLE, args[9]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.IS_STOCKABLE, args[10]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[11]));
					// The master category id is the last caller value even though its key is
					// listed near the top of SearchArgs, because pairing is by index, not by
					// struct order.
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_CATEGORY_ID, args[12]));
					// The date format is read from configuration at construction time, making
					// fourteen pairs in all.
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));

					break;

			}

			return returnValue.ToArray();
		}
		#endregion Private Static Interface
	}
}
