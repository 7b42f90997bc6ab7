using System;
using System.Linq;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes the General section of the Configuration files
    /// </summary>
    [Serializable, XmlRoot("General")]
    public class ShGeneralSettings
    {
        /// <summary>
        /// Cached split of AllowedFileTypesString, filled on first read of AllowedFileTypes and
        /// kept until the setter replaces it.
        /// </summary>
        private string[] allowedFileTypes;

        /// <summary>
        /// The root URL of the VelneNix application
        /// </summary>
        public string RootUrl { get; set; }

        /// <summary>
        /// How many results should be on a single page for paging
        /// </summary>
        public int PagingCount
        {
            get { return pagingCount; }
            set { pagingCount = value; }
        }

        /// <summary>
        /// How many results should be on a single page for paging. This setting should be used for paging on popups.
        /// </summary>
        public int PopupPagingCount
        {
            get { return popupPagingCount; }
            set { popupPagingCount = value; }
        }

        /// <summary>
        /// The allowed file types that can be uploaded when a file is requested through the UI (represented with a comma delimited string)
        /// </summary>
        [XmlElement("AllowedFileTypes")]
        public string AllowedFileTypesString { get; set; }

        /// <summary>
        /// The allowed file types that can be uploaded when a file is requested through the UI - each file type is a string array
        /// </summary>
        [XmlIgnore]
        public string[] AllowedFileTypes
        {
            get
            {
                // The split happens once and is cached, so a later change to
                // AllowedFileTypesString alone is not seen here. A null AllowedFileTypesString
                // throws on first read. Entries are not trimmed, so "pdf, doc" gives "pdf" and "
                // doc".
                if(allowedFileTypes == null)
                    allowedFileTypes = AllowedFileTypesString.Split(new[] { ',' });

                return allowedFileTypes;
            }
            set
            {
                this.allowedFileTypes = value;
                // Assigning null clears the cache but leaves AllowedFileTypesString as it was, so
                // the next read splits that string again.
                if(allowedFileTypes != null)
                {
                    AllowedFileTypesString = string.Join(",", value);
                }
            }
        }

        /// <summary>
        /// Determines whether the document upload is enabled or not
        /// </summary>
        public bool IsDocumentUploadEnabled { get; set; }

        /// <summary>
        /// Determines whether the free text is enabled or not
        /// </summary>
        public bool IsFreeTextEnabled { get; set; }

        public bool IsNewFeaturesSectionVisible { get; set; }

        /// <summary>
        /// Determines whether VelneNix link is shown or not
        /// </summary>
        public bool ShowPoweredByVelneNixLink { get; set; }

        /// <summary>
        /// Used when the configuration file gives no TimeZoneId, because the serializer keeps field
        /// initializers for absent elements.
        /// </summary>
        private string timeZoneId = "GMT Standard Time";
        /// <summary>
        /// The TimeZone Id of corresponding time zone information
        /// </summary>
        public string TimeZoneId
        {
            get { return timeZoneId; }
            set { timeZoneId = value; }
        }

        /// <summary>
        /// Defaults of 10 and 15 rows per page apply when the file omits PopupPagingCount or
        /// PagingCount.
        /// </summary>
        private int popupPagingCount = 10;

        private int pagingCount = 15;

        /// <summary>
        /// Used when the file omits CultureInfoId.
        /// </summary>
        private int cultureInfoId = 2057;

        /// <summary>
        /// An Id of CultureInfo used in formatting messages
        /// </summary>
        public int CultureInfoId
        {
            get { return cultureInfoId; }
            set { cultureInfoId = value; }
        }

        private bool doNotApplyGreaterThanValidationForPriceAndQty;
        public bool DoNotApplyGreaterThanValidationForPriceAndQty
        {
            get { return doNotApplyGreaterThanValidationForPriceAndQty; }
            set { doNotApplyGreaterThanValidationForPriceAndQty = value; }
        }

        private TimeZoneInfo timeZoneInfo;
        [XmlIgnore]
        public TimeZoneInfo TimeZone
        {
            get { 
                // The cached TimeZoneInfo is refreshed whenever TimeZoneId no longer matches its
                // Id, so changing TimeZoneId takes effect on the next read. An unknown id makes
                // FindSystemTimeZoneById throw.
                if(timeZoneInfo == null || TimeZoneId != timeZoneInfo.Id)
                    timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);

                return timeZoneInfo;
            }
        }
    }
}
