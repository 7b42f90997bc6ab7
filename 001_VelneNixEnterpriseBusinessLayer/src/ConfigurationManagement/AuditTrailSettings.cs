using System;
using System.Xml.Serialization;

namespace VelneNix.Enterprise.BusinessLayer.ConfigurationManagement
{
    /// <summary>
    /// This object represents the Audit Trail related settings.
    /// </summary>
    [Serializable]
    public class AuditTrailSettings
    {
        /// <summary>
        /// Specify if the audit trail is enabled.
        /// </summary>
        [XmlElement("IsEnabled")]
        public bool IsEnabled { get; set; } = false;

        /// <summary>
        /// Specify if send email notification is enabled.
        /// </summary>
        [XmlElement("SendEmailNotification")]
        public bool SendEmailNotification { get; set; } = false;

        /// <summary>
        /// Specify the list of semicolon-separated email addresses 
        /// where the notification should be sent.
        /// </summary>
        [XmlElement("CSVEmailDistributionList")]
        public string CSVEmailDistributionList { get; set; } = string.Empty;

        /// <summary>
        /// Returns the list of email distribution.
        /// </summary>
        [XmlIgnore]
        public string[] EmailDistributionList =>
              !String.IsNullOrEmpty(CSVEmailDistributionList)
                    ? CSVEmailDistributionList.Split(';')
                    : new string[] { };

        /// <summary>
        /// Returns the default object.
        /// </summary>
        /// <returns></returns>
        public static AuditTrailSettings Default()
        {
            // Each call builds a new instance, so callers may change the result without affecting
            // other defaults. The values match the property initialisers.
            return new AuditTrailSettings
            {
                IsEnabled = false,
                SendEmailNotification = false,
                CSVEmailDistributionList = string.Empty
            };
        }

    }
}
