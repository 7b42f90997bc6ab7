/*
 * Lists users with their email, full name, department name and expenditure from
 * stockroom.qvUserFleetImportApprovePermissionForDepartment. A caller creates it with
 * Filter.Default and three arguments. Load turns these into four named parameters for the
 * inherited Load overload. Two come from the arguments (the import id and an excluded order id);
 * the other two are the current UTC time and the whole-hour offset of the configured default time
 * zone.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("stockroom.qvUserFleetImportApprovePermissionForDepartment")]
	public class QvUserFleetImportApprovePermissionForDepartment : VolatileEntity
	{
		public enum Filter
		{
			Default,
		}

		/// <summary>
		/// Parameter names passed to the base Load. Now and Offset come from the clock; ImportId
		/// and ExcludeOrderId come from the caller's arguments.
		/// </summary>
		private const string FILTER_NOW = "Now";
		private const string FILTER_OFFSET = "Offset";
		private const string FILTER_EXCLUDEORDERID = "ExcludeOrderId";
		private const string FILTER_IMPORTID = "ImportId";

		[VirtualColumn("UserId")]
		private int userId;
		public int UserId
		{
			get { return userId; }
		}

		[VirtualColumn("UserEmail")]
		private string userEmail;
		public string UserEmail
		{
			get { return userEmail; }
		}

		[VirtualColumn("FullName")]
		private string fullName;
		public string FullName
		{
			get { return fullName; }
		}

		[VirtualColumn("DepartmentName")]
		private string departmentName;
		public string DepartmentName
		{
			get { return departmentName; }
		}

		[VirtualColumn("UserExpenditure")]
		private decimal userExpenditure;
		public decimal UserExpenditure
		{
			get { return userExpenditure; }
		}

		public QvUserFleetImportApprovePermissionForDepartment()
		{
		}

		private Filter filter;
		private object[] args;
		public QvUserFleetImportApprovePermissionForDepartment(Filter filter, params object[] args)
			: this()
		{
			this.filter = filter;
			this.args = args;
		}

		public override bool Load()
		{
			switch (filter)
			{
				case Filter.Default:
					{
						// Three arguments are required. args[1] becomes ImportId and args[2]
						// becomes ExcludeOrderId.
						if (args.Length != 3)
							throw new Exception("Wrong number of parameters!");

						// UtcNow is read once so that Now and the offset describe the same
						// instant.
						DateTime utcNow = DateTime.UtcNow;
						// Converts that instant into PcStaticProxy.DefaultTimeZone so the
						// difference from UTC can be taken below.
						DateTime now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
						// Offset is the Hours component of local minus UTC. A zone at UTC+10 gives
						// 10 and UTC-5 gives -5. UTC+5:30 gives 5 because the minutes are dropped.
						return Load
						(
							string.Empty,
							new KeyValuePair<string, object>(FILTER_IMPORTID, args[1]),
							new KeyValuePair<string, object>(FILTER_EXCLUDEORDERID, args[2]),
							new KeyValuePair<string, object>(FILTER_NOW, utcNow),
							new KeyValuePair<string, object>(FILTER_OFFSET, (now - utcNow).Hours)
						);
					}
				default:
					break;
			}
			// Reached only for a filter value outside the enum, and reports that nothing was
			// loaded.
			return false;
		}
	}
}
