/*
 * A schedule with a start, an optional end and duration, flags, and a recurrence held both by id
 * and as an object.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface ISchedule
    {
        int Id { get; }
        DateTime StartDate { get; set; }
        DateTime? EndDate { get; set; }
        decimal? Duration { get; set; }
        bool IsActive { get; set; }
        bool IsArchived { get; set; }

        int ScheduleRecurrenceId { get; set; }
        IScheduleRecurrence ScheduleRecurrence { get; set; }
    }

    public interface IScheduleRecurrence
    {
        int Id { get; }
        /// <summary>
        /// The recurrence fields from second to day of week are strings, not numbers, and there is
        /// an optional repeat count.
        /// </summary>
        string Sec { get; set; }
        string Min { get; set; }
        string Hour { get; set; }
        string Day { get; set; }
        string Month { get; set; }
        string DayOfWeek { get; set; }
        int? NumberOfRepeats { get; set; }
        bool IsActive { get; set; }
        bool IsArchived { get; set; }
    }
}
