/*
 * Persists a settings object as one XML file, plain or encrypted through ProxyProvider, depending
 * on IsEncrypted. A subclass supplies the file name, whether the setting is application-wide, and
 * a default instance. Load and LoadFrom return a new deserialized object rather than filling this
 * one. Load and Save also keep Memento as a separately read copy of the file. After serializing,
 * SaveToPath calls SaveAuditTrail, and subclass singletons use ShouldBeLoaded to decide when to
 * reload.
 */
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Helpers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Interfaces;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Principals;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base
{
    /// <summary>
    /// Represents a group of .Config settings
    /// </summary>
    [Serializable]
    public abstract class ShSettingsBase : ISettings
    {
        #region Enumerations

        public const string DESFileName = "DESKey.config";

        #endregion

        #region Members

        private bool isEncrypted;
        private AuditableEntityAttribute auditableEntityAttribute;
        /// <summary>
        /// UTC time of the last successful read. LoadFromPath stamps it, and ShouldBeLoaded
        /// compares it with the file's write time.
        /// </summary>
        private DateTime? lastCheck;
        private ShSettingsBase memento;

        #endregion

        #region Mandatory Implementation

        public abstract string FileName { get; }

        public abstract bool IsApplicationSetting { get; }

        /// <summary>
        /// Returned by Load and LoadFrom when the file is missing; it is not written to disk and
        /// has no LastCheck.
        /// </summary>
        protected abstract ShSettingsBase CreateDefault();

        #endregion

        #region Properties

        /// <summary>
        /// XmlIgnore keeps the copy out of the settings file itself.
        /// </summary>
        [XmlIgnore]
        public ShSettingsBase Memento
        {
            get { return memento; }
            set { memento = value; }
        }

        public virtual bool IsEncrypted
        {
            get { return (this.isEncrypted); }
        }

        [XmlIgnore]
        public AuditableEntityAttribute AuditableEntityAttribute
        {
            // The lookup runs on first access and the result is cached. A null result is not
            // cached, so types without the attribute repeat the reflection call on every access.
            get
            {
                if(this.auditableEntityAttribute == null)
                {
                    this.auditableEntityAttribute = GetAuditTrailAttribute();
                }

                return auditableEntityAttribute;
            }
            set { this.auditableEntityAttribute = value; }
        }

        [XmlIgnore]
        public bool IsAuditTrailEnabled
        {
            get { return (this.AuditableEntityAttribute != null); }
        }

        [XmlIgnore]
        public DateTime? LastCheck
        {
            get { return (this.lastCheck); }
            set { this.lastCheck = value; }
        }

        #endregion

        #region Constructors

        public ShSettingsBase()
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// path is a folder that is joined with FileName; unlike Load, the result gets no Memento.
        /// </summary>
        public ShSettingsBase LoadFrom(string path)
        {
            path = Path.Combine(path, this.FileName);

            //Ler configurações em arquivo
            if (!File.Exists(path))
            {
                return this.CreateDefault();
            }
            else
            {
                return LoadFromPath(path);
            }
        }

        public ShSettingsBase Load()
        {
            string path = SettingsHelper.CreateFullPath(this.FileName, this.IsApplicationSetting);

            //Ler configurações em arquivo
            if (!File.Exists(path))
            {
                return this.CreateDefault();
            }
            else
            {
                ShSettingsBase result = this.LoadFromPath(path);

                // An unreadable file yields null here, and null is returned as is instead of a
                // default.
                if (result != null)
                {
                    // A second read gives Memento its own object, so edits to the returned
                    // settings do not alter it.
                    result.Memento = LoadFromPath(path);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns null when plain XML cannot be parsed, and LastCheck is then not set. When
        /// the encrypted read yields nothing, plain XML is tried and LastCheck is not set.
        /// </summary>
        private ShSettingsBase LoadFromPath(string path)
        {
            ShSettingsBase result = null;

            if (!this.IsEncrypted)
            {
                result = this.DeserializeXml(path);
            }
            else
            {
                //Obtem o objeto serializado descriptografado.
                string serialized = ProxyProvider.DecryptDESFromFile(path);

                //Verifica se o objeto está criptografado
                if (!string.IsNullOrEmpty(serialized))
                {
                    //Obtem o objeto criptografado
                    result = ProxyProvider.XmlDeserializeFromString(serialized, this.GetType()) as ShSettingsBase;
                }
                else
                {
                    result = DeserializeXml(path);

                    //Obtem o objeto descriptografado de dentro do arquivo
                    return DeserializeXml(path);
                }
            }

            if (result != null)
            {
                // Set on the new object, not on this one; ShouldBeLoaded later compares it with
                // the file's last write time.
                result.LastCheck = DateTime.UtcNow;
            }

            return result;
        }

        private ShSettingsBase DeserializeXml(string path)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());

            using (XmlTextReader xmlTextReader = new XmlTextReader(path))
            {
                // With no resolver, external entities and DTD references in the file are not
                // fetched.
                xmlTextReader.XmlResolver = null;

                try
                {
                    object file = xmlSerializer.Deserialize(xmlTextReader);

                    return (ShSettingsBase)file;
                }
                catch (Exception ex)
                {
                    // Malformed XML, or a root element that does not match the type, is logged
                    // here and reported as null.
                    StaticProxy.Logger.Log(ex);

                    return null;
                }
            }
        }

        /// <summary>
        /// Writes to the same path Load reads from. On success, Memento is re-read from the file
        /// just written; on failure, Memento keeps its earlier value.
        /// </summary>
        public bool Save()
        {
            string path = SettingsHelper.CreateFullPath(this.FileName, this.IsApplicationSetting);

            //Salva alterações em arquivo
            if (this.SaveToPath(path))
            {
                // Cleared first, so if the re-read throws, Memento stays null rather than holding
                // the pre-save copy.
                Memento = null;

                Memento = LoadFromPath(path);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Here path is the full file path, not a folder as in LoadFrom, and Memento is not
        /// refreshed.
        /// </summary>
        public bool Save(string path)
        {
            //Salva alterações em arquivo
            return SaveToPath(path);
        }

        private bool SaveToPath(string path)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());

            if (!this.IsEncrypted)
            {
                string fullPath = path;
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.NewLineChars = Environment.NewLine;
                xmlWriterSettings.Indent = true;

                using (XmlWriter xmlWriter = XmlWriter.Create(fullPath, xmlWriterSettings))
                {
                    try
                    {
                        xmlSerializer.Serialize(xmlWriter, this, null);

                        // Reached only after serialization succeeded, so a failed write records no
                        // audit entry.
                        SaveAuditTrail();

                        return (true);
                    }
                    catch (Exception ex)
                    {
                        StaticProxy.Logger.Log(ex);

                        return (false);
                    }
                }
            }
            else
            {
                StringBuilder stringBuilder = new StringBuilder();
                string serialized = null;

                try
                {
                    //Serializar objeto da configuração
                    using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder))
                    {
                        xmlSerializer.Serialize(xmlWriter, this, null);

                        // In this branch the audit entry comes before the encrypted write, so the
                        // entry exists even when EncryptDESToFile then reports false.
                        this.SaveAuditTrail();

                        //Obtem o objeto serializado
                        serialized = stringBuilder.ToString();
                    }

                    //Método de encriptação do serialization
                    return ProxyProvider.EncryptDESToFile(serialized, path);
                }
                catch (Exception ex)
                {
                    StaticProxy.Logger.Log(ex);

                    return (false);
                }
            }
        }

        /// <summary>
        /// Searches the runtime type including inherited attributes, so an AuditableEntityAttribute
        /// on a base class also enables auditing.
        /// </summary>
        private AuditableEntityAttribute GetAuditTrailAttribute()
        {
            //Checa se a inclusão de auditoria está habilitada.
            var result = Attribute.GetCustomAttribute(this.GetType(), typeof(AuditableEntityAttribute));

            if (result == null)
            {
                return (null);
            }
            else
            {
                return (AuditableEntityAttribute)result;
            }
        }

        protected virtual void SaveAuditTrail()
        {
            // All three conditions must hold. The entity passed is this object, so the audit
            // manager sees the values just saved.
            if (StaticProxy.SettingsAuditTrailManager != null && this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsUpdateEnabled)
            {
                StaticProxy.SettingsAuditTrailManager.Audit(this, AuditableAction.Update);
            }
        }

        /// <summary>
        /// True when no instance is cached yet, or when five minutes have passed since LastCheck
        /// and the file was written after it. Example: the file is read at minute 0 and edited at
        /// minute 2; a call at minute 4 returns false and one at minute 6 returns true. An instance
        /// whose LastCheck is null is never reported as stale.
        /// </summary>
        protected static bool ShouldBeLoaded(ShSettingsBase instance)
        {
            string path = null;

            if (instance != null && instance.LastCheck != null)
            {
                // LastCheck is not advanced when the file is unchanged, so after five minutes
                // every call checks the file's timestamp.
                if (instance.LastCheck.Value.AddMinutes(5) < DateTime.UtcNow)
                {
                    path = SettingsHelper.CreateFullPath(instance.FileName, instance.IsApplicationSetting);
                }
            }

            if (instance == null || (path != null && File.Exists(path) && File.GetLastWriteTimeUtc(path) > instance.LastCheck.Value))
            {
                return true;
            }

            return false;
        }

        public string ToXmlString()
        {
            // Uses the same in-memory serialization as the encrypted save, without encryption or
            // an audit entry. Because the target is a StringBuilder, the XML declaration reports
            // UTF-16.
            StringBuilder stringBuilder = new StringBuilder();
            XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());

            //Serializar objeto da configuração
            using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder))
            {
                xmlSerializer.Serialize(xmlWriter, this, null);

                //Obtem o objeto serializado
                return (stringBuilder.ToString());
            }
        }

        /// <summary>
        /// Copies through BinaryFormatter, which serializes all fields regardless of XmlIgnore,
        /// including memento and lastCheck. Every type reachable from obj must be serializable.
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);

                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
        }
        #endregion
    }
}
