using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over ItemControlTag.
    /// </summary>
    public class SlItemControlTag : SlObject<ItemControlTag>
    {
        #region [ Properties ]

        public int Id => Target.Id;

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
