/*
 * Describes one rollout job for a client application: source and target server locations, the FTP
 * backup repository and its credentials, version ids, HTTP callbacks and log options. The nullable
 * AssociatedAction drives the shared behaviour. The three Create...BackupFileName methods choose
 * an undated, dated or date-and-time archive name from it, and
 * GetBackupRepositoryRequestUriForFile inserts its name as a sub-folder under the FTP address.
 * Both therefore depend on the same action value. ToString renders every setting as labelled text
 * that ends with a separator line.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiRolloutApplicationSettings
    {
        /// <summary>
        /// Undated patterns, where {0} takes ApplicationName. With "App1" the database pattern
        /// yields "Backup-App1-database.zip", so repeated runs produce the same name.
        /// </summary>
        public const string CLIENT_FILES_BACKUP_FILENAME = "Backup-{0}-clientFiles.zip";
        public const string CONFIGS_BACKUP_FILENAME = "Backup-{0}-config.zip";
        public const string DATABASE_BACKUP_FILENAME = "Backup-{0}-database.zip";

        /// <summary>
        /// {1} takes a DateTime formatted as year, month and day with no separators, so two dated
        /// archives for one application on the same day share a name.
        /// </summary>
        public const string CLIENT_FILES_BACKUP_FILENAME_WITH_DATE = "Backup-{0}-clientFiles-{1:yyyyMMdd}.zip";
        public const string CONFIGS_BACKUP_FILENAME_WITH_DATE = "Backup-{0}-config-{1:yyyyMMdd}.zip";
        public const string DATABASE_BACKUP_FILENAME_WITH_DATE = "Backup-{0}-database-{1:yyyyMMdd}.zip";

        /// <summary>
        /// Adds hours, minutes and seconds separated by dots rather than colons, which Windows file
        /// names do not allow. Names then differ from one second to the next.
        /// </summary>
        public const string CLIENT_FILES_BACKUP_FILENAME_WITH_DATETIME = "Backup-{0}-clientFiles-{1:yyyyMMdd-HH.mm.ss}.zip";
        public const string CONFIGS_BACKUP_FILENAME_WITH_DATETIME = "Backup-{0}-config-{1:yyyyMMdd-HH.mm.ss}.zip";
        public const string DATABASE_BACKUP_FILENAME_WITH_DATETIME = "Backup-{0}-database-{1:yyyyMMdd-HH.mm.ss}.zip";

        public String SourceIISWebSite { get; set; }
        public String ApplicationName { get; set; }
        public String DatabaseName { get; set; }
        public String DatabaseServer { get; set; }
        public Uri BackupRepositoryFtpAddress { get; set; }
        public Credential FtpCredential { get; set; }

        public String TargetApplicationlPath { get; set; }
        public String PublicFolderPath { get; set; }
        public String TargetIISWebSiteName { get; set; }
        public String TargetDatabaseServerDatabaseFilesPath { get; set; }
        public String TargetDatabaseServerLogFilesPath { get; set; }
        public String ApplicationServerConfigsRootPath { get; set; }
        public String ApplicationServerClientFilesRootPath { get; set; }
        public String TargetApplicationUrl { get; set; }
        public String ClientApplicationClientFilesPath { get; set; }
        public String TargetDatabaseServerIPAddress { get; set; }
        public String IISApplicationPoolName { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null, so Misc reads as empty until it is set; null
        /// may still be assigned, and ToString guards for it.
        /// </summary>
        private object misc = string.Empty;
        public object Misc
        {
            get
            {
                return misc;
            }
            set
            {
                misc = value;
            }
        }

        // CRM Installer Parameters
        public enum CRMAction
        {
            ClientApplicationMigration,
            RemoveClientApplication,
            BackupClientApplication,
            CopyClientEnvironment,
            UpgradeClientEnvironment
        }

        /// <summary>
        /// Null means no action: the three file-name methods then use undated names, and the
        /// repository URI gets no action sub-folder.
        /// </summary>
        public CRMAction? AssociatedAction { get; set; }
        public string GetBackupRepositoryRequestUriForFile(string fileName)
        {
            // Gives address + "/" + fileName, or address + "/" + action name + "/" + fileName. For
            // example, RemoveClientApplication with "b.zip" yields the address followed by
            // "/RemoveClientApplication/b.zip". A null address makes ?. yield null, which
            // concatenation treats as empty, so the result then starts with "/".
            return AssociatedAction == null ? this.BackupRepositoryFtpAddress?.ToString() + "/" + fileName : this.BackupRepositoryFtpAddress?.ToString() + "/" + AssociatedAction.ToString() + "/" + fileName;
        }
        /// <summary>
        /// Maps AssociatedAction to a pattern. Migration and copy use the undated name, backup and
        /// upgrade append the local date and time, and removal appends only the local date. With
        /// "App1" and BackupClientApplication the result is "Backup-App1-clientFiles-", then the
        /// current time as yyyyMMdd-HH.mm.ss, then ".zip". A null ApplicationName formats as empty,
        /// giving "Backup--clientFiles.zip".
        /// </summary>
        public String CreateClientFilesBackupFileName()
        {
            string retVal = string.Empty;

            // Checked before the switch so that a null action takes the undated name in the else
            // branch.
            if (AssociatedAction != null)
            {
                switch (AssociatedAction)
                {
                    case CRMAction.ClientApplicationMigration:
                    case CRMAction.CopyClientEnvironment:
                        retVal = String.Format(CLIENT_FILES_BACKUP_FILENAME, this.ApplicationName);
                        break;

                    case CRMAction.BackupClientApplication:
                    case CRMAction.UpgradeClientEnvironment:
                        // DateTime.Now is read on every call, so names built by separate calls can
                        // carry different times if a second boundary passes between them,
                        // including calls to the three sibling methods.
                        retVal = String.Format(CLIENT_FILES_BACKUP_FILENAME_WITH_DATETIME, this.ApplicationName, DateTime.Now);
                        break;

                    case CRMAction.RemoveClientApplication:
                        retVal = String.Format(CLIENT_FILES_BACKUP_FILENAME_WITH_DATE, this.ApplicationName, DateTime.Now);
                        break;

                    // Every declared CRMAction is handled above, so only a value cast from an
                    // undeclared number reaches this branch, and it falls back to the undated
                    // name.
                    default:
                        retVal = String.Format(CLIENT_FILES_BACKUP_FILENAME, this.ApplicationName);
                        break;
                }
            }
            else
            {
                retVal = String.Format(CLIENT_FILES_BACKUP_FILENAME, this.ApplicationName);
            }

            return retVal;
        }

        /// <summary>
        /// Uses the same action-to-pattern mapping as CreateClientFilesBackupFileName, with the
        /// config patterns. Keeping the three methods in step keeps the archives of one action
        /// named by the same dated or undated rule.
        /// </summary>
        public String CreateClientConfigsBackupFileName()
        {
            string retVal = string.Empty;
            if (AssociatedAction != null)
            {
                switch (AssociatedAction)
                {
                    case CRMAction.ClientApplicationMigration:
                    case CRMAction.CopyClientEnvironment:
                        retVal = String.Format(CONFIGS_BACKUP_FILENAME, this.ApplicationName);
                        break;

                    case CRMAction.BackupClientApplication:
                    case CRMAction.UpgradeClientEnvironment:
                        retVal = String.Format(CONFIGS_BACKUP_FILENAME_WITH_DATETIME, this.ApplicationName, DateTime.Now);
                        break;

                    case CRMAction.RemoveClientApplication:
                        retVal = String.Format(CONFIGS_BACKUP_FILENAME_WITH_DATE, this.ApplicationName, DateTime.Now);
                        break;

                    default:
                        retVal = String.Format(CONFIGS_BACKUP_FILENAME, this.ApplicationName);
                        break;
                }
            }
            else
            {
                retVal = String.Format(CONFIGS_BACKUP_FILENAME, this.ApplicationName);
            }
            return retVal;
        }

        /// <summary>
        /// Database counterpart of the two methods above. For RemoveClientApplication with "App1"
        /// it yields "Backup-App1-database-", then today's local date as yyyyMMdd, then ".zip".
        /// </summary>
        public String CreateDatabaseBackupFileName()
        {
            string retVal = string.Empty;
            if (AssociatedAction != null)
            {
                switch (AssociatedAction)
                {
                    case CRMAction.ClientApplicationMigration:
                    case CRMAction.CopyClientEnvironment:
                        retVal = String.Format(DATABASE_BACKUP_FILENAME, this.ApplicationName);
                        break;

                    case CRMAction.BackupClientApplication:
                    case CRMAction.UpgradeClientEnvironment:
                        retVal = String.Format(DATABASE_BACKUP_FILENAME_WITH_DATETIME, this.ApplicationName, DateTime.Now);
                        break;

                    case CRMAction.RemoveClientApplication:
                        retVal = String.Format(DATABASE_BACKUP_FILENAME_WITH_DATE, this.ApplicationName, DateTime.Now);
                        break;

                    default:
                        retVal = String.Format(DATABASE_BACKUP_FILENAME, this.ApplicationName);
                        break;
                }
            }
            else
            {
                retVal = String.Format(DATABASE_BACKUP_FILENAME, this.ApplicationName);
            }
            return retVal;
        }

        public String UpgradeDbFilePath { get; set; }

        public List<String> MailTo { get; set; }

        public int ClientApplicationVersionId { get; set; }

        public int NewApplicationVersionId { get; set; }

        /// <summary>
        /// Each entry names an endpoint, an HTTP method as text and the status code it should
        /// return; ToString lists them one per line.
        /// </summary>
        public ShApiRolloutApplicationSettingsCallbackObject[] Callbacks { get; set; }
        public bool IgnoreClientFiles { get; set; }

        public bool ReturnLogContents { get; set; }
        /// <summary>
        /// ToString reports only the number of entries, 0 when the dictionary is null, and never
        /// the contents.
        /// </summary>
        public Dictionary<string, string> LogFileNamesAndContents { get; set; }
        public Credential DbCredential { get; set; }
        public String DatabaseBackupRootPath { get; set; }

        /// <summary>
        /// Writes one labelled line per setting in a fixed order and closes with a separator line;
        /// null values show as empty text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ShApiRolloutApplicationSettings values:");
            // HasValue decides between printing the enum name and printing empty text when there
            // is no action.
            sb.AppendLine(string.Format("AssociatedAction: {0}", this.AssociatedAction.HasValue ? this.AssociatedAction.Value.ToString() : ""));
            sb.AppendLine(string.Format("SourceIISWebSite: {0}", this.SourceIISWebSite));
            sb.AppendLine(string.Format("ApplicationName: {0}", this.ApplicationName));
            sb.AppendLine(string.Format("DatabaseServer: {0}", this.DatabaseServer));
            sb.AppendLine(string.Format("DatabaseName: {0}", this.DatabaseName));
            sb.AppendLine(string.Format("BackupRepositoryFtpAddress: {0}", this.BackupRepositoryFtpAddress != null ? BackupRepositoryFtpAddress.ToString() : string.Empty));
            // Only FtpCredential's Username is written; DbCredential does not appear in the output
            // at all.
            sb.AppendLine(string.Format("BackupRepositoryFtpUserName: {0}", this.FtpCredential != null ? this.FtpCredential.Username : ""));
            sb.AppendLine(string.Format("TargetApplicationlPath: {0}", this.TargetApplicationlPath));
            sb.AppendLine(string.Format("PublicFolderPath: {0}", this.PublicFolderPath));
            sb.AppendLine(string.Format("TargetIISWebSiteName: {0}", this.TargetIISWebSiteName));
            sb.AppendLine(string.Format("TargetDatabaseServerDatabaseFilesPath: {0}", this.TargetDatabaseServerDatabaseFilesPath));
            sb.AppendLine(string.Format("TargetDatabaseServerLogFilesPath: {0}", this.TargetDatabaseServerLogFilesPath));
            sb.AppendLine(string.Format("ConfigsRootPath: {0}", this.ApplicationServerConfigsRootPath));
            sb.AppendLine(string.Format("ClientFilesRootPath: {0}", this.ApplicationServerClientFilesRootPath));
            sb.AppendLine(string.Format("TargetApplicationUrl: {0}", this.TargetApplicationUrl));
            sb.AppendLine(string.Format("ClientApplicationClientFilesPath: {0}", this.ClientApplicationClientFilesPath));
            sb.AppendLine(string.Format("TargetDatabaseServerIPAddress: {0}", this.TargetDatabaseServerIPAddress));
            sb.AppendLine(string.Format("IISApplicationPoolName: {0}", this.IISApplicationPoolName));
            sb.AppendLine(string.Format("Misc: {0}", this.Misc != null ? this.Misc.ToString() : string.Empty));
            sb.AppendLine(string.Format("UpgradeDbFilePath: {0}", this.UpgradeDbFilePath));
            // Recipients are joined with ", ", and a null list prints as empty.
            sb.AppendLine(string.Format("MailTo: {0}", this.MailTo != null ? String.Join(", ", this.MailTo.ToArray()) : string.Empty));
            sb.AppendLine(string.Format("ClientApplicationVersionId: {0}", this.ClientApplicationVersionId));
            sb.AppendLine(string.Format("NewApplicationVersionId: {0}", this.NewApplicationVersionId));
            // Each callback's ToString goes on its own line through Environment.NewLine, so this
            // entry can span several lines.
            sb.AppendLine(string.Format("Callback: {0}", this.Callbacks == null ? "" : string.Join(Environment.NewLine, this.Callbacks.Select(x => x.ToString()))));
            sb.AppendLine(string.Format("IgnoreClientFiles: {0}", this.IgnoreClientFiles.ToString()));
            sb.AppendLine(string.Format("ReturnLogContents: {0}", this.ReturnLogContents.ToString()));
            sb.AppendLine(string.Format("LogFileNamesAndContents: {0}", this.LogFileNamesAndContents != null ? this.LogFileNamesAndContents.Count : 0));
            sb.AppendLine(string.Format("DatabaseBackupRootPath: {0}", this.DatabaseBackupRootPath));
            sb.AppendLine("=======================================================================");

            return sb.ToString();
        }
    }

    /// <summary>
    /// Describes one HTTP request check: the endpoint, the method as text and the status code that
    /// counts as expected.
    /// </summary>
    public class ShApiRolloutApplicationSettingsCallbackObject
    {
        public String Endpoint { get; set; }
        public String WebRequestMethod { get; set; }
        public HttpStatusCode ExpectedStatusCode { get; set; }

        public override string ToString()
        {
            // Endpoint "/ping", method "GET" and code OK render as "Endpoint: '/ping'; Method:
            // GET; ExpectedStatusCode: OK", with the enum printed by name.
            return string.Format("Endpoint: '{0}'; Method: {1}; ExpectedStatusCode: {2}", this.Endpoint, this.WebRequestMethod, this.ExpectedStatusCode);
        }
    }
}
