/*
 * Adds two fixed key strings, one for fleet import documents and one for batch invoice documents,
 * to the shared path settings, and hands the base class an empty object of this type when it asks
 * for a default.
 */
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ConfigurationManagement
{
    public class PcPathFinder : ShPathSettings
    {
        /// <summary>
        /// The constant's value is the key text itself, so changing it changes which entry is
        /// looked up.
        /// </summary>
        public const string FleetImportDocumentsKey = "FleetImportDocuments";

        public const string BatchInvoicesDocumentsKey = "BatchInvoiceDocuments";

        protected override ShSettingsBase CreateDefault()
        {
            return new PcPathFinder();
        }
    }
}
