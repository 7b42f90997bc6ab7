using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer
{
    public class DefaultRolloutClient : IRolloutClient
    {
        #region IRolloutClient Members

        public int CultureId {get; set;}

        public string TimeZoneId {get; set;}

        public string Name{get; set;}

        /// <summary>
        /// Gets or sets the full Name of the client.
        /// </summary>
        /// <value>The Name.</value>
        [Required]
        public string FullName{get; set;}
        /// <summary>
        /// Rejects any value that contains whitespace; validation attributes pass a null value, so
        /// Url may still be empty.
        /// </summary>
        [RegularExpression(@"(\S)+", ErrorMessage = "White space is not allowed.")]
        public string Url{get;set;}

        /// <summary>
        /// Gets or sets the currency Name.
        /// </summary>
        /// <value>The currency.</value>
        public string Currency{get;set;}
        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        /// <value>The currency code.</value>
        public string CurrencyCode{get;set;}
        /// <summary>
        /// Gets or sets the currency symbol.
        /// </summary>
        /// <value>The currency symbol.</value>
        public string CurrencySymbol { get;set;}
        /// <summary>
        /// Gets or sets the first Name of manager.
        /// </summary>
        /// <value>The first Name of manager.</value>
        [Required]
        [StringLength(30)]
        public string UserFirstName {get;set;}
        /// <summary>
        /// Gets or sets the last Name of manager.
        /// </summary>
        /// <value>The last Name of manager.</value>
        [Required]
        [StringLength(30)]
        public string UserLastName{get;set;}
        /// <summary>
        /// Gets or sets the manager's e-mail address.
        /// </summary>
        /// <value>The Manager e-mail address.</value>
        [Required]
        [DataType(DataType.EmailAddress)]
        public string UserEmailAddress{get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether [populate with dummy data].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [populate with dummy data]; otherwise, <c>false</c>.
        /// </value>
        public bool PopulateWithDummyData{get;set;}
        /// <summary>
        /// Gets or sets the Number of licences.
        /// </summary>
        /// <value>The Number of licences.</value>
        public int NumberOfLicences { get;set;}
        /// <summary>
        /// Not included in CreateFromClientInfo's output from ClientInfo; a new
        /// DefaultPasswordGenerator is created each time instead.
        /// </summary>
        public IPasswordGenerator PasswordGenerator{get;set;}

        public bool SendEmailToClient { get; set;}

        public Guid ClientApplicationVersionGid
        {
            get; set;
        }

        public Guid ClientGid
        {
            get; set;
        }

        public string WebSite { get; set;}
        public RolloutRequestSource Source{get;set;}
        /// <summary>
        /// The number of trial days.
        /// </summary>
        public int TrialDurationInDays{get;set;}
        /// <summary>
        /// Gets or sets the DB credential.
        /// </summary>
        /// <value>The DB credential.</value>
        public Credential DbCredential { get; set; }
        public Credential IISCredential { get; set; }
        /// <summary>
        /// Ref.No:1219 - For activating trial rollout Client from DNA 
        /// </summary>
        public DateTime? TrialStartDate{get;set;}
        #endregion

        public DefaultRolloutClient()
        {
        }

        /// <summary>
        /// Values are fixed integers; keep them stable if they are stored or sent.
        /// </summary>
        public enum RolloutRequestSource
        {
            DNA = 0,
            Web = 1,
            Xml = 2
        }

        /// <summary>
        /// Copies only part of the data: Url, TimeZoneId, CultureId, the Gids, the trial settings,
        /// WebSite, SendEmailToClient and Source keep their defaults. A null info throws
        /// NullReferenceException.
        /// </summary>
        public static DefaultRolloutClient CreateFromClientInfo(ClientInfo info)
        {
            return new DefaultRolloutClient
            {
                Currency = info.Currency,
                CurrencySymbol = info.CurrencySymbol,
                CurrencyCode = info.CurrencyCode,
                FullName = info.FullName,
                Name = info.Name,
                PopulateWithDummyData = info.PopulateWithDummyData,
                UserEmailAddress = info.UserEmailAddress,
                UserFirstName = info.UserFirstName,
                UserLastName = info.UserLastName,
                NumberOfLicences = info.NumberOfLicences,
                PasswordGenerator = new DefaultPasswordGenerator(),
                DbCredential = info.DbCredential,
                IISCredential = info.IISCredential
            };
        }

        public string CreateLogPath(string baseDir)
        {
            // Characters not allowed in a file name, path separators included, are replaced in the
            // client name so the log stays in baseDir.
            char[] invalid = Path.GetInvalidFileNameChars();
            string safeName = Name == null ? null : new string(Name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
            return Path.Combine(baseDir, string.Format("rollout.{0}.txt", safeName));
        }

        /// <summary>
        /// Meant for logs, so it leaves out names and credentials. A null value is printed as the
        /// word null.
        /// </summary>
        public string ToShortString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("CLIENT");
            builder.AppendLine(string.Format("[Name] = {0}", Name ?? "null"));
            builder.AppendLine(string.Format("[FullName] = {0}", FullName ?? "null"));
            builder.AppendLine(string.Format("[Currency] = {0}", Currency ?? "null"));
            builder.AppendLine(string.Format("[CurrencyCode = {0}", CurrencyCode ?? "null"));
            builder.AppendLine(string.Format("[CurrencySymbol] = {0}", CurrencySymbol ?? "null"));
            builder.AppendLine(string.Format("[UserEmailAddress] = {0}", UserEmailAddress ?? "null"));

            return builder.ToString();
        }

        /// <summary>
        /// Credentials are not printed, only the name of the generator.
        /// </summary>
        public string ToVerboseString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("CLIENT");
            builder.AppendLine(string.Format("[Name] = {0}", Name ?? "null"));
            builder.AppendLine(string.Format("[FullName] = {0}", FullName ?? "null"));
            builder.AppendLine(string.Format("[Currency] = {0}", Currency ?? "null"));
            builder.AppendLine(string.Format("[CurrencyCode = {0}", CurrencyCode ?? "null"));
            builder.AppendLine(string.Format("[CurrencySymbol] = {0}", CurrencySymbol ?? "null"));
            builder.AppendLine(string.Format("[UserEmailAddress] = {0}", UserEmailAddress ?? "null"));
            builder.AppendLine(string.Format("[UserEmailAddress] = {0}", UserEmailAddress ?? "null"));
            builder.AppendLine(string.Format("[UserFirstName] = {0}", UserFirstName ?? "null"));
            builder.AppendLine(string.Format("[UserLastName] = {0}", UserLastName ?? "null"));
            builder.AppendLine(string.Format("[PopulateWithDummyData] = {0}", PopulateWithDummyData));
            builder.AppendLine(string.Format("[NumberOfLicences] = {0}", NumberOfLicences));
            builder.AppendLine(string.Format("[PasswordGenerator] = {0}", PasswordGenerator != null ? PasswordGenerator.ToString() : "null"));

            return builder.ToString();
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override string ToString()
        {
            return ToVerboseString();
        }
    }
}
