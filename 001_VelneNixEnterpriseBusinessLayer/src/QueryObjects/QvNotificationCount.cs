/*
 * Loads one user's notification count through a named filter. A caller builds the object with a
 * Filter value and its arguments, then calls Load. Load checks the argument count and passes the
 * single argument as UserId to the Load overload that takes a filter name and named parameters.
 * The result is then read from NotificationCount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The number of a user's unread notifications.
    /// </summary>
    [Table("qvNotificationCount")]
    public class QvNotificationCount : VolatileEntity
    {
        #region Constants

        private const string BY_SEARCH_PARAMETERS_FILTER = "BySearchParameters";

        #endregion

        #region Fields

        [VirtualColumn("NotificationCount")]
        private int notificationCount;
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public QvNotificationCount()
        {
        }

        public QvNotificationCount(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int NotificationCount => notificationCount;

        #endregion

        #region Methods

        public override bool Load()
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    // Exactly one argument, the user id, is accepted, and any other count throws
                    // with the WRONG_NUMBER_OF_PARAMETERS message. For example, new
                    // QvNotificationCount(Filter.BySearchParameters, 5) passes 5 as UserId.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_SEARCH_PARAMETERS_FILTER, new KeyValuePair<string, object>("UserId", args[0]));
            }

            // Reached only for a Filter value that has no case, and then reports false without
            // loading.
            return false;
        }

        #endregion

        public enum Filter
        {
            BySearchParameters
        }
    }
}
