/*
 * Represents one row of stockroom.StockItemInstanceInfo: an identified stock item instance with
 * its identifier, free-text information, expiration and service dates, booking flag, location
 * section, owning department and operator. Several values come from virtual columns and are
 * read-only here, among them the availability flags, location, names, quantity and batch. Two
 * helpers test the current user's stock-instance permissions. Update saves the row with a
 * caller-supplied audit message and does not open its own transaction context.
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
    /// An identified instance of a stock item: its identifier, dates, owner and operator.
    /// </summary>
    [Table("stockroom.StockItemInstanceInfo")]
    public class StockItemInstanceInfo : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Booked")]
        private bool booked;
        [Column("ExpirationDate")]
        private DateTime? expirationDate;
        [Column("Identifier")]
        private string identifier;
        [Column("Information")]
        private string information;
        /// <summary>
        /// The availability flags are mapped as virtual columns with getter-only properties, so
        /// callers can read them but not set them.
        /// </summary>
        [VirtualColumn("IsAssignmentAvailable")]
        private bool isAssignmentAvailable;
        [VirtualColumn("IsOperatorAvailable")]
        private bool isOperatorAvailable;
        [VirtualColumn("IsOwnerAvailable")]
        private bool isOwnerAvailable;
        /// <summary>
        /// LocationId is virtual and read-only, while LocationSectionId below is a mapped column
        /// with a setter.
        /// </summary>
        [VirtualColumn("LocationId")]
        private int? locationId;
        [Column("LocationSectionId")]
        private int? locationSectionId;
        [Column("OperatorUserId")]
        private int? operatorUserId;
        [VirtualColumn("OperatorUserName")]
        private string operatorUserName;
        [Column("OwnerDepartmentId")]
        private int? ownerDepartmentId;
        [VirtualColumn("OwnerDepartmentName")]
        private string ownerDepartmentName;
        /// <summary>
        /// Quantity is a virtual column with a getter only, so a caller cannot change it through
        /// this class.
        /// </summary>
        [VirtualColumn("Quantity")]
        private decimal quantity;
        [Column("ServiceDate")]
        private DateTime? serviceDate;
        [VirtualColumn("StockItemBatchId")]
        private int? stockItemBatchId;

        #endregion

        #region Constructors

        public StockItemInstanceInfo()
        {
        }

        /// <summary>
        /// Sets the key only; StockItemDistributionDetail builds instances this way when it
        /// resolves its lazy reference.
        /// </summary>
        public StockItemInstanceInfo(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public bool Booked
        {
            get { return booked; }
            set { booked = value; }
        }

        public DateTime? ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; }
        }

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public string Information
        {
            get { return information; }
            set { information = value; }
        }

        public bool IsAssignmentAvailable => isAssignmentAvailable;

        public bool IsOperatorAvailable => isOperatorAvailable;

        public bool IsOwnerAvailable => isOwnerAvailable;

        public int? LocationId => locationId;

        public int? LocationSectionId
        {
            get { return locationSectionId; }
            set { locationSectionId = value; }
        }

        public int? OperatorUserId
        {
            get { return operatorUserId; }
            set { operatorUserId = value; }
        }

        public string OperatorUserName => operatorUserName;

        public int? OwnerDepartmentId
        {
            get { return ownerDepartmentId; }
            set { ownerDepartmentId = value; }
        }

        public string OwnerDepartmentName => ownerDepartmentName;

        public decimal Quantity => quantity;

        public DateTime? ServiceDate
        {
            get { return serviceDate; }
            set { serviceDate = value; }
        }

        public int? StockItemBatchId => stockItemBatchId;

        #endregion

        #region Methods

        /// <summary>
        /// The system user always passes; any other user needs edit permission on StockInstance
        /// objects with the All access type. This test is separate from CanUpdate, which is the
        /// check Update uses.
        /// </summary>
        public bool CanUpdateStock()
        {
            // This is an explicit cast, so a current user that is not a User throws
            // InvalidCastException.
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasEditPermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.All);
        }

        /// <summary>
        /// Same rule as CanUpdateStock, but it checks view permission instead of edit permission.
        /// </summary>
        public bool CanViewStock()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasViewPermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.All);
        }

        /// <summary>
        /// Updates the row; the caller's description of what changed becomes the audit message.
        /// </summary>
        public ValidationResult Update(string changes, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Permission is checked before the audit message is set, so a denied call leaves
            // AuditMessage unchanged.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemInstanceInfo_NoPermissions_Message"));
                return ValidationResult.NoPermission;
            }

            // Set before the inherited Update runs; it stays on the instance after the call.
            AuditMessage = changes;

            // Unlike the other stock classes, this method opens no transaction context, so it
            // neither commits nor rolls back anything.
            try
            {
                if (Update())
                {
                    return ValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown; control falls through to the same
                // error result as a false Update.
                StaticProxy.Logger.Log(ex);
            }

            // Reached both when Update returns false and when it throws, so both cases produce one
            // localized edit-error message.
            validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemInstanceInfo_EditError_Message"));
            return ValidationResult.Error;
        }

        #endregion

        /// <summary>
        /// Explicit values 0 to 2. NoPermissions is an alias of NoPermission, and Update returns
        /// NoPermission directly.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission = 0,
            Error = 1,
            Success = 2,
            NoPermissions = NoPermission
        }
    }
}
