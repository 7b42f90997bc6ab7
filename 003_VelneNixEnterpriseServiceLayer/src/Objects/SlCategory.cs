/*
 * Wraps a business-layer Category in a service-layer object that reads and writes the entity's
 * fields through Target and converts to and from the entity implicitly. It also reaches the
 * entity's item collection and its tree links, re-wrapping every returned Category as an
 * SlCategory. Create, Update and Archive pass straight to the entity and convert its result enum.
 * A base notification is raised only when the entity reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Data.Common;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlCategory : SlAuditBase<Category>, IHierarchical<SlCategory>
	{
		/// <summary>
		/// The numeric values must match Category.Filter member for member, because the filter
		/// constructor passes them on with a plain cast.
		/// </summary>
		public enum Filter
		{
			Single = 0,
			ByCode = 1,
			ByName = 2,
			ByIsRoot = 3,
			ByGuid = 4
		}

		public enum Error
		{
			None = 0,
			Exception = 1,
			CategoryDoesNotExist = 2
		}

		public enum ValidationResult
		{
			NoPermission = 0,
			CodeNotUnique = 1,
			Error = 2,
			Success = 3
		}


		[CustomFieldSelectorExportColumn("CustomField_Category_ExportId")]
		public int Id => Target.Id;

		[Required]
		[StringLength(50)]
		[CustomFieldSelectorExportColumn("CustomField_Category_ExportCode")]
		public string Code
		{
			get { return Target.Code; }
			set { Target.Code = value ; }
		}

		[Required]
		[StringLength(250)]
        [CustomFieldSelectorExportColumn("CustomField_Category_ExportName")]
		public string Name
		{
			get { return Target.Name; }
			set { Target.Name = value ; }
		}

		[StringLength(500)]
        [CustomFieldSelectorExportColumn("CustomField_Category_ExportDescription")]
		public string Description
		{
			get { return Target.Description; }
			set { Target.Description = value ; }
		}

		public int? TemplateId
		{
			get { return Target.TemplateId; }
			set { Target.TemplateId = value ; }
		}

        public int? ItemTemplateId
        {
            get { return Target.ItemTemplateId; }
            set { Target.ItemTemplateId = value; }
        }

		public bool IsActive
		{
			get { return Target.IsActive; }
			set { Target.IsActive = value ; }
		}

		public bool IsDeleted
		{
			get { return Target.IsDeleted; }
			set { Target.IsDeleted = value ; }
		}

		public bool IsRootCategory
		{
			get { return Target.IsRootCategory; }
			set { Target.IsRootCategory = value ; }
		}

		public string ParentCategoryCode
		{
			get { return Target.ParentCategoryCode; }
		}

		public string ParentCategoryName
		{
			get { return Target.ParentCategoryName; }
			set { Target.ParentCategoryName = value ; }
		}

		public int Level
		{
			get { return Target.Level; }
		}

		/// <summary>
		/// Adds one dash group per Level, and only the innermost group carries a trailing space.
		/// For example, Level 2 with Name "Tools" gives "--- Tools" and then "------ Tools". A
		/// Level of zero or less returns Name unchanged.
		/// </summary>
		public string NameWithLevelIndentation
		{
			get
			{
				var name = Target.Name ;
				for (int i = 0; i < Level; i++)
				{
					if (i == 0)
						name = "--- " + name ;
					else
						name = "---" + name ;
				}

				return name ;
			}
		}

		/// <summary>
		/// Returns null for an entity with Id 0, and also when reload is requested but Items.Load()
		/// returns false. Without reload the current in-memory Items are wrapped as they are.
		/// </summary>
		public IEnumerable<SlItem> GetItems(bool reload = false)
		{
			if (Target.Id != 0)
			{
				if (reload)
				{
					if (Target.Items.Load())
						return SlItemCollection.FillList(Target.Items) ;
				}
				else
					return SlItemCollection.FillList(Target.Items) ;
			}

		    return null;
		}

		/// <summary>
		/// Creates the item collection on first use, so this can be called on an entity whose Items
		/// is still null.
		/// </summary>
		public void AddItem(SlItem item)
		{
			if (Target.Items == null)
				Target.Items = new ItemCollection() ;

			Target.Items.Add(item) ;
		}

		/// <summary>
		/// clear empties only an existing collection, since a newly created one is already empty.
		/// The items argument is materialised with ToArray, so a null sequence throws before
		/// anything is added.
		/// </summary>
		public void AddItems(IEnumerable<SlItem> items, bool clear = false)
		{
			if (Target.Items == null)
				Target.Items = new ItemCollection() ;
			else if (clear)
				Target.Items.Clear() ;

			Array.ForEach(items.ToArray(), item => Target.Items.Add(item)) ;
		}

        public Guid Guid => Target.Guid ;

        /// <summary>
        /// Goes through the implicit conversion below, so a null root stays null and any other root
        /// comes back as a new wrapper.
        /// </summary>
        public static SlCategory RootCategory => Category.RootCategory ;



		public SlCategory() : base()
		{
		}

		public SlCategory(int id): base(id)
		{
		}

		public SlCategory(Category category) : base(category)
		{
		}

		/// <summary>
		/// Casts the service-layer filter to Category.Filter by its numeric value and forwards args
		/// unchanged to the entity constructor.
		/// </summary>
		public SlCategory(Filter filter, params object[] args)
        {
			this.targetEntity = new Category((Category.Filter)filter, args) ;
		}

		public SlCategory(Guid guid)
		{
			this.targetEntity = new Category(guid) ;
		}

        public SlCategory(Guid guid, Guid companyGuid)
        {
            this.targetEntity = new Category(guid, companyGuid);
        }



		/// <summary>
		/// The object cast keeps the null check on reference equality. A null wrapper converts to
		/// null and never to an empty entity.
		/// </summary>
		public static implicit operator Category(SlCategory slObject)
		{
            if ((object)slObject == null)
                return null;

            return slObject.Target ;
        }

		/// <summary>
		/// Each conversion builds a new wrapper, so converting the same entity twice gives two
		/// distinct SlCategory references.
		/// </summary>
		public static implicit operator SlCategory(Category blObject)
		{
            if ((object)blObject == null)
                return null;

            return new SlCategory(blObject) ;
        }



		/// <summary>
		/// The success check compares the entity's result with a cast of SlCategory's Success (3),
		/// so Category's Success must have the same number. The value returned is converted
		/// separately with EnumMap.ByName. NotifyOnCreate runs only after success.
		/// </summary>
		public SlCategory.ValidationResult Create(out List<string> validationMessages)
		{
            var validationResult = Target.Create(out validationMessages) ;

			if (validationResult == (Category.ValidationResult)SlCategory.ValidationResult.Success)
                base.NotifyOnCreate();

            return EnumMap.ByName<ValidationResult>(validationResult);
		}

        public SlCategory.ValidationResult Update(out List<string> validationMessages)
        {
            var validationResult = Target.Update(out validationMessages) ;

            if (validationResult == (Category.ValidationResult)SlCategory.ValidationResult.Success)
                base.NotifyOnUpdate();

            return EnumMap.ByName<ValidationResult>(validationResult);
        }

        public SlCategory.ValidationResult Archive(out List<string> validationMessages)
        {
            var validationResult = Target.Archive(out validationMessages) ;

            if (validationResult == (Category.ValidationResult)SlCategory.ValidationResult.Success)
                base.NotifyOnArchive();

            return EnumMap.ByName<ValidationResult>(validationResult);
        }



		public void AddChild(SlCategory child)
		{
			Target.AddChild(child) ;
		}

		/// <summary>
		/// Each child is converted to Category through the implicit operator before the whole array
		/// goes to the entity.
		/// </summary>
		public void AddChildren(IEnumerable<SlCategory> children)
		{
			Target.AddChildren(Array.ConvertAll(children.ToArray(), child => (Category)child)) ;
		}

		/// <summary>
		/// Returns an array built when the getter is read, with one new wrapper per child. Later
		/// changes to the entity's children do not show up in a sequence that was already returned.
		/// </summary>
		public IEnumerable<SlCategory> Children
		{
			get
			{
				return (Array.ConvertAll(
					Target.Children.ToArray(), 
					child => (SlCategory)child
				));
			}
		}

		public bool HasChildren => Target.HasChildren ;

		public bool IsLeaf => Target.IsLeaf ;

		public bool IsRoot => Target.IsRoot ;

		public SlCategory Parent => Target.Parent ;

		public int? ParentId
		{
			get { return Target.ParentId ; }
			set { Target.ParentId = value ; }
		}

		/// <summary>
		/// Built the same way as Children: a wrapped array copy of the entity's Path, taken at the
		/// time of the call.
		/// </summary>
		public IEnumerable<SlCategory> Path
		{
			get
			{
				return (Array.ConvertAll(
					Target.Path.ToArray(), 
					node => (SlCategory)node
				));
			}
		}
	}
}
