/*
 * Lists the users who can approve an order for a department at a given amount, read from
 * qvUserOrderApprovePermissionForDepartment. A caller constructs it with Filter.Default and six
 * arguments, then calls Load. Load adds the current UTC time, the default time zone's whole-hour
 * offset, and whether the application settings select the Advanced approval type. It passes all
 * nine named values to the base Load, and each result row exposes its fields through read-only
 * properties.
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
    /// Retrieve all users that are able to approve orders for a specific department, given an amount.
    /// </summary>
    [Table("qvUserOrderApprovePermissionForDepartment")]
    public class QvUserOrderApprovePermissionForDepartment : VolatileEntity
    {
        /// <summary>
        /// Parameter names sent to the base Load. The first one here is AccountId, where the
        /// requisition variant uses UserId.
        /// </summary>
        private const string FILTER_ACCOUNT = "AccountId";
        private const string FILTER_DEPARTMENT = "DepartmentId";
        private const string FILTER_NOW = "Now";
        private const string FILTER_OFFSET = "Offset";
        private const string FILTER_AMOUNT = "Amount";
        private const string FILTER_EXCLUDEORDERID = "ExcludeOrderId";
        private const string FILTER_ORDERID = "OrderId";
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

        /// <summary>
        /// Holds a decimal amount for each row, and this class does no arithmetic on it.
        /// </summary>
        [VirtualColumn("UserExpenditure")]
        private decimal userExpenditure;

        /// <summary>
        /// Set only by the filter constructor. Load needs args to be non-null and to hold exactly
        /// six entries.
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

        public QvUserOrderApprovePermissionForDepartment()
            : base()
        {

        }

        public QvUserOrderApprovePermissionForDepartment(Filter filter, params object[] args)
            : this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load all users with permission to approve any orders for a department, given the value.
        /// </summary>
        public override bool Load()
        {
            var utcNow = DateTime.UtcNow;
            // Converted from the same UTC reading, so the difference from utcNow reflects only the
            // time zone.
            var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
            switch (filter)
            {
                case Filter.Default:
                    // Exactly six arguments, in this order: account, department, amount, order id,
                    // order id to exclude, and current approval rule step id. Any other count
                    // throws before the query runs.
                    if (args.Length != 6)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // Now is sent here as UTC, and Offset gives the hour part of the zone
                    // difference, for example 2 for UTC+2. IsAdvancedApproval is read from the
                    // settings on every Load, so a settings change takes effect on the next call.
                    return Load(string.Empty,
                        new KeyValuePair<string, object>(FILTER_ACCOUNT, args[0]),
                        new KeyValuePair<string, object>(FILTER_DEPARTMENT, args[1]),
                        new KeyValuePair<string, object>(FILTER_AMOUNT, args[2]),
                        new KeyValuePair<string, object>(FILTER_ORDERID, args[3]),
                        new KeyValuePair<string, object>(FILTER_EXCLUDEORDERID, args[4]),
                        new KeyValuePair<string, object>(FILTER_CURRENT_APPROVAL_RULESTEP_ID, args[5]),
                        new KeyValuePair<string, object>(FILTER_NOW, utcNow),
                        new KeyValuePair<string, object>(FILTER_OFFSET, (now - utcNow).Hours),
                        new KeyValuePair<string, object>(FILTER_IS_ADVANCED_APPROVAL, PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced)
                    );
                default:
                    // Cannot be reached through the single Default member, only when filter holds
                    // a cast value outside the enum.
                    return false;
            }
        }

        #endregion

        #region Structures

        public enum Filter
        {
            Default
        }

        #endregion
    }
}
