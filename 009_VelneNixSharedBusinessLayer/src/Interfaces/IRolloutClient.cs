/*
 * A client to be set up: names, currency details, contact user, licence count, time zone, culture,
 * website, trial length and start, database and IIS credentials, and flags for dummy data and a
 * client email.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IRolloutClient
    {
        string Name { get; set; }
        string FullName { get; set; }

        string Currency { get; set; }
        string CurrencySymbol { get; set; }
        string CurrencyCode { get; set; }
        string UserFirstName { get; set; }
        string UserLastName { get; set; }
        string UserEmailAddress { get; set; }
        bool PopulateWithDummyData { get; set; }
        IPasswordGenerator PasswordGenerator { get; set; }
        Guid ClientApplicationVersionGid { get; set; }
        Guid ClientGid { get; set; }
        bool SendEmailToClient { get; set; }
        String Url { get; set; }
        /// <summary>
        /// Builds a log path from the base directory passed in; it is the only method on this
        /// contract.
        /// </summary>
        string CreateLogPath(String baseDir);
        int NumberOfLicences { get; set; }
        string TimeZoneId { get; set; }
        int CultureId { get; set; }
        string WebSite { get; set; }
        int TrialDurationInDays { get; set; }
        Credential DbCredential { get; set; }
        Credential IISCredential { get; set; }

        DateTime? TrialStartDate { get; set; }
    }
}
