using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over UserBccEmailDetail.
    /// </summary>
    public class SlUserBccEmailDetail : SlObject<UserBccEmailDetail>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlUserBccEmailDetail() { }
        public SlUserBccEmailDetail(int id) : base(id) { }
        protected internal SlUserBccEmailDetail(UserBccEmailDetail blObject) : base(blObject) { }

        public static implicit operator UserBccEmailDetail(SlUserBccEmailDetail slObject) => slObject?.Target;
        public static implicit operator SlUserBccEmailDetail(UserBccEmailDetail blObject) => blObject == null ? null : new SlUserBccEmailDetail(blObject);

        #endregion
    }
}
