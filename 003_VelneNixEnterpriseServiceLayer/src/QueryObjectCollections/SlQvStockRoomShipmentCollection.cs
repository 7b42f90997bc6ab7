using System;
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using static VelneNix.Enterprise.ServiceLayer.Objects.SlShipment;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	/// <summary>
	/// Service-layer loader for stock-room shipments filtered by delivery provider and an optional
	/// date range. Unlike the other collections it can also step pages and return a DataTable.
	/// </summary>
	public static class SlQvStockRoomShipmentCollection
	{
		/// <summary>
		/// The sort keys carry a table alias prefix, unlike the plain names used by the other
		/// collections.
		/// </summary>
		public const string ORDER_BY_SHIPMENT_NUMBER	= "O.ShipmentNumber";
		public const string ORDER_BY_SHIPMENT_DATE	= "O.ShipmentDate";

		/// <summary>
		/// A null date bound is passed through as-is to the query constructor.
		/// </summary>
		public static IEnumerable<SlQvStockRoomShipment> Load(SlObjectCollectionDescriptor descriptor, ShipmentDeliveryProvider shippedWith, DateTime? shipmentDateFrom, DateTime? shipmentDateTo)
		{
			QvStockRoomShipmentCollection shipments = new QvStockRoomShipmentCollection(shippedWith, shipmentDateFrom, shipmentDateTo);
			SetLoadParameters(descriptor, shipments);
			bool isLoaded = shipments.Load();
			descriptor.RowCount = isLoaded ? shipments.RowCount : 0;
			if (isLoaded)
			{
				return FillList(shipments);
			}
			else return null;
		}

		/// <summary>
		/// The page number set from the descriptor is the starting point, and NextPage moves from
		/// it. The resulting page is written back so the caller's next request continues from
		/// there.
		/// </summary>
		public static IEnumerable<SlQvStockRoomShipment> NextPage(SlObjectCollectionDescriptor descriptor, ShipmentDeliveryProvider shippedWith, DateTime? shipmentDateFrom, DateTime? shipmentDateTo)
		{
			QvStockRoomShipmentCollection shipments = new QvStockRoomShipmentCollection(shippedWith, shipmentDateFrom, shipmentDateTo);
			SetLoadParameters(descriptor, shipments);
			bool isLoaded = shipments.NextPage(true);
			descriptor.RowCount = isLoaded ? shipments.RowCount : 0;
			// PageNumber is copied back even when loading fails, so the descriptor reflects
			// whatever page the collection ended on.
			descriptor.PageNumber = shipments.PageNumber;
			if (isLoaded)
			{
				return FillList(shipments);
			}
			else return null;
		}

		/// <summary>
		/// Mirror of NextPage, stepping back one page from the descriptor's current page.
		/// </summary>
		public static IEnumerable<SlQvStockRoomShipment> PreviousPage(SlObjectCollectionDescriptor descriptor, ShipmentDeliveryProvider shippedWith, DateTime? shipmentDateFrom, DateTime? shipmentDateTo)
        {
			QvStockRoomShipmentCollection shipments = new QvStockRoomShipmentCollection(shippedWith, shipmentDateFrom, shipmentDateTo);
			SetLoadParameters(descriptor, shipments);
			bool isLoaded = shipments.PreviousPage(true);
			descriptor.RowCount = isLoaded ? shipments.RowCount : 0;
			descriptor.PageNumber = shipments.PageNumber;
			if (isLoaded)
			{
				return FillList(shipments);
			}
			else return null;
		}

		/// <summary>
		/// Loads the current page and returns it as a DataTable instead of a list, or null on
		/// failure. It also writes the page number back like the paging methods.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, ShipmentDeliveryProvider shippedWith, DateTime? shipmentDateFrom, DateTime? shipmentDateTo)
        {
			QvStockRoomShipmentCollection shipments = new QvStockRoomShipmentCollection(shippedWith, shipmentDateFrom, shipmentDateTo);
			SetLoadParameters(descriptor, shipments);
			bool isLoaded = shipments.Load();
			descriptor.RowCount = isLoaded ? shipments.RowCount : 0;
			descriptor.PageNumber = shipments.PageNumber;
			if (isLoaded)
			{
				return shipments.ConvertToDataTable();
			}
			else return null;
		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvStockRoomShipmentCollection shipments)
		{
			shipments.OrderBy = descriptor.OrderBy;
			shipments.OrderDirection = descriptor.OrderDirection;
			shipments.PageNumber = descriptor.PageNumber;
			shipments.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvStockRoomShipment> FillList(QvStockRoomShipmentCollection shipments)
		{
			List<SlQvStockRoomShipment> shipmentsList = new List<SlQvStockRoomShipment>();
			foreach (QvStockRoomShipment shipment in shipments)
            {
				shipmentsList.Add(shipment);
            }
			return shipmentsList;
		}
	}
}
