/*
 * Stores one licence of a vehicle as a persistent row: its number, its optional registration and
 * expiration dates, and the vehicle it belongs to. The vehicle is kept both as a stored id and as
 * a cached object, and the FleetItem setter keeps the two in step.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A licence held for a vehicle.
    /// </summary>
    [Table("stockroom.FleetItemLicense")]
    public class FleetItemLicense : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ExpirationDate")]
        private DateTime? expirationDate;
        private FleetItem fleetItem;
        [Column("FleetItemId")]
        private int fleetItemId;
        [Column("Number")]
        private string number;
        [Column("RegistrationDate")]
        private DateTime? registrationDate;

        #endregion

        #region Constructors

        public FleetItemLicense()
        {
        }

        public FleetItemLicense(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// Null means no date is stored. Nothing here checks that the expiration date falls after
        /// the registration date.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; }
        }

        public FleetItem FleetItem
        {
            get
            {
                // The object is built from the id only when nothing is cached and the id is not 0,
                // with no Load call here. With id 0 the getter returns null.
                if (fleetItem == null && fleetItemId != 0)
                {
                    fleetItem = new FleetItem(fleetItemId);
                }

                return fleetItem;
            }
            set
            {
                // Setting null stores 0 rather than null, because the id field is a plain int.
                fleetItemId = value?.Id ?? 0;
                fleetItem = value;
            }
        }

        public int FleetItemId
        {
            get { return fleetItemId; }
            set { fleetItemId = value; }
        }

        public string Number
        {
            get { return number; }
            set { number = value; }
        }

        public DateTime? RegistrationDate
        {
            get { return registrationDate; }
            set { registrationDate = value; }
        }

        #endregion
    }
}
