/*
 * Exposes an ItemAccount business object to the service layer: each property reads or writes the
 * wrapped Target, and the tree members (parent, children, path) convert between ItemAccount and
 * SlItemAccount through the implicit operators. Create, Update and Archive pass through to Target,
 * raise the base class notification only on success, and map the result code into this class's
 * ValidationResult by name. A static, lazily filled flag records whether any valid item account
 * has IsOperatorAvailable set. Every successful save through this class clears that flag, so the
 * next read reloads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects {

/// <summary>
/// Wrapper service layer for VelneNix.Enterprise.BusinessLayer.Objects.ItemAccount
/// </summary>
	public class SlItemAccount : SlAuditBase<ItemAccount>, IHierarchical<SlItemAccount>  {
		// Primitive operational filter enumerator
		public enum Filter {
			ByName,
			ByDefault
		}

		/// <summary>
		/// Validation results enumerator
		/// </summary>
		public enum ValidationResult {
			NoPermission,
			NameNotUnique,
			Error,
			Success,
			NoDefaultItemAccount,
			ItemAccountIsMaster
		}

		// Operation result enumerator
		public enum Error {
			None,
			Exception,
			ItemAccountDoesNotExist
		}

		/// <summary>
		/// Shared by all instances: null means not yet computed, or cleared by a successful Create,
		/// Update or Archive here; otherwise it holds the last computed answer.
		/// </summary>
		static bool? atLeastOneOperatorExists;

		public int Id { get { return Target.Id; } }

		[System.ComponentModel.DataAnnotations.Required]
		[System.ComponentModel.DataAnnotations.StringLength(250)]
		public string Name { set { Target.Name = value; } get { return Target.Name; } }

		[System.ComponentModel.DataAnnotations.StringLength(500)]
		public string Description { set { Target.Description = value; } get { return Target.Description; } }

		public bool IsActive { set { Target.IsActive = value; } get { return Target.IsActive; } }

		public bool IsDelete { set { Target.IsDelete = value; } get { return Target.IsDelete; } }

		public int? GeneralLedgerId { set { Target.GeneralLedgerId = value; } get { return Target.GeneralLedgerId; } }

		public bool IsDefault { set { Target.IsDefault = value; } get { return Target.IsDefault; } }

		public bool IsIdentifierRequired { set { Target.IsIdentifierRequired = value; } get { return Target.IsIdentifierRequired; } }

		public bool IsOwnerAvailable { set { Target.IsOwnerAvailable = value; } get { return Target.IsOwnerAvailable; } }

		public bool IsOperatorAvailable { set { Target.IsOperatorAvailable = value; } get { return Target.IsOperatorAvailable; } }

		public bool IsServiceDateRequired { set { Target.IsServiceDateRequired = value; } get { return Target.IsServiceDateRequired; } }

		public bool IsExpirationDateRequired { set { Target.IsExpirationDateRequired = value; } get { return Target.IsExpirationDateRequired; } }

		public string ParentItemAccountName { set { Target.ParentItemAccountName = value; } get { return Target.ParentItemAccountName; } }

		public int Level { get { return Target.Level; } }

		public string NameWithLevelIndentation { get {
			string indentatedName = Target.Name;

			// Adds one dash group per level: the first adds "--- " with a trailing space, later
			// ones add "---". For Level 2 and Name "A" the result is "------ A"; Level 0 or less
			// returns Name unchanged.
			for (int i = 0; i < this.Level; i++) {
				if (i == 0) {
					indentatedName = "--- " + indentatedName;
				}
				else {
					indentatedName = "---" + indentatedName;
				}
			}

			return indentatedName;
		} }

		public string GLCodeName { set { Target.GLCodeName = value; } get { return Target.GLCodeName; } }

		public static bool AtLeastOneOperatorExists {
			get {
				if (!atLeastOneOperatorExists.HasValue) {
					// Item accounts are loaded only on the first read after a reset, and a null
					// collection counts as no operator.
					var itemAccounts = SlItemAccountCollection.Load(new SlObjectCollectionDescriptor(), SlItemAccountCollection.Filter.AllValid);

					if (itemAccounts != null && itemAccounts.Where(ia => ia.IsOperatorAvailable).Count() > 0) {
						atLeastOneOperatorExists = true;
					}
					else {
						atLeastOneOperatorExists = false;
					}
				}

				return atLeastOneOperatorExists.Value;
			}
		}

		public SlItemAccount() { }

		public SlItemAccount(int id) : base(id) { }

		public SlItemAccount(ItemAccount itemAccount) : base(itemAccount) { }

		public SlItemAccount(SlItemAccount.Filter filter, params object[] args) {
			// The filter is converted by numeric value, not by name, so each member's position
			// here decides which ItemAccount.Filter is used; args are handed on unchanged.
			targetEntity = new ItemAccount((ItemAccount.Filter)filter, args);
		}

		#region implicit Operators
		public static implicit operator ItemAccount(SlItemAccount slObject) {
			// Null maps to null in both directions, and converting a business object creates a new
			// wrapper on each conversion.
			return slObject == null ? null : slObject.Target;
		}

		public static implicit operator SlItemAccount(ItemAccount blObject) {
			return blObject == null ? null : new SlItemAccount(blObject);
		}
		#endregion implicit Operators

		public ValidationResult Create(out List<string> validationMessages) {
			var validationCode = Target.Create(out validationMessages);

			// Notification and the cache reset happen only when the business code's numeric value
			// equals this enum's Success (3); the returned code is then mapped by member name
			// instead.
			if (validationCode == (ItemAccount.ValidationResult)ValidationResult.Success) {
				NotifyOnCreate();
				// A save may change IsOperatorAvailable, so the shared flag is cleared for
				// recomputation on the next read.
				atLeastOneOperatorExists = null;
			}

			return EnumMap.ByName<ValidationResult>(validationCode);
		}

		public ValidationResult Update(out List<string> validationMessages) {
			var validationCode = Target.Update(out validationMessages);

			if (validationCode == (ItemAccount.ValidationResult)ValidationResult.Success) {
				NotifyOnUpdate();
				atLeastOneOperatorExists = null;
			}

			return EnumMap.ByName<ValidationResult>(validationCode);
		}

		public ValidationResult Archive(out List<string> validationMessages) {
			var validationCode = Target.Archive(out validationMessages);

			if (validationCode == (ItemAccount.ValidationResult)ValidationResult.Success) {
				NotifyOnArchive();
				atLeastOneOperatorExists = null;
			}

			return EnumMap.ByName<ValidationResult>(validationCode);
		}

		public void AddChild(SlItemAccount child) {
			Target.AddChild(child);
		}

		public void AddChildren(IEnumerable<SlItemAccount> children) {
			// Each wrapper is unwrapped through the implicit operator before the array is handed
			// to Target; a null sequence throws from ToArray.
			Target.AddChildren(Array.ConvertAll(children.ToArray(), delegate(SlItemAccount child) { return (ItemAccount)child; }));
		}

		/// <summary>
		/// Each read builds a fresh array of new wrappers around Target's children; Path uses the
		/// same conversion.
		/// </summary>
		public IEnumerable<SlItemAccount> Children { get { return Array.ConvertAll(Target.Children.ToArray(), delegate(ItemAccount child) { return (SlItemAccount)child; }); } }

		public bool HasChildren { get { return Target.HasChildren; } }

		public bool IsLeaf { get { return Target.IsLeaf; } }

		public bool IsRoot { get { return Target.IsRoot; } }

		public SlItemAccount Parent { get { return (SlItemAccount)Target.Parent; } }

		public int? ParentId { set { Target.ParentId = value; } get { return Target.ParentId; } }

		public IEnumerable<SlItemAccount> Path { get { return Array.ConvertAll(Target.Path.ToArray(), delegate(ItemAccount node) { return (SlItemAccount)node; }); } }

		public int? MasterItemAccountId { set { Target.MasterItemAccountId = value; } get { return Target.MasterItemAccountId; } }

		public ItemAccount MasterItemAccount { get { return Target.MasterItemAccount; } }
	}
}
