using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over UserBccEmailHeader.
    /// </summary>
    public class SlUserBccEmailHeader : SlObject<UserBccEmailHeader>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlUserBccEmailHeader() { }
        public SlUserBccEmailHeader(int id) : base(id) { }
        protected internal SlUserBccEmailHeader(UserBccEmailHeader blObject) : base(blObject) { }

        public static implicit operator UserBccEmailHeader(SlUserBccEmailHeader slObject) => slObject?.Target;
        public static implicit operator SlUserBccEmailHeader(UserBccEmailHeader blObject) => blObject == null ? null : new SlUserBccEmailHeader(blObject);

        #endregion
    }
}
