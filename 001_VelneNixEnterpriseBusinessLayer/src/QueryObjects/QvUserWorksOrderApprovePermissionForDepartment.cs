/*
 * Loads a row of user email, full name, department name and expenditure from the
 * qvUserWorksOrderApprovePermissionForDepartment mapping, filtered by user, department, works
 * order and current approval rule step. The filter constructor only stores the filter and
 * arguments, and nothing is queried until Load is called. Load checks the arguments and passes
 * them to the base Load as named pairs. Those pairs also carry the current UTC time, the default
 * time zone's hour offset and whether advanced approval is selected in the application settings,
 * all read at Load time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using NodaTime;

using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Shared;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{


    /// <summary>
    /// Class <see cref="QvUserWorksOrderApprovePermissionForDepartment"/> stores information about the user.
    /// </summary>
    [Table("qvUserWorksOrderApprovePermissionForDepartment")]
    public class QvUserWorksOrderApprovePermissionForDepartment : VolatileEntity
    {
        #region Inner Classes    

        public enum Filter
        {
            Default
        }

        #endregion Inner Classes

        #region Consts

        /// <summary>
        /// Key names of the pairs that Load sends.
        /// </summary>
        private const string FILTER_USER = "UserId";
        private const string FILTER_DEPARTMENT = "DepartmentId";

        private const string FILTER_NOW = "Now";
        private const string FILTER_OFFSET = "Offset";

        private const string FILTER_EXCLUDEORDERID = "ExcludeOrderId";
        private const string FILTER_WORKSORDERID = "WorksOrderId";

        private const string FILTER_CURRENT_APPROVAL_RULESTEP_ID = "CurrentApprovalRuleStepId";

        private const string FILTER_IS_ADVANCED_APPROVAL = "IsAdvancedApproval";

        #endregion Consts

        #region Private members

        /// <summary>
        /// Fields are filled from the named columns and exposed only through getters, so no outside
        /// code can change them. userId and userExpenditure start at 0 until loaded.
        /// </summary>
        [VirtualColumn("UserId")]
        private int userId = 0;

        [VirtualColumn("UserEmail")]
        private string userEmail;

        [VirtualColumn("FullName")]
        private string fullName;
      
        [VirtualColumn("DepartmentName")]
        private string departmentName;

        [VirtualColumn("UserExpenditure")]
        private decimal userExpenditure = 0M;

        /// <summary>
        /// Set only by the filter constructor and read by Load.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Public Properties

        public int UserId
        {
            get { return this.userId; }
        }

        public string UserEmail
        {
            get
            {
                return userEmail;
            }
        }

        public string FullName
        {
            get
            {
                return this.fullName;
            }
        }

        public string DepartmentName
        {
            get { return this.departmentName; }
        }

        public decimal UserExpenditure
        {
            get
            {
                return userExpenditure;
            }
        }


        #endregion

        #region Constructors

        public QvUserWorksOrderApprovePermissionForDepartment() :
            base()
        {
           
        }

        /// <summary>
        /// Chains to the parameterless constructor, then keeps filter and args for Load. The args
        /// array is stored without checks until Load runs.
        /// </summary>
        public QvUserWorksOrderApprovePermissionForDepartment(Filter filter, params object[] args) :
            this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion Constructors

        /// <summary>
        /// Load needs args from the filter constructor: exactly four values, by position user id,
        /// department id, works order id and current approval rule step id. Any other count throws.
        /// </summary>
        public override bool Load()
        {
            switch (this.filter)
            {
                case Filter.Default:
                    if (args.Length != 4)
                        throw new Exception("Wrong number of parameters!");

                    var utcNow = DateTime.UtcNow;
                    var dateTimeNow = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                    // Now, Offset and IsAdvancedApproval are computed on each call, so a repeated
                    // Load uses the time and approval setting of that moment. Offset is the hour
                    // part of local minus UTC, for example -5 for UTC-5.
                    return Load(String.Empty,
                        new KeyValuePair<string, object>(FILTER_USER, args[0]),
                        new KeyValuePair<string, object>(FILTER_DEPARTMENT, args[1]),
                        new KeyValuePair<string, object>(FILTER_WORKSORDERID, args[2]),
                        new KeyValuePair<string, object>(FILTER_CURRENT_APPROVAL_RULESTEP_ID, args[3]),
                        new KeyValuePair<string, object>(FILTER_NOW, utcNow),
                        new KeyValuePair<string, object>(FILTER_OFFSET, (dateTimeNow - utcNow).Hours),
                        new KeyValuePair<string, object>(FILTER_IS_ADVANCED_APPROVAL, PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced)
                    );
                   
            }            
            // Reached only for filter values other than Default; these load nothing and report
            // false.
            return false;
        }
    }
}
