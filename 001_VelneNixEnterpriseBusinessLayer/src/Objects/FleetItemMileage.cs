/*
 * Stores one mileage reading of a vehicle over a period as a persistent row. It links to the
 * vehicle by a stored id and a cached object, and the FleetItem setter keeps the two in step.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A mileage reading of a vehicle.
    /// </summary>
    [Table("stockroom.FleetItemMileage")]
    public class FleetItemMileage : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private FleetItem fleetItem;
        [Column("FleetItemId")]
        private int fleetItemId;
        /// <summary>
        /// FromDate may be null while UntilDate is required, so a period can have an open start.
        /// Nothing here checks the order of the two dates.
        /// </summary>
        [Column("FromDate")]
        private DateTime? fromDate;
        [Column("Mileage")]
        private decimal mileage;
        [Column("UntilDate")]
        private DateTime untilDate;

        #endregion

        #region Constructors

        public FleetItemMileage()
        {
        }

        public FleetItemMileage(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public FleetItem FleetItem
        {
            get
            {
                // The object is built from the id only when nothing is cached and the id is not 0.
                // With id 0 the getter returns null.
                if (fleetItem == null && fleetItemId != 0)
                {
                    fleetItem = new FleetItem(fleetItemId);
                }

                return fleetItem;
            }
            set
            {
                // Setting null stores 0, and setting FleetItemId directly leaves the cache
                // unchanged.
                fleetItemId = value?.Id ?? 0;
                fleetItem = value;
            }
        }

        public int FleetItemId
        {
            get { return fleetItemId; }
            set { fleetItemId = value; }
        }

        public DateTime? FromDate
        {
            get { return fromDate; }
            set { fromDate = value; }
        }

        public decimal Mileage
        {
            get { return mileage; }
            set { mileage = value; }
        }

        public DateTime UntilDate
        {
            get { return untilDate; }
            set { untilDate = value; }
        }

        #endregion
    }
}
