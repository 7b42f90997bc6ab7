/*
 * Abstract base for the QuickBooks Desktop entity managers. It holds query text templates that are
 * filled in with string.Format, resource keys for integration error messages, and a helper that
 * saves one integration history detail row. Each derived class supplies INAME, the name used after
 * FROM in the queries, and its EntityType through Object.
 */
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Objects;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member 'ManagerBase'

namespace VelneNix.Integration.QBD.Base
{
    public abstract class QuickBooksDesktopManager
    {

        /// <summary>
        /// Each template ends with a space so formatted pieces can be joined directly, for example
        /// string.Format(SELECT_QUERY, "Customer") + string.Format(MAX_RESULTS, 100) gives "Select
        /// * FROM Customer MAXRESULTS 100".
        /// </summary>
        internal const string COUNT_QUERY = "Select Count(*) FROM {0} ";
        internal const string WHERE_ACTIVE_CONDITION = "WHERE Active={0} ";
        internal const string SELECT_QUERY = "Select * FROM {0} ";
        internal const string MAX_RESULTS = "MAXRESULTS {0}";
        private const string STARTPOSITION = " STARTPOSITION {0} ";

        internal const string KEY_ERROR_IMPORT = "INTEGRATION_ERROR_IMPORT";
        internal const string KEY_ERROR_IMPORT_NO_PERMISSION = "INTEGRATION_ERROR_NO_PERMISSION";
        internal const string KEY_ERROR_IMPORT_DATA_NOT_VALID = "INTEGRATION_ERROR_DATA_NOT_VALID";
        internal const string KEY_ERROR_DATA_NOT_UNIQUE = "INTEGRATION_ERROR_DATA_NOT_UNIQUE";
        internal const string KEY_DATA_PREREQUISIT_NOT_EXISTS = "INTEGRATION_DATA_PREREQUISIT_NOT_EXISTS";
        
        /// <summary>
        /// Formats a code and a name into one detail string, for example "A1" and "Acme" give
        /// "CODE:A1 NAME:Acme".
        /// </summary>
        internal const string CODE_NAME_DETAIL = "CODE:{0} NAME:{1}";
        public abstract string INAME { get; set; }
        public abstract EntityType Object { get; }

        public string GetSimpleQuery()
        {
            return string.Format(SELECT_QUERY, INAME);
        }

        /// <summary>
        /// Links the new detail to history.Id, so history must not be null. It returns the saved
        /// item only when Create reports Success, and null for any other validation result;
        /// optional arguments left out are stored as null.
        /// </summary>
        public SlIntegrationHistoryDetail CreateIntegrationDetail(SlIntegrationHistory history, string objectDetails, int? pcId = null, string externalReference = null, string validationResultMessage = null, string validationMessages = null)
        {
            SlIntegrationHistoryDetail item = new SlIntegrationHistoryDetail();
            item.IntegrationHistoryId = history.Id; 
            item.ObjectId = pcId;
            item.ExternalReference = externalReference;
            item.ValidationResultMessage = validationResultMessage;
            item.ValidationMessages = validationMessages;
            item.ObjectDetails = objectDetails;            
            if (item.Create() == SlIntegrationHistoryDetail.ValidationResult.Success)
            {
                return item;
            }
            return null;
        }
    }
}

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member 'ManagerBase'
