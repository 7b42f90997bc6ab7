namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	using System.Collections.Generic;
	using System.Data;

	using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
	using VelneNix.Enterprise.ServiceLayer.Objects;
	using VelneNix.Shared.BusinessLayer.DAL.Base;
	using VelneNix.Shared.ServiceLayer.Descriptors;

	/// <summary>
	/// Детали складских позиций по счетам и точкам учета.
	/// </summary>
	public class SlStockItemDetailByAccountCollection
	{
		/// <summary>
		/// Типы фильтров.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Все.
			/// </summary>
			All = 0
		}

		/// <summary>
		/// Загружает коллекцию.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <returns>Коллекция загруженных позиций.</returns>
		public static IEnumerable<SlStockItemDetailByAccount> Load(SlObjectCollectionDescriptor descriptor)
		{
			// A failed load returns null rather than an empty list, and RowCount is set to zero.
			var collection = new StockItemDetailByAccountCollection();

			SetLoadParameters(descriptor, collection);

			var result = collection.Load();

			descriptor.RowCount = result ? collection.RowCount : 0;

			if (result)
			{
				return FillList(collection);
			}

			return null;
		}

		/// <summary>
		/// Загружает коллекцию с указанным фильтром.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <param name="filter">Фильтр.</param>
		/// <param name="args">Аргументы.</param>
		/// <returns>Загруженная коллекция.</returns>
		public static IEnumerable<SlStockItemDetailByAccount> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter and args go unchanged to StockItemDetailByAccountCollection and must suit
			// the filter given.
			var collection = new StockItemDetailByAccountCollection((StockItemDetailByAccountCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);

			var result = collection.Load();

			descriptor.RowCount = result ? collection.RowCount : 0;

			if (result)
			{
				return FillList(collection);
			}

			return null;
		}

		/// <summary>
		/// Загружает следующую страницу относительно указанной в параметре.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <returns>Элементы коллекции.</returns>
		public static IEnumerable<SlStockItemDetailByAccount> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockItemDetailByAccountCollection();

			SetLoadParameters(descriptor, collection);

			// The descriptor's PageNumber is the page to move from; it is then overwritten with
			// the collection's PageNumber.
			var result = collection.NextPage(true);

			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

			if (result)
			{
				return FillList(collection);
			}

			return null;
		}

		/// <summary>
		/// Загружает предыдущую страницу относительно указанной в параметре.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <returns>Элементы коллекции.</returns>
		public static IEnumerable<SlStockItemDetailByAccount> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockItemDetailByAccountCollection();

			SetLoadParameters(descriptor, collection);

			// Same in-and-out use of PageNumber as NextPage.
			var result = collection.PreviousPage(true);

			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

			if (result)
			{
				return FillList(collection);
			}

			return null;
		}

		/// <summary>
		/// Получает данные в виде DataTable.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <returns>Данные в виде DataTable.</returns>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockItemDetailByAccountCollection();

			SetLoadParameters(descriptor, collection);

			var result = collection.Load();

			descriptor.RowCount = result ? collection.RowCount : 0;
			// PageNumber is written back even when the load fails.
			descriptor.PageNumber = collection.PageNumber;

			if (result)
			{
				return collection.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Добавляет детали складских позиций по счетам и точкам учета в коллекцию.
		/// </summary>
		/// <param name="itemCollection">Коллекция, в которую добавляются детали складских позиций по счетам и точкам учета.</param>
		/// <param name="orderItems">Детали складских позиций по счетам и точкам учета для добавления.</param>
		/// <param name="clear">Значение, определяющее, нужно ли очищать коллекцию.</param>
		internal static void AddItems(StockItemDetailByAccountCollection itemCollection, IEnumerable<SlStockItemDetailByAccount> orderItems, bool clear)
		{
			// A collection created here is not returned, so items added to it are lost to the
			// caller.
			if (itemCollection == null)
			{
				itemCollection = new StockItemDetailByAccountCollection();
			}

			if (clear)
			{
				itemCollection.Clear();
			}

			// Throws on null orderItems; an empty sequence adds nothing.
			foreach (var item in orderItems)
			{
				itemCollection.Add(item);
			}
		}

		/// <summary>
		/// Устанавливает параметры для загрузки коллекции из базы данных.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <param name="items">Коллекция.</param>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockItemDetailByAccountCollection items)
		{
			// The order, direction, page and page size must all be set before Load or paging runs.
			items.OrderBy = descriptor.OrderBy;
			items.OrderDirection = descriptor.OrderDirection;
			items.PageNumber = descriptor.PageNumber;
			items.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Заполняет список из коллекции.
		/// </summary>
		/// <param name="items">Коллекция.</param>
		/// <returns>Заполненный список.</returns>
		internal static IEnumerable<SlStockItemDetailByAccount> FillList(StockItemDetailByAccountCollection items)
		{
			var result = new List<SlStockItemDetailByAccount>();

			// Unlike FillList in the other collections, a null collection gives an empty list here
			// rather than an exception.
			if (items != null)
			{
				foreach (var objInstance in items)
				{
					// Throws InvalidCastException if an element is not an
					// SlStockItemDetailByAccount.
					result.Add((SlStockItemDetailByAccount)objInstance);
				}
			}

			return result;
		}
	}
}
