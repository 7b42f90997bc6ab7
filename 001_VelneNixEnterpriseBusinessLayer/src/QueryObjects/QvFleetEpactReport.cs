using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Defines a query to be used as a report..
    /// </summary>
    [Table("stockroom.qvFleetEpactReport")]
    public class QvFleetEpactReport
        : VolatileEntity
    {
        #region Attributes
        /// <summary>
        /// Each field is filled from the view column named in its attribute, so the name string
        /// must match the view column exactly; renaming the field alone is harmless.
        /// </summary>
        [VirtualColumn("LicensePlate")]
        private string licensePlate;
        [VirtualColumn("Make")]
        private string make;
        [VirtualColumn("Model")]
        private string model;
        [VirtualColumn("Location")]
        private string location;
        /// <summary>
        /// The view exposes the column as MSACounty while the property is MsaCounty, so keep the
        /// attribute string as it is if the property is renamed.
        /// </summary>
        [VirtualColumn("MSACounty")]
        private string msaCounty;
        [VirtualColumn("AlternativeFuelType")]
        private string alternativeFuelType;
        [VirtualColumn("EngineConfiguration")]
        private string engineConfiguration;
        [VirtualColumn("VehicleType")]
        private string vehicleType;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Gets the plate no.
        /// </summary>
        public string LicensePlate { get { return this.licensePlate; } }
        /// <summary>
        /// Gets the make.
        /// </summary>
        public string Make { get { return this.make; } }
        /// <summary>
        /// Gets the model.
        /// </summary>
        public string Model { get { return this.model; } }
        /// <summary>
        /// Gets the location.
        /// </summary>
        public string Location { get { return this.location; } }
        /// <summary>
        /// Gets the MSA code or County.
        /// </summary>
        public string MsaCounty { get { return this.msaCounty; } }
        /// <summary>
        /// Gets the alternative fuel type.
        /// </summary>
        public string AlternativeFuelType { get { return this.alternativeFuelType; } }
        /// <summary>
        /// Gets the engine configuration.
        /// </summary>
        public string EngineConfiguration { get { return this.engineConfiguration; } }
        /// <summary>
        /// Gets the vehicle type.
        /// </summary>
        public string VehicleType { get { return this.vehicleType; } }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Rows come from the view, so the properties have no setters and the class only needs a
        /// parameterless constructor to be created before its fields are filled.
        /// </summary>
        public QvFleetEpactReport()
            : base()
        { }
        #endregion Constructors
    }
}
