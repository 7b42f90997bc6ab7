/*
 * Loads a single decimal, TotalExpenditure, for one user account from qvUserTotalExpenditure. The
 * two-argument constructor stores a filter and its arguments, and Load then switches on that
 * filter to run the matching named query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects {
    [Table("qvUserTotalExpenditure")]
    public class QvUserTotalExpenditure : VolatileEntity {
        private const string BY_DEPARTMENT_FILTER = "ByUserAccount";
        private const string FILTER_ACCOUNT = "AccountID";
        private const string FILTER_NOW = "Now";
        private const string FILTER_OFFSET = "Offset";

        public enum Filter {
            ByUserAccount
        }

        [Column("TotalExpenditure")]
        private decimal totalExpenditure;
        public decimal TotalExpenditure { get { return totalExpenditure; } }

        private Filter filter;
        private object[] args;

        public QvUserTotalExpenditure() {}

        public QvUserTotalExpenditure(Filter filter, params object[] args) : this() {
            this.filter = filter;
            this.args = args;
        }

        public override bool Load() {
            switch (filter) {
                case Filter.ByUserAccount: {
                    // Exactly one argument, the account id, is required. Any other count throws.
                    if (args.Length != 1) {
                        throw new Exception("Wrong number of parameters!");
                    }

                    var utcNow = DateTime.UtcNow;
                    // offset - utcNow gives the zone's UTC offset, and only its Hours part is
                    // passed, so a UTC+5:30 zone sends 5.
                    var offset = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);

                    // Passes the account, the local DateTime.Now and that hour offset as named
                    // parameters to the query selected by BY_DEPARTMENT_FILTER.
                    return Load(BY_DEPARTMENT_FILTER, new KeyValuePair<string, object>(FILTER_ACCOUNT, args[0]), new KeyValuePair<string, object>(FILTER_NOW, DateTime.Now), new KeyValuePair<string, object>(FILTER_OFFSET, (offset - utcNow).Hours));
                }
            }

            return false;
        }
    }
}
