using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Shared.BusinessLayer.ObjectCollections
{
	/// <summary>
	/// Typed collection of documents, loaded in full, by the object they belong to or by integration.
	/// </summary>
	public class ShDocumentCollection : PersistentEntityCollection<ShDocument>
	{
		#region Enumerations
		public enum Filter
		{
			All,
			ByObject,
			ByIntegration
		}
		#endregion

		#region Inner Classes
		public struct SearchArgs
		{
			public const string OBJECT_ID = "ObjectId";
			public const string OBJECT = "Object";
			public const string ENTITY_OBJECT_TYPE = "EntityObjectType";
			public const string INTEGRATION_TYPE = "IntegrationType";
			public const string FOREIGN_KEY = "ForeignKey";
		}
		#endregion

		#region Constructors
		public ShDocumentCollection()
			: base()
		{
			// Without this, the parameterless constructor would leave LoadMethod unset; here it
			// loads every document.
			LoadMethod = "All";
		}

		public ShDocumentCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))

		{
			switch (filter)
			{
				case Filter.All:
					LoadMethod = "All";
					break;
				case Filter.ByObject:
					LoadMethod = "ByObject";
					break;
				case Filter.ByIntegration:
					LoadMethod = "ByIntegration";
					break;
				default:
					LoadMethod = "All";
					break;
			}

		}
		protected ShDocumentCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{

		}

		protected ShDocumentCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{

		}
		#endregion

		#region Private
		/// <summary>
		/// With no args this returns null. Any filter other than ByObject or ByIntegration gives an
		/// empty array and ignores its args.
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
				case Filter.ByObject:
					// ByObject needs exactly two values, the object first and then its id.
					if (args.Count() != 2)
					{
						throw new Exception("Wrong number of parameters!");
					}

					methodParams.Add(new KeyValuePair<string, object>("Object", args[0]));
					methodParams.Add(new KeyValuePair<string, object>("ObjectId", args[1]));

					break;
				case Filter.ByIntegration:
					// ByIntegration takes the integration type and then the foreign key; the entity
					// type sent is that of a document (30), whose external references are matched.
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ENTITY_OBJECT_TYPE, 30));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_TYPE, args[0]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FOREIGN_KEY, args[1]));

					break;
				default:
					break;
			}

			return methodParams.ToArray();

		}
		#endregion
	}

}
