using System;
using System.Net;
using System.Net.Mail;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes the Email section of the Configuration files
    /// </summary>
    [Serializable, XmlRoot("Email")]
    public class ShEmailSettings
    {
        /// <summary>
        /// The smtp host value
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public string SmtpHost { get; set; }

        /// <summary>
        /// The smtp port value
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public int SmtpPort { get; set; }

        /// <summary>
        /// The delivery method value
        /// </summary>
        public SmtpDeliveryMethod DeliveryMethod { get; set; }

        /// <summary>
        /// The folder (absolute) that mail is written to when DeliveryMethod is SpecifiedPickupDirectory
        /// </summary>
        public string PickupDirectoryLocation { get; set; }

        /// <summary>
        /// Should use default credentials or not
        /// </summary>
        public bool UseDefaultCredentials { get; set; }

        /// <summary>
        /// The delivery format
        /// </summary>
        public SmtpDeliveryFormat DeliveryFormat { get; set; }

        /// <summary>
        /// The time out
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public int Timeout { get; set; }

        /// <summary>
        /// The username
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// The password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The admin email address
        /// </summary>
        public string AdminEmailAddress { get; set; }

        /// <summary>
        /// The error email address
        /// </summary>
        public string ErrorEmailAddress { get; set; }

        /// <summary>
        /// The tech support email address
        /// </summary>
        public string TechSupportEmailAddress { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShEmailSettings"/> class.
        /// </summary>
        internal ShEmailSettings()
        {
        }

        /// <summary>
        /// Creates the SMTP client.
        /// </summary>
        /// <returns>The new instance of the <see cref="SmtpClient"/>.</returns>
        public SmtpClient CreateSmtpClient()
        {
            // A non-empty Username takes precedence: credentials are built from Username and
            // Password, and UseDefaultCredentials is still copied onto the client as configured. A
            // null or empty Username skips this path, so no Credentials are set.
            if(!string.IsNullOrEmpty(Username))
                return this.CreateSmtpClient(new NetworkCredential(Username, Password));

            // This initializer repeats every setting of the overload below except Credentials, so
            // a new SMTP setting must be added to both initializers.
            return new SmtpClient
            {
                Port = this.SmtpPort,
                DeliveryMethod = this.DeliveryMethod,
                PickupDirectoryLocation = this.PickupDirectoryLocation,
                UseDefaultCredentials = this.UseDefaultCredentials,
                Host = this.SmtpHost,
                DeliveryFormat = this.DeliveryFormat,
                Timeout = this.Timeout
            };
        }

        /// <summary>
        /// Creates the SMTP client
        /// </summary>
        /// <param name="credentials">The <see cref="NetworkCredential"/> to use.</param>
        /// <returns>The new instance of the <see cref="SmtpClient"/>.</returns>
        public SmtpClient CreateSmtpClient(NetworkCredential credentials)
        {
            // Object initializers run in the order written, so Credentials is assigned after
            // UseDefaultCredentials. A caller may pass null to get a client with no explicit
            // credentials.
            return new SmtpClient
            {
                Port = this.SmtpPort,
                DeliveryMethod = this.DeliveryMethod,
                PickupDirectoryLocation = this.PickupDirectoryLocation,
                UseDefaultCredentials = this.UseDefaultCredentials,
                Host = this.SmtpHost,
                DeliveryFormat = this.DeliveryFormat,
                Timeout = this.Timeout,
                Credentials = credentials
            };
        }
    }
}
