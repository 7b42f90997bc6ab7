/*
 * Wraps an ImpUser business entity for the service layer, and the properties pass reads and writes
 * straight through to Target, mostly as strings, with GroupId and DepartmentId as ints. Update and
 * Import each run on the entity, cast its outcome to this class's ValidationResult and then set
 * NotificationChannel.AllNotificationChannels to null before returning. Implicit operators convert
 * between wrapper and entity, keeping null as null.
 */
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region Usings

    using BusinessLayer.Objects;
    using Shared.BusinessLayer.Interfaces;
    using Shared.ServiceLayer.Base;
    using System.Collections.Generic;

    #endregion

    public class SlImpUser : SlObject<ImpUser>, ISinglePrimaryKeyEntity
    {
        #region Exposed entity properties

        public int Id => Target.Id;
        public string Email { get => Target.Email; set => Target.Email = value; }
        public string FirstName { get => Target.FirstName; set => Target.FirstName = value; }
        public string LastName { get => Target.LastName; set => Target.LastName = value; }
        public string Phone { get => Target.Phone; set => Target.Phone = value; }
        public string Comment { get => Target.Comment; set => Target.Comment = value; }
        public string DepartmentCode { get => Target.DepartmentCode; set => Target.DepartmentCode = value; }
        public string DepartmentName { get => Target.DepartmentName; set => Target.DepartmentName = value; }
        public string CompanyCode { get => Target.CompanyCode; set => Target.CompanyCode = value; }
        public string Group { get => Target.Group; set => Target.Group = value; }
        /// <summary>
        /// The three limit values are strings here, as on the entity, and no number parsing happens
        /// in the wrapper.
        /// </summary>
        public string PeriodicLimit { get => Target.PeriodicLimit; set => Target.PeriodicLimit = value; }
        public string TransactionLimit { get => Target.TransactionLimit; set => Target.TransactionLimit = value; }
        public string LowerLimit { get => Target.LowerLimit; set => Target.LowerLimit = value; }
        public string Location { get => Target.Location; set => Target.Location = value; }
        public string ImpAction { get => Target.ImpAction; set => Target.ImpAction = value; }
        public bool IsValidated { get => Target.IsValidated; set => Target.IsValidated = value; }
        public string ErrorMessage { get => Target.ErrorMessage; set => Target.ErrorMessage = value; }
        /// <summary>
        /// GroupId and DepartmentId are int properties separate from the Group, DepartmentCode and
        /// DepartmentName strings; setting one through this wrapper does not change the other.
        /// </summary>
        public int GroupId { get => Target.GroupId; set => Target.GroupId = value; }
        public int DepartmentId { get => Target.DepartmentId; set => Target.DepartmentId = value; }

        #endregion Exposed entity properties

        #region Other properties

        public bool IsValid => Target.IsValid;

        /// <summary>
        /// Update and Import cast the entity's result numerically into this enum, so members 0, 1
        /// and 2 must match the values the entity returns.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        #endregion Other properties

        #region Constructors

        public SlImpUser()
            : base()
        {
        }

        public SlImpUser(int id)
            : base(id)
        {
        }

        protected internal SlImpUser(ImpUser impUser)
            : base(impUser)
        {
        }

        #endregion Constructors

        #region Other methods

        /// <summary>
        /// The result is captured first, and NotificationChannel.AllNotificationChannels is then
        /// set to null whatever that result is; if the entity's Update throws, the reset does not
        /// happen.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessage)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessage);
            NotificationChannel.AllNotificationChannels = null;

            return result;
        }

        /// <summary>
        /// currentUserId comes after the out parameter and goes to the entity's Import unchanged.
        /// The same null reset as in Update follows, and again only when Import returns normally.
        /// </summary>
        public ValidationResult Import(out List<string> validationMessages, int currentUserId)
        {
            ValidationResult result = (ValidationResult)Target.Import(out validationMessages, currentUserId);
            NotificationChannel.AllNotificationChannels = null;

            return result;
        }

        #endregion Other methods

        #region Implicit Operators

        public static implicit operator ImpUser(SlImpUser slImpUser)
        {
            return slImpUser == null ? (ImpUser)null : slImpUser.Target;
        }

        /// <summary>
        /// Builds a new wrapper on every conversion, and a null entity gives null.
        /// </summary>
        public static implicit operator SlImpUser(ImpUser impUser)
        {
            return impUser == null ? null : new SlImpUser(impUser);
        }

        #endregion Implicit Operators
    }
}
