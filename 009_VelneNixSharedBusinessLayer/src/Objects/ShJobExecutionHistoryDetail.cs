/*
 * Holds one parameter value recorded for a job run. It is linked to its parent run by
 * JobExecutionHistoryId and to a definition parameter by JobDefinitionParametersId. The parent run
 * is created lazily from that id, and the parameter's type, name and direction flags are exposed
 * read-only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.ObjectCollections;

namespace VelneNix.Shared.BusinessLayer.Objects
{
    [Table("shared.JobExecutionHistoryDetail")]
	public class ShJobExecutionHistoryDetail : PersistentEntity
	{
		[Key]
		[Column("Id")]
		private int id;
		public int Id { get { return id; } }
		[Column("JobExecutionHistoryId")]
		private int jobExecutionHistoryId;
		public int JobExecutionHistoryId { get { return jobExecutionHistoryId; } set { jobExecutionHistoryId = value; } }
		[Column("JobDefinitionParametersId")]
		private int jobDefinitionParametersId;
		public int JobDefinitionParametersId { get { return jobDefinitionParametersId; } set { jobDefinitionParametersId = value; } }
		[Column("Value")]
		private string value;
		public string Value { get { return this.value; } set { this.value = value; } }
		/// <summary>
		/// These four fields have no setter and are never assigned in this class, unlike the Column
		/// fields above. Their values come only through the VirtualColumn mapping.
		/// </summary>
		[VirtualColumn("Type")]
		private string type;
		[VirtualColumn("Name")]
		private string name;
		[VirtualColumn("IsRef")]
		private bool isRef;
		[VirtualColumn("IsOut")]
		private bool isOut;
		public string Type { get { return type; } }
		public string Name { get { return name; } }
		public bool IsRef { get { return isRef; } }
		public bool IsOut { get { return isOut; } }
		public enum ValidationResult
		{
			NoPermissions,
			Error,
			Success
		}
		private ShJobExecutionHistory jobExecutionHistory;
		public ShJobExecutionHistory JobExecutionHistory
		{
			get
			{
				// The guard tests this detail's own Id, not the parent id. The parent is built
				// from jobExecutionHistoryId without Load and cached.
				if (jobExecutionHistory == null && Id != 0)
				{
					jobExecutionHistory = new ShJobExecutionHistory(jobExecutionHistoryId);
					return jobExecutionHistory;
				}
				return jobExecutionHistory;
			}
			set
			{
				jobExecutionHistory = value;
			}
		}
		public ShJobExecutionHistoryDetail() : base() { }
		public ShJobExecutionHistoryDetail(int id) : this()
		{
			this.id = id;
		}
	}
}
