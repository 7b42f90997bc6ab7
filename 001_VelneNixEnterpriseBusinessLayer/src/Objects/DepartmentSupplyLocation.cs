/*
 * Records a stockroom that a department draws requisitions from, keyed by a department id and a
 * location id, with a default flag. The location side is named LocationId, LocationName and
 * LocationAddress, where the sibling classes use DeliveryLocation names. That LocationId is what
 * the supply location comparer matches on. Department and Location are lazy: each getter builds a
 * cached object from its non-zero id, and each setter writes the object's Id back, or 0 for null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A stockroom a department draws its requisitions from.
    /// </summary>
    [Table("DepartmentSupplyLocation")]
    public class DepartmentSupplyLocation : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("DefaultLocation")]
        private bool defaultLocation;
        [VirtualColumn("DeliveryCompanyId")]
        private int? deliveryCompanyId;
        private Department department;
        [Column("DepartmentId")]
        private int departmentId;
        /// <summary>
        /// Cache for the Location property. It is typed as DeliveryLocation even though its column
        /// is LocationId.
        /// </summary>
        private DeliveryLocation location;
        [VirtualColumn("LocationAddress")]
        private string locationAddress;
        [Column("LocationId")]
        private int locationId;
        [VirtualColumn("LocationName")]
        private string locationName;

        #endregion

        #region Constructors

        public DepartmentSupplyLocation()
        {
        }

        public DepartmentSupplyLocation(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public bool DefaultLocation
        {
            get { return defaultLocation; }
            set { defaultLocation = value; }
        }

        public int? DeliveryCompanyId => deliveryCompanyId;

        public Department Department
        {
            get
            {
                if (department == null && departmentId != 0)
                {
                    department = new Department(departmentId);
                }

                return department;
            }
            set
            {
                departmentId = value?.Id ?? 0;
                department = value;
            }
        }

        public int DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public DeliveryLocation Location
        {
            get
            {
                if (location == null && locationId != 0)
                {
                    // Built from the id alone on first read. While LocationId is 0, the getter
                    // keeps returning null.
                    location = new DeliveryLocation(locationId);
                }

                return location;
            }
            set
            {
                // Assigning a location with Id 5 sets LocationId to 5. Later writes to LocationId
                // alone do not replace this cached object.
                locationId = value?.Id ?? 0;
                location = value;
            }
        }

        public string LocationAddress => locationAddress;

        public int LocationId
        {
            get { return locationId; }
            set { locationId = value; }
        }

        public string LocationName => locationName;

        #endregion
    }
}
