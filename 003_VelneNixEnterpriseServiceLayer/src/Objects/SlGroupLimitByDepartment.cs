/*
 * Exposes a GroupLimitByDepartment business entity to the service layer. It holds a transaction
 * limit, a periodic limit and an optional lower limit for a department, optionally tied to one
 * user. Entities are loaded by id, wrapped from an existing object, or found by a Filter value
 * with arguments. Create, Update and Archive each cast the business result by number and raise a
 * notification only on Success. Validation attributes on the limit properties bound the values
 * that model validation accepts.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlGroupLimitByDepartment : SlObject<GroupLimitByDepartment>
    {
        #region Constructors

        public SlGroupLimitByDepartment()
        {
        }

        public SlGroupLimitByDepartment(int id)
            : base(id)
        {
        }

        protected internal SlGroupLimitByDepartment(GroupLimitByDepartment limit)
            : base(limit)
        {
        }

        /// <summary>
        /// The filter is cast by number, so the five members here must line up with
        /// GroupLimitByDepartment.Filter; ByUserAndDepartment, for example, is 4.
        /// </summary>
        public SlGroupLimitByDepartment(Filter filter, params object[] args)
        {
            targetEntity = new GroupLimitByDepartment((GroupLimitByDepartment.Filter)filter, args);
        }

        #endregion

        #region Methods

        public ValidationResult Create(out List<string> validationMessages)
        {
            // The cast maps by position: 0 NoPermissions, 1 Error, 2 Success; this enum has no
            // AlreadyExist member, unlike the one in SlExternalReference.
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnCreate();

            return result;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnUpdate();

            return result;
        }

        /// <summary>
        /// Success raises NotifyOnUpdate rather than a separate archive notification, so listeners
        /// see an archive as an update.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnUpdate();

            return result;
        }

        public static implicit operator GroupLimitByDepartment(SlGroupLimitByDepartment slLimit)
        {
            return (null == slLimit) ? null : slLimit.Target;
        }

        /// <summary>
        /// Each conversion creates a new wrapper, and a null entity converts to null.
        /// </summary>
        public static implicit operator SlGroupLimitByDepartment(GroupLimitByDepartment limit)
        {
            return (null == limit) ? null : new SlGroupLimitByDepartment(limit);
        }

        #endregion

        #region Enums

        public enum Filter
        {
            All,
            AllValid,
            ValidByUser,
            ByDepartment,
            ByUserAndDepartment
        }

        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return Target.Id; }
            set { Target.Id = value; }
        }

        public int UserId
        {
            // 0 means no user in both directions: setting 0 clears Target.User and then reading
            // gives 0, while setting 12 attaches a new User built from 12.
            get { return Target.User?.Id ?? 0; }
            set { Target.User = value != 0 ? new User(value) : null; }
        }

        /// <summary>
        /// Gets or sets the department.
        /// </summary>
        /// <value>
        /// The department.
        /// </value>
        public int DepartmentId
        {
            get { return Target.DepartmentId; }
            set { Target.DepartmentId = value; }
        }

        /// <summary>
        /// Gets or sets the Transaction limit.
        /// </summary>
        [Range(0, 999999999.99D)]
        [DisplayName("Transaction limit")]
        public decimal TransactionLimit
        {
            // The Range attribute applies only when model validation runs; this setter itself
            // passes any value, including a negative one, straight to Target.
            get { return Target.TransactionLimit; }
            set { Target.TransactionLimit = value; }
        }

        /// <summary>
        /// Gets or sets the Periodic limit.
        /// </summary>
        [Range(0, 999999999.99D)]
        [DisplayName("Periodic limit")]
        public decimal PeriodicLimit
        {
            get { return Target.PeriodicLimit; }
            set { Target.PeriodicLimit = value; }
        }

        /// <summary>
        /// Gets or sets the Lower limit.
        /// </summary>
        [Range(-999999999.99D, 999999999.99D)]
        [DisplayName("Lower limit")]
        public decimal? LowerLimit
        {
            // May be null, and its range allows negatives down to -999999999.99, unlike the two
            // other limits, which start at 0.
            get { return Target.LowerLimit; }
            set { Target.LowerLimit = value; }
        }

        /// <summary>
        /// Gets or sets the is active.
        /// </summary>
        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        /// <summary>
        /// Gets or sets the is deleted.
        /// </summary>
        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        /// <summary>
        /// Gets or sets the created by.
        /// </summary>
        public int CreatedBy
        {
            // Maps to CreatedById on Target, although this property's name drops the Id suffix.
            get { return Target.CreatedById; }
            set { Target.CreatedById = value; }
        }

        /// <summary>
        /// Gets or sets the created on.
        /// </summary>
        public System.DateTime CreatedOn
        {
            get { return Target.CreatedOn; }
            set { Target.CreatedOn = value; }
        }

        /// <summary>
        /// Read and written through its own Target member, separate from the DepartmentId accessor
        /// above.
        /// </summary>
        public SlDepartment Department
        {
            get { return (SlDepartment)Target.Department; }
            set { Target.Department = (Department)value; }
        }

        public SlUser User
        {
            // This and UserId both map to Target.User, so they stay in step.
            get { return (SlUser)Target.User; }
            set { Target.User = (User)value; }
        }

        #endregion
    }
}
