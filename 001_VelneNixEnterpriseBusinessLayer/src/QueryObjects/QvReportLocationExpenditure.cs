/*
 * Represents one result row of the qvReportLocationExpenditure source as a read-only object. Each
 * row holds an identifier and a name, a total, and two series of twelve numbered decimal amounts,
 * one labelled expenditure and one labelled invoiced. Each private field carries a VirtualColumn
 * attribute naming its column, and each public property only returns its field. No code in this
 * class writes any field, so every value a caller sees is placed there by code outside the class.
 * Until that happens, the identifier and every amount read as 0 and the name reads as null.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute from System.ComponentModel.DataAnnotations.Schema names the database
    /// object this class is mapped to. Changing the string points the class at a different object,
    /// and every column name below must exist there.
    /// </summary>
    [Table("qvReportLocationExpenditure")]
    public class QvReportLocationExpenditure : VolatileEntity
    {
        #region Private Fields

        /// <summary>
        /// The attribute string, not the field name, gives the column this value corresponds to,
        /// and here the two differ (locationId against DeliveryLocation_ID). A field can be renamed
        /// freely as long as its attribute string is kept.
        /// </summary>
        [VirtualColumn("DeliveryLocation_ID")]
        private int locationId;
        [VirtualColumn("DeliveryLocation_Name")]
        private string locationName;
        /// <summary>
        /// The total is read from its own column. Nothing in this class adds up the twelve monthly
        /// fields or checks the total against their sum.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;
        /// <summary>
        /// The series is twelve separate fields with suffixes 01 to 12 rather than an array, so
        /// each slot has its own column name. Adding a slot means adding a field, its attribute and
        /// a property together.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;
        [VirtualColumn("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;
        [VirtualColumn("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;
        [VirtualColumn("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;
        [VirtualColumn("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;
        [VirtualColumn("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;
        [VirtualColumn("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;
        [VirtualColumn("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;
        [VirtualColumn("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;
        [VirtualColumn("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;
        [VirtualColumn("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;
        [VirtualColumn("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;

        /// <summary>
        /// The invoiced series mirrors the expenditure series slot for slot with the same suffixes.
        /// A caller comparing the two should pair matching suffixes, for example MonthlyInvoiced03
        /// with MonthlyExpenditure03.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced01")]
        private decimal monthlyInvoiced01;
        [VirtualColumn("MonthlyInvoiced02")]
        private decimal monthlyInvoiced02;
        [VirtualColumn("MonthlyInvoiced03")]
        private decimal monthlyInvoiced03;
        [VirtualColumn("MonthlyInvoiced04")]
        private decimal monthlyInvoiced04;
        [VirtualColumn("MonthlyInvoiced05")]
        private decimal monthlyInvoiced05;
        [VirtualColumn("MonthlyInvoiced06")]
        private decimal monthlyInvoiced06;
        [VirtualColumn("MonthlyInvoiced07")]
        private decimal monthlyInvoiced07;
        [VirtualColumn("MonthlyInvoiced08")]
        private decimal monthlyInvoiced08;
        [VirtualColumn("MonthlyInvoiced09")]
        private decimal monthlyInvoiced09;
        [VirtualColumn("MonthlyInvoiced10")]
        private decimal monthlyInvoiced10;
        [VirtualColumn("MonthlyInvoiced11")]
        private decimal monthlyInvoiced11;
        [VirtualColumn("MonthlyInvoiced12")]
        private decimal monthlyInvoiced12;
        #endregion

        /// <summary>
        /// Every property here is get-only, so callers cannot alter a row once it is filled; only
        /// the private fields hold writable state.
        /// </summary>
        public int LocationId
        {
            get
            {
                return locationId;
            }
        }

        /// <summary>
        /// Because the name is a reference type, it reads as null whenever its field was never
        /// given a value. Code that displays it has to allow for that.
        /// </summary>
        public string LocationName
        {
            get
            {
                return locationName;
            }
        }


        /// <summary>
        /// The amounts are non-nullable decimals, so an unset field reads as 0 and cannot be told
        /// apart from a real zero.
        /// </summary>
        public decimal TotalExpenditure
        {
            get
            {
                return totalExpenditure;
            }
        }
        public decimal MonthlyExpenditure01
        {
            get
            {
                return monthlyExpenditure01;
            }
        }
        public decimal MonthlyExpenditure02
        {
            get
            {
                return monthlyExpenditure02;
            }
        }
        public decimal MonthlyExpenditure03
        {
            get
            {
                return monthlyExpenditure03;
            }
        }
        public decimal MonthlyExpenditure04
        {
            get
            {
                return monthlyExpenditure04;
            }
        }
        public decimal MonthlyExpenditure05
        {
            get
            {
                return monthlyExpenditure05;
            }
        }
        public decimal MonthlyExpenditure06
        {
            get
            {
                return monthlyExpenditure06;
            }
        }
        public decimal MonthlyExpenditure07
        {
            get
            {
                return monthlyExpenditure07;
            }
        }
        public decimal MonthlyExpenditure08
        {
            get
            {
                return monthlyExpenditure08;
            }
        }
        public decimal MonthlyExpenditure09
        {
            get
            {
                return monthlyExpenditure09;
            }
        }
        public decimal MonthlyExpenditure10
        {
            get
            {
                return monthlyExpenditure10;
            }
        }
        public decimal MonthlyExpenditure11
        {
            get
            {
                return monthlyExpenditure11;
            }
        }
        public decimal MonthlyExpenditure12
        {
            get
            {
                return monthlyExpenditure12;
            }
        }

        /// <summary>
        /// The invoiced getters follow the same pattern as the expenditure ones: each one returns
        /// the field with the matching suffix and does no other work.
        /// </summary>
        public decimal MonthlyInvoiced01
        {
            get
            {
                return monthlyInvoiced01;
            }
        }

        public decimal MonthlyInvoiced02
        {
            get
            {
                return monthlyInvoiced02;
            }
        }
        

        public decimal MonthlyInvoiced03
        {
            get
            {
                return monthlyInvoiced03;
            }
        }
        

        public decimal MonthlyInvoiced04
        {
            get
            {
                return monthlyInvoiced04;
            }
        }
        
        public decimal MonthlyInvoiced05
        {
            get
            {
                return monthlyInvoiced05;
            }
        }
        

        public decimal MonthlyInvoiced06
        {
            get
            {
                return monthlyInvoiced06;
            }
        }
        

        public decimal MonthlyInvoiced07
        {
            get
            {
                return monthlyInvoiced07;
            }
        }
        

        public decimal MonthlyInvoiced08
        {
            get
            {
                return monthlyInvoiced08;
            }
        }
        

        public decimal MonthlyInvoiced09
        {
            get
            {
                return monthlyInvoiced09;
            }
        }
        

        public decimal MonthlyInvoiced10
        {
            get
            {
                return monthlyInvoiced10;
            }
        }
        

        public decimal MonthlyInvoiced11
        {
            get
            {
                return monthlyInvoiced11;
            }
        }
        

        public decimal MonthlyInvoiced12
        {
            get
            {
                return monthlyInvoiced12;
            }
        }
    }
}
