/*
 * Wraps a DepartmentStoreLocation business object so service-layer callers work with it through
 * their own types. Every property reads or writes the wrapped Target, and the implicit operators
 * convert in both directions so the wrapper and the business object can be passed where the other
 * is expected.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlDepartmentStoreLocation : SlObject<DepartmentStoreLocation>
    {
        #region Public properties

        public Int32 Id => Target.Id;

        public Int32 DepartmentId
        {
            get => Target.DepartmentId;
            set => Target.DepartmentId = value;
        }

        /// <summary>
        /// Exposed as LocationId but backed by Target.DeliveryLocationId, and LocationName is
        /// likewise backed by DeliveryLocationName, so a search for either name must cover both.
        /// </summary>
        public Int32 LocationId
        {
            get => Target.DeliveryLocationId;
            set => Target.DeliveryLocationId = value;
        }

        public String LocationName => Target.DeliveryLocationName;

        public String DeliveryLocationAddress => Target.DeliveryLocationAddress;

        public Int32? CompanyId => Target.CompanyId;

        public Boolean DefaultLocation
        {
            get => Target.DefaultLocation;
            set => Target.DefaultLocation = value;
        }

        /// <summary>
        /// Getting or setting converts between SlDepartment and the type Target holds, using that
        /// type's own conversions; the same applies to DeliveryLocation.
        /// </summary>
        public SlDepartment Department
        {
            get => Target.Department;
            set => Target.Department = value;
        }

        public SlDeliveryLocation DeliveryLocation
        {
            get => Target.DeliveryLocation;
            set => Target.DeliveryLocation = value;
        }

        #endregion

        #region Enums

        /// <summary>
        /// The values are NoPermission = 0, Error = 3 and Success = 4, because Success follows
        /// Error; any numeric conversion into this enum has to use those numbers.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,

            Error = 3,

            Success
        }

        #endregion

        #region Contructors 

        public SlDepartmentStoreLocation()
        {
        }

        public SlDepartmentStoreLocation(Int32 id) : base(id)
        {
        }

        protected internal SlDepartmentStoreLocation(DepartmentStoreLocation departmentStoreLocation) : base(departmentStoreLocation)
        {
        }

        #endregion

        #region Operator Overload

        public static implicit operator DepartmentStoreLocation(SlDepartmentStoreLocation slObject)
        {
            // Null converts to null; otherwise the wrapped Target itself is returned, so changes
            // made through either reference land on the same object.
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator SlDepartmentStoreLocation(DepartmentStoreLocation blObject)
        {
            // Goes through the protected internal constructor, so each conversion yields a new
            // wrapper around the given object.
            return blObject == null ? null : new SlDepartmentStoreLocation(blObject);
        }

        #endregion
    }
}
