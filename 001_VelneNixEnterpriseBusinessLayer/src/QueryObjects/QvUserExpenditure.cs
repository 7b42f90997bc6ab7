/*
 * Holds twelve monthly spending totals for an account, either overall or for one department, read
 * from qvUserExpenditure. A caller builds the object with a Filter and matching arguments, then
 * calls Load. Load checks the argument count and adds the current time and the hour offset of the
 * default time zone from UTC. It then passes everything to the VolatileEntity base Load under a
 * filter name. The twelve Column-tagged fields hold the totals, and read-only properties expose
 * them.
 */
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvUserExpenditure")]
    public class QvUserExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The slots are numbered 01 to 12. This class ties each slot only to its column and does
        /// not say which calendar month it holds.
        /// </summary>
        [Column("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;
        [Column("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;
        [Column("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;
        [Column("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;
        [Column("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;
        [Column("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;
        [Column("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;
        [Column("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;
        [Column("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;
        [Column("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;
        [Column("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;
        [Column("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;

        #endregion

        /// <summary>
        /// These two constants are the filter names given as the first argument to the base Load.
        /// The remaining constants are the parameter names paired with values there.
        /// </summary>
        private const string BY_MONTHS_FILTER = "ByMonths";
        private const string BY_DEPARTMENT_MONTHS_FILTER = "ByDepartmentMonths";
        private const string FILTER_ACCOUNT = "AccountID";
        private const string FILTER_DEPARTMENT = "DepartmentID";
        private const string FILTER_NOW = "Now";
        private const string FILTER_OFFSET = "Offset";

        /// <summary>
        /// Set only by the filter constructor and read by Load, which needs args to be non-null.
        /// </summary>
        private Filter filter;
        private object[] args;

        #region Properties

        public decimal MonthlyExpenditure01
        {
            get { return monthlyExpenditure01; }
        }

        public decimal MonthlyExpenditure02
        {
            get { return monthlyExpenditure02; }
        }

        public decimal MonthlyExpenditure03
        {
            get { return monthlyExpenditure03; }
        }

        public decimal MonthlyExpenditure04
        {
            get { return monthlyExpenditure04; }
        }

        public decimal MonthlyExpenditure05
        {
            get { return monthlyExpenditure05; }
        }

        public decimal MonthlyExpenditure06
        {
            get { return monthlyExpenditure06; }
        }

        public decimal MonthlyExpenditure07
        {
            get { return monthlyExpenditure07; }
        }

        public decimal MonthlyExpenditure08
        {
            get { return monthlyExpenditure08; }
        }

        public decimal MonthlyExpenditure09
        {
            get { return monthlyExpenditure09; }
        }

        public decimal MonthlyExpenditure10
        {
            get { return monthlyExpenditure10; }
        }

        public decimal MonthlyExpenditure11
        {
            get { return monthlyExpenditure11; }
        }

        public decimal MonthlyExpenditure12
        {
            get { return monthlyExpenditure12; }
        }

        #endregion

        #region Constructors

        public QvUserExpenditure()
            : base()
        {

        }

        /// <summary>
        /// args is stored as given, and its length is not checked until Load runs.
        /// </summary>
        public QvUserExpenditure(Filter filter, params object[] args)
            : this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Events

        public override bool Load()
        {
            // UTC time is read once and then converted, so now and utcNow describe the same
            // instant and their difference is exactly the zone offset.
            var utcNow = DateTime.UtcNow;
            var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
            switch (filter)
            {
                case Filter.ByMonths:
                    if (args.Length != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // ByMonths expects args[0] to be the account. Offset keeps only the Hours part
                    // of the difference: a zone at UTC-5 gives -5, and UTC+5:30 gives 5 because
                    // the half hour is dropped. Now is DateTime.Now, the host's local clock, not
                    // the converted time.
                    return Load(BY_MONTHS_FILTER, new KeyValuePair<string, object>(FILTER_ACCOUNT, args[0]), new KeyValuePair<string, object>(FILTER_NOW, DateTime.Now), new KeyValuePair<string, object>(FILTER_OFFSET, (now - utcNow).Hours));
                case Filter.ByDepartmentMonths:
                    if (args.Length != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // ByDepartmentMonths expects the account in args[0] and the department in
                    // args[1]. Now and Offset are built the same way as for ByMonths.
                    return Load(BY_DEPARTMENT_MONTHS_FILTER, new KeyValuePair<string, object>(FILTER_ACCOUNT, args[0]), new KeyValuePair<string, object>(FILTER_DEPARTMENT, args[1]), new KeyValuePair<string, object>(FILTER_NOW, DateTime.Now), new KeyValuePair<string, object>(FILTER_OFFSET, (now - utcNow).Hours));
                // Reached only when filter holds a value outside the two enum members, because
                // both members are handled above.
                default:
                    return false;
            }
        }

        #endregion

        /// <summary>
        /// The chosen member decides both the argument count Load expects and the filter name it
        /// sends.
        /// </summary>
        public enum Filter
        {
            ByMonths,
            ByDepartmentMonths
        }
    }
}
