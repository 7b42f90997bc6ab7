/*
 * Reads exported approval rules from the qvApprovalRuleExportByApplicationAndObject source as a
 * volatile entity. Every column is a VirtualColumn exposed through a getter only. A caller picks a
 * filter and its arguments in the constructor, then calls Load. Load maps the filter to a named
 * query and passes the arguments to the base Load overload as named parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Approval rules of one application and object, as exported.
    /// </summary>
    [Table("qvApprovalRuleExportByApplicationAndObject")]
    public class QvApprovalRuleExportByApplicationAndObject : VolatileEntity
    {
        #region Constants

        /// <summary>
        /// Name of the query passed to the base Load; it matches the name of the only Filter
        /// member.
        /// </summary>
        private const string BY_APPLICATION_AND_OBJECT_FILTER = "ByApplicationAndObject";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("Approver")]
        private string approver;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("DefaultName")]
        private string defaultName;
        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("IsDefault")]
        private bool isDefault;
        [VirtualColumn("Name")]
        private string name;
        [VirtualColumn("NumberOfRequiredApprovers")]
        private int numberOfRequiredApprovers;
        [VirtualColumn("ProcessType")]
        private ApprovalRule.ApprovalProcessType processType;
        [VirtualColumn("StepNumber")]
        private int stepNumber;
        [VirtualColumn("StepType")]
        private ApprovalRule.ApprovalRuleType stepType;
        [VirtualColumn("Threshold")]
        private decimal threshold;
        /// <summary>
        /// Set only by the two-argument constructor. The parameterless one leaves filter at
        /// ByApplicationAndObject, its 0 value.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public QvApprovalRuleExportByApplicationAndObject()
        {
        }

        /// <summary>
        /// args is taken by position. For ByApplicationAndObject, passing x and y gives Application
        /// = x and Object = y.
        /// </summary>
        public QvApprovalRuleExportByApplicationAndObject(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Approver => approver;

        public string CompanyCode => companyCode;

        public string DefaultName => defaultName;

        public string DepartmentCode => departmentCode;

        public string DepartmentName => departmentName;

        public bool IsDefault => isDefault;

        public string Name => name;

        public int NumberOfRequiredApprovers => numberOfRequiredApprovers;

        public ApprovalRule.ApprovalProcessType ProcessType => processType;

        public int StepNumber => stepNumber;

        public ApprovalRule.ApprovalRuleType StepType => stepType;

        public decimal Threshold => threshold;

        #endregion

        #region Methods

        public override bool Load()
        {
            switch (filter)
            {
                case Filter.ByApplicationAndObject:
                    // Exactly two arguments are required. With no extra constructor arguments,
                    // params yields an empty array, so this throws, as it does for one, three or
                    // more.
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_APPLICATION_AND_OBJECT_FILTER, new KeyValuePair<string, object>("Application", args[0]), new KeyValuePair<string, object>("Object", args[1]));
            }

            // A filter value with no case, such as an integer cast to Filter, returns false
            // without querying.
            return false;
        }

        #endregion

        public enum Filter
        {
            ByApplicationAndObject
        }
    }
}
