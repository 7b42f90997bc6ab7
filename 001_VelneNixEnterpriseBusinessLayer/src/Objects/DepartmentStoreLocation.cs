/*
 * Holds one stockroom row for a department: a department id, a delivery location id and a default
 * flag. CompanyId and the location's name and address are VirtualColumn fields that have only
 * getters and are not assigned here. Department and DeliveryLocation wrap the two ids lazily. Each
 * getter builds and caches an object from a non-zero id on first read, and each setter copies the
 * object's Id back, storing 0 for null.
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
    /// A stockroom a department keeps stock in.
    /// </summary>
    [Table("DepartmentStoreLocation")]
    public class DepartmentStoreLocation : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("CompanyId")]
        private int? companyId;
        [Column("DefaultLocation")]
        private bool defaultLocation;
        private DeliveryLocation deliveryLocation;
        [VirtualColumn("DeliveryLocationAddress")]
        private string deliveryLocationAddress;
        [Column("DeliveryLocationId")]
        private int deliveryLocationId;
        [VirtualColumn("DeliveryLocationName")]
        private string deliveryLocationName;
        private Department department;
        [Column("DepartmentId")]
        private int departmentId;

        #endregion

        #region Constructors

        public DepartmentStoreLocation()
        {
        }

        public DepartmentStoreLocation(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int? CompanyId => companyId;

        public bool DefaultLocation
        {
            get { return defaultLocation; }
            set { defaultLocation = value; }
        }

        public DeliveryLocation DeliveryLocation
        {
            get
            {
                // The cached object is built from the id alone, and no load is called on it here.
                // An id of 0 yields null.
                if (deliveryLocation == null && deliveryLocationId != 0)
                {
                    deliveryLocation = new DeliveryLocation(deliveryLocationId);
                }

                return deliveryLocation;
            }
            set
            {
                // Only this setter keeps the id and the cache together. If DeliveryLocationId is
                // set directly after a read, the earlier object stays cached, so DeliveryLocation
                // and DeliveryLocationId can then disagree.
                deliveryLocationId = value?.Id ?? 0;
                deliveryLocation = value;
            }
        }

        public string DeliveryLocationAddress => deliveryLocationAddress;

        public int DeliveryLocationId
        {
            get { return deliveryLocationId; }
            set { deliveryLocationId = value; }
        }

        public string DeliveryLocationName => deliveryLocationName;

        public Department Department
        {
            get
            {
                // Follows the same pattern as DeliveryLocation. After DepartmentId is set to 12,
                // the first read builds a Department with id 12 and later reads reuse it.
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

        #endregion
    }
}
