/*
 * Wraps a business-layer FleetItemEquipment for the service layer. Its properties read from and
 * write straight through to the wrapped Target, so the wrapper keeps no copy of the data. The link
 * to the owning fleet item is exposed as the service-layer SlFleetItem type. The two implicit
 * operators let callers pass either type where the other is expected.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlFleetItemEquipment : SlObject<FleetItemEquipment>, ISinglePrimaryKeyEntity
    {
        public int Id { get { return Target.Id; } }
        public int FleetItemId
        {
            get { return Target.FleetItemId; }
            set { Target.FleetItemId = value; }
        }
        public int? ItemId
        {
            get { return Target.ItemId; }
            set { Target.ItemId = value; }
        }
        public int? ItemInstanceInfoId
        {
            get { return Target.ItemInstanceInfoId; }
            set { Target.ItemInstanceInfoId = value; }
        }
        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }
        public string Identifier
        {
            get { return Target.Identifier; }
            set { Target.Identifier = value; }
        }

        /// <summary>
        /// The getter casts the business object to the wrapper type, and the setter hands the
        /// wrapper to Target, so an SlFleetItem must be convertible to the business type.
        /// </summary>
        public SlFleetItem FleetItem
        {
            get { return (SlFleetItem)Target.FleetItem; }
            set { Target.FleetItem = value; }
        }

        public SlFleetItemEquipment() { }
        public SlFleetItemEquipment(int id) : base(id) { }
        protected internal SlFleetItemEquipment(FleetItemEquipment item) : base(item) { }

        public static implicit operator FleetItemEquipment(SlFleetItemEquipment slItem)
        {
            return slItem == null ? null as FleetItemEquipment : slItem.Target;
        }
        /// <summary>
        /// Builds a new wrapper on every conversion, so two conversions of the same item give
        /// different wrapper instances over one shared Target; null maps to null rather than to an
        /// empty wrapper.
        /// </summary>
        public static implicit operator SlFleetItemEquipment(FleetItemEquipment item)
        {
            return item == null ? null as SlFleetItemEquipment : new SlFleetItemEquipment(item);
        }
    }
}
