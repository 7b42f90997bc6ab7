/*
 * Wraps a business-layer ShJobExecutionHistoryDetail, one detail row of a job execution history,
 * for the service layer, with every property reading and writing straight through to Target. Type,
 * Name, IsRef and IsOut are exposed read-only. The parent history is reached through a navigation
 * property, and implicit casts let callers pass either form wherever the other is expected.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VelneNix_BusinessLayer_Objects = VelneNix.Shared.BusinessLayer.Objects;
using VelneNix_BusinessLayer_Enums = VelneNix.Shared.BusinessLayer.Enums;
using VelneNix_BusinessLayer_Interfaces = VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix_ServiceLayer_Objects = VelneNix.Shared.ServiceLayer.Objects;
using VelneNix_ServiceLayer_Base = VelneNix.Shared.ServiceLayer.Base;
using VelneNix_ServiceLayer_ObjectCollections = VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix_ServiceLayer_Descriptors = VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Objects
{
    public class ShSlJobExecutionHistoryDetail : VelneNix_ServiceLayer_Base.SlObject<VelneNix_BusinessLayer_Objects.ShJobExecutionHistoryDetail>, VelneNix_BusinessLayer_Interfaces.ISinglePrimaryKeyEntity
    {
        #region Fields

		public int Id => Target.Id;
		public int JobExecutionHistoryId
		{
			get => Target.JobExecutionHistoryId;
			set => Target.JobExecutionHistoryId = value;
		}
		public int JobDefinitionParametersId
		{
			get => Target.JobDefinitionParametersId;
			set => Target.JobDefinitionParametersId = value;
		}
		public string Value
		{
			get => Target.Value;
			set => Target.Value = value;
		}
		/// <summary>
		/// These four values can only be read through this wrapper and come straight from the
		/// business object.
		/// </summary>
		public string Type => Target.Type;
		public string Name => Target.Name;
		public bool IsRef => Target.IsRef;
		public bool IsOut => Target.IsOut;
		#endregion

		#region Navigation Properties

		/// <summary>
		/// Reading goes through ShSlJobExecutionHistory's implicit cast, which builds a new wrapper
		/// on each read, and null stays null. Writing unwraps the value back to its business
		/// object.
		/// </summary>
		public ShSlJobExecutionHistory JobExecutionHistory
        {
			get => (ShSlJobExecutionHistory)Target.JobExecutionHistory;
			set => Target.JobExecutionHistory = (VelneNix_BusinessLayer_Objects.ShJobExecutionHistory)value;
		}
		#endregion

		#region Constructors

        public ShSlJobExecutionHistoryDetail() { }
        public ShSlJobExecutionHistoryDetail(int id) : base(id) { }
		protected internal ShSlJobExecutionHistoryDetail(VelneNix_BusinessLayer_Objects.ShJobExecutionHistoryDetail jobExecutionHistoryDetail)
            : base(jobExecutionHistoryDetail) { }

		#endregion

		#region Cast Overloads

		public static implicit operator VelneNix_BusinessLayer_Objects.ShJobExecutionHistoryDetail(ShSlJobExecutionHistoryDetail slJobExecutionHistoryDetail)
        { return slJobExecutionHistoryDetail?.Target; }

        /// <summary>
        /// Null maps to null; any other value gets a new wrapper built from it by the protected
        /// internal constructor.
        /// </summary>
        public static implicit operator ShSlJobExecutionHistoryDetail(VelneNix_BusinessLayer_Objects.ShJobExecutionHistoryDetail jobDefinition)
        { return jobDefinition == null ? (ShSlJobExecutionHistoryDetail)null : new ShSlJobExecutionHistoryDetail(jobDefinition); }

        #endregion

        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
	}
}
