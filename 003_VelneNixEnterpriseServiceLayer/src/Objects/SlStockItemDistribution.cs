/*
 * Wraps a StockItemDistribution business object so the service layer can read and write its stock,
 * quantity, batch and location-section fields, which all pass straight through to Target.
 * Distribution details are exposed as service-layer wrappers built from
 * Target.DistributionDetails, and new details can be added to that collection. Create, Update and
 * Archive hand the work to Target and translate its validation result into this class's
 * ValidationResult. Implicit conversions let the wrapper and the business object be used
 * interchangeably.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects;

public class SlStockItemDistribution : SlAuditBase<StockItemDistribution>
{
	public int Id => Target.Id;

	[Required]
	public int StockItemId
	{
		get => Target.StockItemId;
		set => Target.StockItemId = value;
	}

	public int? LocationSectionId
	{
		get => Target.LocationSectionId;
		set => Target.LocationSectionId = value;
	}

	/// <summary>
	/// DataAnnotations checks the decimal against integer bounds, so a quantity of -1 fails
	/// validation while 0 or 12.5 passes.
	/// </summary>
	[Required]
	[Range(0, int.MaxValue)]
	public decimal Quantity
	{
		get => Target.Quantity;
		set => Target.Quantity = value;
	}

	public decimal BookedQuantity
	{
		get => Target.BookedQuantity;
		set => Target.BookedQuantity = value;
	}

	public string ItemName
	{
		get => Target.ItemName;
		set => Target.ItemName = value;
	}

	public string ItemCode
	{
		get => Target.ItemCode;
		set => Target.ItemCode = value;
	}

	public bool ItemHasIdentifier
	{
		get => Target.ItemHasIdentifier;
		set => Target.ItemHasIdentifier = value;
	}

	public bool ItemHasExpirationDate
	{
		get => Target.ItemHasExpirationDate;
		set => Target.ItemHasExpirationDate = value;
	}

	public bool ItemHasServiceDate
	{
		get => Target.ItemHasServiceDate;
		set => Target.ItemHasServiceDate = value;
	}

	public string LocationSectionName
	{
		get => Target.LocationSectionName;
		set => Target.LocationSectionName = value;
	}

	public int? StockItemBatchId
	{
		get => Target.StockItemBatchId;
		set => Target.StockItemBatchId = value;
	}

	public int? StockItemDistributionParentId
	{
		get => Target.StockItemDistributionParentId;
		set => Target.StockItemDistributionParentId = value;
	}

	public decimal? BaseUOMQuantity
	{
		get => Target.BaseUOMQuantity;
		set => Target.BaseUOMQuantity = value;
	}

	public decimal? BaseUOMBookedQuantity
	{
		get => Target.BaseUOMBookedQuantity;
		set => Target.BaseUOMBookedQuantity = value;
	}

	public int? BaseUOMId
	{
		get => Target.BaseUOMId;
		set => Target.BaseUOMId = value;
	}

	public int ItemAccountId
	{
		get => Target.ItemAccountId;
		set => Target.ItemAccountId = value;
	}

	public string BatchIdentifier => Target.BatchIdentifier;
	public DateTime? BatchExpirationDate => Target.BatchExpirationDate;

	public enum Filter
	{
		ByStockItemAndLocationSection,
		ByItemAndLocationSection
	}

	/// <summary>
	/// Each call builds a fresh list of wrappers over the current contents of
	/// Target.DistributionDetails, so changes made to the returned wrappers affect the underlying
	/// detail objects.
	/// </summary>
	public IEnumerable<SlStockItemDistributionDetail> GetStockItemDistributionDetails(bool reload = false)
	{
		// With an Id of 0 the details are wrapped exactly as they are held in memory, and no Load
		// call is made.
		if (Target.Id == 0)
		{
			return ObjectCollections.SlStockItemDistributionDetailCollection.FillList(Target.DistributionDetails);
		}

		// Because && short-circuits, Load runs only when reload is true; with reload false the
		// details already held by Target are wrapped as they stand.
		return reload && !Target.DistributionDetails.Load()
			? ObjectCollections.SlStockItemDistributionDetailCollection.FillList(Target.DistributionDetails)
			: ObjectCollections.SlStockItemDistributionDetailCollection.FillList(Target.DistributionDetails);
	}

	public void AddStockItemDistributionDetails(
		IEnumerable<SlStockItemDistributionDetail> items,
		bool clear = false
	)
	{
		// Creating the collection on first use lets details be attached before any have been
		// loaded.
		Target.DistributionDetails ??= new BusinessLayer.ObjectCollections.StockItemDistributionDetailCollection();
		// The clear flag is passed on unchanged to AddItems.
		ObjectCollections.SlStockItemDistributionDetailCollection.AddItems(Target.DistributionDetails, items, clear);
	}

	public void AddStockItemDistributionDetail(SlStockItemDistributionDetail item)
	{
		Target.DistributionDetails ??= new BusinessLayer.ObjectCollections.StockItemDistributionDetailCollection();
		Target.DistributionDetails.Add(item);
	}

	public SlStockItemDistribution()
	{
	}

	public SlStockItemDistribution(int id) : base(id)
	{
	}

	public SlStockItemDistribution(StockItemDistribution stockItemDistribution) : base(stockItemDistribution)
	{
	}

	/// <summary>
	/// The filter is cast by numeric value, so Filter must list its members in the same order as
	/// StockItemDistribution.Filter. The args are passed through unchanged to the
	/// StockItemDistribution constructor.
	/// </summary>
	public SlStockItemDistribution(Filter filter, params object[] args)
	{
		targetEntity = new StockItemDistribution((StockItemDistribution.Filter)filter, args);
	}

	public enum ValidationResult
	{
		NoPermission,
		StockItemAndLocationSectionNotUnique,
		QtyLessThanZero,
		Error,
		Success
	}

	/// <summary>
	/// The business-layer result is converted through EnumMap.ByName, so Target's result values
	/// must line up with the members of this ValidationResult.
	/// </summary>
	public ValidationResult Create(out List<string> validationMessages)
	{
		return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
	}

	public ValidationResult Update(out List<string> validationMessages)
	{
		return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
	}

	public ValidationResult Archive(out List<string> validationMessages)
	{
		return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
	}

	public static implicit operator StockItemDistribution(
		SlStockItemDistribution slObject
	)
	{
		return slObject?.Target;
	}

	public static implicit operator SlStockItemDistribution(
		StockItemDistribution blObject
	)
	{
		// A null business object gives null rather than an empty wrapper. Any other value is
		// wrapped in a new instance on every conversion, so two conversions of one object give two
		// distinct wrappers.
		return blObject == null
			? null
			: new SlStockItemDistribution(blObject);
	}
}
