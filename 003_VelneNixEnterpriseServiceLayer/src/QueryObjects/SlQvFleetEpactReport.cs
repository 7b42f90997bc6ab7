using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Represents the 'SlQvFleetEpactReport' service layer query object instance.
    /// </summary>
    public class SlQvFleetEpactReport : SlObject<QvFleetEpactReport>
    {
        #region Public Properties

        /// <inheritdoc cref="QvFleetEpactReport.LicensePlate" />
        public string LicensePlate => Target.LicensePlate;

        /// <inheritdoc cref="QvFleetEpactReport.Make" />
        public string Make => Target.Make;

        /// <inheritdoc cref="QvFleetEpactReport.Model" />
        public string Model => Target.Model;

        /// <inheritdoc cref="QvFleetEpactReport.Location" />
        public string Location => Target.Location;

        /// <inheritdoc cref="QvFleetEpactReport.MsaCounty" />
        public string MsaCounty => Target.MsaCounty;

        /// <inheritdoc cref="QvFleetEpactReport.AlternativeFuelType" />
        public string AlternativeFuelType => Target.AlternativeFuelType;

        /// <inheritdoc cref="QvFleetEpactReport.EngineConfiguration" />
        public string EngineConfiguration => Target.EngineConfiguration;

        /// <inheritdoc cref="QvFleetEpactReport.VehicleType" />
        public string VehicleType => Target.VehicleType;

        #endregion

        #region Construction

        /// <inheritdoc />
        public SlQvFleetEpactReport()
        {
        }
        
        /// <summary>
        /// <see cref="SlObject{TQueryObject}.SlObject(TQueryObject)" />
        /// </summary>
        public SlQvFleetEpactReport(QvFleetEpactReport QvFleetEpactReport) : base(QvFleetEpactReport)
        {
        }

        /// <summary>
        /// Converts the <see cref="SlQvFleetEpactReport" /> instance to the
        /// <see cref="QvFleetEpactReport" /> backing instance.
        /// </summary>
        public static implicit operator QvFleetEpactReport(SlQvFleetEpactReport slQvFleetEpactReport)
        {
            // Null stays null rather than being dereferenced.
            return slQvFleetEpactReport?.Target;
        }

        /// <summary>
        /// Converts the <see cref="QvFleetEpactReport" /> instance to the
        /// <see cref="SlQvFleetEpactReport" /> instance.
        /// </summary>
        public static implicit operator SlQvFleetEpactReport(QvFleetEpactReport QvFleetEpactReport)
        {
            // QvFleetEpactReport here is the parameter, which shares its type's name. Both the
            // null check and the constructor argument read the record passed in, so a rename of
            // either must keep both uses pointing at the parameter. A null record gives a null
            // wrapper; otherwise each call creates a new wrapper.
            return QvFleetEpactReport != null ? new SlQvFleetEpactReport(QvFleetEpactReport) : null;
        }

        #endregion
    }
}
