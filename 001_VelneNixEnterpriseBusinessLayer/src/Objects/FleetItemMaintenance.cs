/*
 * Stores one maintenance job of a vehicle as a persistent row, with its date, cost, description
 * and mileage. It links to the vehicle by a stored id and a cached object, and the FleetItem
 * setter keeps the two in step.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A maintenance job done on a vehicle.
    /// </summary>
    [Table("stockroom.FleetItemMaintenance")]
    public class FleetItemMaintenance : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Cost")]
        private decimal cost;
        [Column("Description")]
        private string description;
        private FleetItem fleetItem;
        [Column("FleetItemId")]
        private int fleetItemId;
        [Column("MaintenanceDate")]
        private DateTime maintenanceDate;
        [Column("Mileage")]
        private decimal mileage;

        #endregion

        #region Constructors

        public FleetItemMaintenance()
        {
        }

        public FleetItemMaintenance(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// There is no range check, so a negative cost is stored as given.
        /// </summary>
        public decimal Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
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
                // Setting null stores 0, so a later get returns null.
                fleetItemId = value?.Id ?? 0;
                fleetItem = value;
            }
        }

        public int FleetItemId
        {
            get { return fleetItemId; }
            // Setting the id directly leaves any cached FleetItem unchanged.
            set { fleetItemId = value; }
        }

        public DateTime MaintenanceDate
        {
            get { return maintenanceDate; }
            set { maintenanceDate = value; }
        }

        /// <summary>
        /// The reading is taken with the job. Nothing here compares it with the vehicle's mileage
        /// rows.
        /// </summary>
        public decimal Mileage
        {
            get { return mileage; }
            set { mileage = value; }
        }

        #endregion
    }
}
