/*
 * Wraps a notification count query and exposes only the count; its business object can be built
 * from a filter plus arguments.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvNotificationCount : SlObject<QvNotificationCount>
    {
        #region Properties

        /// <summary>
        /// Read-only: the count comes solely from the wrapped query object.
        /// </summary>
        public int NotificationCount => Target.NotificationCount;

        #endregion

        #region Constructors
        public SlQvNotificationCount()
        {
        }

        public SlQvNotificationCount(QvNotificationCount blObject) : base(blObject)
        {
        }

        /// <summary>
        /// The filter is cast by numeric value, so BySearchParameters (0) must match the member
        /// with value 0 in QvNotificationCount.Filter. The arguments are passed through unchanged.
        /// </summary>
        public SlQvNotificationCount(Filter filter, params object[] args)
        {
            targetEntity = new QvNotificationCount((QvNotificationCount.Filter)filter, args);
        }

        #endregion

        #region Operators

        public static implicit operator QvNotificationCount(SlQvNotificationCount slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator SlQvNotificationCount(QvNotificationCount blObject)
        {
            return blObject == null ? null : new SlQvNotificationCount(blObject);
        }

        #endregion

        #region Enums

        public enum Filter
        {
            BySearchParameters
        }

        #endregion
    }
}
