/*
 * Holds a single decimal TotalExpenditure for a result named qvDepartmentTotalExpenditure. A
 * constructor stores a Filter with its arguments. Load then checks that there are two and passes a
 * filter name with account, now and offset parameters to the inherited Load.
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
    [Table("qvDepartmentTotalExpenditure")]
    public class QvDepartmentTotalExpenditure : VolatileEntity
    {
        #region Public Enumerations

        public enum Filter
        {
            ByDepartment
        }

        #endregion Public Enumerations

        #region Private Constants
        
        private const string BY_DEPARTMENT_FILTER = "ByDepartment";
        
        private const string FILTER_ACCOUNT = "AccountID";
        private const string FILTER_DEPARTMENT = "DepartmentID";
        private const string FILTER_IS_YEARLY_LIMIT = "IsYearlyLimit";
        private const string FILTER_NOW = "Now";
        private const string FILTER_OFFSET = "Offset";
        
        #endregion Private Constants

        #region Private Instance Columns

        /// <summary>
        /// The attribute still binds to totalExpenditure across the blank line, because attributes
        /// attach to the next declaration.
        /// </summary>
        [VirtualColumnAttribute("TotalExpenditure")]

        private decimal totalExpenditure;

        private Filter filter;
        private object[] args;

        #endregion Private Instance Columns

        #region Public Properties

        public decimal TotalExpenditure { get { return totalExpenditure; } }

        #endregion Public Properties

        #region Public Constructor

        public QvDepartmentTotalExpenditure() { }

        /// <summary>
        /// The parameterless constructor leaves args null, so Load needs this one.
        /// </summary>
        public QvDepartmentTotalExpenditure(Filter filter, params object[] args)
            : this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion Public Constructor

        #region Public Methods
        
        public override bool Load()
        {
            switch (filter)
            {
                case Filter.ByDepartment:

                    // The account comes first and now second; any other count throws.
                    if (args.Length != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    // The offset is computed only inside this branch, so an unknown filter returns
                    // false without touching the time zone.
                    var now = DateTime.UtcNow;
                    var zoneHoursOffset = TimeZoneInfo.ConvertTimeFromUtc(now, PcStaticProxy.DefaultTimeZone) - now;

                    // The offset is the whole-hour part of local time minus UTC, for example 5 for
                    // UTC+5:30.
                    return Load(BY_DEPARTMENT_FILTER, 
                        new KeyValuePair<string, object>(FILTER_ACCOUNT, args[0]),                    
                        new KeyValuePair<string, object>(FILTER_NOW, args[1]),
                        new KeyValuePair<string, object>(FILTER_OFFSET, zoneHoursOffset.Hours));
            }

            // Reached only for a Filter value cast from an integer other than ByDepartment.
            return false;
        }
        #endregion Public Methods
    }
}
