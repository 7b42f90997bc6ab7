/*
 * Maps rows from the stockroom source named in the Table attribute into a read-only entity holding
 * a user's id, email, full name, department name and expenditure. A caller builds it with a Filter
 * and six positional arguments, then calls Load. Load turns those arguments into named parameters
 * and adds the current UTC time, the default time zone's whole-hour offset and whether advanced
 * approval is the selected setting. It then passes them all to the base Load overload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("stockroom.qvUserAssetAssignmentApprovePermissionForDepartment")]
    public class QvUserAssetAssignmentApprovePermissionForDepartment : VolatileEntity
    {
        #region Properties

        /// <summary>
        /// Each private field carries the column name it maps to, and only getters expose it, so
        /// callers cannot change loaded values.
        /// </summary>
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

        public int UserId => userId;

        public string UserEmail => userEmail;

        public string FullName => fullName;

        public string DepartmentName => departmentName;

        public decimal UserExpenditure => userExpenditure;

        #endregion

        #region Constructors

        public QvUserAssetAssignmentApprovePermissionForDepartment() : base()
        {

        }

        /// <summary>
        /// The parameterless constructor leaves filter at Filter.Default and args null, so Load
        /// would fail on args.Length; use this overload before calling Load.
        /// </summary>
        public QvUserAssetAssignmentApprovePermissionForDepartment(Filter filter, params object[] args) : this()
        {
            this.filter = filter;
            this.args = args;
        }
        #endregion

        #region Overrides

        public override bool Load()
        {
            switch (filter)
            {
                case Filter.Default:
                    {
                        // Exactly six arguments are needed, in this order: user, department,
                        // amount, assignment id, excluded order id and current approval rule step
                        // id. Any other count throws.
                        if (args.Length != 6)
                        {
                            throw new Exception("Wrong number of parameters!");
                        }

                        var utcNow = DateTime.UtcNow;
                        // The offset is (time - utcNow).Hours, so minutes are dropped: a UTC+2
                        // zone gives 2, UTC-5 gives -5, and UTC+5:30 gives 5.
                        var time = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);

                        return Load(string.Empty,
                            new KeyValuePair<string, object>(FILTER_USER, args[0]),
                            new KeyValuePair<string, object>(FILTER_DEPARTMENT, args[1]),
                            new KeyValuePair<string, object>(FILTER_AMOUNT, args[2]),
                            new KeyValuePair<string, object>(FILTER_ASSIGNMENTID, args[3]),
                            new KeyValuePair<string, object>(FILTER_EXCLUDEORDERID, args[4]),
                            new KeyValuePair<string, object>(FILTER_CURRENT_APPROVAL_RULESTEP_ID, args[5]),
                            new KeyValuePair<string, object>(FILTER_NOW, utcNow),
                            new KeyValuePair<string, object>(FILTER_OFFSET, (time - utcNow).Hours),
                            new KeyValuePair<string, object>(FILTER_IS_ADVANCED_APPROVAL, 
                                PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced)
                        );
                    }
            }
            // Any Filter value without a case loads nothing and returns false.
            return false;
        }
        #endregion

        #region Enumerators

        public enum Filter
        {
            Default = 0
        }
        #endregion

        #region Constants

        /// <summary>
        /// These are the parameter names paired with values in Load.
        /// </summary>
        private const string FILTER_USER = "UserId";
        private const string FILTER_DEPARTMENT = "DepartmentId";
        private const string FILTER_NOW = "Now";
        private const string FILTER_OFFSET = "Offset";
        private const string FILTER_AMOUNT = "Amount";
        private const string FILTER_EXCLUDEORDERID = "ExcludeOrderId";
        private const string FILTER_ASSIGNMENTID = "AssignmentId";
        private const string FILTER_CURRENT_APPROVAL_RULESTEP_ID = "CurrentApprovalRuleStepId";
        private const string FILTER_IS_ADVANCED_APPROVAL = "IsAdvancedApproval";

        #endregion

        #region Fields
        private Filter filter;
        private object[] args;
        #endregion
    }
}
