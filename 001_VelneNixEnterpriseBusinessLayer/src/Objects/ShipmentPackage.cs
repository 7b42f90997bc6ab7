/*
 * Represents one package of a shipment, holding its weight and the unit of that weight, and writes
 * it under a permission check and a transaction. ShipmentId links the package to its shipment. The
 * package's activity collection is loaded lazily, filtered by this package's Id, and then cached.
 * Archive, Create and Update each check a permission, open a transaction, run the base Save or
 * Update, and commit or roll back, reporting the outcome as a ValidationResult with localized
 * messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A package of a shipment.
    /// </summary>
    [Table("stockroom.ShipmentPackage")]
    public class ShipmentPackage : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Only the int constructor sets the key in this class; an instance built with the
        /// parameterless constructor keeps 0, so its activity collection is not loaded.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// The weight is held as a string and read together with PackageWeightUOM; no parsing or
        /// unit conversion is done in this class.
        /// </summary>
        [Column("PackageWeight")]
        private string packageWeight;
        [Column("PackageWeightUOM")]
        private string packageWeightUOM;
        [Column("ShipmentId")]
        private int shipmentId;
        /// <summary>
        /// Cache for the activity collection; it has no column attribute, so it is not written with
        /// the package row.
        /// </summary>
        private ShipmentPackageActivityCollection shipmentPackageActivities;

        #endregion

        #region Constructors

        public ShipmentPackage()
        {
        }

        public ShipmentPackage(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string PackageWeight
        {
            get { return packageWeight; }
            set { packageWeight = value; }
        }

        public string PackageWeightUOM
        {
            get { return packageWeightUOM; }
            set { packageWeightUOM = value; }
        }

        public int ShipmentId
        {
            get { return shipmentId; }
            set { shipmentId = value; }
        }

        public ShipmentPackageActivityCollection ShipmentPackageActivities
        {
            get
            {
                // Loads once when Id is nonzero and then reuses the object. For a package built
                // with id 15, the first read creates the collection filtered by ShipmentPackage
                // and 15. With Id 0, null is returned unless a collection was assigned.
                if (shipmentPackageActivities == null && Id != 0)
                {
                    shipmentPackageActivities = new ShipmentPackageActivityCollection(ShipmentPackageActivityCollection.Filter.ByShipmentPackage, Id);
                }

                return shipmentPackageActivities;
            }
            // Assigning null empties the cache, and the next read loads the collection again when
            // Id is nonzero.
            set { shipmentPackageActivities = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Archives the package through the same permission-checked, transactional Update, after
        /// setting AuditAction to Archive so that the write carries that action. AuditAction stays
        /// set on the instance after the method returns.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }


            // Must come before the write below; setting it after the commit would not affect the
            // stored audit action.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts the package. It requires the insert permission and calls the base Save. A false
        /// result or an exception rolls back and returns Error with the add-error message, and the
        /// exception is logged, not rethrown.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Writes changes without touching AuditAction.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Binds to the base's parameterless Update rather than to this method, because
                    // the argument lists differ.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackage_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions is the same value (0) as NoPermission, so callers may compare against
        /// either name; Error is 1 and Success is 2.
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
