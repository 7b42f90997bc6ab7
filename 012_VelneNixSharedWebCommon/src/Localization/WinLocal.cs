/*
 * Reads localized text straight from .resx files in a folder that the path settings give for
 * ResourceFiles, through one shared instance created lazily. Each call builds a culture-specific
 * file name and falls back to the neutral file when that one does not exist. It then opens the
 * resource set, reads one key and disposes the set, so the file is read again on every call. A
 * missing file, a missing key or any other failure returns the key itself. The two-argument
 * overload uses the current thread's UI culture in place of a passed one.
 */
using VelneNix.Shared.BusinessLayer.Interfaces;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.IO;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;

namespace VelneNix.Shared.WebCommon.Localization
{
    public class WinLocal : ILocal
    {
        #region Constants

        protected const string SHARED_RESOURCES_FOLDER = "~/Views/";

        /// <summary>
        /// Setting name passed to ShPathSettings to find the folder that holds the .resx files.
        /// </summary>
        private const string ResXKey = "ResourceFiles";

        #endregion

        #region Singleton

        /// <summary>
        /// Created on the first read of Instance; the private constructor blocks any other
        /// creation.
        /// </summary>
        private static WinLocal instance;

        public static WinLocal Instance
        {
            get
            {
                if (instance is null)
                    instance = new WinLocal();
                return instance;
            }
        }

        private WinLocal()
        { }

        #endregion

        #region Methods

        public string GetString(string resourceName, string key
                                                   , CultureInfo culture)
        {
            try
            {
                string resource;

                // Folder "C:\Res\", name "Labels" and culture "fr-FR" give
                // "C:\Res\Labels.fr-FR.resx"; a null culture throws here and ends in the catch.
                var resourceFileName = string.Format("{0}{1}.{2}.resx", ShPathSettings.Instance.GetPath(ShPathSettings.PathType.Folder, ResXKey), resourceName, culture.Name);

                // Falls back to the neutral file, for example "C:\Res\Labels.resx"; if that is
                // missing too, opening it throws and the catch returns the key.
                if (!File.Exists(resourceFileName))
                    resourceFileName = string.Format("{0}.resx", Path.Combine(ShPathSettings.Instance.GetPath(ShPathSettings.PathType.Folder, ResXKey), resourceName));

                using (var resourceSet = new ResXResourceSet(resourceFileName))
                {
                    // ResourceSet.GetString returns null when the key is absent.
                    resource = resourceSet.GetString(key);
                }

                if (!(resource is null))
                    return resource;
                else
                    return key;
            }
            catch
            {
                return key;
            }
        }

        public string GetString(string resourceName, string key)
        {
            try
            {
                string resource;

                // Same name building as the culture overload, using the thread's UI culture
                // instead.
                var resourceFileName = string.Format("{0}{1}.{2}.resx", ShPathSettings.Instance.GetPath(ShPathSettings.PathType.Folder, ResXKey), resourceName, Thread.CurrentThread.CurrentUICulture.Name);

                if (!File.Exists(resourceFileName))
                    resourceFileName = string.Format("{0}.resx", Path.Combine(ShPathSettings.Instance.GetPath(ShPathSettings.PathType.Folder, ResXKey), resourceName));

                using (var resourceSet = new ResXResourceSet(resourceFileName))
                {
                    // Null here means the key is not in the file, and the key is returned instead.
                    resource = resourceSet.GetString(key);
                }

                if (!(resource is null))
                    return resource;
                else
                    return key;
            }
            catch
            {
                return key;
            }
        }
        #endregion
    }
}
