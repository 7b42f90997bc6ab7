/*
 * Fetches a twelve-slot expenditure summary for the current user, optionally narrowed by company
 * and department. A caller sets CompanyId and DepartmentId, through the two-argument constructor
 * or the setters, and then calls Load. Load computes the local time in a default zone and its hour
 * offset from UTC, then passes these values, the current user's id and both filters as named
 * values to the inherited Load overload under BY_SEARCH_PARAMETERS. The monthly amounts are
 * exposed only through get-only properties, and nothing in this class sets them after their zero
 * initializers.
 */
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportMonthExpenditure")]
    public class QvReportMonthExpenditure : VolatileEntity
    {
        #region Public and Private Constants

        /// <summary>
        /// BY_SEARCH_PARAMETERS is the first argument of the inherited Load call, and the other
        /// constants are the parameter names paired with values there. Renaming any of them must be
        /// matched wherever those names are consumed.
        /// </summary>
        public const string BY_SEARCH_PARAMETERS = "BySearchParameters";
        public const string USER_ID = "UserId";
        public const string NOW = "Now";
        public const string OFFSET = "Offset";
        public const string COMPANY_ID = "CompanyId";
        public const string DEPARTMENT_ID = "DepartmentId";

        #endregion

        #region Private Fields
        /// <summary>
        /// The explicit zero initializers mean every slot reads 0 until something fills it. The
        /// column names (Exp01 and so on) differ from the field names.
        /// </summary>
        [VirtualColumn("Exp01")]
        private decimal monthlyExpenditure01 = 0;
        [VirtualColumn("Exp02")]
        private decimal monthlyExpenditure02 = 0;
        [VirtualColumn("Exp03")]
        private decimal monthlyExpenditure03 = 0;
        [VirtualColumn("Exp04")]
        private decimal monthlyExpenditure04 = 0;
        [VirtualColumn("Exp05")]
        private decimal monthlyExpenditure05 = 0;
        [VirtualColumn("Exp06")]
        private decimal monthlyExpenditure06 = 0;
        [VirtualColumn("Exp07")]
        private decimal monthlyExpenditure07 = 0;
        [VirtualColumn("Exp08")]
        private decimal monthlyExpenditure08 = 0;
        [VirtualColumn("Exp09")]
        private decimal monthlyExpenditure09 = 0;
        [VirtualColumn("Exp10")]
        private decimal monthlyExpenditure10 = 0;
        [VirtualColumn("Exp11")]
        private decimal monthlyExpenditure11 = 0;
        [VirtualColumn("Exp12")]
        private decimal monthlyExpenditure12 = 0;

        /// <summary>
        /// Both filters are null unless set, and Load passes them along as null without
        /// substituting anything.
        /// </summary>
        private int? companyId = null;
        private int? departmentId = null;
        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless constructor leaves both filters null.
        /// </summary>
        public QvReportMonthExpenditure()
        {

        }

        /// <summary>
        /// The values are assigned through the public setters, which only store them in the fields.
        /// </summary>
        public QvReportMonthExpenditure(int? companyId, int? departmentId)
        {
            CompanyId = companyId;
            DepartmentId = departmentId;
        }
        #endregion

        #region Public Properties

        public decimal MonthlyExpenditure01
        {
            get
            {
                return monthlyExpenditure01;
            }
        }
        public decimal MonthlyExpenditure02
        {
            get
            {
                return monthlyExpenditure02;
            }
        }
        public decimal MonthlyExpenditure03
        {
            get
            {
                return monthlyExpenditure03;
            }
        }
        public decimal MonthlyExpenditure04
        {
            get
            {
                return monthlyExpenditure04;
            }
        }
        public decimal MonthlyExpenditure05
        {
            get
            {
                return monthlyExpenditure05;
            }
        }
        public decimal MonthlyExpenditure06
        {
            get
            {
                return monthlyExpenditure06;
            }
        }
        public decimal MonthlyExpenditure07
        {
            get
            {
                return monthlyExpenditure07;
            }
        }
        public decimal MonthlyExpenditure08
        {
            get
            {
                return monthlyExpenditure08;
            }
        }
        public decimal MonthlyExpenditure09
        {
            get
            {
                return monthlyExpenditure09;
            }
        }
        public decimal MonthlyExpenditure10
        {
            get
            {
                return monthlyExpenditure10;
            }
        }
        public decimal MonthlyExpenditure11
        {
            get
            {
                return monthlyExpenditure11;
            }
        }
        public decimal MonthlyExpenditure12
        {
            get
            {
                return monthlyExpenditure12;
            }
        }

        public int? CompanyId { get => companyId; set => companyId = value; }
        public int? DepartmentId { get => departmentId; set => departmentId = value; }

        #endregion

        #region Public Methods

        public override bool Load()
        {
            // UtcNow is read once, and both the local time and the offset are derived from that
            // single instant. This keeps the two consistent, where two separate clock reads could
            // differ.
            var utcNow = DateTime.UtcNow;
            var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);

            // OFFSET takes the Hours component of the TimeSpan between local time and UTC. In a
            // zone at UTC+2, 12:00 UTC becomes 14:00 and the offset is 2. At UTC+5:30 the span is
            // 5:30 and Hours yields 5, and at UTC-4 it yields -4. The boolean from the inherited
            // Load is returned unchanged.
            return Load(BY_SEARCH_PARAMETERS, new KeyValuePair<string, object>(NOW, now),
                new KeyValuePair<string, object>(OFFSET, (now - utcNow).Hours),
                new KeyValuePair<string, object>(USER_ID, UserManager.CurrentUser.Id),
                new KeyValuePair<string, object>(COMPANY_ID, CompanyId),
                new KeyValuePair<string, object>(DEPARTMENT_ID, DepartmentId));
        }

        #endregion
    }
}
