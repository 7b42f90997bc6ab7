/*
 * Holds one row of charge-to expenditure broken down by department, read from
 * shared.qvReportChargeToExpenditureByDepartment: charge, department and company identifiers, a
 * total, and twelve monthly expenditure figures. Properties mostly return their fields as they
 * are. CompanyName alone adds logic, replacing a missing company name with a localized
 * all-companies label so that rows without a company still show a caption.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	/// <summary>
	/// Unlike the other query objects, this table name carries the shared schema prefix.
	/// </summary>
	[Table("shared.qvReportChargeToExpenditureByDepartment")]
	public class QvReportChargeToExpenditureByDepartment : VolatileEntity
	{
		[VirtualColumn("Charge_Name")]
		private string chargeName;

		[VirtualColumn("Description")]
		private string description;

		[VirtualColumn("Charge_ID")]
		private int chargeId;

		[VirtualColumn("Department_ID")]
		private int departmentId;

		[VirtualColumn("Department_Name")]
		private string departmentName;

		[VirtualColumn("Department_Code")]
		private string departmentCode;

		[VirtualColumn("Department_Location")]
		private string departmentLocation;

		/// <summary>
		/// The field companyid and its property Companyid use a lower-case i, unlike CompanyId
		/// elsewhere, and callers must use this exact spelling.
		/// </summary>
		[VirtualColumn("Company_ID")]
		private int companyid;

		[VirtualColumn("Company_Name")]
		private string companyName;

		[VirtualColumn("Company_Code")]
		private string companyCode;

		/// <summary>
		/// The department's company name and code are kept apart from Company_Name and
		/// Company_Code, so one row can carry two company names.
		/// </summary>
		[VirtualColumn("DepartmentCompany_Name")]
		private string departmentCompanyName;

		[VirtualColumn("DepartmentCompany_Code")]
		private string departmentCompanyCode;

		[VirtualColumn("TotalExpenditure")]
		private decimal totalExpenditure;

		/// <summary>
		/// Monthly columns here spell out MonthlyExpenditure01 to MonthlyExpenditure12 rather than
		/// the MExp abbreviation used by the category report.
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

		public int DepartmentId { get => departmentId; }
		public string ChargeName { get => chargeName; }
		public string Description { get => description; }
		public int ChargeId { get => chargeId; }
		public string DepartmentName { get => departmentName; }
		public string DepartmentCode { get => departmentCode; }
		public string DepartmentCompanyName { get => departmentCompanyName; }
		public string DepartmentLocation { get => departmentLocation; }
		public int Companyid { get => companyid; }
		/// <summary>
		/// A null or empty companyName yields the text for key All_Companies in resource group
		/// Shared, fetched through StaticProxy.Local.GetString on every read. Any other value, such
		/// as "Head Office", comes back unchanged. A whitespace-only name is not empty, so "  " is
		/// returned as it is.
		/// </summary>
		public string CompanyName { get { if (String.IsNullOrEmpty(companyName)) return VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Shared", "All_Companies"); else return companyName; ; } }
		public decimal TotalExpenditure { get => totalExpenditure; }
		public decimal MonthlyExpenditure01 { get => monthlyExpenditure01; }
		public decimal MonthlyExpenditure02 { get => monthlyExpenditure02; }
		public decimal MonthlyExpenditure03 { get => monthlyExpenditure03; }
		public decimal MonthlyExpenditure04 { get => monthlyExpenditure04; }
		public decimal MonthlyExpenditure05 { get => monthlyExpenditure05; }
		public decimal MonthlyExpenditure06 { get => monthlyExpenditure06; }
		public decimal MonthlyExpenditure07 { get => monthlyExpenditure07; }
		public decimal MonthlyExpenditure08 { get => monthlyExpenditure08; }
		public decimal MonthlyExpenditure09 { get => monthlyExpenditure09; }
		public decimal MonthlyExpenditure10 { get => monthlyExpenditure10; }
		public decimal MonthlyExpenditure11 { get => monthlyExpenditure11; }
		public decimal MonthlyExpenditure12 { get => monthlyExpenditure12; }
	}
}
