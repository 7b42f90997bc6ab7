/*
 * Looks up localized text from ASP.NET local resources under the ~/Views/ folder, through one
 * shared instance created lazily. Both overloads run the same lookup, and when an entry is missing
 * or the lookup throws, the caller gets the key back.
 */
using VelneNix.Shared.BusinessLayer.Interfaces;
using System.Globalization;
using System.Web;

namespace VelneNix.Shared.WebCommon.Localization
{
    public class WebLocal : ILocal
    {
        #region Constants

        protected const string SHARED_RESOURCES_FOLDER = "~/Views/";

        #endregion

        #region Singleton

        /// <summary>
        /// Created on the first read of Instance; the private constructor blocks any other
        /// creation.
        /// </summary>
        private static WebLocal instance;

        public static WebLocal Instance
        {
            get
            {
                if (instance is null)
                    instance = new WebLocal();
                return instance;
            }
        }

        private WebLocal()
        { }

        #endregion

        #region Methods

        public string GetString(string resourceName, string key)
        {
            // Passing a null culture selects the branch that uses the request's current culture.
            return GetString(resourceName, key, null);
        }

        public string GetString(string resourceName, string key, CultureInfo culture)
        {
            try
            {
                string resource;
                // Prefixes the shared folder, so "Home/Index.cshtml" becomes
                // "~/Views/Home/Index.cshtml".
                resourceName = string.Format("{0}{1}", SHARED_RESOURCES_FOLDER, resourceName);

                // With an explicit culture, a missing entry makes ToString throw, and the catch
                // turns that into the key.
                if (!(culture is null))
                    resource = HttpContext.GetLocalResourceObject(resourceName, key, culture).ToString();
                else
                {
                    var result = HttpContext.GetLocalResourceObject(resourceName, key);

                    if (!(result is null))
                    {
                        resource = result.ToString();
                    }
                    else
                    {
                        resource = key;
                    }
                }

                // A single space is returned when the resource text is null.
                if (!(resource is null))
                    return resource;
                else
                    return " ";
            }
            catch
            {                
                // Any exception during the lookup returns the key as the display text.
                return key;
            }
        }
        #endregion
    }
}
