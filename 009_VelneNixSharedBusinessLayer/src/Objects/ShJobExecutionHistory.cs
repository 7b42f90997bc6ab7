/*
 * Records one run of a job: which job definition ran, its start and end times, an outcome and a
 * text value, with detail rows loaded lazily from a detail collection. Create first checks insert
 * permission, then saves this header and every detail under one transaction, stamping each detail
 * with this row's Id. Update checks update permission and saves only the header in its own
 * transaction. Both report failures through a localized message list and a ValidationResult rather
 * than throwing from the save.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Extensions;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using System;

namespace VelneNix.Shared.BusinessLayer.Objects
{
    [Table("shared.JobExecutionHistory")]
	public class ShJobExecutionHistory : PersistentEntity
	{
		[Key]
		[Column("Id")]
		private int id;
		public int Id { get { return id; } }
		[Column("JobDefinitionId")]
		private int jobDefinitionId;
		public int JobDefinitionId { get { return jobDefinitionId; } set { jobDefinitionId = value; } }
		[Column("StartDate")]
		private DateTime startDate;
		public DateTime StartDate { get { return startDate; } set { startDate = value; } }
		[Column("EndDate")]
		private DateTime endDate;
		public DateTime EndDate { get { return endDate; } set { endDate = value; } }
		/// <summary>
		/// Computed from the two stored times and not persisted. EndDate is set from
		/// DateTime.UtcNow on create, so StartDate must also be UTC for the difference to hold. For
		/// example, a StartDate 90 seconds before Create yields 90 seconds.
		/// </summary>
		public TimeSpan Duration { get { return endDate - startDate; } }
		[Column("Result")]
		private ExecutionResult result;
		public ExecutionResult Result { get { return result; } set { result = value; } }
		[Column("Value")]
		private string value;
		public string Value { get { return this.value; } set { this.value = value; } }
		public enum ExecutionResult
		{
			Success,
			Error,
			Undefined
		}
		public enum ValidationResult
		{
			NoPermissions,
			Error,
			Success
		}
		private ShJobDefinition jobDefinition;
		public ShJobDefinition JobDefinition
		{
			get
			{
				// The guard tests this record's own Id, so an unsaved record returns null unless a
				// definition was assigned. The definition is built from jobDefinitionId alone,
				// with no Load call here, and is then cached.
				if (jobDefinition == null && Id != 0)
				{
					jobDefinition = new ShJobDefinition(jobDefinitionId);
					return jobDefinition;
				}
				return jobDefinition;
			}
			set
			{
				jobDefinition = value;
			}
		}
		private ShJobExecutionHistoryDetailCollection details;
		public ShJobExecutionHistoryDetailCollection Details
		{
			get
			{
				// An unsaved record (Id 0) gets null rather than an empty collection. Once the
				// record is saved, the collection is built filtered by this record's Id and
				// cached.
				if (details == null && Id != 0)
				{
					details = new ShJobExecutionHistoryDetailCollection(ShJobExecutionHistoryDetailCollection.Filter.ByJobExecutionHistory, Id);
				}
				return details;
			}
			set
			{
				details = value;
			}
		}
		public ShJobExecutionHistory() : base() { }
		public ShJobExecutionHistory(int id) : this()
		{
			this.id = id;
		}
		public ValidationResult Create(out List<string> validationMessages)
		{
			validationMessages = new List<string>();
			if (!CanInsert())
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "JobExecution_AddError_NoPermission_Message"));
				return ValidationResult.NoPermissions;
			}
			using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// The header is saved first so its Id is available as each detail's foreign
					// key. An exception in any detail save rolls the header back as well.
					Save();
					foreach (ShJobExecutionHistoryDetail item in Details)
					{
						item.JobExecutionHistoryId = Id;
						item.Save();
					}
					context.Transaction.Commit();
					return ValidationResult.Success;
				}
				catch (Exception exception)
				{
					context.Transaction.Rollback();
					StaticProxy.Logger.Log(exception);
					validationMessages.Add(StaticProxy.Local.GetString("Licence", "JobDefinition_AddError_Message"));
					return ValidationResult.Error;
				}
			}
		}
		public ValidationResult Update(out List<string> validationMessages)
		{
			validationMessages = new List<string>();
			if (!CanUpdate())
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "JobDefinition_UpdateError_NoPermission_Message"));
				return ValidationResult.NoPermissions;
			}
			using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					Update();
					context.Transaction.Commit();
					return ValidationResult.Success;
				}
				catch (Exception exception)
				{
					context.Transaction.Rollback();
					StaticProxy.Logger.Log(exception);
					validationMessages.Add(StaticProxy.Local.GetString("Licence", "JobDefinition_UpdateError_Message"));
					return ValidationResult.Error;
				}
			}
		}
		protected override void ApplyCreateChanges()
		{
			// EndDate is stamped before the base create logic runs, so a record is closed at the
			// moment it is inserted, whatever EndDate the caller set.
			EndDate = DateTime.UtcNow;
			base.ApplyCreateChanges();
		}
	}
}
