/*
 * Presents a business-layer ShScheduleRecurrence to the service layer as an IScheduleRecurrence,
 * with each property reading and writing straight through to Target. ShSlSchedule hands out and
 * accepts instances of this class for its recurrence. The two implicit casts convert between
 * wrapper and business object in either direction.
 */
using System;
using VelneNix_BusinessLayer_Objects = VelneNix.Shared.BusinessLayer.Objects;
using VelneNix_BusinessLayer_Interfaces = VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix_ServiceLayer_Objects = VelneNix.Shared.ServiceLayer.Objects;
using VelneNix_ServiceLayer_Base = VelneNix.Shared.ServiceLayer.Base;
using VelneNix_ServiceLayer_ObjectCollections = VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix_ServiceLayer_Descriptors = VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Objects
{
    public class ShSlScheduleRecurrence : VelneNix_ServiceLayer_Base.SlAuditBase<VelneNix_BusinessLayer_Objects.ShScheduleRecurrence>,
        VelneNix_BusinessLayer_Interfaces.ISinglePrimaryKeyEntity,
        VelneNix_BusinessLayer_Interfaces.IScheduleRecurrence
    {
        #region Fields

        public int Id => Target.Id;

        /// <summary>
        /// Sec, Min, Hour, Day, Month and DayOfWeek are kept as strings and passed through
        /// unparsed; this wrapper checks no format for them.
        /// </summary>
        public string Sec
        {
            get { return Target.Sec; }
            set { Target.Sec = value; }
        }

        public string Min
        {
            get { return Target.Min; }
            set { Target.Min = value; }
        }

        public string Hour
        {
            get { return Target.Hour; }
            set { Target.Hour = value; }
        }

        public string Day
        {
            get { return Target.Day; }
            set { Target.Day = value; }
        }

        public string Month
        {
            get { return Target.Month; }
            set { Target.Month = value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public string DayOfWeek
        {
            get { return Target.DayOfWeek; }
            set { Target.DayOfWeek = value; }
        }

        /// <summary>
        /// Nullable, so null is a state distinct from any count, including 0.
        /// </summary>
        public int? NumberOfRepeats
        {
            get { return Target.NumberOfRepeats; }
            set { Target.NumberOfRepeats = value; }
        }

        public bool IsArchived
        {
            get { return Target.IsArchived; }
            set { Target.IsArchived = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The three constructors defer to SlAuditBase: empty, built from an id, or around an
        /// existing business object. The last is protected internal, so outside callers convert
        /// through the implicit cast instead.
        /// </summary>
        public ShSlScheduleRecurrence() { }

        public ShSlScheduleRecurrence(int id) : base(id) { }

        protected internal ShSlScheduleRecurrence(VelneNix_BusinessLayer_Objects.ShScheduleRecurrence scheduleRecurrence)
            : base(scheduleRecurrence) { }

        #endregion

        #region Cast Overloads

        public static implicit operator VelneNix_BusinessLayer_Objects.ShScheduleRecurrence(ShSlScheduleRecurrence slScheduleRecurrence)
        { return slScheduleRecurrence == null ? null : slScheduleRecurrence.Target; }

        /// <summary>
        /// Returns null for null input instead of wrapping it, so a missing business recurrence
        /// stays null for callers.
        /// </summary>
        public static implicit operator ShSlScheduleRecurrence(VelneNix_BusinessLayer_Objects.ShScheduleRecurrence scheduleRecurrence)
        { return scheduleRecurrence == null ? (ShSlScheduleRecurrence)null : new ShSlScheduleRecurrence(scheduleRecurrence); }

        #endregion
    }
}
