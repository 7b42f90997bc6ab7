using System;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Represents the 'SlQvFleetEpactAcquiredReport' service layer query object instance.
    /// </summary>
    public class SlQvFleetEpactAcquiredReport : SlObject<QvFleetEpactAcquiredReport>
    {
        #region Public Properties

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.Make" />
        public string Make => Target.Make;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.Model" />
        public string Model => Target.Model;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.Year" />
        public int Year => Target.Year;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.Vin" />
        public string Vin => Target.Vin;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.VehicleType" />
        public string VehicleType => Target.VehicleType;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.EngineConfiguration" />
        public string EngineConfiguration => Target.EngineConfiguration;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.AlternativeFuelType" />
        public string AlternativeFuelType => Target.AlternativeFuelType;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.IsLightDuty" />
        public bool IsLightDuty => Target.IsLightDuty;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.BuildDate" />
        public DateTime BuildDate => Target.BuildDate;

        /// <inheritdoc cref="QvFleetEpactAcquiredReport.Location" />
        public string Location => Target.Location;

        #endregion

        #region Construction

        /// <inheritdoc />
        public SlQvFleetEpactAcquiredReport()
        {
        }

        /// <summary>
        /// <see cref="SlObject{TQueryObject}.SlObject(TQueryObject)" />
        /// </summary>
        public SlQvFleetEpactAcquiredReport(QvFleetEpactAcquiredReport QvFleetEpactAcquiredReport) : base(QvFleetEpactAcquiredReport)
        {
        }

        /// <summary>
        /// Converts the <see cref="SlQvFleetEpactAcquiredReport" /> instance to the
        /// <see cref="QvFleetEpactAcquiredReport" /> backing instance.
        /// </summary>
        public static implicit operator QvFleetEpactAcquiredReport(SlQvFleetEpactAcquiredReport slQvFleetEpactAcquiredReport)
        {
            // Null stays null rather than being dereferenced.
            return slQvFleetEpactAcquiredReport?.Target;
        }

        /// <summary>
        /// Converts the <see cref="QvFleetEpactAcquiredReport" /> instance to the
        /// <see cref="SlQvFleetEpactAcquiredReport" /> instance.
        /// </summary>
        public static implicit operator SlQvFleetEpactAcquiredReport(QvFleetEpactAcquiredReport QvFleetEpactAcquiredReport)
        {
            // The parameter shares its type's name, so QvFleetEpactAcquiredReport in the null
            // check and the constructor call is the record passed in. Null gives null; otherwise
            // each call creates a new wrapper. Year is exposed as int and BuildDate as DateTime,
            // neither nullable, so a missing value can only surface as whatever non-null value the
            // record holds.
            return QvFleetEpactAcquiredReport != null ? new SlQvFleetEpactAcquiredReport(QvFleetEpactAcquiredReport) : null;
        }

        #endregion
    }
}
