/*
 * Wraps a business-layer DeliveryLocation as a service-layer object. Nearly every property reads
 * and writes straight through Target, while validation and export attributes are declared at this
 * layer. The constructors decide how the wrapped entity is obtained: from an id passed to the
 * base, from an existing entity, or from a filter, guid or guid pair handed to a DeliveryLocation
 * constructor. Child collections (charge-to entries, location sections and attributes) are turned
 * into service-layer lists on read and appended to the entity's collections on write. Create,
 * Update and Archive forward to the entity, cast its numeric result to this class's
 * ValidationResult, and raise the matching notification only on Success.
 */
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    using VelneNix.Enterprise.BusinessLayer;
    using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Enterprise.Common.Infrastructure;
    using VelneNix.Enterprise.ServiceLayer.Base;
    using VelneNix.Enterprise.ServiceLayer.ObjectCollections;

    using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
    using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using VelneNix.Shared.ServiceLayer.Attributes.Objects;
    using VelneNix.Shared.WebCommon.ModelValidators.Attributes;

    using DeliveryLocation = VelneNix.Enterprise.BusinessLayer.Objects.DeliveryLocation;
    using Department = VelneNix.Enterprise.BusinessLayer.Objects.Department;

    #endregion

    /// <summary>
    /// The nested enums DeliveryLocationType, Filter and ValidationResult are converted to and from
    /// the business-layer enums by plain numeric casts, so their numbers must stay aligned with the
    /// DeliveryLocation counterparts.
    /// </summary>
    public class SlDeliveryLocation : SlIntegrationBase<DeliveryLocation>, ISinglePrimaryKeyEntity, IAttributeContainer
    {

        #region Enumerations

        /// <summary>
        ///     Holds the possible delivery location types.
        /// </summary>
        public enum DeliveryLocationType : int
        {
            /// <summary>
            ///     Holds the 'Generic' delivery location type.
            /// </summary>
            Generic = 1,

            /// <summary>
            ///     Holds the 'Warehouse' delivery location type.
            /// </summary>
            Warehouse = 2,

            /// <summary>
            ///     Holds the 'StockRoom' delivery location type.
            /// </summary>
            StockRoom = 3,

            /// <summary>
            ///     Holds the 'Locker' delivery location type.
            /// </summary>
            Locker = 4,

            /// <summary>
            ///     Holds the 'Parking' delivery location type.
            /// </summary>
            Parking = 5
        }

        /// <summary>
        ///     Holds the filter options for delivery location selection.
        /// </summary>
        public enum Filter : int
        {
            /// <summary>
            ///     Specifies that the SlDeliveryLocation is built using its id.
            /// </summary>
            Single = 0,

            /// <summary>
            ///     Specifies that the SlDeliveryLocation is built using its name.
            /// </summary>
            ByName = 1,

            /// <summary>
            ///     Specifies that the SlDeliveryLocation is built using its default stock room supply location flag.
            /// </summary>
            DefaultStockRoomSupplyLocation = 2,

            /// <summary>
            ///     Specifies that the SlDeliveryLocation is built using its user, department, delivery location association.
            /// </summary>
            ByDepartmentLocationUser = 3,

            /// <summary>
            ///     Specifies that the SlDeliveryLocation is built using its company id.
            /// </summary>
            ByCompany = 4,

            /// <summary>
            ///     Specifies that the SlDeliveryLocation is built using its external reference.
            /// </summary>
            ByExternalReference = 5,

            /// <summary>
            ///     Specifies that the SlDeliveryLocation is built using its guid.
            /// </summary>
            ByGuid = 6,

            /// <summary>
            ///     Specifies that the SlDeliveryLocation is built using its guid and company guid.
            /// </summary>
            ByGuidAndCompanyGuid = 7
        }

        /// <summary>
        ///     Holds the possible validation results.
        /// </summary>
        public enum ValidationResult : int
        {
            /// <summary>
            ///     Holds the 'NoPermissions' validation error result.
            /// </summary>
            NoPermissions = 0,

            /// <summary>
            ///     Holds the 'NameNotUnique' validation error result.
            /// </summary>
            NameNotUnique = 1,

            /// <summary>
            ///     Holds the 'NoManagingDepartment' validation error result.
            /// </summary>
            NoManagingDepartment = 2,

            /// <summary>
            ///     Holds the 'Error' validation error result.
            /// </summary>
            Error = 3,

            /// <summary>
            ///     Holds the 'Success' validation result.
            /// </summary>
            Success = 4
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Read-only here. GetChargeToes and GetLocationSections treat an Id of 0 on the wrapped
        /// entity as a location with nothing to return and give back null.
        /// </summary>
        [CustomFieldSelectorExportColumnAttribute("CustomField_Location_ExportId")]
        public Int32 Id
        {
            get
            {
                return this.Target.Id;
            }
        }

        /// <summary>
        ///     SingleDeliveryLocation.
        /// </summary>
        public static DeliveryLocation SingleDeliveryLocation
        {
            // Static pass-through with no instance involved, so it reads the same value whichever
            // wrapper is used.
            get
            {
                return DeliveryLocation.SingleDeliveryLocation;
            }
        }

        /// <summary>
        ///     The default delivery location that will supply goods to stock rooms.
        /// </summary>
        public static DeliveryLocation DefaultStockroomSupplyLocation
        {
            // Static, so assigning through this property changes the value every caller of
            // DeliveryLocation.DefaultStockroomSupplyLocation sees, not just one instance.
            get
            {
                return DeliveryLocation.DefaultStockroomSupplyLocation;
            }

            set
            {
                DeliveryLocation.DefaultStockroomSupplyLocation = value;
            }
        }

        /// <summary>
        /// Required with at most 100 characters, checked by data-annotation validation at this
        /// layer; the setter itself writes any value through unchecked.
        /// </summary>
        [Required]
        [StringLength(100)]
        [CustomFieldSelectorExportColumnAttribute("CustomField_Location_ExportName")]
        public String Name
        {
            get
            {
                return this.Target.Name;
            }

            set
            {
                this.Target.Name = value;
            }
        }

        /// <summary>
        /// The RequiredIf arguments name the IsCustomAddressEnabled property below and the value
        /// false; the length limit here is 200 characters.
        /// </summary>
        [RequiredIf("IsCustomAddressEnabled", false)]
        [StringLength(200)]
        [CustomFieldSelectorExportColumnAttribute("CustomField_Location_ExportAddress")]
        public String Address
        {
            get
            {
                return this.Target.Address;
            }

            set
            {
                this.Target.Address = value;
            }
        }

        public String CustomAddress
        {
            get
            {
                return this.Target.CustomAddress;
            }

            set
            {
                this.Target.CustomAddress = value;
            }
        }

        /// <summary>
        /// Read from the application-wide settings instance rather than the wrapped entity, so
        /// every location returns the same value and there is no setter.
        /// </summary>
        public Boolean IsCustomAddressEnabled
        {
            get
            {
                return PcApplicationSettings.Instance.ApplicationSettings.IsCustomAddressEnabled;
            }
        }

        /// <summary>
        /// Required, limited to 20 characters by the attribute only.
        /// </summary>
        [Required]
        [StringLength(20)]
        public String Phone
        {
            get
            {
                return this.Target.Phone;
            }

            set
            {
                this.Target.Phone = value;
            }
        }

        /// <summary>
        /// Type is the only property that is not a straight read/write of the wrapped entity.
        /// </summary>
        [Required]
        public DeliveryLocationType Type
        {
            get
            {
                // Enum-to-enum casts go by the underlying integer, so Warehouse (2) maps to
                // whatever member holds 2 in DeliveryLocation.DeliveryLocationType; an unmatched
                // number comes back as an unnamed enum value rather than throwing.
                return (DeliveryLocationType)this.Target.Type;
            }

            set
            {
                this.Target.Type = (DeliveryLocation.DeliveryLocationType)value;
            }
        }

        [StringLength(100)]
        [CustomFieldSelectorExportColumnAttribute("CustomField_Location_ExportCode")]
        public String Code
        {
            get
            {
                return this.Target.Code;
            }

            set
            {
                this.Target.Code = value;
            }
        }

        /// <summary>
        /// Nullable, so a location may carry no managing department id; the Department object
        /// itself is exposed separately by ManagingDepartment.
        /// </summary>
        public Int32? ManagingDepartmentId
        {
            get
            {
                return this.Target.ManagingDepartmentId;
            }

            set
            {
                this.Target.ManagingDepartmentId = value;
            }
        }

        public String ManagingDepartmentName
        {
            get
            {
                return this.Target.ManagingDepartmentName;
            }

            set
            {
                this.Target.ManagingDepartmentName = value;
            }
        }

        [Required]
        public Boolean UseSpecialPermission
        {
            get
            {
                return this.Target.UseSpecialPermission;
            }

            set
            {
                this.Target.UseSpecialPermission = value;
            }
        }

        /// <summary>
        ///     Gets or sets a flag indicating whether this delivery location requires outward approval.
        /// </summary>
        public Boolean RequiresOutwardApproval 
        {
            get
            {
                return this.Target.RequiresOutwardApproval;
            }

            set
            {
                this.Target.RequiresOutwardApproval = value;
            }
        }

        public Boolean IsActive
        {
            get
            {
                return this.Target.IsActive;
            }

            set
            {
                this.Target.IsActive = value;
            }
        }

        public Boolean IsDeleted
        {
            get
            {
                return this.Target.IsDeleted;
            }

            set
            {
                this.Target.IsDeleted = value;
            }
        }

        public Boolean IsDefaultStockRoomSupplyLocation
        {
            get
            {
                return this.Target.IsDefaultStockRoomSupplyLocation;
            }

            set
            {
                this.Target.IsDefaultStockRoomSupplyLocation = value;
            }
        }

        public Int32? CompanyId
        {
            get
            {
                return this.Target.CompanyId;
            }

            set
            {
                this.Target.CompanyId = value;
            }
        }

        public Boolean IsStorageLocation
        {
            get
            {
                return this.Target.IsStorageLocation;
            }

            set
            {
                this.Target.IsStorageLocation = value;
            }
        }

        public String CompanyName
        {
            get
            {
                return this.Target.CompanyName;
            }

            set
            {
                this.Target.CompanyName = value;
            }
        }

        /// <summary>
        /// Read-only; returns the entity's DeliveryLocationAddress under this property's name.
        /// </summary>
        public String DeliveryLocatioAddress
        {
            get
            {
                return this.Target.DeliveryLocationAddress;
            }
        }

        public String SupplyLocationAddress
        {
            get
            {
                return this.Target.SupplyLocationAddress;
            }
        }

        /// <summary>
        /// Read-only; the same kind of value the Guid-based constructors use to build the wrapped
        /// entity.
        /// </summary>
        public Guid Guid
        {
            get
            {
                return this.Target.Guid;
            }
        }

        /// <summary>
        /// Three outcomes: null when the entity's Id is 0; with reload false, the entity's current
        /// collection is converted without touching storage; with reload true, Load runs first and
        /// a false result gives null rather than the previously held items.
        /// </summary>
        public IEnumerable<SlChargeTo> GetChargeToes(Boolean reload = false)
        {
            if (this.Target.Id == 0) return null;

            if (!reload)
                return SlChargeToCollection.FillList(this.Target.ChargeToes);

            if (this.Target.ChargeToes.Load())
                return SlChargeToCollection.FillList(this.Target.ChargeToes);

            return null;
        }

        /// <summary>
        /// Hands the entity's collection as it stands to SlChargeToCollection.AddItems together
        /// with the clear flag, which decides whether existing entries go first.
        /// </summary>
        public void AddChargeToes(IEnumerable<SlChargeTo> chargeToes, Boolean clear = false)
        {
            SlChargeToCollection.AddItems(this.Target.ChargeToes, chargeToes, clear);
        }

        /// <summary>
        /// Creates an empty ChargeToCollection on first use so an entity whose collection was never
        /// set can still take a single item.
        /// </summary>
        public void AddChargeToe(SlChargeTo chargeTo)
        {
            if (this.Target.ChargeToes == null)
                this.Target.ChargeToes = new ChargeToCollection();

            this.Target.ChargeToes.Add(chargeTo);
        }

        /// <summary>
        /// Same three-way flow as GetChargeToes: Id 0 gives null, load false converts what is held,
        /// load true converts only if Load reports success.
        /// </summary>
        public IEnumerable<SlLocationSection> GetLocationSections(Boolean load = false)
        {
            if (this.Target.Id == 0) return null;

            if (!load)
                return SlLocationSectionCollection.FillList(this.Target.LocationSections);

            if (this.Target.LocationSections.Load())
                return SlLocationSectionCollection.FillList(this.Target.LocationSections);

            return null;
        }

        /// <summary>
        /// Passes the entity's LocationSections and the clear flag straight to
        /// SlLocationSectionCollection.AddItems.
        /// </summary>
        public void AddLocationSections(IEnumerable<SlLocationSection> items, Boolean clear = false)
        {
            SlLocationSectionCollection.AddItems(this.Target.LocationSections, items, clear);
        }

        /// <summary>
        /// Lazily creates the LocationSectionCollection, as AddChargeToe does for charge-to
        /// entries.
        /// </summary>
        public void AddLocationSection(SlLocationSection item)
        {
            if (this.Target.LocationSections == null)
                this.Target.LocationSections = new LocationSectionCollection();

            this.Target.LocationSections.Add(item);
        }

        /// <summary>
        /// Does nothing when the entity has no section collection yet, instead of creating one.
        /// </summary>
        public void RemoveLocationSection(SlLocationSection item)
        {
            if (this.Target.LocationSections != null)
                this.Target.LocationSections.Remove(item);
        }

        /// <summary>
        ///     The department that manages this delivery location.
        /// </summary>
        public Department ManagingDepartment
        {
            get
            {
                return this.Target.ManagingDepartment;
            }

            set
            {
                this.Target.ManagingDepartment = value;
            }
        }

        /// <summary>
        /// Builds a new list on each call, in the entity's collection order, by casting every
        /// ShAttribute to ShSlAttribute; adding to or removing from the result leaves the entity
        /// untouched.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes(Boolean reload = false)
        {
            var attributes = new List<ShSlAttribute>();

            foreach (ShAttribute attribute in this.Target.Attributes)
            {
                var sl = (ShSlAttribute)attribute;
                attributes.Add(sl);
            }

            return attributes;
        }

        /// <summary>
        /// With clear set, the entity's attributes are emptied before the new ones are appended in
        /// the order given; duplicates are not filtered here.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, Boolean clear = false)
        {
            if (clear)
                this.Target.Attributes.Clear();

            foreach (var attribute in attributes)
                this.Target.Attributes.Add(attribute);
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            this.Target.Attributes.Add(attribute);
        }

        #endregion

        #region Construction

        public SlDeliveryLocation()
        {
        }

        /// <summary>
        /// The id goes to the base constructor, which decides how the entity is obtained.
        /// </summary>
        public SlDeliveryLocation(Int32 id)
            : base(id)
        {
        }

        /// <summary>
        /// Wraps an entity the caller already holds; the implicit conversion from DeliveryLocation
        /// uses this.
        /// </summary>
        protected internal SlDeliveryLocation(DeliveryLocation deliveryLocation)
            : base(deliveryLocation)
        {
        }

        /// <summary>
        /// Filter is cast by number to DeliveryLocation.Filter, and args is forwarded unchanged, so
        /// its count and types must match what DeliveryLocation expects for that filter.
        /// </summary>
        public SlDeliveryLocation(Filter filter, params Object[] args)
        {
            this.targetEntity = new DeliveryLocation((DeliveryLocation.Filter)filter, args);
        }

        /// <summary>
        /// Builds the entity from its guid alone, assigning targetEntity directly rather than going
        /// through a base constructor.
        /// </summary>
        public SlDeliveryLocation(Guid guid)
        {
            this.targetEntity = new DeliveryLocation(guid);
        }

        /// <summary>
        /// Same as the single-guid form, but the entity is built from both the location guid and
        /// the company guid.
        /// </summary>
        public SlDeliveryLocation(Guid guid, Guid companyGuid)
        {
            this.targetEntity = new DeliveryLocation(guid, companyGuid);
        }

        #endregion

        #region IAttributeContainer

        /// <summary>
        /// The parameterless overload used through IAttributeContainer; it builds its list the same
        /// way as the overload that takes reload.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            var attributes = new List<ShSlAttribute>();

            foreach (ShAttribute attribute in this.Target.Attributes)
            {
                var sl = (ShSlAttribute)attribute;
                attributes.Add(sl);
            }

            return attributes;
        }

        /// <summary>
        /// Where is deferred, so the IsSearchable check runs when the caller enumerates, against
        /// the list GetAttributes built at call time.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            IEnumerable<ShSlAttribute> attributes = this.GetAttributes();

            return attributes.Where(m => m.IsSearchable);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Declared with new, so a call through a base-typed reference reaches the base method and
        /// skips this cast and notification. Example: if the entity returns 1, the result is
        /// NameNotUnique, validationMessages carries the entity's messages and NotifyOnCreate is
        /// not called.
        /// </summary>
        public new ValidationResult Create(out List<String> validationMessages)
        {
            ValidationResult result = (ValidationResult)this.Target.Create(out validationMessages);

            if (result == ValidationResult.Success)
                this.NotifyOnCreate();

            return result;
        }

        /// <summary>
        /// Same pattern as Create: the entity's numeric result is cast, and NotifyOnUpdate fires
        /// only on Success (4).
        /// </summary>
        public new ValidationResult Update(out List<String> validationMessages)
        {
            ValidationResult result = (ValidationResult)this.Target.Update(out validationMessages);

            if (result == ValidationResult.Success)
                this.NotifyOnUpdate();

            return result;
        }

        /// <summary>
        /// Archive follows the same rule; any result other than Success leaves NotifyOnArchive
        /// uncalled.
        /// </summary>
        public new ValidationResult Archive(out List<String> validationMessages)
        {
            ValidationResult result = (ValidationResult)this.Target.Archive(out validationMessages);

            if (result == ValidationResult.Success)
                this.NotifyOnArchive();

            return result;
        }

        /// <summary>
        /// Null maps to null; otherwise the caller receives whatever Target returns.
        /// </summary>
        public static implicit operator DeliveryLocation(SlDeliveryLocation slDeliveryLocation)
        {
            return slDeliveryLocation == null ? null : slDeliveryLocation.Target;
        }

        /// <summary>
        /// Each conversion builds a new wrapper, so converting the same entity twice gives two
        /// different SlDeliveryLocation references.
        /// </summary>
        public static implicit operator SlDeliveryLocation(DeliveryLocation deliveryLocation)
        {
            return deliveryLocation == null ? null : new SlDeliveryLocation(deliveryLocation);
        }

        #endregion

        #region IAttributeContainer

        /// <summary>
        ///     Gets the definition of the container.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition
        {
            // Taken from the wrapped entity; this class adds nothing to it.
            get
            {
                return this.Target.ContainerDefinition;
            }
        }

        /// <summary>
        ///     Gets the collection of attributes.
        /// </summary>
        public ShAttributeCollection Attributes
        {
            // Returns the entity's own collection object rather than a built list like
            // GetAttributes, so additions made through it reach the entity.
            get
            {
                return this.Target.Attributes;
            }
        }

        /// <summary>
        ///     Loads the attributes.
        /// </summary>
        /// <param name="loadValues">If set to <c>true</c> loads the values, false otherwise.</param>
        public void LoadAttributes(Boolean loadValues = false)
        {
            // Skips the load when the entity has no attribute collection; loadValues is passed
            // through to decide whether values are loaded as well.
            if (this.Attributes != null)
                this.Attributes.Load(loadValues);
        }

        #endregion
    }
}
