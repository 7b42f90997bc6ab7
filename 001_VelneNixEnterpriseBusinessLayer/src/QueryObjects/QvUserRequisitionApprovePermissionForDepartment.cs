/*
 * Lists the users who can approve a stock requisition for a department at a given amount, read
 * from stockroom.qvUserRequisitionApprovePermissionForDepartment. It follows the same flow as the
 * order version: a caller builds it with Filter.Default and six arguments. Load then adds the UTC
 * time, the hour offset of the default time zone and the Advanced approval flag before calling the
 * base Load. Result rows expose the user's id, email, full name, department and expenditure
 * read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Retrieve all users that are able to approve requisition for a specific department, given an amount.
    /// </summary>
    [Table("stockroom.qvUserRequisitionApprovePermissionForDepartment")]
    public class QvUserRequisitionApprovePermissionForDepartment : VolatileEntity
    {
        /// <summary>
        /// The first parameter is named UserId and the fourth RequisitionId, where the order
        /// variant uses AccountId and OrderId. The other names match.
        /// </summary>
        private const string FILTER_USER = "UserId";
        private const string FILTER_DEPARTMENT = "DepartmentId";
        private const string FILTER_NOW = "Now";
        private const string FILTER_OFFSET = "Offset";
        private const string FILTER_AMOUNT = "Amount";
        /// <summary>
        /// Named ExcludeOrderId even in this requisition variant, and it is bound to args[4].
        /// </summary>
        private const string FILTER_EXCLUDEORDERID = "ExcludeOrderId";
        private const string FILTER_REQUISITIONID = "RequisitionId";
        private const string FILTER_CURRENT_APPROVAL_RULESTEP_ID = "CurrentApprovalRuleStepId";
        private const string FILTER_IS_ADVANCED_APPROVAL = "IsAdvancedApproval";

        #region Fields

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

        /// <summary>
        /// Set only by the filter constructor. Load reads args and requires exactly six entries.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Properties

        public int UserId
        {
            get { return userId; }
        }

        public string UserEmail
        {
            get { return userEmail; }
        }

        public string FullName
        {
            get { return fullName; }
        }

        public string DepartmentName
        {
            get { return departmentName; }
        }

        public decimal UserExpenditure
        {
            get { return userExpenditure; }
        }

        #endregion

        #region Constructors

        public QvUserRequisitionApprovePermissionForDepartment()
            : base()
        {

        }

        public QvUserRequisitionApprovePermissionForDepartment(Filter filter, params object[] args)
            : this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load all users with authorization to approve any stock requisition for a department, given the value.
        /// </summary>
        public override bool Load()
        {
            var utcNow = DateTime.UtcNow;
            // Based on the same UTC reading as utcNow, so the difference is exactly the zone
            // offset. For a zone at UTC-3, Offset becomes -3.
            var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
            switch (filter)
            {
                case Filter.Default:
                    // Six arguments, in this order: user, department, amount, requisition id, id
                    // to exclude, and current approval rule step id. Any other count throws a
                    // plain Exception.
                    if (args.Length != 6)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // Sends an empty filter name with nine named parameters. Now is the UTC time,
                    // and the Advanced flag is read again from the application settings on each
                    // call.
                    return Load(string.Empty,
                        new KeyValuePair<string, object>(FILTER_USER, args[0]),
                        new KeyValuePair<string, object>(FILTER_DEPARTMENT, args[1]),
                        new KeyValuePair<string, object>(FILTER_AMOUNT, args[2]),
                        new KeyValuePair<string, object>(FILTER_REQUISITIONID, args[3]),
                        new KeyValuePair<string, object>(FILTER_EXCLUDEORDERID, args[4]),
                        new KeyValuePair<string, object>(FILTER_CURRENT_APPROVAL_RULESTEP_ID, args[5]),
                        new KeyValuePair<string, object>(FILTER_NOW, utcNow),
                        new KeyValuePair<string, object>(FILTER_OFFSET, (now - utcNow).Hours),
                        new KeyValuePair<string, object>(FILTER_IS_ADVANCED_APPROVAL, PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced)
                    );
                default:
                    // Cannot be reached through Default, only when filter holds a cast value
                    // outside the enum.
                    return false;
            }
        }

        #endregion

        #region Structures

        /// <summary>
        /// Only Default exists, so Load accepts only the six-argument form.
        /// </summary>
        public enum Filter
        {
            Default
        }

        #endregion
    }
}
