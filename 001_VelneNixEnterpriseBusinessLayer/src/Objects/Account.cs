/*
 * Maps one row of the Account table to a budget record and reports how far spending goes past each
 * of its limits. A record can be read by primary key or as a department's account for one
 * financial year. Column fields are read and written through public properties. Virtual-column
 * fields such as TotalSpend have no setters here and feed the three ExceededBy calculations.
 * Linked departments, charge-to accounts and purchase request order accounts are collections
 * created on first read from the account's Id. The constructor used decides what Load does: a
 * nonzero id reads by key, and a filter with one department id reads by department and year
 * offset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A budget account: the limits of a user, department, charge-to account or group over a
    /// financial period, and what has been spent against them. A department has one account per
    /// financial year (previous, current and next).
    /// </summary>
    [Table("Account")]
    public class Account : ShAuditBase, ISinglePrimaryKeyEntity
    {
        /// <summary>
        /// Query name and parameter keys passed to the inherited Load(name, pairs) in Load. The
        /// keys pair with the department id, the filter's number and the current UTC time.
        /// </summary>
        private const string BY_DEPARTMENT_FINANCIAL_YEAR = "ByDepartmentFinancialYear";
        private const string FILTER_DEPARTMENT_ID = "DepartmentId";
        private const string FILTER_YEAR_OFFSET = "YearOffset";
        private const string FILTER_NOW = "Now";

        /// <summary>
        /// Stored in the AccountGroup column; the numbers match the service layer's.
        /// </summary>
        public enum AccountGroup
        {
            /// <summary>
            /// No member has the value 0, so a new Account's Group matches no named member until it
            /// is set.
            /// </summary>
            [Description("Application users")]
            User = 1,
            [Description("User defined departments")]
            Department = 2,
            [Description("User-defined Charge To accounts")]
            ChargeTo = 3,
            [Description("Application groups")]
            Group = 4
        }

        /// <summary>
        /// How the budget is spread: over a project, over each financial year with unused funds
        /// carried over, or over the monthly limits of each financial year.
        /// </summary>
        public enum FinancialPeriodTypeEnum
        {
            /// <summary>
            /// Members take 0, 1 and 2 by position, so Project is the value a new Account holds
            /// until it is set.
            /// </summary>
            Project,
            AnnualRevolving,
            Annual
        }

        /// <summary>
        /// A department's account for the financial year before, around or after now.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Load sends the member's number itself as YearOffset, so these explicit values are
            /// what the query receives. ByDepartmentCurrentFinancialYear, being 0, is also the
            /// default of an unset filter field.
            /// </summary>
            ByDepartmentPreviousFinancialYear = -1,
            ByDepartmentCurrentFinancialYear = 0,
            ByDepartmentNextFinancialYear = 1
        }

        /// <summary>
        /// Set only by the int constructor in this class. A value of 0 makes Load fall back to the
        /// filter (or the keyed read when args is null) and keeps the three linked collections
        /// null.
        /// </summary>
        [Key]
        [Column("Id")]
        private int id;

        [Column("Name")]
        private string name;

        [Column("AccountGroup")]
        private AccountGroup group;

        [Column("IsActive")]
        private bool isActive;

        [Column("FinancialPeriodType")]
        private FinancialPeriodTypeEnum financialPeriodType;

        [Column("StartOfFinancialPeriod")]
        private DateTime? startOfFinancialPeriod;

        [Column("EndOfFinancialPeriod")]
        private DateTime? endOfFinancialPeriod;

        [Column("IsSignOff")]
        private bool isSignOff;

        /// <summary>
        /// A null limit counts as no limit: each ExceededBy property returns 0 when its limit has
        /// no value.
        /// </summary>
        [Column("Limit")]
        private decimal? limit;

        [Column("LowerLimit")]
        private decimal? lowerLimit;

        [Column("TransactionLimit")]
        private decimal? transactionLimit;

        [Column("PeriodicLimit")]
        private decimal? periodicLimit;

        [Column("AllocatedLimit")]
        private decimal? allocatedLimit;

        [Column("UnallocatedLimit")]
        private decimal? unallocatedLimit;

        /// <summary>
        /// One nullable column per month, numbered 01 to 12, each read and written only through its
        /// own property.
        /// </summary>
        [Column("MonthlyLimit01")]
        private decimal? monthlyLimit01;

        [Column("MonthlyLimit02")]
        private decimal? monthlyLimit02;

        [Column("MonthlyLimit03")]
        private decimal? monthlyLimit03;

        [Column("MonthlyLimit04")]
        private decimal? monthlyLimit04;

        [Column("MonthlyLimit05")]
        private decimal? monthlyLimit05;

        [Column("MonthlyLimit06")]
        private decimal? monthlyLimit06;

        [Column("MonthlyLimit07")]
        private decimal? monthlyLimit07;

        [Column("MonthlyLimit08")]
        private decimal? monthlyLimit08;

        [Column("MonthlyLimit09")]
        private decimal? monthlyLimit09;

        [Column("MonthlyLimit10")]
        private decimal? monthlyLimit10;

        [Column("MonthlyLimit11")]
        private decimal? monthlyLimit11;

        [Column("MonthlyLimit12")]
        private decimal? monthlyLimit12;

        /// <summary>
        /// A stored, settable column. The ExceededBy calculations read the virtual TotalSpend,
        /// SpendThisPeriod and SpendOnPr instead of this field.
        /// </summary>
        [Column("Spend")]
        private decimal spend;

        public string Name { get { return name; } set { name = value; } }
        public AccountGroup Group { get { return group; } set { group = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        public FinancialPeriodTypeEnum FinancialPeriodType { get { return financialPeriodType; } set { financialPeriodType = value; } }
        public DateTime? StartOfFinancialPeriod { get { return startOfFinancialPeriod; } set { startOfFinancialPeriod = value; } }
        public DateTime? EndOfFinancialPeriod { get { return endOfFinancialPeriod; } set { endOfFinancialPeriod = value; } }
        public bool IsSignOff { get { return isSignOff; } set { isSignOff = value; } }
        public decimal? Limit { get { return limit; } set { limit = value; } }
        public decimal? LowerLimit { get { return lowerLimit; } set { lowerLimit = value; } }
        public decimal? TransactionLimit { get { return transactionLimit; } set { transactionLimit = value; } }
        public decimal? PeriodicLimit { get { return periodicLimit; } set { periodicLimit = value; } }
        public decimal? AllocatedLimit { get { return allocatedLimit; } set { allocatedLimit = value; } }
        public decimal? UnallocatedLimit { get { return unallocatedLimit; } set { unallocatedLimit = value; } }
        public decimal? MonthlyLimit01 { get { return monthlyLimit01; } set { monthlyLimit01 = value; } }
        public decimal? MonthlyLimit02 { get { return monthlyLimit02; } set { monthlyLimit02 = value; } }
        public decimal? MonthlyLimit03 { get { return monthlyLimit03; } set { monthlyLimit03 = value; } }
        public decimal? MonthlyLimit04 { get { return monthlyLimit04; } set { monthlyLimit04 = value; } }
        public decimal? MonthlyLimit05 { get { return monthlyLimit05; } set { monthlyLimit05 = value; } }
        public decimal? MonthlyLimit06 { get { return monthlyLimit06; } set { monthlyLimit06 = value; } }
        public decimal? MonthlyLimit07 { get { return monthlyLimit07; } set { monthlyLimit07 = value; } }
        public decimal? MonthlyLimit08 { get { return monthlyLimit08; } set { monthlyLimit08 = value; } }
        public decimal? MonthlyLimit09 { get { return monthlyLimit09; } set { monthlyLimit09 = value; } }
        public decimal? MonthlyLimit10 { get { return monthlyLimit10; } set { monthlyLimit10 = value; } }
        public decimal? MonthlyLimit11 { get { return monthlyLimit11; } set { monthlyLimit11 = value; } }
        public decimal? MonthlyLimit12 { get { return monthlyLimit12; } set { monthlyLimit12 = value; } }
        public decimal Spend { get { return spend; } set { spend = value; } }

        /// <summary>
        /// These are exposed through read-only properties, and no code in this class assigns them,
        /// so they stay 0 unless the read fills them.
        /// </summary>
        [VirtualColumn("TotalSpend")]
        private decimal totalSpend;

        [VirtualColumn("SpendThisPeriod")]
        private decimal spendThisPeriod;

        [VirtualColumn("SpendOnPr")]
        private decimal spendOnPr;

        [VirtualColumn("PeriodicBudget")]
        private decimal periodicBudget;

        /// <summary>
        /// Caches for the lazily built linked collections; each getter creates its collection from
        /// id on first read.
        /// </summary>
        private DepartmentCollection departments;
        private ChargeToCollection chargeToes;
        private PurchaseRequestOrderAccountCollection purchaseRequestOrderAccounts;

        /// <summary>
        /// Set only by the filter constructor. Under the other two constructors args stays null,
        /// which sends Load to the keyed read.
        /// </summary>
        private Filter filter;
        private object[] args;

        public Account()
        {
        }

        public Account(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// The account of a department (args: its id) for one financial year; nothing is read
        /// until Load.
        /// </summary>
        public Account(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        public int Id { get { return id; } }
        public decimal TotalSpend { get { return totalSpend; } }
        public decimal SpendThisPeriod { get { return spendThisPeriod; } }
        public decimal SpendOnPr { get { return spendOnPr; } }
        public decimal PeriodicBudget { get { return periodicBudget; } }

        /// <summary>
        /// How far the spend goes past each limit; 0 while within it or without a limit.
        /// </summary>
        public decimal TotalBudgetExceededBy { get { return Limit.HasValue ? Math.Max(0, TotalSpend - Limit.Value) : 0; } }
        /// <summary>
        /// Example: a PeriodicLimit of 500 and a SpendThisPeriod of 620 give 120. A SpendThisPeriod
        /// of 480 gives Math.Max(0, -20) = 0.
        /// </summary>
        public decimal PeriodicBudgetExceededBy { get { return PeriodicLimit.HasValue ? Math.Max(0, SpendThisPeriod - PeriodicLimit.Value) : 0; } }
        /// <summary>
        /// SpendOnPr, not a running total, is checked against TransactionLimit. For example, a
        /// TransactionLimit of 200 and a SpendOnPr of 250 give 50.
        /// </summary>
        public decimal TransactionalBudgetExceededBy { get { return TransactionLimit.HasValue ? Math.Max(0, SpendOnPr - TransactionLimit.Value) : 0; } }

        public DepartmentCollection Departments
        {
            get
            {
                // Built only for a stored account: with id 0 the getter returns null. Once built
                // or assigned, the same instance comes back on later reads. An assigned null is
                // rebuilt on the next read when id is nonzero.
                if (departments == null && id != 0)
                    departments = new DepartmentCollection(DepartmentCollection.Filter.ByAccount, id);
                return departments;
            }
            set { departments = value; }
        }

        public ChargeToCollection ChargeToes
        {
            get
            {
                // Same lazy rule as Departments, filtered by this account's id.
                if (chargeToes == null && id != 0)
                    chargeToes = new ChargeToCollection(ChargeToCollection.Filter.ByAccount, id);
                return chargeToes;
            }
            set { chargeToes = value; }
        }

        public PurchaseRequestOrderAccountCollection PurchaseRequestOrderAccounts
        {
            get
            {
                // Same lazy rule as Departments, filtered by this account's id.
                if (purchaseRequestOrderAccounts == null && id != 0)
                    purchaseRequestOrderAccounts = new PurchaseRequestOrderAccountCollection(PurchaseRequestOrderAccountCollection.Filter.ByAccount, id);
                return purchaseRequestOrderAccounts;
            }
            set { purchaseRequestOrderAccounts = value; }
        }

        /// <summary>
        /// A known id wins over the filter. The department's year is picked relative to now: -1
        /// the year before, 0 the current one, 1 the next.
        /// </summary>
        public override bool Load()
        {
            // A nonzero id or a missing args array both take the keyed read. The parameterless
            // constructor therefore always reaches base.Load.
            if (id != 0 || args == null)
                return base.Load();

            // Exactly one argument, the department id, is accepted. None or two throw before any
            // query runs.
            if (args.Length != 1)
                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);

            // Example: new Account(Filter.ByDepartmentNextFinancialYear, 42).Load() sends
            // DepartmentId 42, YearOffset 1 and Now. Now is taken from the clock at the call in
            // UTC, so which year counts as current depends on when Load runs.
            return Load(BY_DEPARTMENT_FINANCIAL_YEAR,
                new KeyValuePair<string, object>(FILTER_DEPARTMENT_ID, args[0]),
                new KeyValuePair<string, object>(FILTER_YEAR_OFFSET, (int)filter),
                new KeyValuePair<string, object>(FILTER_NOW, DateTime.UtcNow));
        }
    }
}
