using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Defines a query to be used as a report..
    /// </summary>
    [Table("stockroom.qvFleetEpactAcquiredReport")]
    public class QvFleetEpactAcquiredReport
        : VolatileEntity
    {
        #region Attributes
        [VirtualColumn("Make")]
        private string make;
        [VirtualColumn("Model")]
        private string model;
        /// <summary>
        /// Year is a non-nullable int, so a row with no value would have to come back as a number
        /// rather than null, or loading may fail.
        /// </summary>
        [VirtualColumn("Year")]
        private int year;
        [VirtualColumn("VIN")]
        private string vin;
        [VirtualColumn("VehicleType")]
        private string vehicleType;
        [VirtualColumn("EngineConfiguration")]
        private string engineConfiguration;
        [VirtualColumn("AlternativeFuelType")]
        private string alternativeFuelType;
        /// <summary>
        /// IsLightDuty and BuildDate are value types and never null here; a null BuildDate in the
        /// view could only show up as the default DateTime.
        /// </summary>
        [VirtualColumn("IsLightDuty")]
        private bool isLightDuty;
        [VirtualColumn("BuildDate")]
        private DateTime buildDate;
        [VirtualColumn("Location")]
        private string location;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Gets the make.
        /// </summary>
        public string Make { get { return this.make; } }
        /// <summary>
        /// Gets the model.
        /// </summary>
        public string Model { get { return this.model; } }
        /// <summary>
        /// Gets the year.
        /// </summary>
        public int Year { get { return this.year; } }
        /// <summary>
        /// Gets the vin.
        /// </summary>
        public string Vin { get { return this.vin; } }
        /// <summary>
        /// Gets the vehicle type.
        /// </summary>
        public string VehicleType { get { return this.vehicleType; } }
        /// <summary>
        /// Gets the engine configuration.
        /// </summary>
        public string EngineConfiguration { get { return this.engineConfiguration; } }
        /// <summary>
        /// Gets the alternative fuel type.
        /// </summary>
        public string AlternativeFuelType { get { return this.alternativeFuelType; } }
        /// <summary>
        /// Gets if is light duty.
        /// </summary>
        public bool IsLightDuty { get { return this.isLightDuty; } }
        /// <summary>
        /// Gets the build date.
        /// </summary>
        public DateTime BuildDate { get { return this.buildDate; } }
        /// <summary>
        /// Gets the location.
        /// </summary>
        public string Location { get { return this.location; } }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// The parameterless constructor is the only way to create this record; rows are read only
        /// and never built with values in code.
        /// </summary>
        public QvFleetEpactAcquiredReport()
            : base()
        { }
        #endregion Constructors
    }
}
