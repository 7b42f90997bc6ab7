/*
 * Wraps a business-layer StockRequisitionItemDistribution, forwarding every property to Target. It
 * holds a quantity for one requisition item and an optional location section, plus batch and
 * account details. It also manages the child distribution-detail collection, creating it on demand
 * when adding and reloading it only on request for records with an Id. Create, Update and Archive
 * delegate to the business object and map the outcome into the nested ValidationResult enum, whose
 * members include uniqueness and negative-quantity failures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockRequisitionItemDistribution : SlAuditBase<StockRequisitionItemDistribution>
    {
        #region properties

        public int Id { get => Target.Id; }

        [Required]
        public int StockRequisitionItemId
        {
            get => Target.StockRequisitionItemId;
            set => Target.StockRequisitionItemId = value;
        }

        public int? LocationSectionId
        {
            get => Target.LocationSectionId;
            set => Target.LocationSectionId = value;
        }

        /// <summary>
        /// The annotations mark the quantity as required and bounded between 0 and int.MaxValue, so
        /// a data-annotation validator rejects a negative amount such as -1.
        /// </summary>
        [Required]
        [Range(0, int.MaxValue)]
        public decimal Quantity
        {
            get => Target.Quantity;
            set => Target.Quantity = value;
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

        public string LocationSectionName
        {
            get => Target.LocationSectionName;
            set => Target.LocationSectionName = value;
        }

        public string BatchIdentifier
        {
            get => Target.BatchIdentifier;
            set => Target.BatchIdentifier = value;
        }

        public DateTime? BatchExpirationDate
        {
            get => Target.BatchExpirationDate;
            set => Target.BatchExpirationDate = value;
        }

        public string BatchComment
        {
            get => Target.BatchComment;
            set => Target.BatchComment = value;
        }

        public int ItemAccountId
        {
            get => Target.ItemAccountId;
            set => Target.ItemAccountId = value;
        }

        public string ItemAccountName
        {
            get => Target.ItemAccountName;
            set => Target.ItemAccountName = value;
        }

        public SlStockItemStockRequisitionItemDistribution StockItemDistribution
        {
            // The getter and setter rely on implicit conversion between the business and service
            // distribution types.
            get => Target.StockItemDistribution;
            set => Target.StockItemDistribution = value;
        }

        #endregion

        #region relations

        public IEnumerable<SlStockRequisitionItemDistributionDetail> GetStockRequisitionItemDistributionDetails(bool reload = false)
        {
            // Every path wraps the current DistributionDetails through FillList; the only
            // difference is whether Load runs first. With Id 0, no Load is attempted, whatever
            // reload says, and the in-memory details are returned as they are.
            if (Target.Id == 0)
                return SlStockRequisitionItemDistributionDetailCollection.FillList(Target.DistributionDetails);

            // Without reload, the details already held are returned; for example, Id 12 with
            // reload false does not touch storage.
            if (!reload)
                return SlStockRequisitionItemDistributionDetailCollection.FillList(Target.DistributionDetails);

            // Load runs only for Id not 0 with reload true, and its return value does not change
            // what is returned, since both branches wrap the same collection.
            if (Target.DistributionDetails.Load())
                return SlStockRequisitionItemDistributionDetailCollection.FillList(Target.DistributionDetails);

            return SlStockRequisitionItemDistributionDetailCollection.FillList(Target.DistributionDetails);
        }

        public void AddStockRequisitionItemDistributionDetails(IEnumerable<SlStockRequisitionItemDistributionDetail> items,
            bool clear = false)
        {
            // Creates the collection on first use, so adding works on a record built without
            // children; the clear flag is passed on to the collection helper.
            Target.DistributionDetails ??= new();
            SlStockRequisitionItemDistributionDetailCollection.AddItems(Target.DistributionDetails, items, clear);
        }

        public void AddStockRequisitionItemDistributionDetail(SlStockRequisitionItemDistributionDetail item)
        {
            Target.DistributionDetails ??= new();
            Target.DistributionDetails.Add(item);
        }

        public void RemoveStockRequisitionItemDistributionDetail(SlStockRequisitionItemDistributionDetail item)
        {
            // Removing when no collection exists does nothing.
            Target.DistributionDetails?.Remove(item);
        }

        #endregion

        #region constructors

        public SlStockRequisitionItemDistribution()
        {
        }

        public SlStockRequisitionItemDistribution(int id) : base(id)
        {
        }

        public SlStockRequisitionItemDistribution(StockRequisitionItemDistribution stockItemDistribution)
            : base(stockItemDistribution)
        {
        }

        #endregion

        #region actions

        /// <summary>
        /// Create Stock Requisition Item Distribution
        /// </summary>
        /// <param name="validationMessages">List of validation messages that occured during user property validation</param>
        /// <returns>Validation result of the save</returns>
        public ValidationResult Create(out List<string> validationMessages)
        {
            // Create, Update and Archive each map the business result through EnumMap.ByName and
            // take the messages straight from the business call.
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Update Stock Requisition Item Distribution
        /// </summary>
        /// <param name="validationMessages">List of validation messages that occured during user property validation</param>
        /// <returns>Validation result of the save</returns>
        public ValidationResult Update(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
        }

        /// <summary>
        /// Archive Stock Requisition Item Distribution
        /// </summary>
        /// <param name="validationMessages">List of validation messages that occured during user property validation</param>
        /// <returns>Validation result of the save</returns>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
        }

        #endregion

        #region operators

        public static implicit operator StockRequisitionItemDistribution(SlStockRequisitionItemDistribution slObject)
        {
            // Unwrapping a null wrapper yields null.
            return slObject?.Target;
        }

        public static implicit operator SlStockRequisitionItemDistribution(StockRequisitionItemDistribution blObject)
        {
            // A null business object converts to a null wrapper; anything else gets a new wrapper.
            return blObject == null ? null : new SlStockRequisitionItemDistribution(blObject);
        }

        #endregion

        #region subtypes

        public enum DistributionType
        {
            Delivery,
            Supply,
            Unbook
        }

        public enum ValidationResult
        {
            NoPermission,
            StockRequisitionItemAndLocationSectionNotUnique,
            QtyLessThanZero,
            Error,
            Success
        }
        #endregion
    }
}
