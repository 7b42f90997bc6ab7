/*
 * Wraps a business-layer UserBccEmailHeader and hands out its details as service-layer wrappers
 * through SlUserBccEmailDetailCollection.FillList, loading them again on request.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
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

        #region [ Methods ]

        /// <summary>
        /// An unsaved header (Id 0) returns null; with reload, a failed Load() also returns null.
        /// </summary>
        public IEnumerable<SlUserBccEmailDetail> GetDetails(bool reload = false)
        {
            if (Target.Id == 0) return null;
            // Without reload, the details are wrapped in whatever state Target.Details already
            // holds; no load is issued on this path.
            if (!reload) return SlUserBccEmailDetailCollection.FillList(Target.Details);
            else if (Target.Details.Load()) return SlUserBccEmailDetailCollection.FillList(Target.Details);
            else return null;
        }

        #endregion

        #region [ Constructors ]

        public SlUserBccEmailHeader() { }
        public SlUserBccEmailHeader(int id) : base(id) { }
        protected internal SlUserBccEmailHeader(UserBccEmailHeader blObject) : base(blObject) { }

        public static implicit operator UserBccEmailHeader(SlUserBccEmailHeader slObject) => slObject?.Target;
        /// <summary>
        /// A null header converts to null; anything else gets a new wrapper.
        /// </summary>
        public static implicit operator SlUserBccEmailHeader(UserBccEmailHeader blObject) => blObject == null ? null : new SlUserBccEmailHeader(blObject);

        #endregion
    }
}
