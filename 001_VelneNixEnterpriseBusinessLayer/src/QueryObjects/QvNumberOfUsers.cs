/*
 * Holds two read-only counts, number of users and licences used, from qvNumberOfUsers. It has no
 * filter or Load override, and both counts stay 0 until the fields are filled.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("qvNumberOfUsers")]
	public class QvNumberOfUsers : VolatileEntity
	{
		[VirtualColumn("NumberOfUsers")]
		private int numberOfUsers;
		public int NumberOfUsers
		{
			get { return numberOfUsers; }
		}

		[VirtualColumn("LicencesUsed")]
		private int licencesUsed;
		public int LicencesUsed
		{
			get { return licencesUsed; }
		}

		public QvNumberOfUsers()
		{
		}
	}
}
