using Newtonsoft.Json;
using NodaTime;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Linq.Expressions;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("stockroom.qvUserFleetAssignmentApprovePermissionForDepartment")]
    public class QvUserFleetAssignmentApprovePermissionForDepartment : VolatileEntity
    {
        #region Query Object Filters

        private const String FILTER_USER = "UserId";
        private const String FILTER_DEPARTMENT = "DepartmentId";
        private const String FILTER_NOW = "Now";
        private const String FILTER_OFFSET = "Offset";
        private const String FILTER_AMOUNT = "Amount";
        private const String FILTER_EXCLUDEORDERID = "ExcludeOrderId";
        private const String FILTER_ASSIGNMENTID = "AssignmentId";
        private const String FILTER_CURRENT_APPROVAL_RULESTEP_ID = "CurrentApprovalRuleStepId";
        private const String FILTER_IS_ADVANCED_APPROVAL = "IsAdvancedApproval";

        #endregion

        #region Query Object Property Backers

        [VirtualColumn("UserId")]
        private int userId;
        [VirtualColumn("UserEmail")]
        private string userEmail;
        [VirtualColumn("FullName")]
        private string fullName;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("UserExpenditure")]
        private decimal userExpenditure;

        private Filter filter;
        private object[] args;

        #endregion

        #region Properties

        /// <summary>
        /// Returns id of user who have permission to approve assignment. .. 
        /// </summary>
        public int UserId
        {
            get
            {
                return this.userId;
            }
        }

        /// <summary>
        /// Returns email of user who have permission to approve assignment. .. 
        /// </summary>
        public string UserEmail
        {
            get
            {
                return this.userEmail;
            }
        }

        /// <summary>
        /// Returns name of user who have permission to approve assignment. .. 
        /// </summary>
        public string FullName
        {
            get
            {
                return this.fullName;
            }
        }

        /// <summary>
        /// Returns name of department in which user works. .. 
        /// </summary>
        public string DepartmentName
        {
            get
            {
                return this.departmentName;
            }
        }

        /// <summary>
        /// Returns maximum amount that is available for current user to approve. .. 
        /// </summary>
        public decimal UserExpenditure
        {
            get
            {
                return this.userExpenditure;
            }
        }

        #endregion

        #region Constructor

        public QvUserFleetAssignmentApprovePermissionForDepartment()
        {
        }

        public QvUserFleetAssignmentApprovePermissionForDepartment(Filter filter, params object[] args) : this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The load method can be overridden to properly handle entity loading.
        /// </summary>
        /// <returns>Whether or not the object was sucessfully loaded.</returns>
        public override Boolean Load()
        {
            switch (this.filter)
            {
                case Filter.Default:
                    if (this.args.Length != 6)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    
                    var utcNow = DateTime.UtcNow;
                    var currentTime = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                    return this.Load(string.Empty, new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_USER, this.args[0]), new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_DEPARTMENT, this.args[1]), new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_AMOUNT, this.args[2]), new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_ASSIGNMENTID, this.args[3]), new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_EXCLUDEORDERID, this.args[4]), new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_CURRENT_APPROVAL_RULESTEP_ID, this.args[5]), new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_NOW, utcNow), new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_OFFSET, (currentTime - utcNow).Hours), new KeyValuePair<string, object>(QvUserFleetAssignmentApprovePermissionForDepartment.FILTER_IS_ADVANCED_APPROVAL, ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType ==  ConfigurationManagement.ApplicationSettings.ApprovalType.Advanced));
            }
            return false;
        }

        #endregion

        #region Query Object Filter Definition

        public enum Filter
        {
            Default
        }

        #endregion
    }
}
