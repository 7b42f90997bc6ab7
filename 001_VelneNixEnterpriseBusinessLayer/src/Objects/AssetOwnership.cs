/*
 * Maps an ownership row that links an asset's owner to an optional department, location and user.
 * Each link is stored as a nullable id column and paired with an object built from that id on
 * first read. Type is a read-only virtual column whose enum names the kind of owner. Update checks
 * the base update permission, then writes the row inside a transaction that commits only on
 * success and otherwise returns Error with a localized message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Who owns an asset and at which location.
    /// </summary>
    [Table("stockroom.AssetOwnership")]
    public class AssetOwnership : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private Department department;
        [Column("DepartmentId")]
        private int? departmentId;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        private DeliveryLocation location;
        [Column("LocationId")]
        private int? locationId;
        /// <summary>
        /// Has no setter, and nothing here assigns it. The enum starts at 1, so until a value is
        /// read in the field holds 0, which matches no named member.
        /// </summary>
        [VirtualColumn("Type")]
        private AssetOwnership.OwnershipType type;
        private User user;
        [Column("UserId")]
        private int? userId;

        #endregion

        #region Constructors

        public AssetOwnership()
        {
        }

        public AssetOwnership(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Department Department
        {
            get
            {
                // Null and 0 both mean no department. An object is built from a non-zero id only
                // once and then cached.
                if (department == null && departmentId.HasValue && departmentId.Value != 0)
                {
                    department = new Department(departmentId.Value);
                }

                return department;
            }
            set
            {
                // A null value clears the id to null rather than 0, since all three links here are
                // optional.
                departmentId = value?.Id;
                department = value;
            }
        }

        public int? DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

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

        public DeliveryLocation Location
        {
            get
            {
                // Same rule as Department: null or 0 gives no location, and a non-zero id builds
                // the object once.
                if (location == null && locationId.HasValue && locationId.Value != 0)
                {
                    location = new DeliveryLocation(locationId.Value);
                }

                return location;
            }
            set
            {
                // Setting LocationId directly does not replace a cached Location; this setter
                // updates both.
                locationId = value?.Id;
                location = value;
            }
        }

        public int? LocationId
        {
            get { return locationId; }
            set { locationId = value; }
        }

        public AssetOwnership.OwnershipType Type => type;

        public User User
        {
            get
            {
                // A User is built from the id only when none is cached and the id is non-zero.
                if (user == null && userId.HasValue && userId.Value != 0)
                {
                    user = new User(userId.Value);
                }

                return user;
            }
            set
            {
                userId = value?.Id;
                user = value;
            }
        }

        public int? UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns NoPermissions without touching the database when CanUpdate fails.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetOwnership_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false Update and an exception both roll back and add the edit-error
                    // message; only the exception is logged.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetOwnership_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetOwnership_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum OwnershipType
        {
            User = 1,
            Department = 2,
            Location = 3
        }

        /// <summary>
        /// NoPermissions aliases NoPermission, so both spellings compare equal.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            OwnershipError,
            UsageError,
            NoPermissions = NoPermission
        }
    }
}
