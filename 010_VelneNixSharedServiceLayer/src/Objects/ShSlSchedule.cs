/*
 * Presents a business-layer ShSchedule to the service layer as an ISchedule, passing dates, the
 * recurrence link, the active and archived flags and the duration through to Target. The
 * recurrence property converts between the business ShScheduleRecurrence held by Target and the
 * ShSlScheduleRecurrence wrapper that callers see. It keeps the most recent value of each in a
 * private field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VelneNix_BusinessLayer_Objects = VelneNix.Shared.BusinessLayer.Objects;
using VelneNix_BusinessLayer_Interfaces = VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix_ServiceLayer_Objects = VelneNix.Shared.ServiceLayer.Objects;
using VelneNix_ServiceLayer_Base = VelneNix.Shared.ServiceLayer.Base;
using VelneNix_ServiceLayer_ObjectCollections = VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix_ServiceLayer_Descriptors = VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Objects
{
    public class ShSlSchedule : VelneNix_ServiceLayer_Base.SlAuditBase<VelneNix_BusinessLayer_Objects.ShSchedule>,
        VelneNix_BusinessLayer_Interfaces.ISinglePrimaryKeyEntity,
        VelneNix_BusinessLayer_Interfaces.ISchedule
    {
        #region Fields

        public int Id => Target.Id;

        [Required]
        public DateTime StartDate
        {
            get { return Target.StartDate; }
            set { Target.StartDate = value; }
        }

        public DateTime? EndDate
        {
            get { return Target.EndDate; }
            set { Target.EndDate = value; }
        }

        public int ScheduleRecurrenceId
        {
            get { return Target.ScheduleRecurrenceId; }
            set { Target.ScheduleRecurrenceId = value; }
        }

        /// <summary>
        /// The property is typed as the interface to satisfy ISchedule, but the setter casts to
        /// ShSlScheduleRecurrence. So only that wrapper or null is accepted, and any other
        /// IScheduleRecurrence throws InvalidCastException.
        /// </summary>
        public VelneNix_BusinessLayer_Interfaces.IScheduleRecurrence ScheduleRecurrence
        {
            get
            {
                // The implicit conversion to ShSlScheduleRecurrence builds a new wrapper on every
                // read, or gives null when Target has no recurrence.
                recurrenceSlMockup = (VelneNix_BusinessLayer_Objects.ShScheduleRecurrence)Target.ScheduleRecurrence;
                return recurrenceSlMockup;
            }
            set
            {
                recurrenceMockup = (ShSlScheduleRecurrence)value;
                // recurrenceMockup, filled by unwrapping the ShSlScheduleRecurrence, is what
                // reaches Target, so the schedule stores the business object rather than the
                // wrapper.
                Target.ScheduleRecurrence = recurrenceMockup;
            }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public decimal? Duration
        {
            get { return Target.Duration; }
            set { Target.Duration = value; }
        }

        public bool IsArchived
        {
            get { return Target.IsArchived; }
            set { Target.IsArchived = value; }
        }

        /// <summary>
        /// These hold the business object from the last set and the wrapper from the last get; each
        /// access replaces them.
        /// </summary>
        private VelneNix_BusinessLayer_Objects.ShScheduleRecurrence recurrenceMockup;
        private ShSlScheduleRecurrence recurrenceSlMockup;

        #endregion

        #region Constructors

        public ShSlSchedule() { }
        public ShSlSchedule(int id) : base(id) { }
        protected internal ShSlSchedule(VelneNix_BusinessLayer_Objects.ShSchedule schedule)
            : base(schedule) { }

        #endregion

        #region Cast Overloads

        public static implicit operator VelneNix_BusinessLayer_Objects.ShSchedule(ShSlSchedule slSchedule)
        { return slSchedule == null ? null : slSchedule.Target; }

        /// <summary>
        /// Null in gives null out; otherwise a new ShSlSchedule is built around the given business
        /// object.
        /// </summary>
        public static implicit operator ShSlSchedule(VelneNix_BusinessLayer_Objects.ShSchedule schedule)
        { return schedule == null ? null : new ShSlSchedule(schedule); }

        #endregion
    }
}
