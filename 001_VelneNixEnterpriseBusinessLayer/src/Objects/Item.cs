/*
 * Maps an inventory item to the "Item" table through attribute-marked fields, and runs its create,
 * update and archive flows together with the rows that hang off it: control tags, supplier items,
 * item categories, an external reference and attribute values. Related objects are built on first
 * access from the stored ids and cached in private fields. A caller either sets an id and calls
 * Load for a key load, or uses the Filter constructor and Load to run a named lookup with
 * positional arguments. Create, Update and Archive check permissions and bundle usage first, then
 * do all writes inside one transaction context, rolling back on any failed step. Supplier item
 * changes are written into AuditMessage and LastAuditTrailMessage, and also saved as audit-trail
 * and price-history records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Objects.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	/// <summary>
	///   Item Business Model main class.
	/// </summary>
	[Table( "Item" )]
	[UrlPath( "Administration/Item" )]
	[AuditableEntity( Operation = AuditableAction.Create | AuditableAction.Update | AuditableAction.Delete, EntityType = (int)EntityType.Item, IsBrowsable = true, IsNotifyEnabled = true, UrlTemplate = "Administration/Item/{0}" )]
	public class Item : IntegrationBase, ISinglePrimaryKeyEntity, IGuidIdentifiable, IAttributeContainer
	{
		#region Constants

		/// <summary>
		/// Lookup names and parameter keys handed to the base Load overload; each BY_* string names
		/// a lookup and each FILTER_* string is a parameter name, e.g. ByNameMaker is sent with the
		/// Name and Maker keys.
		/// </summary>
		private const string BY_NAME_FILTER   = "ByName";
		private const string FILTER_NAME      = "Name";
		private const string FILTER_SUPPLIER_ID = "SupplierId";
		private const string BY_CODE_FILTER = "ByCode";
		private const string FILTER_CODE    = "Code";
		private const string BY_NAMEMAKER_FILTER = "ByNameMaker";
		private const string FILTER_MAKER        = "Maker";
		private const string BY_GUID = "ByGuid";
		private const string FILTER_GUID = "Guid";
		private const string BY_GUID_AND_COMPANY_GUID = "ByGuidAndCompanyGuid";
		private const string FILTER_COMPANY_GUID = "CompanyGuid";

		#endregion

		#region Attributes

		/// <summary>
		/// Primary key; zero means the item has not been loaded or stored, which Load uses to
		/// choose between a key load and a filtered load, and which the lazy ControlTags and
		/// SupplierItems getters check before querying.
		/// </summary>
		[Key, Column( "Item_ID" )]
		private int id;
		/// <summary>
		/// The numbers passed to AuditableField differ from field to field and are kept exactly as
		/// written.
		/// </summary>
		[Column( "Item_Name" ), AuditableField( 2 ), AuditTrailEmailEntityName]
		private string name;
		[Column( "Item_Code" )]
		private string code;
		[Column( "Item_Description" ), AuditableField( 3 )]
		private string description;
		[Column( "IsActive" ), AuditableField( 9 )]
		private bool   isActive;
		[Column( "IsDelete" )]
		private bool   isDeleted                     = false;
		[Column( "IsStockable" ), AuditableField( 14 )]
		private bool   isStockable                   = false;
		/// <summary>
		/// Defaults for a new instance: purchasable is true, while stockable, vehicle and deleted
		/// start false.
		/// </summary>
		[Column( "IsPurchasable" ), AuditableField( 13 )]
		private bool   isPurchasable                 = true;
		[AuditableField( 15 )]
		[Column( "IsVehicle" )]
		private bool   isVehicle                     = false;
		/// <summary>
		/// Stored as an int column; the SageImported property maps 1 to true and every other value
		/// to false, and writes back 1 or 0.
		/// </summary>
		[Column( "sageimported" )]
		private int sageImported;
		[Column( "GeneralLedgerId" )]
		private int?   generalLedgerId;
		[Column( "TaxId" )]
		private int?   taxId;
		[Column( "MakerId" )]
		private int?   makerId;
		[Column( "BaseUnitOfMeasureId" )]
		private int?   baseUnitOfMeasureId;
		/// <summary>
		/// Fields marked VirtualColumn hold display text such as symbols, names and codes next to
		/// the id columns they describe; the setters for the id properties do not update them.
		/// </summary>
		[VirtualColumn( "BaseUnitOfMeasureSymbol" ), AuditableField( 9 )]
		private string baseUnitOfMeasureSymbol;
		[Column( "ItemAccountId" )]
		private int?   itemAccountId;
		[VirtualColumn( "ItemAccountName" ), AuditableField( 7 )]
		private string itemAccountName;
		[VirtualColumn( "CategoryName" ), AuditableField( 5 )]
		private string categoryName;
		/// <summary>
		/// Mapped as a VirtualColumn, so the category link is kept in ItemCategories rather than in
		/// an Item column; the CategoryId setter keeps the two in step.
		/// </summary>
		[VirtualColumn( "CategoryId" )]
		private int?   categoryId;
		[VirtualColumn( "MakerName" ), AuditableField( 4 )]
		private string makerName;
		[VirtualColumn( "GLCodeName" ), AuditableField( 6 )]
		private string glCodeName;
		[VirtualColumn( "TaxCode" ), AuditableField( 8 )]
		private string taxCode;
		[VirtualColumn( "SupplierName" )]
		private string supplierName;
		/// <summary>
		/// Held as a string and exposed only through the read-only Price property.
		/// </summary>
		[VirtualColumn( "Price" )]
		private string price;
		[VirtualColumn( "GLCodeNameCompany" )]
		private string glCodeNameCompany;
		[VirtualColumn( "TaxCodeCompany" )]
		private string taxCodeCompany;
		/// <summary>
		/// Only read by IsAvailableOnStock, where a value above zero marks the item as available.
		/// </summary>
		[VirtualColumn( "ActualQty" )]
		private decimal  actualQty;
		[Column( "HasIdentification" ), AuditableField( 10 )]
		private bool hasIdentification;
		[Column( "HasExpirationDate" ), AuditableField( 11 )]
		private bool hasExpirationDate;
		[Column( "HasServiceDate" ), AuditableField( 12 )]
		private bool   hasServiceDate;
		/// <summary>
		/// Read-only from outside; when it is false, IsAvailableOnStock returns a fixed localized
		/// text instead of a yes/no value.
		/// </summary>
		[VirtualColumn( "IsLocationSelected" )]
		private bool   isLocationSelected;
		/// <summary>
		/// Every new instance gets a fresh Guid, so an item created in memory already has one
		/// before it is saved.
		/// </summary>
		[Column( "Guid" )]
		private Guid   guid                          = Guid.NewGuid();

		#endregion

		#region Objects

		/// <summary>
		/// Caches for the lazily built related objects; each getter fills its field once and
		/// returns the cached value after that.
		/// </summary>
		private Category                        category;
		private ItemControlTagCollection        controlTags;
		private SupplierItemCollection          supplierItems;
		private ItemCategoryCollection          itemCategories;
		private ItemMaker                       maker;
		private ItemAccount                     itemAccount;
		private UnitOfMeasure                   baseUnitOfMeasure;
		/// <summary>
		/// Only ever set to true, inside IsAvailableOnStock, after a positive actualQty is seen.
		/// </summary>
		private bool isAvailableOnStock;
		/// <summary>
		/// Set only by the Filter constructor and read by Load; args must hold exactly the number
		/// of values the chosen filter case expects.
		/// </summary>
		private Filter filter;
		private object[] args;
		/// <summary>
		/// Filled on first access to Attributes when the container definition is active;
		/// searchableAttributes is not read in this class.
		/// </summary>
		private ShAttributeCollection attributes                  = null;
		private ShAttributeCollection searchableAttributes        = null;

		#endregion
		
		#region Properties

		/// <summary>
		///   Gets Id. Required.
		/// </summary>
		public int Id
		{
			get => id;
		}

		/// <summary>
		///   Gets or sets the Name.
		/// </summary>
		public string Name
		{
			get => name;

			set => name = value;
		}

		/// <summary>
		///   Gets or sets the Description.
		/// </summary>
		public string Description
		{
			get => description;

			set => description = value;
		}

		/// <summary>
		///   Gets or sets the IsActive.
		/// </summary>
		public bool IsActive
		{
			get => isActive;

			set => isActive = value;
		}

		/// <summary>
		///   Gets or sets the IsDeleted.
		/// </summary>
		public bool IsDeleted
		{
			get => isDeleted;

			set => isDeleted = value;
		}

		/// <summary>
		///   Gets or sets the Code.
		/// </summary>
		public string Code
		{
			get => code;

			set => code = value;
		}

		/// <summary>
		///   Gets or sets the SageImported.
		/// </summary>
		public bool SageImported
		{
			// Example: a stored value of 1 reads as true, while 0 or 2 read as false.
			get => sageImported == 1;

			set => sageImported = value ? 1 : 0;
		}

		/// <summary>
		///   Gets or sets the IsStockable.
		/// </summary>
		public bool IsStockable
		{
			get => isStockable;

			set => isStockable = value;
		}

		/// <summary>
		///   Gets or sets the IsPurchasable.
		/// </summary>
		public bool IsPurchasable
		{
			get => isPurchasable;

			set => isPurchasable = value;
		}

		/// <summary>
		///   Gets or sets the IsVehicle.
		/// </summary>
		public bool IsVehicle
		{
			get => isVehicle;

			set => isVehicle = value;
		}

		/// <summary>
		///   Gets or sets the MakerId.
		/// </summary>
		public int? MakerId
		{
			get => makerId;

			set => makerId = value;
		}

		/// <summary>
		///   Gets or sets the BaseUnitOfMeasureId.
		/// </summary>
		public int? BaseUnitOfMeasureId
		{
			get => baseUnitOfMeasureId;

			set => baseUnitOfMeasureId = value;
		}

		/// <summary>
		///   Gets or sets the BaseUnitOfMeasureSymbol.
		/// </summary>
		public string BaseUnitOfMeasureSymbol
		{
			get => baseUnitOfMeasureSymbol;

			set => baseUnitOfMeasureSymbol = value;
		}

		/// <summary>
		///  Gets or sets the CategoryId.
		/// </summary>
		public int? CategoryId
		{
			get => categoryId;

			set
			{
				// The id is stored first so the getter reflects the new value even when value is
				// null.
				categoryId = value;
				
				// A null value leaves ItemCategories as it is; a value replaces the whole
				// collection with one link, e.g. CategoryId = 5 on item 12 gives a single
				// ItemCategory { CategoryId 5, ItemId 12 }. On a new item Id is 0 here, and Create
				// sets ItemId after Save.
				if( value.HasValue )
				{
					ItemCategories = new ItemCategoryCollection();
					ItemCategories.Add( new ItemCategory { CategoryId = value.Value, ItemId = Id } );
				}
			}
		}

		/// <summary>
		///   Gets or sets the GeneralLedgerId.
		/// </summary>
		public int? GeneralLedgerId
		{
			get => generalLedgerId;

			set => generalLedgerId = value;
		}

		/// <summary>
		///   Gets or sets the ItemAccountId.
		/// </summary>
		public int? ItemAccountId
		{
			get => itemAccountId;

			set => itemAccountId = value;
		}

		/// <summary>
		///   Gets or sets the ItemAccountName.
		/// </summary>
		public string ItemAccountName
		{
			get => itemAccountName;

			set => itemAccountName = value;
		}

		/// <summary>
		///   Gets or sets the TaxId.
		/// </summary>
		public int? TaxId
		{
			get => taxId;

			set => taxId = value;
		}

		/// <summary>
		/// Gets or sets the TaxCode.
		/// </summary>
		public string TaxCode
		{
			get => taxCode;

			set => taxCode = value;
		}

		/// <summary>
		/// Gets or sets the CategoryName.
		/// </summary>
		public string CategoryName
		{
			get => categoryName;

			set => categoryName = value;
		}

		/// <summary>
		///   Gets or sets the MakerName.
		/// </summary>
		public string MakerName
		{
			get => makerName;

			set => makerName = value;
		}

		/// <summary>
		///   Gets or sets the GLCodeName.
		/// </summary>
		public string GLCodeName
		{
			get => glCodeName;

			set => glCodeName = value;
		}

		/// <summary>
		///   Gets the SupplierName.
		/// </summary>
		public string SupplierName {
		    get => supplierName;
        }

		/// <summary>
		///   Gets the Price.
		/// </summary>
		public string Price {
		    get => price;
        }

		/// <summary>
		///   Gets or sets the GLCodeNameCompany.
		/// </summary>
		public string GLCodeNameCompany
		{
			get => glCodeNameCompany;

			set => glCodeNameCompany = value;
		}

		/// <summary>
		///   Gets or sets the TaxCodeCompany.
		/// </summary>
		public string TaxCodeCompany
		{
			get => taxCodeCompany;

			set => taxCodeCompany = value;
		}

		/// <summary>
		///   Gets or sets the HasIdentification.
		/// </summary>
		public bool HasIdentification
		{
			get => hasIdentification;

			set => hasIdentification = value;
		}

		/// <summary>
		///   Gets or sets the HasExpirationDate.
		/// </summary>
		public bool HasExpirationDate
		{
			get => hasExpirationDate;

			set => hasExpirationDate = value;
		}

		/// <summary>
		///   Gets or sets the HasServiceDate.
		/// </summary>
		public bool HasServiceDate
		{
			get => hasServiceDate;

			set => hasServiceDate = value;
		}

		/// <summary>
		///   Gets or sets the UnitOfMeasure.
		/// </summary>
		public UnitOfMeasure BaseUnitOfMeasure
		{
			get
			{
                // Built only when nothing is cached and the id is set and non-zero; a null or zero
                // id returns null.
                if( baseUnitOfMeasure == null && baseUnitOfMeasureId.HasValue && baseUnitOfMeasureId.Value != 0 )
                {
                    baseUnitOfMeasure = new UnitOfMeasure( baseUnitOfMeasureId.Value );
                }

				return baseUnitOfMeasure;
			}

			set
			{
				// The value must not be null, because its Id is read before anything is stored;
				// the id goes through the BaseUnitOfMeasureId property so both stay consistent.
				BaseUnitOfMeasureId = value.Id;
				baseUnitOfMeasure   = value;
			}
		}

		/// <summary>
		///   Gets or sets the ActualQty.
		/// </summary>
		public decimal ActualQty {
		    get => actualQty;

		    set => actualQty = value;
        }

		/// <summary>
		/// Returns display text rather than a bool: the localized not-available text when no
		/// location is selected, otherwise the localized form of the availability flag.
		/// </summary>
		public string IsAvailableOnStock {
			get {
				if( !this.isLocationSelected ) {
					return StaticProxy.Local.GetString( "Admin", "Item_NaN_DisplayValue" );
				} else {
					// The flag starts false, so with a location selected and a quantity of 0 or
					// less the result is the localized false; a quantity such as 3 gives the
					// localized true.
					if( this.actualQty > decimal.Zero ) {
						this.isAvailableOnStock = true;
					}

					return this.isAvailableOnStock.ToLocalizedString();
				}
			}
		}

		public bool IsLocationSelected {
			get => this.isLocationSelected;
		}

		//Returns the Item Guid
		public Guid Guid { get => guid; set => guid = value; }

        public ItemControlTagCollection ControlTags {
            get {
                // A new item (Id 0) with no tags assigned gets null here; a stored item with no
                // tags assigned loads them with the ByItem filter on first access.
                if( this.controlTags == null && this.Id != 0 ) {
                    this.controlTags = new ItemControlTagCollection( ItemControlTagCollection.Filter.ByItem, this.Id );
                }

                return this.controlTags;
            }

            set => this.controlTags = value;
        }

        public SupplierItemCollection SupplierItems {
            get {
                // Lazy load with the ByItemValid filter; it stays null for an unsaved item unless
                // a collection is assigned.
                if( this.supplierItems == null && this.Id != 0 ) {
                    this.supplierItems = new SupplierItemCollection( SupplierItemCollection.Filter.ByItemValid, this.Id );
                }

                return this.supplierItems;
            }

            set => this.supplierItems = value;
        }

        public ItemCategoryCollection ItemCategories {
            get {
                // Unlike the other lazy getters this one does not check Id, so on an unsaved item
                // it builds a ByItem collection for id 0.
                if( this.itemCategories == null ) {
                    this.itemCategories = new ItemCategoryCollection( ItemCategoryCollection.Filter.ByItem, this.Id );
                }

                return this.itemCategories;
            }

            set => this.itemCategories = value;
        }

        public Category Category {
            get {
                // Requires a positive id, so zero and negative ids both leave Category null.
                if( this.category == null && categoryId.HasValue && categoryId.Value > 0 ) {
                    this.category = new Category( categoryId.Value );
                }

                return this.category;
            }

            set {
                // Goes through the CategoryId setter, so assigning a Category also replaces
                // ItemCategories with a single link; a null value throws on value.Id.
                CategoryId = value.Id;
                this.category = value;
            }
        }

        public ItemMaker Maker {
            get {
                if( this.maker == null && makerId.HasValue && makerId.Value != 0 ) {
                    this.maker = new ItemMaker( makerId.Value );
                }

                return this.maker;
            }

            set {
                // The value must not be null; the maker id goes through MakerId before the object
                // is cached.
                MakerId = value.Id;
                this.maker = value;
            }
        }

        public ItemAccount Account {
            get {
                if( this.itemAccount == null && itemAccountId.HasValue && itemAccountId.Value != 0 ) {
                    this.itemAccount = new ItemAccount( itemAccountId.Value );
                }

                return this.itemAccount;
            }

            set {
                // Writes the id and name fields directly, so the account's name also fills
                // ItemAccountName; a null value throws on value.Id.
                this.itemAccountId = value.Id;
                this.itemAccountName = value.Name;
                this.itemAccount = value;
            }
        }

        #endregion

        #region Constructors

        public Item()
        {
        }

        ///<summary>
        ///Item constructor without validation. 
        ///</summary>
        public Item( int id )
        {
            // Stores only the key; no data is read until Load, which then takes the key-load path
            // because id is non-zero.
            this.id = id;
        }

        public Item( Filter filter, params object[] args ) : this()
        {
            // Nothing is queried here; Load later matches filter against its switch and checks the
            // length of args.
            this.filter = filter;
            this.args   = args;
        }

        /// <summary>
        /// Chains to the Filter constructor with ByGuid and a single argument, which is what the
        /// ByGuid case in Load requires.
        /// </summary>
        public Item( Guid guid ) : this( Filter.ByGuid, guid )
        {
        }

        public Item( Guid guid, Guid companyGuid ) : this( Filter.ByGuid, guid )
        {
        }

		#endregion

		#region Public Methods

		protected override void ApplyDeleteChanges()
		{
			// The base delete handling runs first, and then the item is flagged as deleted.
			base.ApplyDeleteChanges();

			IsDeleted = true;
		}

		/// <summary>
		///   Creates a new Item in the database.
		/// </summary>
		/// <param name="validationMessages">Validation messages from the validation checks.</param>
		/// <returns>ValidationResult.Success or ValidationResult.Error depending on whether or not saving the Item was successful.</returns>
		public ValidationResult Create( out List<string> validationMessages )
		{
			// Always starts a fresh list, so each call returns only the localized messages raised
			// during that call.
			validationMessages = new List<string>();

			User user = (User)User.CurrentUser;

			try
			{
				// Permission is checked before any query or write, so a user without add rights
				// gets NoPermissions and nothing is touched.
				if( ! user.HasAddPermissionForItem )
				{
					validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_NoPermissions_Message" ) );
					return ValidationResult.NoPermissions;
				}

				// When the setting requires unique name and maker pairs, any existing item with
				// the same Name and MakerId blocks the creation, because the new item cannot match
				// itself yet.
				if( PcApplicationSettings.Instance.ApplicationSettings.IsItemUniqueByNameAndMaker )
				{
					Item itemExist = new Item( Filter.ByNameMaker, Name, MakerId );

					if( itemExist.Load() )
					{
						validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_NameMakerNotUnique_Message" ) );
						return ValidationResult.NameMakerNotUnique;
					}
				}

				// An inactive or archived item that appears in bundle supplier items is rejected;
				// the message key is built from the state, e.g. an inactive but not deleted item
				// uses the key containing "NotActive".
				if( !IsActive || IsDeleted )
				{
					ItemBundleItemSupplierItemCollection itemBundleItemSupplierItems = new ItemBundleItemSupplierItemCollection( ItemBundleItemSupplierItemCollection.Filter.ByItem, Id );
					if( itemBundleItemSupplierItems.Load() )
					{
						validationMessages.Add( StaticProxy.Local.GetString( "Admin", string.Format( "Item_Validation{0}_ErrorMessage", ( !IsDeleted ? "NotActive" : "Arhived" ) ) ) );
						return ValidationResult.Error;
					}
				}

				// Every write below shares this transaction context; each failure path rolls back
				// before returning, and only the final Commit makes the changes stand.
				using( var dbAC = DatabaseAccessContext.CreateTransactionContext() )
				{
					try
					{
						// The item row is saved before its children because each child copies this
						// item's id as its own ItemId.
						Save();

						foreach (ItemControlTag itemControlTag in ControlTags)
						{
							itemControlTag.ItemId = this.id;
							itemControlTag.Save();
						}

						List<string> validationMessagesSupplierItem = new List<string>();
						
						// An item with no supplier items gets a placeholder entry tied to
						// Supplier.DummySupplier, carrying the item's code and an empty unit of
						// measure, so at least one supplier item is always created.
						if( SupplierItems.Count() == 0 )
						{
							SupplierItem newSupplierItem = new SupplierItem
							{
								Code = Code,
								SupplierId = Supplier.DummySupplier.Id,
								UnitOfMeasure = string.Empty
							};

							SupplierItems.Add( newSupplierItem );
						}

						foreach (var supplierItem in SupplierItems)
						{
							// Each supplier item takes its item id, active flag, name and maker
							// from the item; if any Create fails, the whole transaction is rolled
							// back and that supplier item's messages are returned.
							supplierItem.ItemId             = id;
							supplierItem.IsActive           = IsActive;
							supplierItem.ItemName           = Name;
							supplierItem.MakerId            = MakerId;

							if( supplierItem.Create( out validationMessagesSupplierItem ) != SupplierItem.ValidationResult.Success )
							{
								dbAC.Transaction.Rollback();
								validationMessages.AddRange( validationMessagesSupplierItem );
								return ValidationResult.Error;
							}

							// Builds the creation audit text as a localized header followed by
							// "Label = [value];" pairs, e.g. a code of A1 adds "Code label =
							// [A1];". The price is rounded to StaticProxy.DecimalPlaces before
							// formatting, and a null price is formatted as it is.
							AuditAction = AuditableAction.Create;
							AuditMessage = string.Format( "{0};", StaticProxy.Local.GetString( "Admin", "SupplierItemAuditTrail_Create_Message" ) );

							AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Code_DisplayName" ), supplierItem.Code ) );

							AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Supplier_DisplayName" ), supplierItem.SupplierNameCode ) );

							AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Description_DisplayName" ), supplierItem.Description ) );

							AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Price_DisplayName" ), ( supplierItem.Price.HasValue ? Math.Round( supplierItem.Price.Value, StaticProxy.DecimalPlaces ) : supplierItem.Price ).ConvertToFormatedNumberAtViewPage( "" ) ) );

							AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_UnitOfMeasure_DisplayName" ), supplierItem.UnitOfMeasure ) );

							AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_GeneralLedger_DisplayName" ), supplierItem.GLCodeName ) );

							AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Tax_DisplayName" ), supplierItem.TaxCode ) );

							// Adds this supplier item's audit text to LastAuditTrailMessage,
							// separated by ";" when earlier text exists, so one call can hold the
							// text for several supplier items.
							if( !string.IsNullOrWhiteSpace( AuditMessage ) )
							{
								if( string.IsNullOrWhiteSpace( LastAuditTrailMessage ) )
								{
									LastAuditTrailMessage = AuditMessage;
								}
								else
								{
									LastAuditTrailMessage = string.Format( "{0};{1}", LastAuditTrailMessage, AuditMessage );
								}
							}

							VelneNix.Shared.BusinessLayer.Objects.ShAuditTrail auditTrailObject = new VelneNix.Shared.BusinessLayer.Objects.ShAuditTrail( this, AuditMessage, AuditAction );

							// The audit-trail record is saved only when auditing is enabled; if
							// that save fails, only a warning message is added and the creation
							// goes on.
							if( IsAuditTrailEnabled && !auditTrailObject.Save() )
							{
								validationMessages.Add( StaticProxy.Local.GetString( "Admin", "SupplierItemAuditTrail_Error_Message" ) );
							}

							// A supplier item with a price also gets a price-history row stamped
							// with the current local time; if that row fails, everything is rolled
							// back.
							if( supplierItem.Price.HasValue )
							{
								SupplierItemPriceAuditTrail auditTrail = new SupplierItemPriceAuditTrail();
								auditTrail.SupplierItemId = supplierItem.Id;
								auditTrail.Date = DateTime.Now;
								auditTrail.Price = supplierItem.Price;
								if( auditTrail.Create( out validationMessagesSupplierItem ) != SupplierItemPriceAuditTrail.ValidationResult.Success )
								{
									dbAC.Transaction.Rollback();
									validationMessages.AddRange( validationMessagesSupplierItem );
									return ValidationResult.Error;
								}
							}

						}

						// Category links built before the item had an id (for example by the
						// CategoryId setter) get the real id here before they are saved.
						foreach( ItemCategory itemCategory in ItemCategories )
						{
							itemCategory.ItemId = Id;
							
							itemCategory.Save();
						}

						// An external reference, when present, is pointed at the new item; an
						// Error result rolls back the transaction.
						if( ExternalReference != null )
						{
							ExternalReference.ObjectId = Id;

							if( ExternalReference.Create( out validationMessages ) == ExternalReference.ValidationResult.Error )
							{
								dbAC.Transaction.Rollback();

								validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_AddError_Message" ) );
								return ValidationResult.Error;
							}
						}

						// Attribute values are tied to this item through ContainerId; values with
						// Id 0 are inserted and the rest are updated.
						if( Attributes != null )
						foreach( var attribute in Attributes )
						{
							var attr = ( ShSlAttribute ) attribute;

							foreach( var attributeValue in attr.GetValues( false ) )
							{
								var attrValue = ( ShAttributeValue ) attributeValue;
								attrValue.ContainerId = Id;

								if( attrValue.Id == 0 )
								{
									attrValue.Save();
								}
								else
								{
									attrValue.Update();
								}
							}
						}

						dbAC.Transaction.Commit();

						return ValidationResult.Success;
					}
					catch( Exception ex )
					{
						dbAC.Transaction.Rollback();

						StaticProxy.Logger.Log( ex );

						validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_AddError_Message" ) );
						return ValidationResult.Error;
					}
				}
			}
			catch( Exception ex )
			{
				// This outer handler catches failures raised before the transaction opens, such as
				// in the permission, uniqueness or bundle checks.
				StaticProxy.Logger.Log( ex );

				validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_AddError_Message" ) );
				return ValidationResult.Error;
			}
		}

		/// <summary>
		///   Updates an existing Item in the database.
		/// </summary>
		/// <param name="validationMessages">Validation messages from the validation checks.</param>
		/// <returns>ValidationResult.Success or ValidationResult.Error depending on whether or not saving the List item was successful.</returns>
		public ValidationResult Update( out List<string> validationMessages )
		{
			// Follows the same order as Create: permission, uniqueness, bundle check, then
			// transactional writes.
			validationMessages = new List<string>();

			User user = (User)User.CurrentUser;

			try
			{
				if( ! user.HasEditPermissionForItem )
				{
					validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_NoPermissions_Message" ) );

					return ValidationResult.NoPermissions;
				}

				if( PcApplicationSettings.Instance.ApplicationSettings.IsItemUniqueByNameAndMaker )
				{
					Item itemExist = new Item( Filter.ByNameMaker, Name, MakerId );

					// The Id comparison lets the item keep its own name and maker; only a
					// different item with the same pair is a conflict.
					if( itemExist.Load() && itemExist.Id != Id )
					{
						validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_NameMakerNotUnique_Message" ) );
						return ValidationResult.NameMakerNotUnique;
					}
				}

				if( !IsActive || IsDeleted )
				{
					ItemBundleItemSupplierItemCollection itemBundleItemSupplierItems = new ItemBundleItemSupplierItemCollection( ItemBundleItemSupplierItemCollection.Filter.ByItem, Id );
					if( itemBundleItemSupplierItems.Load() )
					{
						validationMessages.Add( StaticProxy.Local.GetString( "Admin", string.Format( "Item_Validation{0}_ErrorMessage", ( !IsDeleted ? "NotActive" : "Arhived" ) ) ) );
						return ValidationResult.Error;
					}
				}

				using( var dbAC = DatabaseAccessContext.CreateTransactionContext() )
				{
					try
					{
						// The parameterless Update writes the item row; a false result rolls back
						// and returns the edit-error message.
						if( !Update() )
						{
							dbAC.Transaction.Rollback();

							validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_EditError_Message" ) );
							return ValidationResult.Error;
						}

						// Stored control tags are matched with the in-memory ones by Type.
						// Example: stored {A, B} and current {B, C} updates B, deletes A and saves
						// C. If ControlTags was never assigned, its getter loads the same stored
						// tags, so every type matches and nothing is deleted or added.
						ItemControlTagCollection itemControlTags = new ItemControlTagCollection( ItemControlTagCollection.Filter.ByItem, Id );
						itemControlTags.Load();

						foreach (ItemControlTag oldTag in itemControlTags)
						{
							if( ControlTags != null )
							{
								var itemControlTagExists = ControlTags.Where( tag => tag.Type == oldTag.Type );
								if (itemControlTagExists.Count() > 0)
								{
									oldTag.Update();
								}
								else
								{
									oldTag.Delete();
								}
							}
						}

						if (ControlTags != null)
						{
							foreach (var tag in ControlTags)
							{
								var itemControlTagExists = itemControlTags.Where(oldTag => oldTag.Type == tag.Type);
								if (itemControlTagExists.Count() == 0)
								{
									tag.ItemId = Id;
									tag.Save();
								}
							}
						}

						// Stored supplier items are loaded fresh and matched with the in-memory
						// ones by Id; a stored item with a match is updated from it, and one
						// without a match is soft-deleted.
						SupplierItemCollection oldSupplierItems = new SupplierItemCollection( SupplierItemCollection.Filter.ByItemValid, Id );
						oldSupplierItems.Load();

						var validationMessagesSupplierItem = new List<string>();
						foreach (var oldSupplierItem in oldSupplierItems)
						{
							if( SupplierItems != null )
							{
								var supplierItem = SupplierItems.FirstOrDefault(x => x.Id == oldSupplierItem.Id);
								if (supplierItem != null)
								{
									// Cleared for each stored supplier item, so an unchanged match
									// leaves it empty and no audit-trail record is written for
									// that item.
									AuditMessage = string.Empty;

									// A change in any of these eight fields triggers the update
									// audit text; the field-by-field lines below then compare the
									// display values, such as SupplierNameCode and GLCodeName.
									if (oldSupplierItem.Code != supplierItem.Code
										|| oldSupplierItem.Description != supplierItem.Description
										|| oldSupplierItem.SupplierId != supplierItem.SupplierId
										|| oldSupplierItem.Price != supplierItem.Price
										|| oldSupplierItem.UnitOfMeasureId != supplierItem.UnitOfMeasureId
										|| oldSupplierItem.IdentifiableDistributionSize != supplierItem.IdentifiableDistributionSize
										|| oldSupplierItem.GeneralLedgerId != supplierItem.GeneralLedgerId
										|| oldSupplierItem.TaxId != supplierItem.TaxId
									)
									{
										AuditAction = AuditableAction.Update;

										// Placeholder {2} takes the old value and {1} the new one,
										// e.g. a code changed from A1 to A2 adds "Code label =
										// [A1] <changed-to text> [A2];".
										string messageFormat = "{0} = [{2}] " + StaticProxy.Local.GetString( "Admin", "AuditTrail_ChangedTo_Text" ) + " [{1}];";

										AuditMessage = string.Format( "{0};", StaticProxy.Local.GetString( "Admin", "SupplierItemAuditTrail_Update_Message" ) );
										AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Code_DisplayName" ), supplierItem.Code ) );
										// An empty supplier name is shown as the localized
										// all-suppliers text instead of the supplier name and
										// code.
										AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_SupplierName_DisplayName" ), string.IsNullOrEmpty( supplierItem.SupplierName ) ? StaticProxy.Local.GetString( "Admin", "All_Suppliers" ) : supplierItem.SupplierNameCode ) );

										if( supplierItem.Code != oldSupplierItem.Code )
										{
											AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( messageFormat, StaticProxy.Local.GetString( "Model", "SlSupplierItem_Code_DisplayName" ), supplierItem.Code, oldSupplierItem.Code ) );
										}

										if( supplierItem.SupplierNameCode != oldSupplierItem.SupplierNameCode )
										{
											AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( messageFormat, StaticProxy.Local.GetString( "Model", "SlSupplierItem_Supplier_DisplayName" ), supplierItem.SupplierNameCode, oldSupplierItem.SupplierNameCode ) );
										}

										if( supplierItem.Description != oldSupplierItem.Description )
										{
											AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( messageFormat, StaticProxy.Local.GetString( "Model", "SlSupplierItem_Description_DisplayName" ), supplierItem.Description, oldSupplierItem.Description ) );
										}

										if( supplierItem.Price != oldSupplierItem.Price )
										{
											AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( messageFormat, StaticProxy.Local.GetString( "Model", "SlSupplierItem_Price_DisplayName" ), ( supplierItem.Price.HasValue ? Math.Round( supplierItem.Price.Value, StaticProxy.DecimalPlaces ) : supplierItem.Price ).ConvertToFormatedNumberAtViewPage( "" ), ( oldSupplierItem.Price.HasValue ? Math.Round( oldSupplierItem.Price.Value, StaticProxy.DecimalPlaces ) : oldSupplierItem.Price ).ConvertToFormatedNumberAtViewPage( "" ) ) );
										}

										if( supplierItem.UnitOfMeasure != oldSupplierItem.UnitOfMeasure )
										{
											AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( messageFormat, StaticProxy.Local.GetString( "Model", "SlSupplierItem_UnitOfMeasure_DisplayName" ), supplierItem.UnitOfMeasure, oldSupplierItem.UnitOfMeasure ) );
										}

										if( supplierItem.GLCodeName != oldSupplierItem.GLCodeName )
										{
											AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( messageFormat, StaticProxy.Local.GetString( "Model", "SlSupplierItem_GeneralLedger_DisplayName" ), supplierItem.GLCodeName, oldSupplierItem.GLCodeName ) );
										}

										if( supplierItem.TaxCode != oldSupplierItem.TaxCode )
										{
											AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( messageFormat, StaticProxy.Local.GetString( "Model", "SlSupplierItem_Tax_DisplayName" ), supplierItem.TaxCode, oldSupplierItem.TaxCode ) );
										}
									}

									// Compares nullable prices, so both null to 5 and 5 to null
									// write a price-history row; in the second case the row's
									// price is null.
									if( oldSupplierItem.Price != supplierItem.Price )
									{
										SupplierItemPriceAuditTrail auditTrail = new SupplierItemPriceAuditTrail();
										auditTrail.SupplierItemId = oldSupplierItem.Id;
										auditTrail.Date = DateTime.Now;
										auditTrail.Price = supplierItem.Price;
										if( auditTrail.Create( out validationMessagesSupplierItem ) != SupplierItemPriceAuditTrail.ValidationResult.Success )
										{
											dbAC.Transaction.Rollback();
											validationMessages.AddRange( validationMessagesSupplierItem );
											return ValidationResult.Error;
										}
									}

									// The new values are copied onto the stored object, which is
									// the one written back; the item's own name and maker replace
									// whatever the in-memory copy held.
									oldSupplierItem.Code                         = supplierItem.Code;
									oldSupplierItem.Description                  = supplierItem.Description;
									oldSupplierItem.ItemName                     = Name;
									oldSupplierItem.MakerId                      = MakerId;
									oldSupplierItem.SupplierId                   = supplierItem.SupplierId;
									oldSupplierItem.Price                        = supplierItem.Price;
									oldSupplierItem.UnitOfMeasure                = supplierItem.UnitOfMeasure;
									oldSupplierItem.UnitOfMeasureId              = supplierItem.UnitOfMeasureId;
									oldSupplierItem.IdentifiableDistributionSize = supplierItem.IdentifiableDistributionSize;
									// Stays active only if both the item and the supplier item are
									// active, so deactivating the item deactivates all of its
									// matched supplier items.
									oldSupplierItem.IsActive                     = IsActive && supplierItem.IsActive;
									oldSupplierItem.GeneralLedgerId              = supplierItem.GeneralLedgerId;
									oldSupplierItem.TaxId                        = supplierItem.TaxId;
								}
								else
								{
									// A stored supplier item missing from the current list is
									// soft-deleted, not removed.
									oldSupplierItem.IsActive = false;
									oldSupplierItem.IsDeleted = true;

									AuditAction = AuditableAction.Delete;
									// The delete message is filled with the code in brackets, or
									// the no-code text, and the supplier name in brackets, or the
									// all-suppliers text.
									AuditMessage = string.Format( StaticProxy.Local.GetString( "Admin", "SupplierItemAuditTrail_Delete_Message" ), string.Format( "[{0}]", string.IsNullOrEmpty( oldSupplierItem.Code ) ? StaticProxy.Local.GetString( "Admin", "SupplierItemAuditTrail_NoCode_Message" ) : oldSupplierItem.Code ), string.Format( "[{0}]", string.IsNullOrWhiteSpace( oldSupplierItem.SupplierName ) ? StaticProxy.Local.GetString( "Admin", "All_Suppliers" ) : oldSupplierItem.SupplierName ) );
								}

								if( !string.IsNullOrWhiteSpace( AuditMessage ) )
								{
									if( string.IsNullOrWhiteSpace( LastAuditTrailMessage ) )
									{
										LastAuditTrailMessage = AuditMessage;
									}
									else
									{
										LastAuditTrailMessage = string.Format( "{0};{1}", LastAuditTrailMessage, AuditMessage );
									}
								}

								// Every stored supplier item is written back whether or not it
								// changed; a failed write rolls back the whole update.
								if( SupplierItem.ValidationResult.Success != oldSupplierItem.Update( out validationMessagesSupplierItem ) )
								{
									dbAC.Transaction.Rollback();
									validationMessages.AddRange( validationMessagesSupplierItem );
									return ValidationResult.Error;
								}

								if( !string.IsNullOrEmpty( AuditMessage ) )
								{
									VelneNix.Shared.BusinessLayer.Objects.ShAuditTrail auditTrailObject = new VelneNix.Shared.BusinessLayer.Objects.ShAuditTrail( this, AuditMessage, AuditAction );

									if( IsAuditTrailEnabled && !auditTrailObject.Save() )
									{
										validationMessages.Add( StaticProxy.Local.GetString( "Admin", "SupplierItemAuditTrail_Error_Message" ) );
									}
								}
							}
						}

						// If SupplierItems was never assigned, its getter loads the same valid
						// stored items, so none of them count as new below.
						if( SupplierItems != null )
						{
							// As in Create, an empty list gets a placeholder dummy-supplier entry,
							// which is then created because its Id matches no stored row.
							if( SupplierItems.Count() == 0 )
							{
								SupplierItem newSupplierItem = new SupplierItem
								{
									Code = Code,
									SupplierId = Supplier.DummySupplier.Id,
									UnitOfMeasure = string.Empty
								};

								SupplierItems.Add( newSupplierItem );
							}

							foreach (SupplierItem supplierItem in SupplierItems)
							{
								// Only entries whose Id matches no stored supplier item are
								// created, with the same stamping, audit text and price history as
								// in Create.
								var oldSupplierItem = oldSupplierItems.FirstOrDefault(x => x.Id == supplierItem.Id);
								if (oldSupplierItem == null)
								{
									supplierItem.ItemId             = Id;
									supplierItem.IsActive           = IsActive;
									supplierItem.ItemName           = Name;
									supplierItem.MakerId            = MakerId;
									
									if( supplierItem.Create( out validationMessagesSupplierItem ) != SupplierItem.ValidationResult.Success )
									{
										dbAC.Transaction.Rollback();
										validationMessages.AddRange( validationMessagesSupplierItem );
										return ValidationResult.Error;
									}

									AuditAction = AuditableAction.Create;
									AuditMessage = string.Format( "{0};", StaticProxy.Local.GetString( "Admin", "SupplierItemAuditTrail_Create_Message" ) );

									AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Code_DisplayName" ), supplierItem.Code ) );

									AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Supplier_DisplayName" ), supplierItem.SupplierNameCode ) );

									AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Description_DisplayName" ), supplierItem.Description ) );

									AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Price_DisplayName" ), ( supplierItem.Price.HasValue ? Math.Round( supplierItem.Price.Value, StaticProxy.DecimalPlaces ) : supplierItem.Price ).ConvertToFormatedNumberAtViewPage( "" ) ) );

									AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_UnitOfMeasure_DisplayName" ), supplierItem.UnitOfMeasure ) );

									AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_GeneralLedger_DisplayName" ), supplierItem.GLCodeName ) );

									AuditMessage = string.Format( "{0}{1}", AuditMessage, string.Format( "{0} = [{1}];", StaticProxy.Local.GetString( "Model", "SlSupplierItem_Tax_DisplayName" ), supplierItem.TaxCode ) );

									if( !string.IsNullOrWhiteSpace( AuditMessage ) )
									{
										if( string.IsNullOrWhiteSpace( LastAuditTrailMessage ) )
										{
											LastAuditTrailMessage = AuditMessage;
										}
										else
										{
											LastAuditTrailMessage = string.Format( "{0};{1}", LastAuditTrailMessage, AuditMessage );
										}
									}

									VelneNix.Shared.BusinessLayer.Objects.ShAuditTrail auditTrailObject = new VelneNix.Shared.BusinessLayer.Objects.ShAuditTrail( this, AuditMessage, AuditAction );

									if( IsAuditTrailEnabled && !auditTrailObject.Save() )
									{
										validationMessages.Add( StaticProxy.Local.GetString( "Admin", "SupplierItemAuditTrail_Error_Message" ) );
									}

									if( supplierItem.Price.HasValue )
									{
										SupplierItemPriceAuditTrail auditTrail = new SupplierItemPriceAuditTrail();
										auditTrail.SupplierItemId = supplierItem.Id;
										auditTrail.Date = DateTime.Now;
										auditTrail.Price = supplierItem.Price;
										if( auditTrail.Create( out validationMessagesSupplierItem ) != SupplierItemPriceAuditTrail.ValidationResult.Success )
										{
											dbAC.Transaction.Rollback();
											validationMessages.AddRange( validationMessagesSupplierItem );
											return ValidationResult.Error;
										}
									}
								}
							}
						}  

						// Category links are matched by CategoryId. Example: stored {1, 2} and
						// current {2, 3} updates the link for 2, deletes 1 and inserts 3. The two
						// Where queries are evaluated lazily as their loops run.
						ItemCategoryCollection oldItemCategories = new ItemCategoryCollection( ItemCategoryCollection.Filter.ByItem, Id );
						oldItemCategories.Load();

						var itemCategoriesToUpdate = ItemCategories.Join( oldItemCategories, 
							itemCat1 => itemCat1.CategoryId, 
							itemCat2 => itemCat2.CategoryId ,
							( itemCat1, itemCat2 ) => new { OldCategory = itemCat2, NewCategory = itemCat1 } );

						// ItemCategoryCategoryEqualityComparer decides membership for removal and
						// insertion, while the Join above pairs links by CategoryId directly.
						var itemCategoriesToBeRemoved = oldItemCategories.Where( itemCat => !ItemCategories.Contains( itemCat, new ItemCategoryCategoryEqualityComparer() ) );
						var itemCategoriesToBeInserted = ItemCategories.Where( itemCat => !oldItemCategories.Contains( itemCat, new ItemCategoryCategoryEqualityComparer() ) );

						foreach( var pair in itemCategoriesToUpdate )
						{
							pair.OldCategory.CategoryId = pair.NewCategory.CategoryId;
							pair.OldCategory.Update();
						}

						foreach( var itemCategoryToBeRemoved in itemCategoriesToBeRemoved )
						{
							itemCategoryToBeRemoved.Delete();
						}

						foreach( var itemCategoryToBeInserted in itemCategoriesToBeInserted )
						{
							itemCategoryToBeInserted.ItemId = Id;
							itemCategoryToBeInserted.Save();
						}

						if( Attributes != null )
						foreach( var attribute in Attributes )
						{
							var attr = ( ShSlAttribute ) attribute;

							// Values with Id 0 are inserted and the rest are updated; unlike in
							// Create, ContainerId is not assigned here.
							foreach( var attributeValue in attr.GetValues( false ) )
							{
								var attrValue = ( ShAttributeValue ) attributeValue;

								if( attrValue.Id == 0 )
								{
									attrValue.Save();
								}
								else
								{
									attrValue.Update();
								}
							}
						}

						// The external reference is updated only when it has a positive stored id
						// and already points to this item; a new or unattached reference is left
						// as it is.
						if( ExternalReference != null && externalReferenceId != null && externalReferenceId > 0 && ExternalReference.ObjectId == Id )
						{
							ExternalReference.Update();
						}

						dbAC.Transaction.Commit();

						return ValidationResult.Success;
					}
					catch( Exception ex )
					{
						// As in Create, any exception rolls back the transaction, is logged, and
						// is reported only as the generic edit-error message.
						dbAC.Transaction.Rollback();

						StaticProxy.Logger.Log( ex );

						validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_EditError_Message" ) );
						return ValidationResult.Error;
					}
				}
			}
			catch( Exception ex )
			{
				StaticProxy.Logger.Log( ex );

				validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_EditError_Message" ) );
				return ValidationResult.Error;
			}
		}

		/// <summary>
		///   Archives a Item in the database.
		/// </summary>
		/// <param name="validationMessages">Validation messages from the validation checks.</param>
		/// <returns>ValidationResult.Success or ValidationResult.Error depending on whether or not saving the List was successful.</returns>
		public ValidationResult Archive( out List<string> validationMessages )
		{
			// This method has no outer try, so an exception from the permission or bundle checks
			// reaches the caller.
			validationMessages = new List<string>();

			User user = (User)User.CurrentUser;

			if( ! user.HasDeletePermissionForItem )
			{
				validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_NoPermissions_Message" ) );

				return ValidationResult.NoPermissions;
			}

			//Check conditions to archive
            if( ! ExItem.CanBeArchived( this ) )
			{
				validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_CantBeArchived_Message" ) );
				return ValidationResult.CantBeArchived;
			}

            // The flags are set on this instance before the bundle check, so that check always
            // runs here and always uses the "Archived" suffix; if it fails, the instance stays
            // flagged even though nothing is written.
            IsDeleted   = true;
            IsActive    = false;
            

            if( !IsActive || IsDeleted )
            {
                ItemBundleItemSupplierItemCollection itemBundleItemSupplierItems = new ItemBundleItemSupplierItemCollection( ItemBundleItemSupplierItemCollection.Filter.ByItem, Id );
                if( itemBundleItemSupplierItems.Load() )
                {
                    validationMessages.Add( StaticProxy.Local.GetString( "Admin", string.Format( "Item_Validation{0}_ErrorMessage", ( !IsDeleted ? "NotActive" : "Archived" ) ) ) );
                    return ValidationResult.Error;
                }
            }

            using( var dbAC = DatabaseAccessContext.CreateTransactionContext() )
			{
				try
				{
					// The Archive action is set before the row update so that update runs with it.
					AuditAction = AuditableAction.Archive;

					if( !Update() )
					{
						dbAC.Transaction.Rollback();

						validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_EditError_Message" ) );
						return ValidationResult.Error;
					}

                    // Uses the ByItem filter rather than ByItemValid, and every supplier item
                    // found is deactivated and soft-deleted; the results of these Update calls are
                    // not checked.
                    SupplierItemCollection supplierItems = new SupplierItemCollection( SupplierItemCollection.Filter.ByItem, Id );
                    supplierItems.Load();

                    foreach (SupplierItem supplierItem in supplierItems)
                    {
                        supplierItem.IsActive = false;
                        supplierItem.IsDeleted = true;
                        supplierItem.Update();
                    }

					dbAC.Transaction.Commit();

					return ValidationResult.Success;
				}
				catch( Exception ex )
				{
					// Rolls back, logs, and returns the same edit-error message as Update.
					dbAC.Transaction.Rollback();

					StaticProxy.Logger.Log( ex );

					validationMessages.Add( StaticProxy.Local.GetString( "Admin", "Item_EditError_Message" ) );
					return ValidationResult.Error;
				}
			}
			
		}

		/// <summary>
		/// Loads data of the entity from the storage with specified key value.
		/// </summary>
		/// <returns>Whether load operation was successful or not.</returns>
		public override bool Load()
		{
			// A non-zero id always wins: the key load runs and any filter or args are ignored.
			if( id != 0 )
			{
				return base.Load();
			}

			switch ( filter )
			{
				case Filter.ByName:
				{
					// Each case checks that args holds exactly the number of values its lookup
					// needs and throws a plain Exception otherwise.
					if( args.Length != 1 )
					{
						throw new Exception( "Wrong number of parameters!" );
					}

					return Load( Item.BY_NAME_FILTER, new KeyValuePair<string, object>( FILTER_NAME, args[ 0 ] ) );
				}

				case Filter.ByCode:
				{
					if( args.Length != 1 )
					{
						throw new Exception( "Wrong number of parameters!" );
					}

					return Load( Item.BY_CODE_FILTER, new KeyValuePair<string, object>( FILTER_CODE, args[ 0 ] ) );
				}

				case Filter.ByNameMaker:
				{
					if( args.Length != 2 )
					{
						throw new Exception( "Wrong number of parameters!" );
					}

					// Name and maker are sent as two parameters; the maker can be null because
					// Create and Update pass the nullable MakerId.
					return Load( Item.BY_NAMEMAKER_FILTER, new KeyValuePair<string, object>( FILTER_NAME, args[ 0 ] ), new KeyValuePair<string, object>( FILTER_MAKER, args[ 1 ] ) );
				}
						
				case Filter.ByGuid:
                {
					if( args.Length != 1 )
                    {
                        throw new Exception( "Wrong number of parameters!" );
                    }

					// Builds the one-entry key list and passes it as an array, which has the same
					// effect as passing the single pair directly.
					List<KeyValuePair<string, object>> keys = new List<KeyValuePair<string, object>>();
					keys.Add( new KeyValuePair<string, object>( FILTER_GUID, args[ 0 ] ) );

					return Load( Item.BY_GUID, keys.ToArray() );
				}

				case Filter.ByExternalReference:
				{
					// Needs three arguments in order: integration type, external reference id and
					// external foreign key; the entity type is fixed to EntityType.Item.
					if( args.Length != 3 )
					{
						throw new Exception( "Wrong number of parameters!" );
					}
					return Load( BY_EXTERNAL_REFERENCE_FILTER, new KeyValuePair<string, object>( FILTER_INTEGRATION_TYPE, args[ 0 ] ), new KeyValuePair<string, object>( FILTER_ENTITY_OBJECT_TYPE, EntityType.Item ), new KeyValuePair<string, object>( FILTER_EXTERNAL_REFERENCE_ID, args[ 1 ] ), new KeyValuePair<string, object>( FILTER_BY_EXTERNAL_FOREIGN_KEY, args[ 2 ] ) );
				}
			}

			// Reached only for a Filter value that no case handles, and reports that nothing was
			// loaded.
			return false;
		}

		/// <summary>
		/// Checks if the user has permissions to update the entity.
		/// </summary>
		/// <returns>Whether Save can be called or not.</returns>
		public override bool CanUpdate()
		{
			// System users pass without the item permission; the cast gives null if the current
			// user is not a User, and the next line then throws.
			User user = User.CurrentUser as User;
			return user.IsSystem || user.HasEditPermissionForItem;
		}

		/// <summary>
		/// Checks if the user has permissions to delete the entity.
		/// </summary>
		/// <returns>Whether Delete can be called or not.</returns>
		public override bool CanDelete()
		{
			// As in CanUpdate, a system user is always allowed, and other users need the item
			// delete permission.
			User user = User.CurrentUser as User;
			return user.IsSystem || user.HasDeletePermissionForItem;
		}

		/// <summary>
		/// Checks if the user has permissions to insert an entity.
		/// </summary>
		/// <returns>Whether Save can be called or not.</returns>
		public override bool CanInsert()
		{
			// As in CanUpdate, a system user is always allowed, and other users need the item add
			// permission.
			User user = User.CurrentUser as User;
			return user.IsSystem || user.HasAddPermissionForItem;
		}

		#endregion

		/// <summary>
		/// Filtering options to load the object.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// ByName is the first value, so it is the default of the filter field when no filter
			/// was given.
			/// </summary>
			ByName,
			ByCode,
			ByNameMaker,
			ByGuid,
			ByExternalReference
		}

		/// <summary>
		///   A list of possible validation results.
		/// </summary>
		public enum ValidationResult
		{
			/// <summary>
			/// Values returned by this class are NoPermissions, NameMakerNotUnique, CantBeArchived,
			/// Error and Success.
			/// </summary>
			NoPermissions,
			CodeNotUnique,
			CantBeArchived,
			Error,
			Success,
			NameNotunique,
            NameMakerNotUnique,
            ByGuidAndCompanyGuid,
            NoSupplierItem
        }

        public ShAttributeContainerDefinition ContainerDefinition {
            // Looked up from the attribute manager on every access, keyed by the runtime full type
            // name, and never cached.
            get => StaticProxy.AttributeManager.ContainerManager.GetContainerByType( this.GetType().FullName );
        }

        /// <summary>
        ///   Gets the Attributes.
        /// </summary>
        public ShAttributeCollection Attributes {
            get {
                // Stays null while the container definition is inactive, which is why Create,
                // Update and LoadAttributes check for null; once built, the collection is kept for
                // the life of the instance.
                if (this.attributes == null && ContainerDefinition.IsActive)
                {
                    this.attributes = new ShAttributeCollection(this, default( int? ));
                }

                return this.attributes;
            }
        }


        public void LoadAttributes( bool loadValues = false ) {
			// Does nothing when Attributes is null; otherwise passes loadValues on to the
			// collection's Load.
			if( this.Attributes != null ) {
                this.Attributes.Load( loadValues );
            }
		}
	}
}
