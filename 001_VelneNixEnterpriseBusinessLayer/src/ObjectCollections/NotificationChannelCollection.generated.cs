using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// A generic collection of NotificationChannel objects.
    /// </summary>
    public class NotificationChannelCollection : PersistentEntityCollection<NotificationChannel>
    {
        #region Constructor(s)
        /// <summary>
        /// Default constructor.
        /// </summary>
        public NotificationChannelCollection()
            : base()
        {
        }

        /// <summary>
        /// Define a filter for the resulting collection
        /// </summary>
        /// <param name="filter">The valid filter</param>
        public NotificationChannelCollection(Filter filter, params object[] args) 
            :base(ConvertIntoMethodParams(filter, args))
        {
            // Only two filters exist; anything else falls back to "All".
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;

                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected NotificationChannelCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodName">By default the name of the store procedure to be executed is derived from the class name. Use this constructor to specify a custom method.</param>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected NotificationChannelCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Converts filter and args into method params
        /// </summary>
        /// <param name="filter">The valid filter</param>
        /// <param name="args">Arguments for the filter</param>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments gives a null parameter list instead of an error, even for
            // BySearchParameters.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> Params = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.BySearchParameters:
                    // Order is user id, notification type, channel type, active flag; values are
                    // sent unchanged, so a null is not turned into DBNull.
                    if (args.Count() != 4)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    Params.Add(new KeyValuePair<string, object>(NotificationChannelCollection.SearchArgs.USER_ID, args[0]));
                    Params.Add(new KeyValuePair<string, object>(NotificationChannelCollection.SearchArgs.NOTIFICATION_TYPE, args[1]));
                    Params.Add(new KeyValuePair<string, object>(NotificationChannelCollection.SearchArgs.CHANNEL_TYPE, args[2]));
                    Params.Add(new KeyValuePair<string, object>(NotificationChannelCollection.SearchArgs.IS_ACTIVE, args[3]));

                    break;
            }

            // For All with arguments this is an empty array and the arguments are dropped.
            return Params.ToArray();
        }
        
        #region Filter Enumeration
        public enum Filter
        {
            All,
            BySearchParameters
        }
        #endregion
        #region Search Args Inner Class
        /// <summary>
        /// Parameter names sent with the BySearchParameters query; changing one breaks its binding.
        /// </summary>
        internal struct SearchArgs
        {
            public const string IS_ACTIVE = "IsActive";
            public const string CHANNEL_TYPE = "ChannelType";
            public const string NOTIFICATION_TYPE = "NotificationType";
            public const string USER_ID = "UserId";
        }
        #endregion
    }
}
