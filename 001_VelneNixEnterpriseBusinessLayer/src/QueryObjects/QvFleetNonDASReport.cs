using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Defines a query to be used as a report..
    /// </summary>
    [Table("stockroom.qvFleetNonDASReport")]
    public class QvFleetNonDASReport
       : VolatileEntity
    {
        #region Attributes
        [VirtualColumn("AgencyName")]
        private string agencyName;
        /// <summary>
        /// This record uses the column name PlateNo, while the other fleet reports use
        /// LicensePlate, so the two are not interchangeable when sharing code.
        /// </summary>
        [VirtualColumn("PlateNo")]
        private string plateNo;
        [VirtualColumn("VehicleType")]
        private string vehicleType;
        /// <summary>
        /// Declared as decimal so an average that is not a whole number is kept without rounding to
        /// an integer.
        /// </summary>
        [VirtualColumn("AvgMileagePerMonth")]
        private decimal avgMileagePerMonth;
        [VirtualColumn("DriverName")]
        private string driverName;
        [VirtualColumn("VehicleAddress")]
        private string vehicleAddress;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Gets the agency name.
        /// </summary>
        public string AgencyName { get { return this.agencyName; } }
        /// <summary>
        /// Gets the license plate.
        /// </summary>
        public string PlateNo { get { return this.plateNo; } }
        /// <summary>
        /// Gets the vehicle type.
        /// </summary>
        public string VehicleType { get { return this.vehicleType; } }
        /// <summary>
        /// Gets the avg mileage per month.
        /// </summary>
        public decimal AvgMileagePerMonth { get { return this.avgMileagePerMonth; } }
        /// <summary>
        /// Gets the driver name.
        /// </summary>
        public string DriverName { get { return this.driverName; } }
        /// <summary>
        /// Gets the vehicle address.
        /// </summary>
        public string VehicleAddress { get { return this.vehicleAddress; } }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Read-only report row; created empty and filled from the view's columns.
        /// </summary>
        public QvFleetNonDASReport() : base() { }
        #endregion Constructors
    }
}
