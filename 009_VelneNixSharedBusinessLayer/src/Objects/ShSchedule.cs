/*
 * Maps a schedule row: a start, an optional end and duration, active and archived flags, and a
 * link to a recurrence by ScheduleRecurrenceId. The recurrence is fetched and loaded on first
 * access and then cached. New schedules are forced active and unarchived when created.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using NLog;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using Newtonsoft.Json;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Extensions;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.Objects
{
    [Table("shared.Schedule")]
	public class ShSchedule : ShAuditBase, ISchedule
    {
		[Key]
		[Column("Id")]
		private int id;
		public int Id { get { return id; } }
		[Column("StartDate")]
		private DateTime startDate;
		public DateTime StartDate { get { return startDate; } set { startDate = value; } }
		[Column("EndDate")]
		private DateTime? endDate;
		public DateTime? EndDate { get { return endDate; } set { endDate = value; } }
		[Column("Duration")]
		private decimal? duration;
		public decimal? Duration { get { return duration; } set { duration = value; } }
		[Column("IsActive")]
		private bool isActive;
		public bool IsActive { get { return isActive; } set { isActive = value; } }
		[Column("IsArchived")]
		private bool isArchived;
		public bool IsArchived { get { return isArchived; } set { isArchived = value; } }
		[Column("ScheduleRecurrenceId")]
		private int scheduleRecurrenceId;
		public int ScheduleRecurrenceId { get { return scheduleRecurrenceId; } set { scheduleRecurrenceId = value; } }

		private IScheduleRecurrence scheduleRecurrence;
		public IScheduleRecurrence ScheduleRecurrence
		{
			get
			{
				// Loaded only for a saved schedule: a ShScheduleRecurrence is built from
				// ScheduleRecurrenceId and loaded explicitly before it is cached. Assigning
				// through the setter replaces the cached object but leaves ScheduleRecurrenceId
				// unchanged.
				if (scheduleRecurrence == null && Id != 0)
				{
					ShScheduleRecurrence recurrence = new ShScheduleRecurrence(ScheduleRecurrenceId);
					recurrence.Load();
					scheduleRecurrence = recurrence;
				}
				return scheduleRecurrence;
			}
			set
			{
				scheduleRecurrence = value;
			}
		}
		public ShSchedule() : base() { }
		public ShSchedule(int id) : this()
		{
			this.id = id;
		}
		public override string ToString()
		{
			// A null EndDate formats as empty, so an open-ended schedule shows EndDate=[].
			return string.Format("StartDate=[{0}], EndDate=[{1}]", StartDate, EndDate);
		}
		protected override void ApplyCreateChanges()
		{
			// The flags are set before the base create logic, so every new schedule starts active
			// and unarchived, whatever the caller set.
			IsActive = true;
			isArchived = false;
			base.ApplyCreateChanges();
		}
	}
}
