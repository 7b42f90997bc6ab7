/*
 * Holds twelve decimal expenditure figures for a result named qvDepartmentExpenditure by its Table
 * attribute. A caller picks a Filter and its arguments through the second constructor, then calls
 * Load. Load checks that there are exactly two arguments and passes a filter name with three named
 * parameters to the inherited Load overload. The third parameter is the default time zone's
 * whole-hour offset from UTC, taken at call time.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvDepartmentExpenditure")]
    public class QvDepartmentExpenditure : VolatileEntity
    {
        #region Public Enumerations

        public enum Filter
        {
            ByDepartment,
            ForPendingOrdersByAccount
        }

        #endregion Public Enumerations

        #region Private Constants
        
        /// <summary>
        /// These strings go to the inherited Load as the filter name and happen to match the Filter
        /// member names, so renaming an enum member does not change what is sent.
        /// </summary>
        private const string BY_DEPARTMENT_FILTER = "ByDepartment";
        private const string BY_ACCOUNT_FOR_PENDING_ORDERS_FILTER = "ForPendingOrdersByAccount";
        
        /// <summary>
        /// Parameter names paired with values in Load; each branch sends the account, now and
        /// offset names, in that order.
        /// </summary>
        private const string FILTER_ACCOUNT = "AccountID";
        private const string FILTER_DEPARTMENT = "DepartmentID";
        private const string FILTER_NOW = "Now";
        private const string FILTER_OFFSET = "Offset";
        
        #endregion Private Constants

        #region Private Instance Columns

        /// <summary>
        /// No code in this class writes these twelve fields, so their values come from outside it;
        /// each attribute carries the column name and the properties below only read them.
        /// </summary>
        [VirtualColumnAttribute("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;

        [VirtualColumnAttribute("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;

        [VirtualColumnAttribute("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;

        [VirtualColumnAttribute("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;

        [VirtualColumnAttribute("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;

        [VirtualColumnAttribute("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;

        [VirtualColumnAttribute("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;

        [VirtualColumnAttribute("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;

        [VirtualColumnAttribute("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;

        [VirtualColumnAttribute("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;

        [VirtualColumnAttribute("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;

        [VirtualColumnAttribute("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;

        /// <summary>
        /// Set only by the two-argument constructor; with the parameterless one, filter stays
        /// ByDepartment (the enum default) and args stays null, so Load needs the other
        /// constructor.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion Private Instance Columns

        #region Public Properties

        public decimal MonthlyExpenditure01 { get { return monthlyExpenditure01; } }

        public decimal MonthlyExpenditure02 { get { return monthlyExpenditure02; } }

        public decimal MonthlyExpenditure03 { get { return monthlyExpenditure03; } }

        public decimal MonthlyExpenditure04 { get { return monthlyExpenditure04; } }

        public decimal MonthlyExpenditure05 { get { return monthlyExpenditure05; } }

        public decimal MonthlyExpenditure06 { get { return monthlyExpenditure06; } }

        public decimal MonthlyExpenditure07 { get { return monthlyExpenditure07; } }

        public decimal MonthlyExpenditure08 { get { return monthlyExpenditure08; } }

        public decimal MonthlyExpenditure09 { get { return monthlyExpenditure09; } }

        public decimal MonthlyExpenditure10 { get { return monthlyExpenditure10; } }

        public decimal MonthlyExpenditure11 { get { return monthlyExpenditure11; } }

        public decimal MonthlyExpenditure12 { get { return monthlyExpenditure12; } }

        #endregion Public Properties

        #region Public Constructor

        public QvDepartmentExpenditure() { }

        /// <summary>
        /// With params, callers can write new QvDepartmentExpenditure(Filter.ByDepartment, a, b);
        /// the array is kept as passed and is only checked when Load runs.
        /// </summary>
        public QvDepartmentExpenditure(Filter filter, params object[] args)
            : this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion Public Constructor

        #region Public Methods
        
        public override bool Load()
        {
            var now = DateTime.UtcNow;
            // Local time minus UTC gives a TimeSpan, and only its Hours part is sent, so UTC+5:30
            // gives 5 and UTC-3:30 gives -3; because the current instant is used, daylight saving
            // shifts the result.
            var zoneHoursOffset = TimeZoneInfo.ConvertTimeFromUtc(now, PcStaticProxy.DefaultTimeZone) - now;

            switch (filter)
            {
                case Filter.ByDepartment:
                    // Zero, one or three arguments throw here before anything is loaded.
                    if (args.Length != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    // args[0] goes out under AccountID and args[1] under Now, and the inherited
                    // Load's result is returned unchanged.
                    return Load(BY_DEPARTMENT_FILTER, 
                        new KeyValuePair<string, object>(FILTER_ACCOUNT, args[0]),                    
                        new KeyValuePair<string, object>(FILTER_NOW, args[1]),
                        new KeyValuePair<string, object>(FILTER_OFFSET, zoneHoursOffset.Hours));

                case Filter.ForPendingOrdersByAccount:
                    if (args.Length != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    // Same three parameters as ByDepartment; only the filter name differs.
                    return Load(BY_ACCOUNT_FOR_PENDING_ORDERS_FILTER,
                        new KeyValuePair<string, object>(FILTER_ACCOUNT, args[0]),
                        new KeyValuePair<string, object>(FILTER_NOW, args[1]),
                        new KeyValuePair<string, object>(FILTER_OFFSET, zoneHoursOffset.Hours));
            }

            // Reached only when filter holds a value outside the two members, such as one cast
            // from an integer.
            return false;
        }
        #endregion Public Methods
    }
}
