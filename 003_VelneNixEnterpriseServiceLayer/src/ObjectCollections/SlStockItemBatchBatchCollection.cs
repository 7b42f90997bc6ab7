namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	using System.Collections.Generic;
	using System.Data;

	using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
	using VelneNix.Enterprise.ServiceLayer.Objects;
	using VelneNix.Shared.BusinessLayer.DAL.Base;
	using VelneNix.Shared.ServiceLayer.Descriptors;

	/// <summary>
	/// Партии товара.
	/// </summary>
	public static class SlStockItemBatchBatchCollection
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
		/// <returns>Партии товара.</returns>
		public static IEnumerable<SlStockItemBatch> Load(SlObjectCollectionDescriptor descriptor)
		{
			// Each call starts from a fresh StockItemBatchCollection, so only the descriptor
			// carries state between page requests.
			var collection = new StockItemBatchCollection();

			SetLoadParameters(descriptor, collection);

			var result = collection.Load();

			// A failed load sets RowCount to zero and returns null instead of an empty list.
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
		public static IEnumerable<SlStockItemBatch> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter and args go unchanged to StockItemBatchCollection; only Filter.All is
			// declared in this type.
			var collection = new StockItemBatchCollection((StockItemBatchCollection.Filter)filter, args);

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
		/// <returns>Партии товара.</returns>
		public static IEnumerable<SlStockItemBatch> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockItemBatchCollection();

			SetLoadParameters(descriptor, collection);

			// The move starts from the descriptor's PageNumber, which is replaced afterwards with
			// the collection's page even on failure.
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
		/// <returns>Партии товара.</returns>
		public static IEnumerable<SlStockItemBatch> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockItemBatchCollection();

			SetLoadParameters(descriptor, collection);

			// Works like NextPage, but in the other direction; the descriptor's PageNumber is both
			// input and output.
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
		public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockItemBatchCollection();

			SetLoadParameters(descriptor, collection);

			var result = collection.Load();

			descriptor.RowCount = result ? collection.RowCount : 0;
			// PageNumber is written back here too, unlike in Load, so table and list callers see
			// the same page.
			descriptor.PageNumber = collection.PageNumber;

			if (result)
			{
				return collection.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Заполняет список из коллекции.
		/// </summary>
		/// <param name="collection">Коллекция.</param>
		/// <returns>Заполненный список с загруженными партиями товара.</returns>
		public static IEnumerable<SlStockItemBatch> FillList(StockItemBatchCollection collection)
		{
			var result = new List<SlStockItemBatch>();

			foreach (var objInstance in collection)
			{
				// The cast throws InvalidCastException if the collection holds anything other than
				// SlStockItemBatch.
				var newInstance = (SlStockItemBatch)objInstance;

				result.Add(newInstance);
			}

			return result;
		}


		/// <summary>
		/// Устанавливает параметры для загрузки коллекции из базы данных.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <param name="collection">Коллекция.</param>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockItemBatchCollection collection)
		{
			// These settings must be in place before the load or page call, which reads them.
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}
	}
}
