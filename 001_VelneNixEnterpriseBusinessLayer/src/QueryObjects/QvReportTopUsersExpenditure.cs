/*
 * Holds one row of qvReportTopUsersExpenditure: an amount, a user's first, middle and last name,
 * and an IsOther flag. Each is a private field tied to a column by VirtualColumn and exposed
 * through a property that gets and sets it directly.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopUsersExpenditure")]
    public class QvReportTopUsersExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The field is read from Exp12 under a different name; only the attribute string ties the
        /// field to that column.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        /// <summary>
        /// The user's name arrives as three separate columns; nothing here joins them, and any of
        /// them, such as the middle name, reads null if it is not filled.
        /// </summary>
        [VirtualColumn("User_FirstName")] private string firstName;

        [VirtualColumn("User_MiddleName")] private string middleName;

        [VirtualColumn("User_LastName")] private string lastName;

        [VirtualColumn("IsOther")] private bool isOther;

        #endregion

        #region Properties

        public decimal ExpenditureLastMonth
        {
            get => expenditureLastMonth;
            set => expenditureLastMonth = value;
        }

        public string FirstName
        {
            get => firstName;
            set => firstName = value;
        }

        public string MiddleName
        {
            get => middleName;
            set => middleName = value;
        }

        public string LastName
        {
            get => lastName;
            set => lastName = value;
        }

        public bool IsOther
        {
            get => isOther;
            set => isOther = value;
        }

        #endregion
    }
}
