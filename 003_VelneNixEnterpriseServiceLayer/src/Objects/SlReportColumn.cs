/*
 * Wraps a business-layer report column, which is one column of a report identified by ReportId and
 * ordered by ColumnNumber. Most properties forward to the wrapped Target. Create, Update and
 * Archive delegate to Target and notify only on Success. A static helper turns a property marked
 * with DynamicMonthDisplayName into a rolling-month header, counted from the current local date.
 */
using VelneNix.Enterprise.Common;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlReportColumn : SlAuditBase<BusinessLayer.Objects.ReportColumn>, ISinglePrimaryKeyEntity
    {
        #region Properties

        /// <summary>
        /// This property is read-only. The key comes from Target and cannot be assigned through
        /// this wrapper.
        /// </summary>
        public int Id
        {
            get { return Target.Id; }
        }

        [Required]
        public int ReportId
        {
            get { return Target.ReportId; }
            set { Target.ReportId = value; }
        }

        [Required]
        public int ColumnNumber
        {
            get { return Target.ColumnNumber; }
            set { Target.ColumnNumber = value; }
        }

        /// <summary>
        /// Required and StringLength(100) only declare rules for validators that read data
        /// annotations. The setter passes any value straight to Target.
        /// </summary>
        [Required]
        [StringLength(100)]
        public string PropertyName
        {
            get { return Target.PropertyName; }
            set { Target.PropertyName = value; }
        }

        /// <summary>
        /// Unlike the other properties, this one is held on the wrapper itself and never reaches
        /// Target. A value set here is lost when the business object is wrapped again.
        /// </summary>
        public string ColumnHeader { get; set; }

        /// <summary>
        /// Field stores DynamicMonth
        /// </summary>
        public int? DynamicMonth
        {
            get { return Target.DynamicMonth; }
            set { Target.DynamicMonth = value; }
        }

        /// <summary>
        /// Field IsCustomAddress
        /// </summary>
        public bool IsCustomAddress
        {
            get { return Target.IsCustomAddress; }
            set { Target.IsCustomAddress = value; }
        }

        public string ColumnCustomHeader
        {
            get { return Target.ColumnCustomHeader; }
            set { Target.ColumnCustomHeader = value; }
        }

        public string ColumnValue
        {
            get { return Target.ColumnValue; }
            set { Target.ColumnValue = value; }
        }

        public bool IsStatic
        {
            get { return Target.IsStatic; }
            set { Target.IsStatic = value; }
        }


        #endregion

        #region Constructor

        public SlReportColumn()
        {
        }

        public SlReportColumn(int id)
            : base(id)
        {
        }

        protected internal SlReportColumn(BusinessLayer.Objects.ReportColumn column)
            : base(column)
        {
        }

        #endregion

        #region Implicit Operators

        public static implicit operator BusinessLayer.Objects.ReportColumn(
            SlReportColumn reportcolumn)
        {
            return reportcolumn == null ? null : reportcolumn.Target;
        }

        public static implicit operator SlReportColumn(
            BusinessLayer.Objects.ReportColumn reportcolumn)
        {
            // Null maps to null. Any other column gets a new SlReportColumn on each conversion,
            // and its ColumnHeader starts as null.
            return reportcolumn == null ? null : new SlReportColumn(reportcolumn);
        }

        #endregion

        #region Methods (IPersistentEntity)

        /// <summary>
        /// The four values are cast by value from Target's result, so their order must match
        /// Target's numbering. Only Success (3) leads to NotifyOnCreate, and Update and Archive
        /// follow the same pattern.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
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

        public ValidationResult Archive(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnArchive();

            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns standardDisplayName unchanged when property is null, when it lacks the
        /// attribute, or when the attribute's offset is 0.
        /// </summary>
        public static string ToDynamicDisplayName(
            PropertyInfo property,
            string standardDisplayName)
        {
            var newDisplayname = standardDisplayName;
            DateTime currentDate;

            currentDate = DateTime.Now;
            if (property != null)
            {
                var attribute =
                    (DynamicMonthDisplayNameAttribute) property
                        .GetCustomAttribute(typeof(DynamicMonthDisplayNameAttribute));

                if (attribute != null && attribute.CurrentMonthSubstruction != 0)
                {
                    // The offset is added as it stands, so a negative value looks back. With an
                    // offset of -2 in March, the date falls in January. The header then uses the
                    // first three letters of that month's name in the current culture, such as
                    // "Jan", and the last two digits of its year.
                    DateTime dynamicDate =
                        currentDate.AddMonths(attribute.CurrentMonthSubstruction);
                    var monthName = CultureInfo.CurrentCulture.DateTimeFormat
                        .GetMonthName(dynamicDate.Month)
                        .Substring(0, 3);
                    var year = dynamicDate.Year.ToString();

                    year = year.Substring(year.Length - 2, 2);

                    // The localized format string receives the offset without its sign, which is 2
                    // in that example. The month and short year follow in brackets.
                    newDisplayname =
                        $"{String.Format(StaticProxy.Local.GetString("Report", "Report_RollingAgoMonths_DisplayName"), Math.Abs(attribute.CurrentMonthSubstruction))} ({monthName} {year})";
                }
            }

            return newDisplayname;
        }

        #endregion

        #region Enums

        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            Error,
            Success
        }

        #endregion
    }
}
