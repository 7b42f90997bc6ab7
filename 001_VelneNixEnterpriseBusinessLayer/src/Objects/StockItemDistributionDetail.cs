/*
 * Represents one row of stockroom.StockItemDistributionDetail, linking a stock item distribution
 * to one stock item instance, with active, deleted and shipped flags. It also acts as an attribute
 * container: the container definition is looked up by the runtime type name, and the attribute
 * collection is created only while that definition is active. The linked instance record is built
 * lazily from its stored id. Update saves the row in a new transaction after a permission check
 * and reports a ValidationResult with localized messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One identified instance within a stock item's distribution.
    /// </summary>
    [Table("stockroom.StockItemDistributionDetail")]
    public class StockItemDistributionDetail : PersistentEntity, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Has no column mapping; it is created on the first read of Attributes while the container
        /// definition is active.
        /// </summary>
        private ShAttributeCollection attributes;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("IsShipped")]
        private bool isShipped;
        [Column("StockItemDistributionId")]
        private int stockItemDistributionId;
        /// <summary>
        /// Cached instance object, kept in step with stockItemInstanceInfoId by the
        /// StockItemInstanceInfo setter.
        /// </summary>
        private StockItemInstanceInfo stockItemInstanceInfo;
        [Column("StockItemInstanceInfoId")]
        private int stockItemInstanceInfoId;

        #endregion

        #region Constructors

        public StockItemDistributionDetail()
        {
        }

        /// <summary>
        /// Sets the key only; this class has no filter constructor, so the id is the only lookup it
        /// sets up.
        /// </summary>
        public StockItemDistributionDetail(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    // Built with this container and a null second argument. Once created, it is
                    // cached and returned on later reads without checking the definition again.
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // The null-conditional call makes this do nothing while Attributes is null, which is
            // the case when the container definition is inactive and no collection was built.
            Attributes?.Load(loadValues);
        }

        /// <summary>
        /// Evaluated on every access using GetType().FullName, so a derived class would look up the
        /// container under its own type name.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public bool IsShipped
        {
            get { return isShipped; }
            set { isShipped = value; }
        }

        public int StockItemDistributionId
        {
            get { return stockItemDistributionId; }
            set { stockItemDistributionId = value; }
        }

        public StockItemInstanceInfo StockItemInstanceInfo
        {
            get
            {
                // Built from the stored id only when no object is cached and the id is nonzero;
                // with an id of 0 and nothing cached, the getter returns null.
                if (stockItemInstanceInfo == null && stockItemInstanceInfoId != 0)
                {
                    stockItemInstanceInfo = new StockItemInstanceInfo(stockItemInstanceInfoId);
                }

                return stockItemInstanceInfo;
            }
            set
            {
                // Assigning an object also copies its Id into the foreign key, and assigning null
                // sets the key to 0.
                stockItemInstanceInfoId = value?.Id ?? 0;
                stockItemInstanceInfo = value;
            }
        }

        /// <summary>
        /// Setting only the id leaves any cached object in place; assign through
        /// StockItemInstanceInfo to change both together.
        /// </summary>
        public int StockItemInstanceInfoId
        {
            get { return stockItemInstanceInfoId; }
            set { stockItemInstanceInfoId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Permission is checked before the transaction opens. The inherited parameterless Update
        /// runs inside it, and a false result or an exception rolls back and returns Error with the
        /// edit-error message.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistributionDetail_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistributionDetail_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is logged, not rethrown, and reported with the same message as
                    // a false Update.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistributionDetail_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions shares NoPermission's value, and Update returns the alias.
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
