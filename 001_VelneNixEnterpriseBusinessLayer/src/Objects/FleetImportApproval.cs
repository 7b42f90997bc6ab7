/*
 * Holds one approver's decision on a fleet import as a persisted row: the approval type, the date,
 * notes, the import it belongs to and the approving user. The import and the user are each held
 * twice, as a foreign-key id and as an object. Each object getter builds an instance from the
 * stored id on first read and caches it. Each object setter writes the object's id back into the
 * id field. The user's email and full name are mapped as virtual columns and can only be read
 * here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One approver's decision on a fleet import.
    /// </summary>
    [Table("stockroom.FleetImportApproval")]
    public class FleetImportApproval : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Exposed read-only; this class assigns it only in the id constructor.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("ApprovalType")]
        private ApprovalRule.ApprovalRuleType approvalType;
        [Column("Date")]
        private DateTime date;
        private FleetImport fleetImport;
        [Column("FleetImportId")]
        private int fleetImportId;
        [Column("Notes")]
        private string notes;
        private User user;
        [VirtualColumn("UserEmail")]
        private string userEmail;
        [VirtualColumn("UserFullName")]
        private string userFullName;
        [Column("UserId")]
        private int userId;

        #endregion

        #region Constructors

        public FleetImportApproval()
        {
        }

        public FleetImportApproval(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public ApprovalRule.ApprovalRuleType ApprovalType
        {
            get { return approvalType; }
            set { approvalType = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public FleetImport FleetImport
        {
            get
            {
                // A zero id means there is no import, so the getter returns null instead of
                // building an instance for id 0. The built instance is cached and is not rebuilt
                // if FleetImportId is changed afterwards.
                if (fleetImport == null && fleetImportId != 0)
                {
                    fleetImport = new FleetImport(fleetImportId);
                }

                return fleetImport;
            }
            set
            {
                // Setting null stores id 0, which the getter then reads back as no import.
                fleetImportId = value?.Id ?? 0;
                fleetImport = value;
            }
        }

        public int FleetImportId
        {
            get { return fleetImportId; }
            set { fleetImportId = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public User User
        {
            get
            {
                if (user == null && userId != 0)
                {
                    // Same rule as FleetImport: id 0 yields null, and the built user stays cached
                    // even if UserId changes later.
                    user = new User(userId);
                }

                return user;
            }
            set
            {
                userId = value?.Id ?? 0;
                user = value;
            }
        }

        /// <summary>
        /// No setter exists and nothing in this class assigns userEmail or userFullName, unlike the
        /// Column fields, which all have setters.
        /// </summary>
        public string UserEmail => userEmail;

        public string UserFullName => userFullName;

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion
    }
}
