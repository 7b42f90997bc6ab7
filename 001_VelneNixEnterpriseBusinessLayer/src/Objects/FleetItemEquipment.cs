/*
 * Stores one piece of equipment fitted to a vehicle: its name, an identifier, optional item and
 * item-instance ids, and the owning vehicle, held both by id and by object. The vehicle object is
 * built from FleetItemId on first read and cached, and setting it writes its id back. New
 * equipment lines placed in a vehicle's EquipmentItems get their FleetItemId from FleetItem.Save
 * just before they are saved.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A piece of equipment fitted to a vehicle.
    /// </summary>
    [Table("stockroom.FleetItemEquipment")]
    public class FleetItemEquipment : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private FleetItem fleetItem;
        [Column("FleetItemId")]
        private int fleetItemId;
        [Column("Identifier")]
        private string identifier;
        /// <summary>
        /// Nullable, so a line need not point to an item or an item instance; here null is distinct
        /// from 0.
        /// </summary>
        [Column("ItemId")]
        private int? itemId;
        [Column("ItemInstanceInfoId")]
        private int? itemInstanceInfoId;
        [Column("Name")]
        private string name;

        #endregion

        #region Constructors

        public FleetItemEquipment()
        {
        }

        public FleetItemEquipment(int id)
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
                // The built FleetItem carries only the id, and FleetItem.Load with a non-zero id
                // goes straight to the base load by key. Id 0 yields null.
                if (fleetItem == null && fleetItemId != 0)
                {
                    fleetItem = new FleetItem(fleetItemId);
                }

                return fleetItem;
            }
            set
            {
                // Setting null stores FleetItemId 0, which the getter reads back as no vehicle.
                fleetItemId = value?.Id ?? 0;
                fleetItem = value;
            }
        }

        public int FleetItemId
        {
            get { return fleetItemId; }
            set { fleetItemId = value; }
        }

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public int? ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public int? ItemInstanceInfoId
        {
            get { return itemInstanceInfoId; }
            set { itemInstanceInfoId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        #endregion
    }
}
