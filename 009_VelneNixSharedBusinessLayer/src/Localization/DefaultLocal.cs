/*
 * Looks up localized strings from .resx-style XML files under RootPath's Resources folder, through
 * a lazily created single instance. Each file is parsed once into a name-to-value dictionary and
 * kept in a static cache keyed by file name, which all later calls read. Every failure, whether a
 * missing file, bad XML, a duplicate entry or an unknown key, returns the requested key itself
 * instead of throwing. RootPath must be set before the first lookup.
 */
using VelneNix.Shared.BusinessLayer.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.Localization
{
    public class DefaultLocal : ILocal
    {
        #region Constants

        protected const string SHARED_RESOURCES_FOLDER = "Resources";

        #endregion

        #region Private Properties

        /// <summary>
        /// Created on first read of Instance; the constructor is private, so this is the only way
        /// to obtain one.
        /// </summary>
        private static DefaultLocal instance;

        public string RootPath { get; set; }

        public static DefaultLocal Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DefaultLocal();
                }

                return instance;
            }
        }

        #endregion

        #region Constructors

        private DefaultLocal()
        {
        }

        #endregion

        /// <summary>
        /// Keyed by file name such as "Errors.fr-FR.resx", not by full path, so entries are shared
        /// regardless of RootPath.
        /// </summary>
        protected static ConcurrentDictionary<string, Dictionary<string, string>> Resources = new ConcurrentDictionary<string, Dictionary<string, string>>();

        public string GetString(string resourceName, string key)
        {
            return GetString(resourceName, key, null);
        }

        public string GetString(string resourceName, string key, CultureInfo culture)
        {
            string resourcePath = null;
            string resourceKey = null;
            string returnValue;

            try
            {
                resourceKey = $"{resourceName}.resx";

                resourcePath = $"{RootPath}\\{SHARED_RESOURCES_FOLDER}\\{resourceKey}";

                // For resourceName "Errors" and culture fr-FR this gives "Errors.fr-FR.resx"; a
                // missing culture file does not fall back to the neutral file.
                if (culture != null)
                {
                    resourceKey = $"{resourceName}.{culture.Name}.resx";

                    resourcePath = $"{RootPath}\\{SHARED_RESOURCES_FOLDER}\\{resourceKey}";
                }

                if (Resources.ContainsKey(resourceKey))
                {
                    // An unknown key throws here and is caught below, yielding the key.
                    returnValue = Resources[resourceKey][key];
                }
                else
                {
                    if (!File.Exists(resourcePath))
                    {
                        // Not cached, so the file check repeats on every call.
                        returnValue = key;
                    }
                    else
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(ResourceEntry));

                        ResourceEntry resourceEntry = new ResourceEntry();
                        using (XmlTextReader resourceFile = new XmlTextReader(resourcePath))
                        {
                            // Stops the reader from resolving external DTDs or entities.
                            resourceFile.XmlResolver = null;

                            try
                            {
                                resourceEntry = (ResourceEntry)xmlSerializer.Deserialize(resourceFile);
                            }
                            catch (Exception)
                            {
                                return key;
                            }
                        }

                        Dictionary<string, string> values = new Dictionary<string, string>();

                        foreach (var item in resourceEntry.Entries)
                        {
                            // A repeated Name throws, so the whole file goes uncached and the key
                            // is returned.
                            values.Add(item.Name, item.Value);
                        }

                        // If another thread cached this file first, its dictionary is kept and
                        // this one is dropped.
                        Resources.TryAdd(resourceKey, values);

                        returnValue = Resources[resourceKey][key];
                    }
                }
            }
            catch (Exception)
            {
                returnValue = key;
            }

            return returnValue;
        }
    }
}
