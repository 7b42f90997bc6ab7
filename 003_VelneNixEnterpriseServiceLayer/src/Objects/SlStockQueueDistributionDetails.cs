/*
 * Wraps a business-layer StockQueueDistributionDetails, which ties a stock queue distribution to
 * one stock item instance info record and carries a system comment. Properties read and write
 * straight through the entity held in Target. As with SlStockQueueDistribution, only Create is
 * supported; Update and Archive throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockQueueDistributionDetails : SlObject<StockQueueDistributionDetails>
    {
        #region Properties

        public int Id { get { return Target.Id; } set { Target.Id = value; } }

        /// <summary>
        /// Both link ids are plain values stored as given; this class does no lookup on them.
        /// </summary>
        public int StockQueueDistributionId
        {
            get { return Target.StockQueueDistributionId; }
            set { Target.StockQueueDistributionId = value; }
        }

        public int StockItemInstanceInfoId
        {
            get { return Target.StockItemInstanceInfoId; }
            set { Target.StockItemInstanceInfoId = value; }
        }

        public string EventSystemComment
        {
            get { return Target.EventSystemComment; }
            set { Target.EventSystemComment = value; }
        }

        #endregion

        #region Constructors

        public SlStockQueueDistributionDetails() { }

        public SlStockQueueDistributionDetails(int id) : base(id) { }

        public SlStockQueueDistributionDetails(StockQueueDistributionDetails stockQueueDistributionDetails) : base(stockQueueDistributionDetails) { }

        #endregion

        #region Enums
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Hides the base Create; EnumMap.ByName maps the entity's result into the local
        /// ValidationResult.
        /// </summary>
        public new ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Always throws; since new only hides the base member, a call through a base-class
        /// reference goes to the base Update instead.
        /// </summary>
        public new ValidationResult Update(out List<string> validationMessages)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always throws, so these detail rows cannot be archived through this wrapper.
        /// </summary>
        public new ValidationResult Archive(out List<string> validationMessages)
        {
            throw new NotSupportedException();
        }



        #endregion

        #region Impicit

        /// <summary>
        /// Unwrapping returns the held entity itself.
        /// </summary>
        public static implicit operator StockQueueDistributionDetails(SlStockQueueDistributionDetails slObject) { return slObject == null ? null : slObject.Target; }

        /// <summary>
        /// Null stays null; any other entity is wrapped in a new SlStockQueueDistributionDetails.
        /// </summary>
        public static implicit operator SlStockQueueDistributionDetails(StockQueueDistributionDetails blObject) { return blObject == null ? null : new SlStockQueueDistributionDetails(blObject); }

        #endregion
    }
}
