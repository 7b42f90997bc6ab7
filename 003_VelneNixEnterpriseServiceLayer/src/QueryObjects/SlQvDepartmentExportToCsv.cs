/*
 * Presents a QvDepartmentExportToCsv row as flat properties for a department CSV export, each read
 * from Target. CurrentFinancialPeriodType is the one value changed on the way out: the
 * ToLocalizedString extension turns it into a string. The rest pass through as the row holds them.
 * The class is tagged with ReportEntityType.Departments, which is reached through the static using
 * of Report. An instance can only be created around an existing row, directly or through the
 * implicit operator.
 */
using System;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    [EntityRelatedTo(ReportEntityType.Departments)]
    public class SlQvDepartmentExportToCsv : SlObject<QvDepartmentExportToCsv>
    {
        #region Properties

        public string DepartmentCode => Target.DepartmentCode;
        public string DepartmentName => Target.DepartmentName;
        public string CompanyName => Target.CompanyName;
        public string CompanyCode => Target.CompanyCode;
        public string DepartmentLocation => Target.DepartmentLocation;
        /// <summary>
        /// This property is named IsDelete, not IsDeleted as in the asset and fleet wrappers, and
        /// it reads Target.IsDelete.
        /// </summary>
        public bool IsDelete => Target.IsDelete;
        public bool IsActive => Target.IsActive;
        public int CreatedBy => Target.CreatedBy;
        public int ModifiedBy => Target.ModifiedBy;
        public DateTime? CreatedOn => Target.CreatedOn;
        public DateTime? ModifiedOn => Target.ModifiedOn;
        public string ModifiedByName => Target.ModifiedByName;
        public string CreatedByName => Target.CreatedByName;
        /// <summary>
        /// Unlike every other getter here, it does not forward as is. It returns the extension's
        /// string instead of the enum, so this column is text rather than the raw value.
        /// </summary>
        public string CurrentFinancialPeriodType => Target.CurrentFinancialPeriodType.ToLocalizedString();
        public decimal? AccountLimit => Target.AccountLimit;
        /// <summary>
        /// There are twelve nullable limits, numbered 01 to 12, and a null stays null here rather
        /// than becoming zero.
        /// </summary>
        public decimal? MonthlyLimit01 => Target.MonthlyLimit01;
        public decimal? MonthlyLimit02 => Target.MonthlyLimit02;
        public decimal? MonthlyLimit03 => Target.MonthlyLimit03;
        public decimal? MonthlyLimit04 => Target.MonthlyLimit04;
        public decimal? MonthlyLimit05 => Target.MonthlyLimit05;
        public decimal? MonthlyLimit06 => Target.MonthlyLimit06;
        public decimal? MonthlyLimit07 => Target.MonthlyLimit07;
        public decimal? MonthlyLimit08 => Target.MonthlyLimit08;
        public decimal? MonthlyLimit09 => Target.MonthlyLimit09;
        public decimal? MonthlyLimit10 => Target.MonthlyLimit10;
        public decimal? MonthlyLimit11 => Target.MonthlyLimit11;
        public decimal? MonthlyLimit12 => Target.MonthlyLimit12;
        public string MasterDepartmentName => Target.MasterDepartmentName;
        public string MasterDepartmentCode => Target.MasterDepartmentCode;

        #endregion

        #region Constructors

        /// <summary>
        /// This is the only constructor, so there is no parameterless form and every instance wraps
        /// a row that is passed in.
        /// </summary>
        public SlQvDepartmentExportToCsv(QvDepartmentExportToCsv qvDepartmentExportToCsv) : base(qvDepartmentExportToCsv)
        { }

        #endregion

        #region Operators

        public static implicit operator QvDepartmentExportToCsv(SlQvDepartmentExportToCsv slQvDepartmentExportToCsv) => slQvDepartmentExportToCsv?.Target;
        public static implicit operator SlQvDepartmentExportToCsv(QvDepartmentExportToCsv qvDepartmentExportToCsv) => qvDepartmentExportToCsv != null ? new SlQvDepartmentExportToCsv(qvDepartmentExportToCsv) : null;

        #endregion
    }
}
