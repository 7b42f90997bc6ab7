/*
 * Identifies the QuickBooks Desktop integration to the framework through its name constants and a
 * shared settings instance. It hands the login and invoice managers to the base class.
 */
using VelneNix.Integration.Api;
using VelneNix.Integration.Api.Managers;
using VelneNix.Integration.Base;
using VelneNix.Integration.QBD.Configuration;

namespace VelneNix.Integration.QBD
{
    public class QuickBooksDesktopIntegration : IntegrationBase
    {
        #region Constants
        public const string NAME = "QuickBooksDesktop";
        public const string OFFICIAL_NAME = "QuickBooksDesktop";
        public const string RESOURCES_KEY = "QuickBooksDesktop";
        #endregion

        #region Properties
        public override string Name
        {
            get { return NAME; }
        }

        public override string OfficialName
        {
            get { return OFFICIAL_NAME; }
        }

        public override IIntegrationSettings Settings
        {
            // Returns the same singleton on each read.
            get { return QuickBooksDesktopSettings.Instance; }
        }
        #endregion

        #region Constructor and Destructor
        public QuickBooksDesktopIntegration(ILoginManager loginManager, IInvoiceManager invoiceManager) : base(loginManager, invoiceManager) { }
        #endregion

        #region Public methods
        /// <summary>
        /// Reports no file export support for any filter and ignores the argument.
        /// </summary>
        public override bool IsFileExportSupported(IIntegrationFilter filter)
        {
            return false;
        }
        #endregion
    }
}
