using System;
using System.Collections.Generic;
using VelneNix_BusinessLayer_Objects = VelneNix.Shared.BusinessLayer.Objects;
using VelneNix_BusinessLayer_ObjectCollections = VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix_BusinessLayer_Interfaces = VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix_ServiceLayer_Objects = VelneNix.Shared.ServiceLayer.Objects;
using VelneNix_ServiceLayer_Base = VelneNix.Shared.ServiceLayer.Base;
using VelneNix_ServiceLayer_ObjectCollections = VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix_ServiceLayer_Descriptors = VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over a business-layer job run record. Every property reads or writes
    /// straight through to Target, so nothing is held on this object itself.
    /// </summary>
    public class ShSlJobExecutionHistory : VelneNix_ServiceLayer_Base.SlObject<VelneNix_BusinessLayer_Objects.ShJobExecutionHistory>, VelneNix_BusinessLayer_Interfaces.ISinglePrimaryKeyEntity
    {
        #region Fields

		public int Id => Target.Id;
		public int JobDefinitionId
		{
			get => Target.JobDefinitionId;
			set => Target.JobDefinitionId = value;
		}
		public DateTime StartDate
		{
			get => Target.StartDate;
			set => Target.StartDate = value;
		}
		public DateTime EndDate
		{
			get => Target.EndDate;
			set => Target.EndDate = value;
		}
		/// <summary>
		/// Read-only here; set it through StartDate and EndDate, never directly.
		/// </summary>
		public TimeSpan Duration => Target.Duration;
		public ExecutionResult Result
		{
			get => (ExecutionResult)Target.Result;
			set => Target.Result = (VelneNix_BusinessLayer_Objects.ShJobExecutionHistory.ExecutionResult)value;
		}
		public string Value
		{
			get => Target.Value;
			set => Target.Value = value;
		}
        #endregion

        #region Navigation Properties

		public ShSlJobDefinition JobDefinition
        {
			get => (ShSlJobDefinition)Target.JobDefinition;
			set => Target.JobDefinition = (VelneNix_BusinessLayer_Objects.ShJobDefinition)value;
		}

		/// <summary>
		/// Returns null for an unsaved run (Id 0), and also when a requested reload fails. Callers
		/// must handle null as well as an empty list.
		/// </summary>
		public IEnumerable<ShSlJobExecutionHistoryDetail> GetDetails(bool reload = false)
		{
			if (Target.Id == 0) return null;

			// Without reload the details already on Target are used as they are, which may be an
			// empty or stale set.
			if (!reload)
				return VelneNix_ServiceLayer_ObjectCollections.ShSlJobExecutionHistoryDetailCollection.FillList(Target.Details);

			if (Target.Details.Load())
				return VelneNix_ServiceLayer_ObjectCollections.ShSlJobExecutionHistoryDetailCollection.FillList(Target.Details);

			return null;
		}

		public void AddDetail(ShSlJobExecutionHistoryDetail detail)
        {
	        // Creates the detail collection lazily, so adding works on a run whose details were
	        // never loaded.
	        if (Target.Details == null) Target.Details = new VelneNix_BusinessLayer_ObjectCollections.ShJobExecutionHistoryDetailCollection();
			// The detail is passed through its implicit cast, so Target holds the business object
			// and not the wrapper.
			Target.Details.Add(detail);
        }

		/// <summary>
		/// When clear is true, the existing details are replaced rather than appended to.
		/// </summary>
		public void AddDetails(IEnumerable<ShSlJobExecutionHistoryDetail> details, bool clear = false)
        {
            if (Target.Details == null) Target.Details = new VelneNix_BusinessLayer_ObjectCollections.ShJobExecutionHistoryDetailCollection();
            VelneNix_ServiceLayer_ObjectCollections.ShSlJobExecutionHistoryDetailCollection.AddDetails(Target.Details, details, clear);
		}
		#endregion

		#region Constructors

		public ShSlJobExecutionHistory() { }
		public ShSlJobExecutionHistory(int id) : base(id) { }
		/// <summary>
		/// Used by the implicit cast so an existing business object can be wrapped without being
		/// reloaded by id.
		/// </summary>
		protected internal ShSlJobExecutionHistory(VelneNix_BusinessLayer_Objects.ShJobExecutionHistory jobExecutionHistory)
            : base(jobExecutionHistory) { }

		#endregion

		#region Wrapper Methods
        /// <summary>
        /// Saves a JobExecutionHistory to the database as a new entry.
        /// </summary>
        /// <param name="validationMessages">Output parameter that is set should any validation checks fail. This will hold messages to the user that give meaning to the validation result.</param>
        /// <returns>ValidationResult enum status, whether save was successful or not.</returns>
        public ValidationResult Create(out List<string> validationMessages)
		{ return (ValidationResult)Target.Create(out validationMessages); }

		/// <summary>
		/// Updates an existing JobExecutionHistory's values.  This method assumes the Id field already has a value for an existing JobExecutionHistory.
		/// </summary>
		/// <param name="validationMessages">Output parameter that is set should any validation checks fail. This will hold messages to the user that give meaning to the validation result.</param>
		/// <returns>ValidationResult enum status, whether update was successful or not.</returns>
		public ValidationResult Update(out List<string> validationMessages)
		{ return (ValidationResult)Target.Update(out validationMessages); }
		#endregion

		#region Cast Overloads

        /// <summary>
        /// A null wrapper gives null instead of throwing, so nullable values can be cast both ways.
        /// </summary>
        public static implicit operator VelneNix_BusinessLayer_Objects.ShJobExecutionHistory(ShSlJobExecutionHistory slJobExecutionHistory)
        { return slJobExecutionHistory?.Target; }

        public static implicit operator ShSlJobExecutionHistory(VelneNix_BusinessLayer_Objects.ShJobExecutionHistory jobDefinition)
        { return jobDefinition == null ? (ShSlJobExecutionHistory)null : new ShSlJobExecutionHistory(jobDefinition); }

        #endregion

        public enum ExecutionResult
        {
            Success,
            Error,
            Undefined
        }

        /// <summary>
        /// ValidationResult is nested in this class and in the other wrappers, so each type has its
        /// own enum even where the names match.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
	}
}
