/*
 * Maps one row of the stockroom link table that joins a stock item distribution to a requisition
 * item distribution. Read-only quantity, batch and location section values sit beside the two link
 * ids. A caller picks how to find the row before calling Load: by id through the second
 * constructor, or by a Filter and its single argument through the third. Load then routes to the
 * base primary-key load or to a named filtered load. Update checks rights, stores the caller's
 * change text as the audit message, and reports the outcome as a ValidationResult with localized
 * messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Links a stock distribution to the requisition line distribution it served.
    /// </summary>
    [Table("stockroom.StockItemStockRequisitionItemDistribution")]
    public class StockItemStockRequisitionItemDistribution : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Names of the filtered lookups passed to the base Load overload, one for each Filter
        /// member.
        /// </summary>
        private const string BY_STOCK_REQUISITION_DISTRIBUTION_FILTER = "ByStockRequisitionDistribution";
        private const string BY_ITEM_DISTRIBUTION_FILTER = "ByItemDistribution";

        #endregion

        #region Fields

        /// <summary>
        /// Zero means no id was given, which makes Load fall back to the filter and its arguments.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// The VirtualColumn fields have getters only, so callers can set just the two
        /// Column-mapped link ids.
        /// </summary>
        [VirtualColumn("AvailableQuantity")]
        private decimal availableQuantity;
        [VirtualColumn("BatchExpirationDate")]
        private DateTime? batchExpirationDate;
        [VirtualColumn("BatchIdentifier")]
        private string batchIdentifier;
        [VirtualColumn("BookedQuantity")]
        private decimal bookedQuantity;
        [VirtualColumn("LocationSectionId")]
        private int locationSectionId;
        [VirtualColumn("Quantity")]
        private decimal quantity;
        [Column("StockItemDistributionId")]
        private int stockItemDistributionId;
        [Column("StockRequisitionItemDistributionId")]
        private int stockRequisitionItemDistributionId;
        /// <summary>
        /// Set only by the filter constructor and read by Load when id is zero; args must then hold
        /// exactly one value or Load throws.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public StockItemStockRequisitionItemDistribution()
        {
        }

        public StockItemStockRequisitionItemDistribution(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// For lookups without an id: for example, constructing with Filter.ByItemDistribution and
        /// 42 and then calling Load queries the ByItemDistribution lookup with ItemDistribution =
        /// 42.
        /// </summary>
        public StockItemStockRequisitionItemDistribution(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public decimal AvailableQuantity => availableQuantity;

        public DateTime? BatchExpirationDate => batchExpirationDate;

        public string BatchIdentifier => batchIdentifier;

        public decimal BookedQuantity => bookedQuantity;

        public int LocationSectionId => locationSectionId;

        public decimal Quantity => quantity;

        public int StockItemDistributionId
        {
            get { return stockItemDistributionId; }
            set { stockItemDistributionId = value; }
        }

        public int StockRequisitionItemDistributionId
        {
            get { return stockRequisitionItemDistributionId; }
            set { stockRequisitionItemDistributionId = value; }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            // Reached only with id 0, so args must have been supplied by the filter constructor;
            // the other constructors leave it unset.
            switch (filter)
            {
                case Filter.ByStockRequisitionDistribution:
                    // Each lookup takes exactly one argument; zero or two arguments throw with the
                    // base class's wrong-number message instead of running a query.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_STOCK_REQUISITION_DISTRIBUTION_FILTER, new KeyValuePair<string, object>("StockRequisitionDistribution", args[0]));
                case Filter.ByItemDistribution:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_ITEM_DISTRIBUTION_FILTER, new KeyValuePair<string, object>("ItemDistribution", args[0]));
            }

            // A filter value outside the enum ends here with false, and no lookup is attempted.
            return false;
        }

        /// <summary>
        /// Updates the row; the caller's description of what changed becomes the audit message.
        /// </summary>
        public ValidationResult Update(string changes, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Missing update rights end here with the no-permissions message and the Error result.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemStockRequisitionItemDistribution_NoPermissions_Message"));
                return ValidationResult.Error;
            }

            // Set before saving, so the change text is in place when Update runs.
            AuditMessage = changes;

            // A false return and a thrown exception both end in the same edit-error message; only
            // the exception is logged.
            try
            {
                if (Update())
                {
                    return ValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemStockRequisitionItemDistribution_EditError_Message"));
            return ValidationResult.Error;
        }

        #endregion

        public enum Filter
        {
            ByStockRequisitionDistribution,
            ByItemDistribution
        }

        /// <summary>
        /// NoPermissions is an alias with the same value as NoPermission, so either name compares
        /// equal.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
