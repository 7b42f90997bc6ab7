/*
 * Exposes an Account business entity to the service layer through a wrapper whose properties read
 * and write straight through to the wrapped Target; none of these properties keeps a field of its
 * own. Enum properties cross between the two layers by numeric cast, and validation attributes
 * constrain the limit, spend and date fields. Navigation methods turn the Target's child
 * collections into service-layer lists, or push service-layer items into those collections.
 * Implicit operators convert in both directions, which lets an SlAccount be passed wherever an
 * Account is expected.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Metadata;
using VelneNix.Shared.WebCommon.ModelValidators.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Account
    /// </summary>
    public class SlAccount : SlAuditBase<Account>, ISinglePrimaryKeyEntity
    {
        /// <summary>
        /// Defines the different groups of accounts that can exist in the application
        /// </summary>
        public enum AccountGroup
        {
            /// <summary>
            /// Values start at 1, so default(AccountGroup), which is 0, matches no named group;
            /// each Description text is a readable label for its member.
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

        #region Returned Fields

        /// <summary>
        /// Read-only, so the key can be read from Target but never assigned through this wrapper.
        /// </summary>
        public int Id => Target.Id;
        /// <summary>
        /// Converts by numeric cast in both directions, so each member must keep the same number as
        /// its counterpart in Account.AccountGroup; for example, ChargeTo is 3 on both sides.
        /// </summary>
        public AccountGroup Group { get => (AccountGroup)Target.Group; set => Target.Group = (Account.AccountGroup)value; }
        public string Name { get => Target.Name; set => Target.Name = value; }

        /// <summary>
        /// Accepts 0 through 999,999,999.99. GreaterThanIfClicked refers to AllocatedLimit by a
        /// name string, so renaming that property is not caught by the compiler. Its action array
        /// holds one comma-separated string, not three entries.
        /// </summary>
        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        [GreaterThanIfClicked("AllocatedLimit", true, new[] { "Save,Edit,Update" })]
        public decimal? Limit { get => Target.Limit; set => Target.Limit = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? TransactionLimit { get => Target.TransactionLimit; set => Target.TransactionLimit = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? PeriodicLimit { get => Target.PeriodicLimit; set => Target.PeriodicLimit = value; }

        /// <summary>
        /// Unlike the other limits, this range admits negative values, from -999,999,999.99 up to
        /// 999,999,999.99.
        /// </summary>
        [Range(-999999999.99, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? LowerLimit { get => Target.LowerLimit; set => Target.LowerLimit = value; }

        /// <summary>
        /// All twelve monthly limits share the same 0 to 999,999,999.99 range, and each maps to the
        /// same-numbered field on Target.
        /// </summary>
        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit01 { get => Target.MonthlyLimit01; set => Target.MonthlyLimit01 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit02 { get => Target.MonthlyLimit02; set => Target.MonthlyLimit02 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit03 { get => Target.MonthlyLimit03; set => Target.MonthlyLimit03 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit04 { get => Target.MonthlyLimit04; set => Target.MonthlyLimit04 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit05 { get => Target.MonthlyLimit05; set => Target.MonthlyLimit05 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit06 { get => Target.MonthlyLimit06; set => Target.MonthlyLimit06 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit07 { get => Target.MonthlyLimit07; set => Target.MonthlyLimit07 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit08 { get => Target.MonthlyLimit08; set => Target.MonthlyLimit08 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit09 { get => Target.MonthlyLimit09; set => Target.MonthlyLimit09 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit10 { get => Target.MonthlyLimit10; set => Target.MonthlyLimit10 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit11 { get => Target.MonthlyLimit11; set => Target.MonthlyLimit11 = value; }

        [Range(0, 999999999.99)]
        [DisplayNameLocalized]
        public decimal? MonthlyLimit12 { get => Target.MonthlyLimit12; set => Target.MonthlyLimit12 = value; }

        /// <summary>
        /// Carries no validation attributes of its own, though Limit's validation names this
        /// property.
        /// </summary>
        public decimal? AllocatedLimit { get => Target.AllocatedLimit; set => Target.AllocatedLimit = value; }
        public decimal? UnallocatedLimit { get => Target.UnallocatedLimit; set => Target.UnallocatedLimit = value; }

        /// <summary>
        /// The upper bound here is int.MaxValue, 2,147,483,647, rather than the 999,999,999.99 used
        /// by the limits.
        /// </summary>
        [Range(0, int.MaxValue)]
        public decimal Spend { get => Target.Spend; set => Target.Spend = value; }

        public bool Active { get => Target.IsActive; set => Target.IsActive = value; }

        /// <summary>
        /// Cast by number, so the implicit values of FinancialPeriodTypeEnum (Project=0,
        /// AnnualRevolving=1, Annual=2) must line up with Account.FinancialPeriodTypeEnum.
        /// </summary>
        public FinancialPeriodTypeEnum FinancialPeriodType { get => (FinancialPeriodTypeEnum)Target.FinancialPeriodType; set => Target.FinancialPeriodType = (Account.FinancialPeriodTypeEnum)value; }

        /// <summary>
        /// These budget and spend figures are getter-only: they can be read from Target but not set
        /// through the wrapper.
        /// </summary>
        public decimal PeriodicBudget => Target.PeriodicBudget;
        public decimal SpendOnPr => Target.SpendOnPr;
        public decimal SpendThisPeriod => Target.SpendThisPeriod;
        public decimal TotalSpend => Target.TotalSpend;
        public decimal PeriodicBudgetExceededBy => Target.PeriodicBudgetExceededBy;
        public decimal TransactionalBudgetExceededBy => Target.TransactionalBudgetExceededBy;
        public decimal TotalBudgetExceededBy => Target.TotalBudgetExceededBy;

        public DateTime? StartOfFinancialPeriod { get => Target.StartOfFinancialPeriod; set => Target.StartOfFinancialPeriod = value; }
        /// <summary>
        /// Compares against StartOfFinancialPeriod by a name string, so that property's name must
        /// stay in step with this argument.
        /// </summary>
        [GreaterThanDate("StartOfFinancialPeriod", true)]
        public DateTime? EndOfFinancialPeriod { get => Target.EndOfFinancialPeriod; set => Target.EndOfFinancialPeriod = value; }
        public bool IsSignOff { get => Target.IsSignOff; set => Target.IsSignOff = value; }

        #endregion

        #region Constructors

        public SlAccount()
        {
        }

        public SlAccount(int id) : base(id)
        {
        }

        /// <summary>
        /// Only code in this assembly or in derived types can call this; elsewhere an Account
        /// becomes an SlAccount through the implicit conversion below.
        /// </summary>
        protected internal SlAccount(Account account) : base(account)
        {
        }

        #endregion

        #region Navigational Properties

        /// <summary>
        /// Returns null while the account's Id is still 0. With load false, the current contents of
        /// Target.ChargeToes are wrapped as they are. With load true, the collection is loaded
        /// first, and null is returned if Load reports false.
        /// </summary>
        public IEnumerable<SlChargeTo> GetChargeToes(bool load = false)
        {
            if (Target.Id == 0)
                return null;

            return load
                ? Target.ChargeToes.Load()
                    ? SlChargeToCollection.FillList(Target.ChargeToes)
                    : null
                : SlChargeToCollection.FillList(Target.ChargeToes);
        }

        /// <summary>
        /// Hands the Target collection and the items to SlChargeToCollection.AddItems, passing
        /// clear through. Unlike AddChargeToe, it does not create the collection first.
        /// </summary>
        public void AddChargeToes(IEnumerable<SlChargeTo> chargeToes, bool clear = false)
        {
            SlChargeToCollection.AddItems(Target.ChargeToes, chargeToes, clear);
        }

        /// <summary>
        /// Creates an empty ChargeToCollection when Target has none, so the first item can be added
        /// to an account whose collection was never set.
        /// </summary>
        public void AddChargeToe(SlChargeTo chargeTo)
        {
            if (Target.ChargeToes == null)
                Target.ChargeToes = new ChargeToCollection();

            Target.ChargeToes.Add(chargeTo);
        }

        /// <summary>
        /// Follows the same steps as GetChargeToes: null for an Id of 0, then an optional Load that
        /// returns null on failure, otherwise the Target departments wrapped by
        /// SlDepartmentCollection.FillList.
        /// </summary>
        public IEnumerable<SlDepartment> GetDepartments(bool load = false)
        {
            if (Target.Id == 0)
                return null;

            return load
                ? Target.Departments.Load()
                    ? SlDepartmentCollection.FillList(Target.Departments)
                    : null
                : SlDepartmentCollection.FillList(Target.Departments);
        }

        /// <summary>
        /// Delegates to SlDepartmentCollection.AddDepartments with the clear flag, without first
        /// checking that Target.Departments exists.
        /// </summary>
        public void AddDepartments(IEnumerable<SlDepartment> departments, bool clear = false)
        {
            SlDepartmentCollection.AddDepartments(Target.Departments, departments, clear);
        }

        /// <summary>
        /// Creates the DepartmentCollection on first use before adding, just as AddChargeToe does.
        /// </summary>
        public void AddDepartment(SlDepartment department)
        {
            if (Target.Departments == null)
                Target.Departments = new DepartmentCollection();

            Target.Departments.Add(department);
        }

        /// <summary>
        /// Uses the same null-for-Id-0 and load-then-wrap steps as the other getters, wrapping
        /// through SlPurchaseRequestOrderAccountCollection.FillList.
        /// </summary>
        public IEnumerable<SlPurchaseRequestOrderAccount> GetPurchaseRequestOrderAccounts(bool load = false)
        {
            if (Target.Id == 0)
                return null;

            return load
                ? Target.PurchaseRequestOrderAccounts.Load()
                    ? SlPurchaseRequestOrderAccountCollection.FillList(Target.PurchaseRequestOrderAccounts)
                    : null
                : SlPurchaseRequestOrderAccountCollection.FillList(Target.PurchaseRequestOrderAccounts);
        }

        /// <summary>
        /// Passes the Target collection, the items and clear to the collection helper, with no null
        /// check on the collection.
        /// </summary>
        public void AddPurchaseRequestOrderAccounts(IEnumerable<SlPurchaseRequestOrderAccount> purchaseRequestOrderAccounts, bool clear = false)
        {
            SlPurchaseRequestOrderAccountCollection.AddPurchaseRequestOrderAccounts(Target.PurchaseRequestOrderAccounts, purchaseRequestOrderAccounts, clear);
        }

        /// <summary>
        /// Creates an empty PurchaseRequestOrderAccountCollection when Target has none, then adds
        /// the item.
        /// </summary>
        public void AddPurchaseRequestOrderAccount(SlPurchaseRequestOrderAccount purchaseRequestOrderAccount)
        {
            if (Target.PurchaseRequestOrderAccounts == null)
                Target.PurchaseRequestOrderAccounts = new PurchaseRequestOrderAccountCollection();
            Target.PurchaseRequestOrderAccounts.Add(purchaseRequestOrderAccount);
        }

        #endregion

        #region Operators

        /// <summary>
        /// A null SlAccount converts to a null Account instead of throwing; otherwise the wrapped
        /// Target is returned.
        /// </summary>
        public static implicit operator Account(SlAccount slAccount)
        {
            return slAccount?.Target;
        }

        /// <summary>
        /// Each conversion builds a new wrapper, so converting the same Account twice yields two
        /// distinct SlAccount objects that are not reference-equal; null stays null.
        /// </summary>
        public static implicit operator SlAccount(Account account)
        {
            return account != null ? new SlAccount(account) : null;
        }

        #endregion

        /// <summary>
        /// This is used to determine how the budget for each <see cref="SlAccount"/> in the application is allocated.
        /// </summary>
        public enum FinancialPeriodTypeEnum
        {
            /// <summary>
            /// The budget for the <see cref="SlAccount"/> is based on a Project.
            /// </summary>
            Project,
            /// <summary>
            /// The budget for the <see cref="SlAccount"/> is based each financial year but unused funds are added to the budget 
            /// for the following year.
            /// </summary>
            AnnualRevolving,
            /// <summary>
            /// The budget for the <see cref="SlAccount"/> is based on the monthly limits spread across the financial year.
            /// </summary>
            Annual
        }
    }
}
