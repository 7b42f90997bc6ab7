namespace VelneNix.Enterprise.BusinessLayer.Localization
{
    /// <summary>
    /// This class defines a set of constant XML keys used for localization. They map the XML nodes
    /// of the localization file. One must apply changes in the appropriate XML file when the keys are modified.
    /// </summary>
    public static class PcKeys
    {
        /// <summary>
        /// These values name nodes in the localisation XML. Renaming a value breaks the lookup
        /// unless the XML is changed to match.
        /// </summary>
        public const string KEY_PURCHASE_ORDER = "PurchaseOrder";
        public const string KEY_GOODS_RECEIVED = "GoodsReceived";
        public const string KEY_INVOICE = "Invoice";
        public const string KEY_STOCK_REQUISITION = "StockRequisition";
        /// <summary>
        /// The value capitalises "Room" differently from the constant name, and the XML node must
        /// use the value's spelling.
        /// </summary>
        public const string KEY_STOCKROOM_GOODS_RECEIVED = "StockRoomGoodsReceived";        
        public const string KEY_ASSET_MANAGEMENT = "AssetManagement";
        public const string KEY_ASSET_ASSIGNMENT = "AssetAssignment";
        public const string KEY_FLEET_MANAGEMENT = "FleetManagement";
        public const string KEY_FLEET_ASSIGNMENT = "FleetAssignment";
        public const string KEY_REPORT = "Report";
        public const string KEY_FLEET_IMPORT = "FleetImport";
        public const string KEY_ASSET_IMPORT = "AssetImport";
        public const string KEY_WORKS_ORDER = "WorksOrder";
        public const string KEY_ACCOUNTS_PAYABLE = "AccountsPayable";
    }
}
