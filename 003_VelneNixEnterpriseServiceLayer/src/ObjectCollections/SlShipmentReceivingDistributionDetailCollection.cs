namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	using System.Collections.Generic;

	using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
	using VelneNix.Enterprise.ServiceLayer.Objects;
	using VelneNix.Shared.BusinessLayer.DAL.Base;
	using VelneNix.Shared.ServiceLayer.Descriptors;

	/// <summary>
	/// Детали распределения партий поступления.
	/// </summary>
	public static class SlShipmentReceivingDistributionDetailCollection
	{
		/// <summary>
		/// Идентификаторов элементов.
		/// </summary>
		public const string ORDER_BY_ID = "id";

		/// <summary>
		/// Номер приёмки.
		/// </summary>
		public const string ORDER_BY_ReceivingNumber = "receivingnumber";
	    
		/// <summary>
		/// Типы фильтров.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Все.
			/// </summary>
			All = 0,

			/// <summary>
			/// По распределению партии поступления.
			/// </summary>
			ByShipmentReceivingDistribution,

			/// <summary>
			/// По партии поступления.
			/// </summary>
			ByShipmentReceiving
		}

		/// <summary>
		/// Загружает коллекцию.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <returns>Детали распределения партий поступления.</returns>
		public static IEnumerable<SlShipmentReceivingDistributionDetail> Load(SlObjectCollectionDescriptor descriptor)
		{
			// Each call builds a fresh business collection, so no state carries over between calls
			// except through the descriptor.
			var collection = new ShipmentReceivingDistributionDetailCollection();

			SetLoadParameters(descriptor, collection);

			var result = collection.Load();

			// RowCount is reset to zero on a failed load so the caller never keeps a count from an
			// earlier request.
			descriptor.RowCount = result ? collection.RowCount : 0;
			
			// A failed load yields null rather than an empty list, so callers must check for null
			// before enumerating.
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
		public static IEnumerable<SlShipmentReceivingDistributionDetail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter and its args go straight to the business collection; their number and
			// types must match what that filter expects.
			var collection = new ShipmentReceivingDistributionDetailCollection((ShipmentReceivingDistributionDetailCollection.Filter)filter, args);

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
		/// <returns>Детали распределения партий поступления.</returns>
		public static IEnumerable<SlShipmentReceivingDistributionDetail> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new ShipmentReceivingDistributionDetailCollection();

			SetLoadParameters(descriptor, collection);

			// The page to move from is the descriptor's PageNumber, so it must hold the current
			// page before the call.
			var result = collection.NextPage(true);

			descriptor.RowCount = result ? collection.RowCount : 0;
			// PageNumber is copied back even when the move fails, so the descriptor reflects
			// whatever page the collection settled on.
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
		/// <returns>Детали распределения партий поступления.</returns>
		public static IEnumerable<SlShipmentReceivingDistributionDetail> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new ShipmentReceivingDistributionDetailCollection();

			SetLoadParameters(descriptor, collection);

			// Same contract as NextPage: the descriptor's PageNumber is the starting point and is
			// overwritten with the collection's page afterwards.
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
			var collection = new ShipmentReceivingDistributionDetailCollection();

			SetLoadParameters(descriptor, collection);

			var result = collection.Load();

			descriptor.RowCount = result ? collection.RowCount : 0;
			// Unlike Load, this also writes PageNumber back, so a caller switching between list
			// and table views sees the page the collection used.
			descriptor.PageNumber = collection.PageNumber;

			if (result)
			{
				return collection.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Добавляет детали распределения партий поступления в коллекцию.
		/// </summary>
		/// <param name="itemsCollection">Коллекция, в которую добавляются детали распределения партий поступления.</param>
		/// <param name="items">Детали распределения партий поступления для добавления.</param>
		/// <param name="clear">Значение, определяющее, нужно ли очищать коллекцию.</param>
		public static void AddItems(ShipmentReceivingDistributionDetailCollection itemsCollection, IEnumerable<SlShipmentReceivingDistributionDetail> items, bool clear)
		{
			// A new collection made here is local only; the caller's reference stays null and the
			// added items are not visible to it.
			if (itemsCollection == null)
			{
				itemsCollection = new ShipmentReceivingDistributionDetailCollection();
			}

			if (clear)
			{
				itemsCollection.Clear();
			}

			// A null items argument throws here; an empty sequence leaves the collection unchanged
			// apart from any clearing.
			foreach (var item in items)
			{
				itemsCollection.Add(item);
			}
		}

		/// <summary>
		/// Заполняет список из коллекции.
		/// </summary>
		/// <param name="collection">Коллекция.</param>
		/// <returns>Заполненный список с загруженными деталями распределения партий поступления.</returns>
		public static IEnumerable<SlShipmentReceivingDistributionDetail> FillList(ShipmentReceivingDistributionDetailCollection collection)
		{
			// A new list is returned on every call, so callers may modify it without touching the
			// collection.
			var result = new List<SlShipmentReceivingDistributionDetail>();

			foreach (var objInstance in collection)
			{
				// The cast assumes every element of the collection is an
				// SlShipmentReceivingDistributionDetail; any other element type throws
				// InvalidCastException.
				var newInstance = (SlShipmentReceivingDistributionDetail)objInstance;

				result.Add(newInstance);
			}

			return result;
		}

		/// <summary>
		/// Устанавливает параметры для загрузки коллекции из базы данных.
		/// </summary>
		/// <param name="descriptor">Дескриптор.</param>
		/// <param name="collection">Коллекция.</param>
	    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShipmentReceivingDistributionDetailCollection collection)
	    {
		    // All four paging and sorting settings must be set before Load, NextPage or
		    // PreviousPage, because those calls read them.
		    collection.OrderBy = descriptor.OrderBy;
		    collection.OrderDirection = descriptor.OrderDirection;
		    collection.PageNumber = descriptor.PageNumber;
		    collection.RowsPerPage = descriptor.RowsPerPage;
	    }
	}
}
