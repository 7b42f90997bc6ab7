/*
 * Holds per-client application settings that are read from and written to XML, where each public
 * read/write property maps to an element and initializers supply the value when an element is
 * absent. GroupCompany is the one value computed at runtime: it loads the valid companies and,
 * inside a web request, caches the answer in the ASP.NET cache under a per-company key for five
 * minutes. InvalidateGroupCompanyCache clears that entry so the next read reloads. The fleet
 * import and report lists are stored in XML as comma-separated strings whose setters rebuild the
 * backing lists, while XmlIgnore'd list properties expose the same lists to code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.FleetImport;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Localization;

namespace VelneNix.Enterprise.BusinessLayer.ConfigurationManagement
{
    [Serializable()]
    public class ApplicationSettings
    {
        /// <summary>
        /// No explicit values are given, so ApproveOrder is 0 and ApproveInvoice is 1.
        /// </summary>
        public enum DirectActionType
        {
            ApproveOrder,
            ApproveInvoice,
        }
        /// <summary>
        /// Numbering starts at 1, so default(Application), which is 0, matches no member.
        /// </summary>
        public enum Application
        {
            VelneNix = 1,
            StockRoom = 2,
            AssetManager = 3,
            FleetManager = 4
        }

        /// <summary>
        /// Numbering starts at 1. SelectedApprovalType starts as StandardByDepartment rather than
        /// 0, so an absent element still gives a defined member.
        /// </summary>
        public enum ApprovalType
        {
            Standard = 1,
            StandardByDepartment = 2,
            Advanced = 3,
        }

        /// <summary>
        /// The client company name is part of the key, so each client keeps its own cached
        /// GroupCompany value in the shared cache.
        /// </summary>
        [XmlIgnore()]
        public string GroupCompanyCacheKey => $"GroupCompany_{ShConfigurationManager.Instance.ClientApp.CompanyName}";

        /// <summary>
        /// HttpContext.Current is dereferenced without a check, so this must run inside a web
        /// request. Removing the entry makes the next GroupCompany read reload the companies
        /// instead of returning a value that may be up to five minutes old.
        /// </summary>
        public void InvalidateGroupCompanyCache()
        {
            if (System.Web.HttpContext.Current.Cache.Get(GroupCompanyCacheKey) != null)
                System.Web.HttpContext.Current.Cache.Remove(GroupCompanyCacheKey);
        }

        /// <summary>
        /// True when more than one valid company exists. The value is computed from the database,
        /// not stored in the settings XML.
        /// </summary>
        [XmlIgnore()]
        public bool GroupCompany
        {
            get
            {
                // The collection is built on every read, but Load only runs on a cache miss or
                // when there is no web request.
                var companies = new VelneNix.Enterprise.BusinessLayer.ObjectCollections.CompanyCollection(VelneNix.Enterprise.BusinessLayer.ObjectCollections.CompanyCollection.Filter.AllValid);

                if (System.Web.HttpContext.Current != null)
                {
                    // The cache indexer returns null on a miss. On a hit, the boxed bool stored by
                    // Insert below is unboxed.
                    if (System.Web.HttpContext.Current.Cache[GroupCompanyCacheKey] != null)
                        return (bool)System.Web.HttpContext.Current.Cache[GroupCompanyCacheKey];

                    companies.Load();

                    // The result is cached only when at least one company was loaded. With zero
                    // companies, false is returned but not cached, so each read reloads until a
                    // company exists. With three companies, true is cached.
                    if (companies.Count > 0)
                        System.Web.HttpContext.Current.Cache.Insert(GroupCompanyCacheKey, companies.Count > 1, null, DateTime.Now.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);

                    return companies.Count > 1;
                }
                else
                {
                    // Without a web request there is no cache, so every read hits the company
                    // store again.
                    companies.Load();
                    return companies.Count > 1;
                }
            }
        }

        [XmlElement("DataLineItem")]
        public int DataLineItem { get; set; }

        [XmlElement("OrderStatusPagingCount")]
        public int OrderStatusPagingCount { get; set; }

        [XmlElement("IsSupplierMailEditable")]
        public bool IsSupplierMailEditable { get; set; }

        [XmlElement("IsComplexNumberingScheme")]
        public bool IsComplexNumberingScheme { get; set; }

        [XmlElement("IsAddPRAndREQPrefixesToPONumber")]
        public bool IsAddPRAndREQPrefixesToPONumber { get; set; }

        [XmlElement]
        public bool IsDocumentUploadOnlyFilenamesForInvoice { get; set; }

        [XmlElement("ShowPrintButton")]
        public bool ShowPrintButton { get; set; }

        [XmlElement("OnlyAllowInvoicesItemsThatHaveBeenReceived")]
        public bool OnlyAllowInvoicesItemsThatHaveBeenReceived { get; set; }

        [XmlElement("AreControlTagsEnabled")]
        public bool AreControlTagsEnabled { get; set; }

        [XmlElement("ShowRemainingFunds")]
        public bool ShowRemainingFunds { get; set; }

        [XmlElement("ReturnBouncedEmails")]
        public bool ReturnBouncedEmails { get; set; }

        /// <summary>
        /// Properties with an initializer keep that value when the element is missing from the XML,
        /// because XmlSerializer runs the parameterless constructor before it applies the elements
        /// it finds.
        /// </summary>
        [XmlElement("IsOrderEditableOnApproval")]
        public bool IsOrderEditableOnApproval { get; set; } = false;
        [XmlElement("IsChargeToVisibleOnPrintedOrder")]
        public bool IsChargeToVisibleOnPrintedOrder { get; set; } = true;

        [XmlElement("IsChargeToVisibleOnEmailedOrderToSupplier")]
        public bool IsChargeToVisibleOnEmailedOrderToSupplier { get; set; } = false;

        [XmlElement("DoNotApplyGreaterThanValidationForPriceAndQty")]
        public bool DoNotApplyGreaterThanValidationForPriceAndQty { get; set; } = false;

        [XmlElement("AutomaticallyEmailPOWhenAuthorized")]
        public bool AutomaticallyEmailPOWhenAuthorized { get; set; } = false;

        [XmlElement("TrackIfSupplierHasOpenedEmail")]
        public bool TrackIfSupplierHasOpenedEmail { get; set; } = false;

        [XmlElement("SupplierAcceptance")]
        public bool SupplierAcceptance { get; set; } = false;

        [XmlElement("IsOriginalItemIncludedInReport")]
        public bool IsOriginalItemIncludedInReport { get; set; } = false;

        /// <summary>
        /// Defaults to 8 when the element is absent.
        /// </summary>
        [XmlElement("MaximumAttachmentFilesSize")]
        public int MaximumAttachmentFilesSize { get; set; } = 8;

        [XmlElement("IsDocumentUploadEnabledForSR")]
        public bool IsDocumentUploadEnabledForSR { get; set; }

        [XmlElement("IsDocumentUploadEnabledForAA")]
        public bool IsDocumentUploadEnabledForAA { get; set; }

        [XmlElement("IsDocumentUploadEnabledForAM")]
        public bool IsDocumentUploadEnabledForAM { get; set; }

        [XmlElement("IsDocumentUploadEnabledForFA")]
        public bool IsDocumentUploadEnabledForFA { get; set; }

        [XmlElement("IsDocumentUploadEnabledForFM")]
        public bool IsDocumentUploadEnabledForFM { get; set; }

        /// <summary>
        /// No initializer, so a missing element leaves DateTime.MinValue.
        /// </summary>
        [XmlElement("ImportFormEndDateForSR")]
        public DateTime ImportFormEndDateForSR { get; set; }

        [XmlElement("UseGroupChangePermissiveMode")]
        public bool UseGroupChangePermissiveMode { get; set; }

        [XmlElement("SpecificNamesForFM")]
        public bool SpecificNamesForFM { get; set; }

        [XmlElement("IsNewFeaturesSectionVisibleForPC")]
        public bool IsNewFeaturesSectionVisibleForPC { get; set; }

        [XmlElement("IsNewFeaturesSectionVisibleForSR")]
        public bool IsNewFeaturesSectionVisibleForSR { get; set; }

        [XmlElement("IsNewFeaturesSectionVisibleForAM")]
        public bool IsNewFeaturesSectionVisibleForAM { get; set; }

        [XmlElement("IsNewFeaturesSectionVisibleForFM")]
        public bool IsNewFeaturesSectionVisibleForFM { get; set; }

        /// <summary>
        /// XmlSerializer handles only public members, so this private flag is never read from or
        /// written to the XML.
        /// </summary>
        private bool isNewFeaturesSectionVisibleForWO { get; set; }

        [XmlElement("CanSentNotificationForPC")]
        public bool CanSentNotificationForPC { get; set; }

        [XmlElement("CanSentNotificationForSR")]
        public bool CanSentNotificationForSR { get; set; }

        [XmlElement("CanSentNotificationForAA")]
        public bool CanSentNotificationForAA { get; set; }

        [XmlElement("CanSentNotificationForAM")]
        public bool CanSentNotificationForAM { get; set; }

        [XmlElement("CanSentNotificationForAI")]
        public bool CanSentNotificationForAI { get; set; }

        [XmlElement("CanSentNotificationForFA")]
        public bool CanSentNotificationForFA { get; set; }

        [XmlElement("CanSentNotificationForFM")]
        public bool CanSentNotificationForFM { get; set; }

        [XmlElement("CanSentNotificationForFI")]
        public bool CanSentNotificationForFI { get; set; }

        /// <summary>
        /// Like the flag above, these private heat-map flags are private and so are skipped by
        /// XmlSerializer.
        /// </summary>
        private bool isHeatMapEnabledForPC { get; set; }

        private bool isHeatMapEnabledForSR { get; set; }

        private bool isHeatMapEnabledForAM { get; set; }

        private bool isHeatMapEnabledForFM { get; set; }

        private bool isHeatMapEnabledForCP { get; set; }

        /// <summary>
        /// Defaults to "Index" when no home page is stored.
        /// </summary>
        [XmlElement("HomePage")]
        public string HomePage { get; set; } = "Index";

        [XmlElement("IsUnitOfMeasureEnabled")]
        public bool IsUnitOfMeasureEnabled { get; set; } = false;

        [XmlElement("Wildcard")]
        public string Wildcard { get; set; }

        [XmlElement("IsDepartmentHierarchyEnabled")]
        public bool IsDepartmentHierarchyEnabled { get; set; } = false;

        [XmlElement("IsSupplierFederalSunshineClasificationEnabled")]
        public bool IsSupplierFederalSunshineClasificationEnabled { get; set; }

        /// <summary>
        /// The XML element is named ApprovalType while the property is SelectedApprovalType. The
        /// enum is written by member name, for example "Advanced".
        /// </summary>
        [XmlElement("ApprovalType")]
        public ApprovalType SelectedApprovalType { get; set; } = ApplicationSettings.ApprovalType.StandardByDepartment;

        [XmlElement("IsGeneralLedgerCodeRequired")]
        public bool IsGeneralLedgerCodeRequired { get; set; } = false;

        [XmlElement("ListApproversForIncreaseBudgetRequest")]
        public bool ListApproversForIncreaseBudgetRequest { get; set; }

        [XmlElement("IsAllApproversByInclude")]
        public bool IsAllApproversByInclude { get; set; } = false;

        [XmlElement("IsSupplierCustomManagementEnabled")]
        public bool IsSupplierCustomManagementEnabled { get; set; }

        [XmlElement("IsOutOfTheOfficeEnabled")]
        public bool IsOutOfTheOfficeEnabled { get; set; } = false;

        [XmlElement("IsGlCodeEnabledOnItem")]
        public bool IsGlCodeEnabledOnItem { get; set; } = true;

        /// <summary>
        /// This stored count is separate from GroupCompany, which counts loaded companies and never
        /// reads this value.
        /// </summary>
        [XmlElement("NumberOfCompanies")]
        public int NumberOfCompanies { get; set; } = 1;

        [XmlElement("AutoSetupWizzardEnabled")]
        public bool AutoSetupWizzardEnabled { get; set; } = false;

        [XmlElement("IsGlCodeEnabledForDepartment")]
        public bool IsGlCodeEnabledForDepartment { get; set; }

        [XmlElement("IsGlCodeEnabledForSupplier")]
        public bool IsGlCodeEnabledForSupplier { get; set; } = false;

        [XmlElement("IsCustomAddressEnabled")]
        public bool IsCustomAddressEnabled { get; set; }

        [XmlElement("IsImportFromFileEnabled")]
        public bool IsImportFromFileEnabled { get; set; }

        [XmlElement("RemoveApprovalByAndDepartmentFromPOEmail")]
        public bool RemoveApprovalByAndDepartmentFromPOEmail { get; set; }
        /// <summary>
        /// Nullable, so a missing element stays null. That keeps "not configured" distinct from an
        /// explicit 0.
        /// </summary>
        [XmlElement("NumberOfDaysInCurrentYearToBackdatePOInPreviousYear")]
        public int? NumberOfDaysInCurrentYearToBackdatePOInPreviousYear { get; set; }
        [XmlElement("NumberOfMonthsToBackdatePO")]
        public int? NumberOfMonthsToBackdatePO { get; set; }

        [XmlElement("NumberOfAvailableMonthsInNextFinancialYear")]
        public int? NumberOfAvailableMonthsInNextFinancialYear { get; set; }

        [XmlElement("IsAdvancedBudgetingEnabled")]
        public bool IsAdvancedBudgetingEnabled { get; set; } = false;

        [XmlElement("IsItemAndLocationEditFreeTextEnabled")]
        public bool IsItemAndLocationEditFreeTextEnabled { get; set; }

        [XmlElement("RestrictEditingOrderLineItemPriceOfSavedItems")]
        public bool RestrictEditingOrderLineItemPriceOfSavedItems { get; set; } = false;

        [XmlElement("IsItemUniqueByNameAndMaker")]
        public bool IsItemUniqueByNameAndMaker { get; set; } = true;

        /// <summary>
        /// The getter joins the enum names with commas. The setter replaces the list, then splits
        /// on commas, trims each entry and keeps only entries that Enum.TryParse accepts. Unknown
        /// names are dropped silently, and so are entries that trim to "". Parsing is
        /// case-sensitive and also accepts numeric strings.
        /// </summary>
        [XmlElement("AvailableImportTypesForFM")]
        public string AvailableImportTypesForFM
        {
            get { return string.Join(",", listOfAvailableImportTypesForFM.Select(x => x.ToString())); }
            set
            {
                // A fresh list on each set replaces the contents rather than appending. Any list
                // reference obtained earlier from ListOfAvailableImportTypesForFM no longer
                // reflects the settings.
                listOfAvailableImportTypesForFM = new List<FleetImportType>();

                if (value != null)
                {
                    foreach (var item in value.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        FleetImportType resultImportType;
                        if (Enum.TryParse(item.Trim(), out resultImportType))
                            listOfAvailableImportTypesForFM.Add(resultImportType);
                    }
                }
            }
        }

        /// <summary>
        /// This is the backing field shared with the string property above, so changes made through
        /// the list appear in the string when the settings are next serialized.
        /// </summary>
        private List<FleetImportType> listOfAvailableImportTypesForFM = new List<FleetImportType>();
        /// <summary>
        /// Excluded from XML so the data is written once, through the comma-separated string.
        /// </summary>
        [XmlIgnore()]
        public List<FleetImportType> ListOfAvailableImportTypesForFM { get => listOfAvailableImportTypesForFM; set => listOfAvailableImportTypesForFM = value; }

        /// <summary>
        /// Same parsing and joining rules as AvailableImportTypesForFM, applied to sub types.
        /// </summary>
        [XmlElement("AvailableImportSubTypesForFM")]
        public string AvailableImportSubTypesForFM
        {
            get { return string.Join(",", listOfAvailableImportSubTypesForFM.Select(x => x.ToString())); }
            set
            {
                listOfAvailableImportSubTypesForFM = new List<FleetImportSubType>();

                if (value != null)
                {
                    foreach (var item in value.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        FleetImportSubType resultImportType;
                        if (Enum.TryParse(item.Trim(), out resultImportType))
                            listOfAvailableImportSubTypesForFM.Add(resultImportType);
                    }
                }
            }
        }

        private List<FleetImportSubType> listOfAvailableImportSubTypesForFM = new List<FleetImportSubType>();
        [XmlIgnore()]
        public List<FleetImportSubType> ListOfAvailableImportSubTypesForFM { get => listOfAvailableImportSubTypesForFM; set => listOfAvailableImportSubTypesForFM = value; }

        /// <summary>
        /// The entries are kept as trimmed strings with no validation. RemoveEmptyEntries drops
        /// only entries that are already empty, so "a, ,b" gives ["a", "", "b"]: the " " entry
        /// survives the split and then trims to "".
        /// </summary>
        [XmlElement("AvailableReportTypesForFM")]
        public string AvailableReportTypesForFM
        {
            get { return string.Join(",", listOfAvailableReportTypesForFM.Select(x => x.ToString())); }
            set
            {
                // A new list is created so that reassigning the string replaces any earlier
                // contents.
                listOfAvailableReportTypesForFM = new List<string>();

                if (value != null)
                {
                    foreach (var item in value.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        listOfAvailableReportTypesForFM.Add(item.Trim());
                    }
                }
            }
        }

        /// <summary>
        /// Shared with ListOfAvailableReportTypesForFM, in the same way as the import type lists.
        /// </summary>
        private List<string> listOfAvailableReportTypesForFM = new List<string>();

        [XmlIgnore()]
        public List<string> ListOfAvailableReportTypesForFM { get => listOfAvailableReportTypesForFM; set => listOfAvailableReportTypesForFM = value; }

        [XmlElement("IsImportApprovalEnabledForFM")]
        public bool IsImportApprovalEnabledForFM { get; set; } = false;

        [XmlElement("IsQuickApprovalEnabled")]
        public bool IsQuickApprovalEnabled { get; set; } = true;

        /// <summary>
        /// The element name IsAttachemntForApprovalEnabled differs in spelling from the property
        /// name. Stored XML must use the element name.
        /// </summary>
        [XmlElement("IsAttachemntForApprovalEnabled")]
        public bool IsAttachmentForApprovalEnabled { get; set; }

        [XmlElement("IsInstantDeliveryEnabled")]
        public bool IsInstantDeliveryEnabled { get; set; }

        [XmlElement("UseFIFOOnDispatch")]
        public bool UseFIFOOnDispatch { get; set; } = true;

        [XmlElement("ImportOdometerWithFuelForFM")]
        public bool ImportOdometerWithFuelForFM { get; set; } = true;

        [XmlElement("AuthomaticallyPushAfterInvoiceAuthorization")]
        public bool AuthomaticallyPushAfterInvoiceAuthorization { get; set; }

        [XmlElement("LockDownInventoryItemTagChange")]
        public bool LockDownInventoryItemTagChange { get; set; } = false;

        [XmlElement("StockAdjustment")]
        public bool StockAdjustment { get; set; } = false;

        /// <summary>
        /// The properties from here on use explicit backing fields declared at the end of the class
        /// and behave like auto-properties. Their defaults come from the field initializers.
        /// </summary>
        [XmlElement("SupplierPunchoutCatalogueEnabled")]
        public bool SupplierPunchoutCatalogueEnabled
        {
            get => supplierPunchoutCatalogueEnabled;
            set => supplierPunchoutCatalogueEnabled = value;
        }

        [XmlElement("ZenrovexCheckOutExtension")]
        public bool ZenrovexCheckOutExtension
        {
            get => zenrovexCheckOutExtension;
            set => zenrovexCheckOutExtension = value;
        }

        [XmlElement("IncludeTaxAtPOLineItemLevel")]
        public bool IncludeTaxAtPOLineItemLevel
        {
            get => includeTaxAtPOLineItemLevel;
            set => includeTaxAtPOLineItemLevel = value;
        }

        [XmlElement("NoApprovalOnPurchaseOrderPendingChanges")]
        public bool NoApprovalOnPurchaseOrderPendingChanges
        {
            get => noApprovalOnPurchaseOrderPendingChanges;
            set => noApprovalOnPurchaseOrderPendingChanges = value;
        }

        [XmlElement("IsNonPOInvoice")]
        public bool IsNonPOInvoice
        {
            get => isNonPOInvoice;
            set => isNonPOInvoice = value;
        }

        [XmlElement("EarlyPaymentDiscount")]
        public bool EarlyPaymentDiscount
        {
            get => earlyPaymentDiscount;
            set => earlyPaymentDiscount = value;
        }

        [XmlElement("ExcludedEmailDomainsForAPAutomationFromEmailMatching")]
        public string ExcludedEmailDomainsForAPAutomationFromEmailMatching
        {
            get => excludedEmailDomainsForAPAutomationFromEmailMatching;
            set => excludedEmailDomainsForAPAutomationFromEmailMatching = value;
        }
        /// <summary>
        /// Returns null when the stored string is null, empty or whitespace, so callers must check
        /// for null. Otherwise the string is split on commas and each part is trimmed, but empty
        /// parts are kept: "a.com, ,b.com" gives ["a.com", "", "b.com"].
        /// </summary>
        [XmlIgnore()]
        public string[] ExcludedEmailDomainsForAPAutomationFromEmailMatchingArray
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(excludedEmailDomainsForAPAutomationFromEmailMatching))
                {
                    var stringArray = excludedEmailDomainsForAPAutomationFromEmailMatching.Split(',');

                    return stringArray.Select(r => r.Trim()).ToArray();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Defaults for the field-backed properties above. XmlSerializer overwrites them through
        /// the setters only when the matching element is present.
        /// </summary>
        private bool supplierPunchoutCatalogueEnabled = false;
        private bool zenrovexCheckOutExtension = false;
        private bool includeTaxAtPOLineItemLevel = false;
        private bool noApprovalOnPurchaseOrderPendingChanges = false;
        private bool isNonPOInvoice = false;
        private bool earlyPaymentDiscount = false;
        private string excludedEmailDomainsForAPAutomationFromEmailMatching = null;
    }
}
