/*
 * Wraps a business-layer ItemControlTag for the service layer, passes its item link through for
 * reading and writing, and gives its tag type as this layer's enum.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over ItemControlTag.
    /// </summary>
    public class SlItemControlTag : SlObject<ItemControlTag>
    {
        /// <summary>
        /// The business layer's ControlTag.TagType, member for member.
        /// </summary>
        public enum TagType
        {
            /// <summary>
            /// Numbers must stay equal to those of the business enum, because Type casts by number
            /// and not by name.
            /// </summary>
            Material = 1,
            Capital = 2
        }

        #region [ Properties ]

        public int Id => Target.Id;
        /// <summary>
        /// Writes go straight to the wrapped object; nothing is held here.
        /// </summary>
        public int ItemId { get => Target.ItemId; set => Target.ItemId = value; }
        /// <summary>
        /// A business value with no member here, such as 3, comes through as an unnamed TagType 3
        /// rather than failing.
        /// </summary>
        public TagType Type => (TagType)Target.Type;

        #endregion

        #region [ Constructors ]

        public SlItemControlTag() { }
        public SlItemControlTag(int id) : base(id) { }
        protected internal SlItemControlTag(ItemControlTag blObject) : base(blObject) { }

        public static implicit operator ItemControlTag(SlItemControlTag slObject) => slObject?.Target;
        public static implicit operator SlItemControlTag(ItemControlTag blObject) => blObject == null ? null : new SlItemControlTag(blObject);

        #endregion
    }
}
