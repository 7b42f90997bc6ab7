using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes the InternalIntegration section of the Configuration files
    /// </summary>
    [Serializable, XmlRoot("Path")]
    public class ShInternalIntegrationSettings
    {
        /// <summary>
        /// The file name
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "InternalIntegration.config";

        /// <summary>
        /// The CRM key
        /// </summary>
        private const string CRM_KEY = "CRM";

        /// <summary>
        /// CRM API Key
        /// </summary>
        private const string CRMApi_KEY = "CRMApi";

        /// <summary>
        /// Ticketing system API Key
        /// </summary>
        private const string TICKETING_KEY = "Ticketing";

        /// <summary>
        /// The Engine key
        /// </summary>
        private const string ENGINE_KEY = "Engine";

        /// <summary>
        /// The NReco key
        /// </summary>
        private const string NRECO_KEY = "NrecoPDFGenratorPath";

        /// <summary>
        /// The CRMExternal key
        /// </summary>
        private const string CRMExternal_KEY = "CRMExternal";

        /// <summary>
        /// Mail Server API Api Key
        /// </summary>
        private const string MAIL_SERVER_API_KEY = "MailServer";

        /// <summary>
        /// InventoryJobEngine API key
        /// </summary>
        private const string INVENTORY_JOB_ENGINE_KEY = "InventoryJobEngine";

        /// <summary>
        /// OAuth2 API Api Key
        /// </summary>
        private const string OAUTH2_API_KEY = "OAuth2Api";

        /// <summary>
        /// Invoice Document Uploader Url
        /// </summary>
        private const string INVOICE_DOCUMENT_UPLOADER_URL = "InvoiceDocumentUploaderUrl";

        /// <summary>
        /// Invoice Document Learner Url
        /// </summary>
        private const string INVOICE_DOCUMENT_LEARNER_URL = "InvoiceDocumentLearnerUrl";

        /// <summary>
        /// Supplier Invoice Template Url
        /// </summary>
        private const string SUPPLIER_INVOICE_TEMPLATE_URL = "SupplierInvoiceTemplateUrl";

        /// <summary>
        /// Marketing website Url
        /// </summary>
        private const string MARKETING_URL = "MarketingUrl";

        /// <summary>
        /// Initializes a new instance of the <see cref="ShInternalIntegrationSettings"/> class.
        /// </summary>
        internal ShInternalIntegrationSettings()
        {
        }

        /// <summary>
        /// Gets or sets the GID
        /// </summary>
        /// <value>The GID</value>
        [XmlAttribute]
        public string Gid { get; set; }

        /// <summary>
        /// Gets or sets the path settings
        /// </summary>
        /// <value>The path settings</value>
        [XmlArray("Urls")]
        [XmlArrayItem("Url")]
        public List<ShUrl> Urls { get; set; }
        
        /// <summary>
        /// The velnenix CRM URL
        /// </summary>
        [XmlIgnore]
        public static string CRM
        {
            // Every static URL property below reads the shared configuration on each call and
            // returns null when its key has no entry.
            get { return GetUrl(CRM_KEY); }
        }

        /// <summary>
        /// Gets the velnenix CRM API url
        /// </summary>
        [XmlIgnore]
        public static string CRMApi
        {
            get { return GetUrl(CRMApi_KEY); }
        }

        /// <summary>
        /// The velnenix CRM external URL
        /// </summary>
        [XmlIgnore]
        public static string CRMExternal
        {
            get { return GetUrl(CRMExternal_KEY); }
        }

        /// <summary>
        /// The ticketing URL.
        /// </summary>
        [XmlIgnore]
        public static string Ticketing
        {
            get { return GetUrl(TICKETING_KEY); }
        }

        /// <summary>
        /// The Nreco PDF Generator URL
        /// </summary>
        [XmlIgnore]
        public static string NReco
        {
            get { return GetUrl(NRECO_KEY); }
        }
        
        /// <summary>
        /// Gets the Engine URL
        /// </summary>
        [XmlIgnore]
        public static string Engine
        {
            get { return GetUrl(ENGINE_KEY); }
        }

        /// <summary>
        /// Gets the Inventory Job Engine URL
        /// </summary>
        [XmlIgnore]
        public static string InventoryJobEngine
        {
            get { return GetUrl(INVENTORY_JOB_ENGINE_KEY); }
        }

        /// <summary>
        /// Gets the Mail Server API URL
        /// </summary>
        [XmlIgnore]
        public static string MailServerAPI
        {
            get { return GetUrl(MAIL_SERVER_API_KEY); }
        }

        /// <summary>
        /// Gets the OAuth 2 API Url
        /// </summary>
        [XmlIgnore]
        public static string OAuth2API
        {
            get { return GetUrl(OAUTH2_API_KEY); }
        }

        /// <summary>
        /// Gets the Invoice Document Uploader Url
        /// </summary>
        [XmlIgnore]
        public static string InvoiceDocumentUploaderUrl
        {
            get { return GetUrl(INVOICE_DOCUMENT_UPLOADER_URL); }
        }

        /// <summary>
        /// Gets the Invoice Document Learner Url
        /// </summary>
        [XmlIgnore]
        public static string InvoiceDocumentLearnerUrl
        {
            get { return GetUrl(INVOICE_DOCUMENT_LEARNER_URL); }
        }

        /// <summary>
        /// Gets the Supplier Invoice Template Url
        /// </summary>
        [XmlIgnore]
        public static string SupplierInvoiceTemplateUrl
        {
            get { return GetUrl(SUPPLIER_INVOICE_TEMPLATE_URL); }
        }

        /// <summary>
        /// Gets the Marketing website Url
        /// </summary>
        [XmlIgnore]
        public static string MarketingUrl
        {
            get { return GetUrl(MARKETING_URL); }
        }

        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <param name="pathKey">The path key.</param>
        /// <returns>The <see cref="System.String"/>.</returns>
        public static string GetUrl(string pathKey)
        {
            // The lookup reads ShConfigurationManager.Instance, not this object's Urls, so it
            // works only once that manager has loaded InternalIntegration. A null Urls list throws
            // here.
            var url =
                from basePath in ShConfigurationManager.Instance.InternalIntegration.Urls
                where basePath.Name == pathKey
                select basePath.Url;

            // Names are compared case-sensitively with ordinal equality. When several entries
            // share a name, the first in file order wins. No match gives null rather than an
            // exception, so callers must check for null.
            return url.Count() > 0 ? url.First() : null;
        }
    }
}
