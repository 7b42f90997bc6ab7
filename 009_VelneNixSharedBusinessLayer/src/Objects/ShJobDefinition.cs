namespace VelneNix.Shared.BusinessLayer.Objects
{
	#region Usings

	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;

	using VelneNix.Shared.BusinessLayer.DAL;
	using VelneNix.Shared.BusinessLayer.Entities.Base;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;
	using VelneNix.Shared.BusinessLayer.Interfaces;
	using VelneNix.Shared.BusinessLayer.ObjectCollections;

	#endregion

	/// <summary>
	/// Represents a job definition.
	/// </summary>
	[Table("shared.JobDefinition")]
	public class ShJobDefinition : ShAuditBase, IJobDefinition
	{
		#region Fields

		/// <summary>
		/// Filter name and parameter key handed to base.Load for the ByName filter; both must match
		/// what the data layer expects.
		/// </summary>
		private const string BY_NAME_FILTER = "ByName";
		private const string FILTER_NAME = "Name";

		/// <summary>
		/// The identifier.
		/// </summary>
		[Key]
		[Column("Id")]
		private int id;

		/// <summary>
		/// The name.
		/// </summary>
		[Column("Name")]
		private string name;

		/// <summary>
		/// The assembly name.
		/// </summary>
		[Column("Assembly")]
		private string assembly;

		/// <summary>
		/// The namespace.
		/// </summary>
		[Column("Namespace")]
		private string nspace;

		/// <summary>
		/// The class name.
		/// </summary>
		[Column("Class")]
		private string cls;

		/// <summary>
		/// The method name.
		/// </summary>
		[Column("Method")]
		private string method;

		/// <summary>
		/// The log level.
		/// </summary>
		[Column("LogLevel")]
		private string logLevel = "Error";

		/// <summary>
		/// The schedule identifier.
		/// </summary>
		[Column("ScheduleId")]
		private int scheduleId;

		/// <summary>
		/// Check if is this job is active.
		/// </summary>
		[Column("IsActive")]
		private bool isActive;

		/// <summary>
		/// Check if is this job is archived.
		/// </summary>
		[Column("IsArchived")]
		private bool isArchived;

		/// <summary>
		/// The second.
		/// </summary>
		[VirtualColumn("Sec")]
		private string sec;

		/// <summary>
		/// The minute.
		/// </summary>
		[VirtualColumn("Min")]
		private string min;

		/// <summary>
		/// The hour.
		/// </summary>
		[VirtualColumn("Hour")]
		private string hour;

		/// <summary>
		/// The day.
		/// </summary>
		[VirtualColumn("Day")]
		private string day;

		/// <summary>
		/// The day of week.
		/// </summary>
		[VirtualColumn("DayOfWeek")]
		private string dayOfWeek;

		/// <summary>
		/// The month.
		/// </summary>
		[VirtualColumn("Month")]
		private string month;

		/// <summary>
		/// The start date.
		/// </summary>
		[VirtualColumn("StartDate")]
		private DateTime startDate;

		/// <summary>
		/// The end date.
		/// </summary>
		[VirtualColumn("EndDate")]
		private DateTime? endDate;

		/// <summary>
		/// The schedule.
		/// </summary>
		private ISchedule schedule;

		/// <summary>
		/// The parameters.
		/// </summary>
		private List<IJobDefinitionParameters> parameters;

		/// <summary>
		/// The filter.
		/// </summary>
		private Filter filter;

		/// <summary>
		/// The arguments.
		/// </summary>
		private object[] args;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public int Id
		{
			get { return this.id; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets or sets the Assembly name.
		/// </summary>
		/// <value>The name.</value>
		public string Assembly
		{
			get { return this.assembly; }
			set { this.assembly = value; }
		}

		/// <summary>
		/// Gets or sets the namespace.
		/// </summary>
		/// <value>The namespace.</value>
		public string Namespace
		{
			get { return this.nspace; }
			set { this.nspace = value; }
		}

		/// <summary>
		/// Gets or sets the name of the class.
		/// </summary>
		/// <value>The name of the class.</value>
		public string Class
		{
			get { return this.cls; }
			set { this.cls = value; }
		}

		/// <summary>
		/// Gets or sets the name of the method.
		/// </summary>
		/// <value>The name of the method.</value>
		public string Method
		{
			get { return this.method; }
			set { this.method = value; }
		}

		/// <summary>
		/// Gets or sets the log level.
		/// </summary>
		/// <value>The log level.</value>
		public string LogLevel
		{
			get { return this.logLevel; }
			set { this.logLevel = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is active.
		/// </summary>
		/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
		public bool IsActive
		{
			get { return this.isActive; }
			set { this.isActive = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is archived.
		/// </summary>
		/// <value><c>true</c> if this instance is archived; otherwise, <c>false</c>.</value>
		public bool IsArchived
		{
			get { return this.isArchived; }
			set { this.isArchived = value; }
		}

		/// <summary>
		/// Gets or sets the schedule identifier.
		/// </summary>
		/// <value>The schedule identifier.</value>
		public int ScheduleId
		{
			get { return this.scheduleId; }
			set { this.scheduleId = value; }
		}

		/// <summary>
		/// Gets the second.
		/// </summary>
		/// <value>The second.</value>
		public string Sec
		{
			// Read-only; nothing in this class assigns the schedule timing fields, and Create and
			// Update write schedule data through Schedule instead.
			get { return this.sec; }
		}

		/// <summary>
		/// Gets the minute.
		/// </summary>
		/// <value>The minute.</value>
		public string Min
		{
			get { return this.min; }
		}

		/// <summary>
		/// Gets the hour.
		/// </summary>
		/// <value>The hour.</value>
		public string Hour
		{
			get { return this.hour; }
		}

		/// <summary>
		/// Gets the day.
		/// </summary>
		/// <value>The day.</value>
		public string Day
		{
			get { return this.day; }
		}

		/// <summary>
		/// Gets the day of week.
		/// </summary>
		/// <value>The day of week.</value>
		public string DayOfWeek
		{
			get { return this.dayOfWeek; }
		}

		/// <summary>
		/// Gets the month.
		/// </summary>
		/// <value>The month.</value>
		public string Month
		{
			get { return this.month; }
		}

		/// <summary>
		/// Gets the start date.
		/// </summary>
		/// <value>The start date.</value>
		public DateTime StartDate
		{
			get { return this.startDate; }
		}

		/// <summary>
		/// Gets the end date.
		/// </summary>
		/// <value>The end date.</value>
		public DateTime? EndDate
		{
			get { return this.endDate; }
		}

		/// <summary>
		/// Gets or sets the schedule.
		/// </summary>
		/// <value>The schedule.</value>
		public ISchedule Schedule
		{
			get
			{
				// Loaded lazily only when Id is nonzero, then cached. A new definition returns
				// null unless Schedule was assigned, and Create would then throw and report Error.
				if (this.schedule == null && this.Id != 0)
				{
					// Loaded by ScheduleId once; a later change to ScheduleId does not reload the
					// cached schedule.
					var schedule = new ShSchedule(this.ScheduleId);
					schedule.Load();
					this.schedule = schedule;
				}

				return this.schedule;
			}

			set
			{
				this.schedule = value;
			}
		}

		/// <summary>
		/// Gets or sets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public List<IJobDefinitionParameters> Parameters
		{
			get
			{
				// Same lazy rule as Schedule. A new definition returns null unless Parameters was
				// assigned, and the loop in Create would then throw. The cached list is the
				// working copy that Update later diffs against the database.
				if (this.parameters == null && this.Id != 0)
				{
					var collection = new ShJobDefinitionParametersCollection(ShJobDefinitionParametersCollection.Filter.ByJobDefinition, this.Id);
					collection.Load();
					// Cast to the interface so the list can hold both loaded rows and new, unsaved
					// parameters.
					this.parameters = collection.Select(x => (IJobDefinitionParameters)x).ToList();
				}

				return this.parameters;
			}

			set
			{
				this.parameters = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ShJobDefinition"/> class.
		/// </summary>
		public ShJobDefinition()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShJobDefinition"/> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		public ShJobDefinition(int id)
			: this()
		{
			this.id = id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShJobDefinition"/> class.
		/// </summary>
		/// <param name="filter">The filter.</param>
		/// <param name="args">The arguments.</param>
		public ShJobDefinition(Filter filter, params object[] args)
			: this()
		{
			// ByName looks up the name given as the first argument, or the Name property when no
			// argument is given.
			this.filter = filter;
			this.args = args;
		}

		#endregion

		#region Operation

		/// <summary>
		/// Creates this instance.
		/// </summary>
		/// <param name="validationMessages">The validation messages.</param>
		/// <returns>ValidationResult.</returns>
		public ValidationResult Create(out List<string> validationMessages)
		{
			validationMessages = new List<string>();

			// Checked before the transaction is opened, so a refusal needs no rollback.
			if (!this.CanInsert())
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "JobDefinition_AddError_NoPermission_Message"));
				return ValidationResult.NoPermissions;
			}

			using (var dbContext = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// The order is fixed by keys. The recurrence is saved first to obtain its Id,
					// then the schedule that references it, then this definition, which references
					// ScheduleId, and last the parameters, which reference this.Id.
					var recurrence = (ShScheduleRecurrence)this.Schedule.ScheduleRecurrence;
					recurrence.Save();
					this.Schedule.ScheduleRecurrenceId = this.Schedule.ScheduleRecurrence.Id;

					var schedule = (ShSchedule)this.Schedule;
					schedule.Save();
					this.ScheduleId = this.Schedule.Id;

					this.Save();

					foreach (var parameter in this.Parameters)
					{
						// Set after this.Save so that the freshly assigned Id is used.
						parameter.JobDefinitionId = this.Id;
						((ShJobDefinitionParameters)parameter).Save();

					}

					// A single commit after all four levels are saved, so an exception at any
					// level rolls back all of them together.
					dbContext.Transaction.Commit();
					return ValidationResult.Success;
				}
				catch (Exception ex)
				{
					dbContext.Transaction.Rollback();
					StaticProxy.Logger.Log(ex);
					validationMessages.Add(StaticProxy.Local.GetString("Licence", "JobDefinition_AddError_Message"));
					return ValidationResult.Error;
				}
			}
		}

		/// <summary>
		/// Updates this instance.
		/// </summary>
		/// <param name="validationMessages">The validation messages.</param>
		/// <returns>ValidationResult.</returns>
		public ValidationResult Update(out List<string> validationMessages)
		{
			validationMessages = new List<string>();

			// Checked before the transaction is opened, so a refusal needs no rollback.
			if (!this.CanUpdate())
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "JobDefinition_UpdateError_NoPermission_Message"));
				return ValidationResult.NoPermissions;
			}

			using (var dbContext = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// Recurrence persist.
					var recurrence = (ShScheduleRecurrence)this.Schedule.ScheduleRecurrence;
					recurrence.Update();
					this.Schedule.ScheduleRecurrenceId = this.Schedule.ScheduleRecurrence.Id;

					// Schedule persist.
					var schedule = (ShSchedule)this.Schedule;
					schedule.Update();
					this.ScheduleId = this.Schedule.Id;

					// JobDefinition persist.
					this.Update();

					// Snapshot of the stored rows, taken before any insert, to diff against the
					// in-memory list.
					var dbList = new ShJobDefinitionParametersCollection(ShJobDefinitionParametersCollection.Filter.ByJobDefinition, this.Id);
					dbList.Load();

					// Delete records.
					var del = dbList.Except(this.Parameters, new ShJobDefinitionParameters.PrimaryEqualityComparer());
					// Example: stored Ids {5, 7} and in-memory Ids {5, 0}. The result deletes 7,
					// inserts the Id-0 item and updates 5. Intersect yields items from
					// this.Parameters, so the edited in-memory objects are the ones written.
					var ins = this.Parameters.Where(x => x.Id.Equals(0));
					var upd = this.Parameters.Intersect(dbList, new ShJobDefinitionParameters.PrimaryEqualityComparer());

					// These queries are deferred and run in the loops. Deletes run first, and
					// because dbList was loaded before the inserts, newly inserted items never
					// appear in upd.
					foreach (var parameter in del)
					{
						((ShJobDefinitionParameters)parameter).Delete();
					}

					foreach (var parameter in ins)
					{
						parameter.JobDefinitionId = this.Id;
						((ShJobDefinitionParameters)parameter).Save();
					}

					foreach (var parameter in upd)
					{
						// The foreign key is reassigned on every update, so a parameter moved from
						// another definition is reattached here.
						parameter.JobDefinitionId = this.Id;
						((ShJobDefinitionParameters)parameter).Update();
					}

					dbContext.Transaction.Commit();
					return ValidationResult.Success;
				}
				catch (Exception ex)
				{
					dbContext.Transaction.Rollback();
					StaticProxy.Logger.Log(ex);
					validationMessages.Add(StaticProxy.Local.GetString("Licence", "JobDefinition_UpdateError_Message"));
					return ValidationResult.Error;
				}
			}
		}

		/// <summary>
		/// Archives this job.
		/// </summary>
		/// <param name="validationMessages">The validation messages.</param>
		/// <returns>ValidationResult.</returns>
		public ValidationResult Archive(out List<string> validationMessages)
		{
			validationMessages = new List<string>();

			try
			{
				// Touching Schedule below loads it lazily, so Id must be nonzero or Schedule
				// assigned; a null Schedule throws and is reported as Error.
				if (!this.CanDelete())
				{
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "JobDefinition_UpdateError_NoPermission_Message"));
					return ValidationResult.NoPermissions;
				}

				this.IsActive = false;
				this.IsArchived = true;

				this.Schedule.IsActive = false;
				this.Schedule.IsArchived = true;

				this.Schedule.ScheduleRecurrence.IsActive = false;
				this.Schedule.ScheduleRecurrence.IsArchived = true;

				((ShScheduleRecurrence)this.Schedule.ScheduleRecurrence).Update();
				((ShSchedule)this.Schedule).Update();

				// The parameterless base Update that returns a bool, not Update(out List).
				if (!this.Update())
				{
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "JobDefinition_ArchiveError_Message"));
					return ValidationResult.Error;
				}

				return ValidationResult.Success;
			}
			catch (Exception ex)
			{
				StaticProxy.Logger.Log(ex);
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "JobDefinition_UpdateError_Message"));
				return ValidationResult.Error;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			return string.Format("Id=[{0}], Name=[{1}]", this.Id, this.Name);
		}

		/// <summary>
		/// Applies the create changes.
		/// </summary>
		protected override void ApplyCreateChanges()
		{
			// New definitions always start active and not archived, whatever the caller set, and
			// this runs before the base create changes.
			this.IsActive = true;
			this.isArchived = false;

			base.ApplyCreateChanges();
		}

		/// <summary>
		/// Return true if this object can be loaded using the given filter in this class.
		/// </summary>
		/// <returns><c>true</c> if the object was successfully loaded; otherwise, <c>false</c>.</returns>
		public override bool Load()
		{
			// A nonzero Id takes precedence over any filter.
			if (this.Id != default(int))
			{
				return base.Load();
			}

			switch (this.filter)
			{
				case Filter.ByName:
					return base.Load(BY_NAME_FILTER, new KeyValuePair<string, object>(FILTER_NAME, this.args?.Length > 0 ? this.args[0] : this.Name));
			}

			// Any filter without a case loads nothing and reports false.
			return false;
		}

		#endregion

		#region Nested Types

		/// <summary>
		/// Filter.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// The by name filter.
			/// </summary>
			ByName
		}

		/// <summary>
		/// Validation results.
		/// </summary>
		public enum ValidationResult
		{
			/// <summary>
			/// The no permissions.
			/// </summary>
			NoPermissions,

			/// <summary>
			/// The error.
			/// </summary>
			Error,

			/// <summary>
			/// The success.
			/// </summary>
			Success
		}

		#endregion
	}
}
