/*
 * Exposes one row of delivery-location data from the source that the Table attribute names as
 * qvDeliveryLocation. The row holds a code and name, address parts, a phone number, the owning
 * company, a managing department, a location type and several approval and permission flags.
 * Fields are private and tagged with VirtualColumn names. Every property is a getter that returns
 * its field unchanged, so nothing in the class can change a value and no field depends on another.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Delivery locations with their company and permissions, for lists and searches.
    /// </summary>
    [Table("qvDeliveryLocation")]
    public class QvDeliveryLocation : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// Address sits beside the separate Street, City, State, Zip and Country fields. The class
        /// never builds one from the others, so each is read exactly as stored and they may not
        /// agree.
        /// </summary>
        [VirtualColumn("Address")]
        private string address;
        [VirtualColumn("City")]
        private string city;
        [VirtualColumn("Code")]
        private string code;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("CompanyName")]
        private string companyName;
        [VirtualColumn("Country")]
        private string country;
        [VirtualColumn("CreatedByName")]
        private string createdByName;
        [VirtualColumn("CreatedOn")]
        private DateTime? createdOn;
        [VirtualColumn("IsActive")]
        private bool isActive;
        [VirtualColumn("IsDefaultStockRoomSupplyLocation")]
        private bool isDefaultStockRoomSupplyLocation;
        [VirtualColumn("IsDelete")]
        private bool isDelete;
        /// <summary>
        /// ManagingDepartmentId is nullable, so a location with no managing department reads as
        /// null, not 0.
        /// </summary>
        [VirtualColumn("ManagingDepartmentId")]
        private int? managingDepartmentId;
        [VirtualColumn("ModifiedByName")]
        private string modifiedByName;
        [VirtualColumn("ModifiedOn")]
        private DateTime? modifiedOn;
        [VirtualColumn("Name")]
        private string name;
        [VirtualColumn("Phone")]
        private string phone;
        [VirtualColumn("RequiresOutwardApproval")]
        private bool requiresOutwardApproval;
        [VirtualColumn("State")]
        private string state;
        [VirtualColumn("Street")]
        private string street;
        /// <summary>
        /// Type uses the enum nested in DeliveryLocation, and the class does no check on it. A
        /// stored number that matches no named member passes through as an unnamed enum value.
        /// </summary>
        [VirtualColumn("Type")]
        private DeliveryLocation.DeliveryLocationType type;
        [VirtualColumn("UseSpecialPermission")]
        private bool useSpecialPermission;
        [VirtualColumn("Zip")]
        private string zip;

        #endregion

        #region Constructors

        /// <summary>
        /// Nothing is set here, so until the row is filled every flag reads false and every string
        /// and nullable value reads null.
        /// </summary>
        public QvDeliveryLocation()
        {
        }

        #endregion

        #region Properties

        public string Address => address;

        public string City => city;

        public string Code => code;

        public string CompanyCode => companyCode;

        public string CompanyName => companyName;

        public string Country => country;

        public string CreatedByName => createdByName;

        public DateTime? CreatedOn => createdOn;

        public bool IsActive => isActive;

        public bool IsDefaultStockRoomSupplyLocation => isDefaultStockRoomSupplyLocation;

        public bool IsDelete => isDelete;

        public int? ManagingDepartmentId => managingDepartmentId;

        public string ModifiedByName => modifiedByName;

        public DateTime? ModifiedOn => modifiedOn;

        public string Name => name;

        public string Phone => phone;

        public bool RequiresOutwardApproval => requiresOutwardApproval;

        public string State => state;

        public string Street => street;

        public DeliveryLocation.DeliveryLocationType Type => type;

        public bool UseSpecialPermission => useSpecialPermission;

        public string Zip => zip;

        #endregion
    }
}
