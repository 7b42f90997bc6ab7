/*
 * Holds one row of a category expenditure report: the category's id, name and code, a total,
 * twelve monthly expenditure figures, twelve monthly invoiced figures and a company code. Private
 * fields carry the column names from the qvReportCategoryExpenditure source, and public get-only
 * properties return them unchanged. The class assigns and computes nothing itself, so any relation
 * between the total and the monthly values comes from the data, not from this code.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("qvReportCategoryExpenditure")]
	public class QvReportCategoryExpenditure : VolatileEntity
	{
		/// <summary>
		/// Column strings here are short (ID, Name, Code), so renaming a field or property leaves
		/// the mapped column name untouched.
		/// </summary>
		[VirtualColumn("ID")]
		private int id;

		[VirtualColumn("Name")]
		private string name;

		[VirtualColumn("Code")]
		private string code;

		[VirtualColumn("TotalExpenditure")]
		private decimal totalExpenditure;

		/// <summary>
		/// Expenditure columns use the abbreviated MExp01 to MExp12, while the invoiced ones spell
		/// out MonthlyInvoiced01 to MonthlyInvoiced12. The two series need different strings, and
		/// each two-digit suffix must match the column exactly, so month 1 is MExp01, not MExp1.
		/// </summary>
		[VirtualColumn("MExp01")]
		private decimal monthlyExpenditure01;

		[VirtualColumn("MExp02")]
		private decimal monthlyExpenditure02;

		[VirtualColumn("MExp03")]
		private decimal monthlyExpenditure03;

		[VirtualColumn("MExp04")]
		private decimal monthlyExpenditure04;

		[VirtualColumn("MExp05")]
		private decimal monthlyExpenditure05;

		[VirtualColumn("MExp06")]
		private decimal monthlyExpenditure06;

		[VirtualColumn("MExp07")]
		private decimal monthlyExpenditure07;

		[VirtualColumn("MExp08")]
		private decimal monthlyExpenditure08;

		[VirtualColumn("MExp09")]
		private decimal monthlyExpenditure09;

		[VirtualColumn("MExp10")]
		private decimal monthlyExpenditure10;

		[VirtualColumn("MExp11")]
		private decimal monthlyExpenditure11;

		[VirtualColumn("MExp12")]
		private decimal monthlyExpenditure12;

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

		/// <summary>
		/// The company code is the only company field here; unlike the department report class,
		/// there is no company name or id.
		/// </summary>
		[VirtualColumn("CompanyCode")]
		private string companyCode;

		/// <summary>
		/// Properties pair one-to-one with fields, reading 0 for decimals and 0 for the int id, or
		/// null for strings, when a column was never filled.
		/// </summary>
		public int Id { get => id; }
		public string Name { get => name; }
		public string Code { get => code; }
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
		public decimal MonthlyInvoiced01 { get => monthlyInvoiced01; }
		public decimal MonthlyInvoiced02 { get => monthlyInvoiced02; }
		public decimal MonthlyInvoiced03 { get => monthlyInvoiced03; }
		public decimal MonthlyInvoiced04 { get => monthlyInvoiced04; }
		public decimal MonthlyInvoiced05 { get => monthlyInvoiced05; }
		public decimal MonthlyInvoiced06 { get => monthlyInvoiced06; }
		public decimal MonthlyInvoiced07 { get => monthlyInvoiced07; }
		public decimal MonthlyInvoiced08 { get => monthlyInvoiced08; }
		public decimal MonthlyInvoiced09 { get => monthlyInvoiced09; }
		public decimal MonthlyInvoiced10 { get => monthlyInvoiced10; }
		public decimal MonthlyInvoiced11 { get => monthlyInvoiced11; }
		public decimal MonthlyInvoiced12 { get => monthlyInvoiced12; }
		public string CompanyCode { get => companyCode; }
	}
}
