/*
 * Declares the EntityType enumeration, whose members may carry RelatedType attributes naming
 * business object classes, and an abstract audit base class that links an entity to an external
 * integration record. EntityTypeCreator resolves an EntityType member through its RelatedType name
 * and builds a PersistentEntity by reflection. IntegrationBase keeps four attribute-tagged fields
 * behind plain properties. It creates the ExternalReference object lazily from its stored id and
 * caches it until the setter replaces it.
 */
using System;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.Base
{
    /// <summary>
    /// Each member has an explicit number, with gaps (no 18 or 29) and a jump to hundreds for the
    /// later settings members. Members carrying RelatedType give the fully qualified class name
    /// that EntityTypeCreator passes to Type.GetType.
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        /// None is zero, so it is the value of an EntityType field that was never assigned.
        /// </summary>
        None = 0,
        Account = 1,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.ChargeTo")]
        ChargeTo = 2,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Company")]
        Company = 3,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Currency")]
        Currency = 4,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.DeliveryLocation")]
        DeliveryLocation = 5,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Department")]
        Department = 6,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.GeneralLedger")]
        GeneralLedger = 7,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Invoice")]
        Invoice = 8,
        InvoiceItem = 9,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Item")]
        Item = 10,
        NumberScheme = 11,
        Permission = 12,
        /// <summary>
        /// Role maps to the Group class, so EntityTypeCreator builds a Group instance for Role.
        /// </summary>
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Group")]
        Role = 13,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Supplier")]
        Supplier = 14,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Tax")]
        Tax = 15,
        Term = 16,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.User")]
        User = 17,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.UnitOfMeasure")]
        UnitOfMeasure = 19,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.ItemCategory")]
        ItemCategory = 20,
        Stock = 21,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.FleetItem")]
        FleetItem = 22,
        /// <summary>
        /// PurchaseOrder resolves to the PurchaseRequestOrder class, and PurchaseOrderItem to
        /// PurchaseRequestOrderItem.
        /// </summary>
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder")]
        PurchaseOrder = 23,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition")]
        StockRequisition = 24,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.AssetAssignment")]
        AssetAssignment = 25,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.FleetAssignment")]
        FleetAssignment = 26,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.AssetItem")]
        AssetItem = 27,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.FleetImport")]
        FleetImport = 28,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Document")]
        Document = 30,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.SupplierItem")]
        SupplierItem = 31,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.Category")]
        Category = 32,
        ModuleSettings = 33,
        BaseconeSettings = 34,
        BillSettings = 35,
        ExactSettings = 36,
        GenericSettings = 37,
        JiwaSettings = 38,
        MSDynamics365Settings = 39,
        MSOffice365Settings = 40,
        NetSuiteSettings = 41,
        PassSettings = 42,
        QuickBooksSettings = 43,
        Sage100Settings = 44,
        SageSettings = 45,
        TrapezeSettings = 46,
        TwinfieldSettings = 47,
        UPSSettings = 48,
        XeroSettings = 49,
        SunSettins=50,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.ItemAccount")]
        ItemAccount = 51,
        ItemBundle = 52,
        Shipment = 53,
        ShipmentReceiving = 54,
        /// <summary>
        /// StockItemInstance resolves to the StockItemInstanceInfo class, not to a class of the
        /// same name.
        /// </summary>
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.StockItemInstanceInfo")]
        StockItemInstance = 55,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.WorksOrder")]
        WorksOrder = 56,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.InvoiceDocument")]
        InvoiceDocument = 57,
        [RelatedType("VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrderItem")]
        PurchaseOrderItem = 58,
        PeopleSoftSettings = 59,
        UsrQuickBooksConfiguration = 60,
        /// <summary>
        /// From here the numbers step by hundreds, and none of these members carries RelatedType.
        /// </summary>
        PathSettings = 100,
        ClientApplicationSettings = 200,
        ApplicationSettings = 300,
        SSOSettings = 400,
        ConnectionStrings = 500,
        AuthSettings = 600
    }  
    /// <summary>
    /// Subclasses inherit auditing from ShAuditBase and add the integration fields below; being
    /// abstract, the class is used only through a subclass.
    /// </summary>
    public abstract class IntegrationBase : ShAuditBase
    {
        /// <summary>
        /// Protected string keys available to subclasses; nothing in this class reads them.
        /// </summary>
        protected const string FILTER_INTEGRATION_TYPE = "IntegrationType";
        protected const string FILTER_EXTERNAL_REFERENCE_ID = "ExternalReferenceId";
        protected const string FILTER_ENTITY_OBJECT_TYPE = "EntityObjectType";
        protected const string BY_EXTERNAL_REFERENCE_FILTER = "ByExternalReference";
        protected const string BY_OBJECT_AND_NAME = "ByObjectAndName";
        protected const string BY_COMPANY_FILTER = "ByCompany";
        protected const string FILTER_BY_EXTERNAL_FOREIGN_KEY = "ForeignKey";
        protected const string FILTER_OBJECT_ID = "ObjectId";
        protected const string FILTER_NAME = "Name";
        protected const string FILTER_IS_ATTACHED = "IsAttached";
        protected const string FILTER_OBJECT = "Object";
        protected const string FILTER_COMPANY_ID = "CompanyId";

        /// <summary>
        /// Each field is tagged with a VirtualColumn name; rc backs the Object property, and its
        /// column is also named Object.
        /// </summary>
        [VirtualColumn("ExternalReference")]
        protected string externalReferenceValue;
        [VirtualColumn("Object")]
        protected EntityType rc;
        [VirtualColumn("Integration")]
        protected Objects.ExternalReference.IntegrationType integration;
        /// <summary>
        /// Null means no external reference is linked; the ExternalReference getter also treats
        /// zero as no link.
        /// </summary>
        [VirtualColumn("ExternalReferenceId")]
        protected int? externalReferenceId;

        #region Properties

        public string ExternalReferenceValue
        {
            get { return externalReferenceValue; }
            set { externalReferenceValue = value; }
        }

        public EntityType Object
        {
            get { return rc; }
            set { rc = value; }
        }

        public Objects.ExternalReference.IntegrationType Integration
        {
            get { return integration; }
            set { integration = value; }
        }

        public int? ExternalReferenceId
        {
            get { return externalReferenceId; }
            set { externalReferenceId = value; }
        }

        /// <summary>
        /// Cache for the lazily created ExternalReference; the getter fills it and the setter
        /// replaces it.
        /// </summary>
        private Objects.ExternalReference externalReference;
        public Objects.ExternalReference ExternalReference
        {
            get
            {
                // The object is created only when the id is neither null nor zero and nothing is
                // cached. For example, id 7 builds ExternalReference(7) once, and later reads
                // reuse it. With id 0 the getter returns whatever is cached, which is null if
                // nothing has been set.
                if(externalReferenceId != null)
                    if(externalReference == null)
                        if(externalReferenceId != null) if(externalReferenceId != 0)
                        externalReference = new VelneNix.Enterprise.BusinessLayer.Objects.ExternalReference((int)externalReferenceId);

                // Changing ExternalReferenceId alone after a load keeps the previously cached
                // object, because only a null cache triggers creation.
                return externalReference; 
            }
            set
            {
                // The null-conditional access sets the id to null when null is assigned, keeping
                // the id and the cached object in step.
                externalReferenceId = value?.Id;
                externalReference = value;
            }
        }
        #endregion      
    }
}
