/*
 * Models a stockroom section that sits under a delivery location and can nest under a parent
 * section. It also carries up to three nullable coordinates, a count of coordinates, a section
 * type, and active and deleted flags. The location and parent relations each keep an id column
 * plus a cached object, which their getters build lazily from the id. The Archive, Create and
 * Update(out) methods share one pattern: check CanUpdate or CanInsert, call the inherited Update
 * or Save in a transaction context, commit on success, and otherwise roll back and return a
 * localized message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A section of a stockroom, addressed by up to three coordinates.
    /// </summary>
    [Table("stockroom.LocationSection")]
    public class LocationSection : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// The three coordinates are each nullable and independent of NumberOfCoordinates. Nothing
        /// here checks that the count matches how many coordinates are set.
        /// </summary>
        [Column("Coordinate1")]
        private int? coordinate1;
        [Column("Coordinate2")]
        private int? coordinate2;
        [Column("Coordinate3")]
        private int? coordinate3;
        [Column("Description")]
        private string description;
        /// <summary>
        /// Read through the getter only; this class never assigns it.
        /// </summary>
        [VirtualColumn("Filled")]
        private decimal filled;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        /// <summary>
        /// A plain stored flag. Nothing here ties it to ParentLocationSectionId being empty.
        /// </summary>
        [Column("IsRoot")]
        private bool isRoot;
        private DeliveryLocation location;
        [Column("LocationId")]
        private int locationId;
        [Column("Name")]
        private string name;
        [Column("NumberOfCoordinates")]
        private int? numberOfCoordinates;
        /// <summary>
        /// A section can point to another LocationSection, so sections form a tree through this id.
        /// </summary>
        private LocationSection parentLocationSection;
        [Column("ParentLocationSectionId")]
        private int? parentLocationSectionId;
        [Column("Type")]
        private LocationSection.LocationSectionType type;

        #endregion

        #region Constructors

        public LocationSection()
        {
        }

        public LocationSection(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int? Coordinate1
        {
            get { return coordinate1; }
            set { coordinate1 = value; }
        }

        public int? Coordinate2
        {
            get { return coordinate2; }
            set { coordinate2 = value; }
        }

        public int? Coordinate3
        {
            get { return coordinate3; }
            set { coordinate3 = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public decimal Filled => filled;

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

        public bool IsRoot
        {
            get { return isRoot; }
            set { isRoot = value; }
        }

        public DeliveryLocation Location
        {
            get
            {
                // locationId is not nullable, so 0 means no location. For example, locationId 12
                // builds new DeliveryLocation(12) once and caches it.
                if (location == null && locationId != 0)
                {
                    location = new DeliveryLocation(locationId);
                }

                return location;
            }
            set
            {
                // A null location is stored as id 0. Assigning LocationId directly leaves any
                // cached Location in place.
                locationId = value?.Id ?? 0;
                location = value;
            }
        }

        public int LocationId
        {
            get { return locationId; }
            set { locationId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int? NumberOfCoordinates
        {
            get { return numberOfCoordinates; }
            set { numberOfCoordinates = value; }
        }

        public LocationSection ParentLocationSection
        {
            get
            {
                // A null or zero parent id gives no parent. Any other id builds a section object
                // carrying only that key, cached after the first call.
                if (parentLocationSection == null && parentLocationSectionId.HasValue && parentLocationSectionId.Value != 0)
                {
                    parentLocationSection = new LocationSection(parentLocationSectionId.Value);
                }

                return parentLocationSection;
            }
            set
            {
                // Assigning null clears the parent id to null, not 0, unlike the location setter.
                parentLocationSectionId = value?.Id;
                parentLocationSection = value;
            }
        }

        public int? ParentLocationSectionId
        {
            get { return parentLocationSectionId; }
            set { parentLocationSectionId = value; }
        }

        public LocationSection.LocationSectionType Type
        {
            get { return type; }
            set { type = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Archiving is a soft delete. It sets IsDeleted, switches IsActive off and tags the audit
        /// action, then saves through Update, so the row stays.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Uses the inherited update check, not a separate delete permission. A refused call
            // changes nothing.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // These flags stay set in memory even if the save below fails and is rolled back.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // Commit runs only after Update returns true. A false return and an exception both
            // roll back and give EditError; only the exception is logged.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Uses CanInsert and the inherited Save. The messages use the AddError key instead of
        /// EditError.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// This overload takes an out list, so the Update() call inside resolves to the inherited
        /// parameterless method and does not recurse.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Saves the current field values as they are. Unlike Archive, nothing is
                    // changed before the write.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "LocationSection_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Numbering starts at 1, so a new section whose type was never set holds 0, which is not a
        /// named member.
        /// </summary>
        public enum LocationSectionType
        {
            Generic = 1,
            InnerWarehouse = 2,
            InnerStoreRoom = 3,
            InnerLocker = 4,
            InnerParking = 5,
            StorageContainer = 6,
            ParkingSpace = 7
        }

        /// <summary>
        /// NoPermissions is an alias with the value 0, the same as NoPermission, so the two compare
        /// equal. default(ValidationResult) is that value, and Success is 3.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            SectionNotUnique,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
