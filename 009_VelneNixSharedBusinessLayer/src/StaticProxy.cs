/*
 * Acts as a static service locator and helper. Startup code assigns the logger, cache, email,
 * user, file, context, attribute and audit managers through the static setters, and other code
 * reads them from here. Decimal-place counts come from the format strings in
 * ShConfigurationManager. Per-user logout flags are memoised in a cached UserLogoutCache, and
 * FindCacheLogout falls back to UserManager.CurrentUser when a flag is missing or no CacheProvider
 * is set. GetAddressAsFreeText joins address parts with '\a' separators in the layout that
 * CustomAddress parses back.
 */
using System;
using System.Linq;
using System.Xml;

using VelneNix.Shared.StorageManagers.Interfaces;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.BusinessLayer.Cache.Base;
using VelneNix.Shared.BusinessLayer.Email.Interface;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.BusinessLayer.User.Interfaces;

namespace VelneNix.Shared.BusinessLayer
{
    public class StaticProxy
    {
        /// <summary>
        /// This cache key holds one shared UserLogoutCache with the flags of every user. Inside it,
        /// each flag is keyed by the username followed by the session key.
        /// </summary>
        private const string USER_LOGOUT_CACHE = "UsersLogOutHash";

        /// <summary>
        /// None of these auto-properties has an initialiser, so every service stays null until
        /// assigned. FindCacheLogout needs UserManager set before it is called.
        /// </summary>
        public static ILogger Logger
        {
            get;
            set;
        }

        public static ILocal Local
        {
            get;
            set;
        }

        public static ICacheProvider CacheProvider
        {
            get;
            set;
        }

        public static IEmailManager EmailManager
        {
            get;
            set;
        }

        public static IUserManager UserManager
        {
            get;
            set;
        }

        public static IFileManager FileManager
        {
            get;
            set;
        }

        public static IContext ContextManager
        {
            get;
            set;
        }
        
        public static ISettingsAuditTrailManager SettingsAuditTrailManager
        {
            get;
            set;
        }

        /// <summary>
        /// Counts the characters after the last '.' in DecimalFormat. For "#,##0.00": length 8,
        /// point at index 5, so 8 - 1 - 5 = 2. Without a point, LastIndexOf gives -1 and 0 is
        /// returned.
        /// </summary>
        public static int DecimalPlaces
        {
            get
            {
                int decimalPointIndex = ShConfigurationManager.Instance.Formatting.DecimalFormat.LastIndexOf(".");
                int decimalPlaces = decimalPointIndex < 0 ? 0 : ShConfigurationManager.Instance.Formatting.DecimalFormat.Length - 1 - decimalPointIndex;
                return decimalPlaces;
            }
        }

        /// <summary>
        /// Applies the DecimalPlaces rule to QuantityDecimalFormat. "0.000" gives 5 - 1 - 1 = 3,
        /// and a format without a point gives 0.
        /// </summary>
        public static int QuantityDecimalPlaces
        {
            get
            {
                int decimalPointIndex = ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat.LastIndexOf(".");
                int decimalPlaces = decimalPointIndex < 0 ? 0 : ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat.Length - 1 - decimalPointIndex;
                return decimalPlaces;
            }
        }

        public static int UnitPriceDecimalPlaces
        {
            get
            {
                // A null or empty unit price format means none is configured, so the general
                // DecimalPlaces count is used instead. With DecimalFormat "#,##0.00" that is 2.
                if (ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat != null 
                    && ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat != string.Empty)
                {
                    int decimalPointIndex = ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat.LastIndexOf(".");
                    int decimalPlaces = decimalPointIndex < 0 ? 0 : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat.Length - 1 - decimalPointIndex;
                    return decimalPlaces;
                }
                else
                {
                    return StaticProxy.DecimalPlaces;
                }
            }
        }

        /// <summary>
        /// Records a logout flag for username+key in the shared cache, overwriting any existing
        /// entry. Nothing happens when no CacheProvider is set.
        /// </summary>
        public static void CacheLogout(string username, string key, bool value)
        {
            if(CacheProvider != null)
            {
                var accessKey = username + key;

                var userLogoutCache = CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE);
                // Creates the shared cache object on first use, passing 60 to Set with it. Every
                // later step fetches the object again by key.
                if (userLogoutCache == null)
                    CacheProvider.Set(USER_LOGOUT_CACHE, new UserLogoutCache(), 60);
                
                // A null entry counts as absent. An existing flag is overwritten in place and the
                // method returns; otherwise the flag is added under a new key.
                if(CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts[accessKey] != null)
                {
                    CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts[accessKey] = value;
                    return;
                }

                CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts.Add(accessKey, value);
            }
        }

        /// <summary>
        /// Returns whether the given session key is logged out, reading the cached flag first. Only
        /// when the flag is missing does it call IsUserLoggedOutOfSession, and it then caches the
        /// answer. That fallback always asks UserManager.CurrentUser, whatever username is passed.
        /// </summary>
        public static bool FindCacheLogout(string username, string key)
        {
            if (CacheProvider != null)
            {
                var accessKey = username + key;
                var userLogoutCache = CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE);
                if (userLogoutCache == null)
                    CacheProvider.Set(USER_LOGOUT_CACHE, new UserLogoutCache(), 60);

                if (CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts[accessKey] != null)
                    return (bool)CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts[accessKey];

                var userLoggedOut = UserManager.CurrentUser.IsUserLoggedOutOfSession(key);
                // The cache is read again after the session check because another request may have
                // stored the flag meanwhile. If so, the stored value wins over the one just
                // computed.
                if(CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts[accessKey] != null)
                    return (bool)CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts[accessKey];

                // Add on an existing key is caught as ArgumentException. This covers a flag stored
                // between the re-check above and this Add.
                try
                {
                    CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts.Add(accessKey, userLoggedOut);
                    return userLoggedOut;
                }
                catch (ArgumentException)
                {
                    //Key added by otheer request. Just return from cache
                    return (bool)CacheProvider.Get<UserLogoutCache>(USER_LOGOUT_CACHE).UserLogouts[accessKey];
                }
            }
            else
            {
                // Without a cache, every call goes straight to the current user's session check.
                return UserManager.CurrentUser.IsUserLoggedOutOfSession(key);
            }
        }

        /// <summary>
        /// Joins the five parts in CustomAddress order. One '\a' goes before every part after the
        /// street, even when that part is null, so four separators always mark the positions. The
        /// NewLine after a separator is left out when every earlier part was null. Example: ("1
        /// Main", "Town", null, "12345", "UK") gives "1 Main\a" + NewLine + "Town\a\a" + NewLine +
        /// "12345\a" + NewLine + "UK", which CustomAddress reads back with an empty state.
        /// </summary>
        public static string GetAddressAsFreeText(string street, string city, string state, string zip, string country)
        {
            var FREE_TEXT_SPLITTER = "\a";
            string address = street;

            if (city != null)
            {
                if (address == null)
                {
                    // A null street formats as empty, so a lone city becomes "\aCity" with no line
                    // break.
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, city);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, city);
                }
            }
            else
            {
                // A missing part still adds its separator, because null formats as empty. This
                // keeps later parts at their positions.
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, city);
            }

            if (state != null)
            {
                // Length 1 ending in '\a' means the text so far is just "\a", with nothing from
                // street or city, so no NewLine is added. The same test with lengths 2 and 3 below
                // covers zip and country.
                if (address.Last<char>() == '\a' && address.Length == 1)
                {
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, state);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, state);
                }
            }
            else
            {
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, state);
            }

            if (zip != null)
            {
                if (address.Last<char>() == '\a' && address.Length == 2)
                {
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, zip);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, zip);
                }
            }
            else
            {
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, zip);
            }

            if (country != null)
            {
                if (address.Last<char>() == '\a' && address.Length == 3)
                {
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, country);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, country);
                }
            }
            else
            {
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, country);
            }

            return address;
        }

        /// <summary>
        /// Uses the same layout as the five-part overload and appends countryCode as a sixth
        /// '\a'-separated part. Its leading NewLine is left out only when the text so far is
        /// "\a\a\a\a". CustomAddress reads just the first five parts.
        /// </summary>
        public static string GetAddressAsFreeText(string street, string city, string state, string zip, string country, string countryCode)
        {
            var FREE_TEXT_SPLITTER = "\a";
            string address = street;

            if (city != null)
            {
                if (address == null)
                {
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, city);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, city);
                }
            }
            else
            {
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, city);
            }

            if (state != null)
            {
                if (address.Last<char>() == '\a' && address.Length == 1)
                {
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, state);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, state);
                }
            }
            else
            {
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, state);
            }

            if (zip != null)
            {
                if (address.Last<char>() == '\a' && address.Length == 2)
                {
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, zip);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, zip);
                }
            }
            else
            {
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, zip);
            }

            if (country != null)
            {
                if (address.Last<char>() == '\a' && address.Length == 3)
                {
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, country);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, country);
                }
            }
            else
            {
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, country);
            }

            if (countryCode != null)
            {
                if (address.Last<char>() == '\a' && address.Length == 4)
                {
                    address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, countryCode);
                }
                else
                {
                    address = string.Format("{0}{1}{2}{3}", address, FREE_TEXT_SPLITTER, Environment.NewLine, countryCode);
                }
            }
            else
            {
                address = string.Format("{0}{1}{2}", address, FREE_TEXT_SPLITTER, countryCode);
            }

            return address;
        }

        /// <summary>
        /// Created once, when StaticProxy is first used, and kept for the life of the process.
        /// </summary>
        private static DNAClientSettings dnaSettings = new DNAClientSettings();
        
        public static IAttributeManager AttributeManager
        {
            get;
            set;
        }

        public static IAuditTrailManager AuditTrailManager
        {
            get;
            set;
        }

        public static IDynamicAuditTrailManager DynamicAuditTrailManager
        {
            get;
            set;
        }
    }
}
