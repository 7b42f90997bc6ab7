/*
 * Stores a cron-style recurrence as six separate text fields, seconds first, plus an optional
 * repeat count and active and archived flags. Each field starts as the wildcard. On create and on
 * update, any null or empty field is reset to the wildcard, so after either step ToString yields
 * six non-empty, space-separated parts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Extensions;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Entities;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.Objects
{
    [Table("shared.ScheduleRecurrence")]
	public class ShScheduleRecurrence : ShAuditBase, IScheduleRecurrence
    {
		/// <summary>
		/// The wildcard serves both as every field's default and as the replacement for any blank
		/// field.
		/// </summary>
		const string CRON_EMPTY = "*";

        [Key]
        [Column("Id")]
		private int id;
		public int Id { get { return id; } }
        [Column("Sec")]
        private string sec = CRON_EMPTY;
		public string Sec { get { return sec; } set { sec = value; } }
        [Column("Min")]
        private string min = CRON_EMPTY;
		public string Min { get { return min; } set { min = value; } }
        [Column("Hour")]
		private string hour = CRON_EMPTY;
		public string Hour { get { return hour; } set { hour = value; } }
        [Column("Day")]
        private string day = CRON_EMPTY;
		public string Day { get { return day; } set { day = value; } }
        [Column("Month")]
        private string month = CRON_EMPTY;
		public string Month { get { return month; } set { month = value; } }
        [Column("DayOfWeek")]
        private string dayOfWeek = CRON_EMPTY;
		public string DayOfWeek { get { return dayOfWeek; } set { dayOfWeek = value; } }
		[Column("NumberOfRepeats")]
		private int? numberOfRepeats;
		public int? NumberOfRepeats { get { return numberOfRepeats; } set { numberOfRepeats = value; } }
		[Column("IsActive")]
		private bool isActive;
		public bool IsActive { get { return isActive; } set { isActive = value; } }
		[Column("IsArchived")]
		private bool isArchived;
		public bool IsArchived { get { return isArchived; } set { isArchived = value; } }

		public ShScheduleRecurrence() : base() { }
		public ShScheduleRecurrence(int id) : this()
		{
			this.id = id;
		}
		public override string ToString()
		{
			// Parts appear in the order seconds, minutes, hours, day, month, day of week. For
			// example, Sec 0, Min 30 and Hour 2 with the rest left at default gives 0 30 2 * * *.
			return string.Format("{0} {1} {2} {3} {4} {5}", Sec, Min, Hour, Day, Month, DayOfWeek);
		}
		protected override void ApplyCreateChanges()
		{
			// Unlike ShSchedule, the base create logic runs first here, and the flags and wildcard
			// filling follow it. Every new row therefore ends with IsActive true and IsArchived
			// false.
			base.ApplyCreateChanges();
			IsActive = true;
			isArchived = false;
			SetCronEmpty();
		}
		protected override void ApplyUpdateChanges()
		{
			base.ApplyUpdateChanges();
			SetCronEmpty();
		}
		/// <summary>
		/// Each field is checked on its own: a Min set to an empty string becomes *, while a Min of
		/// 5 is kept. Whitespace-only values are not replaced.
		/// </summary>
		private void SetCronEmpty()
		{
			if (string.IsNullOrEmpty(Sec))
			{
				Sec = CRON_EMPTY;
			}
			if (string.IsNullOrEmpty(Min))
			{
				Min = CRON_EMPTY;
			}
			if (string.IsNullOrEmpty(Hour))
			{
				Hour = CRON_EMPTY;
			}
			if (string.IsNullOrEmpty(Day))
			{
				Day = CRON_EMPTY;
			}
			if (string.IsNullOrEmpty(Month))
			{
				Month = CRON_EMPTY;
			}
			if (string.IsNullOrEmpty(DayOfWeek))
			{
				DayOfWeek = CRON_EMPTY;
			}
		}
	}
}
