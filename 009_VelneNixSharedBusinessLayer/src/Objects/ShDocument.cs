namespace VelneNix.Shared.BusinessLayer.Objects
{
	#region Usings

	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	using VelneNix.Shared.BusinessLayer.DAL;
	using VelneNix.Shared.BusinessLayer.Entities.Base;
	using VelneNix.Shared.BusinessLayer.Interfaces;

	#endregion

	/// <summary>
	/// Represents a Document.
	/// </summary>
	[Table("shared.Document")]
	public class ShDocument : ShAuditBase, ISinglePrimaryKeyEntity, IDocument
	{
		#region Fields

		/// <summary>
		/// The identifier.
		/// </summary>
		[Key]
		[Column("Id")]
		private int id;

		/// <summary>
		/// The name.
		/// </summary>
		[Column("Name")]
		private string name;

		/// <summary>
		/// The document size.
		/// </summary>
		[Column("Size")]
		private int size;

		/// <summary>
		/// The object.
		/// </summary>
		[Column("Object")]
		private int obj;

		/// <summary>
		/// The object identifier.
		/// </summary>
		[Column("ObjectId")]
		private int? objectid;

		/// <summary>
		/// Check if is this document is archived.
		/// </summary>
		[Column("IsArchived")]
		private bool isArchived;

		/// <summary>
		/// Check if is this document is attached to a System entity.
		/// </summary>
		[Column("IsAttached")]
		private bool isAttached;

		/// <summary>
		/// The filter
		/// </summary>
		private Filter filter;

		/// <summary>
		/// The arguments
		/// </summary>
		private object[] args;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public int Id
		{
			// Read-only here; within this class the identifier is set only by the int constructor.
			get { return this.id; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets or sets the Object.
		/// </summary>
		/// <value>The Object.</value>
		public int Object
		{
			get { return this.obj; }
			set { this.obj = value; }
		}

		/// <summary>
		/// Gets or sets the object identifier.
		/// </summary>
		/// <value>The object identifier.</value>
		public int? ObjectId
		{
			// Nullable, so a document can exist without a linked record identifier, and callers
			// must handle null.
			get { return this.objectid; }
			set { this.objectid = value; }
		}

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>
		/// The size.
		/// </value>
		public int Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is archived.
		/// </summary>
		/// <value><c>true</c> if this instance is archived; otherwise, <c>false</c>.</value>
		public bool IsArchived
		{
			get { return this.isArchived; }
			set { this.isArchived = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is attached.
		/// </summary>
		/// <value><c>true</c> if this instance is attached; otherwise, <c>false</c>.</value>
		public bool IsAttached
		{
			get { return this.isAttached; }
			set { this.isAttached = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ShDocument"/> class.
		/// </summary>
		public ShDocument()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShDocument"/> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		public ShDocument(int id)
		{
			this.id = id;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Checks if the object can update.
		/// </summary>
		/// <returns><c>true</c> if this instance can be updated; otherwise, <c>false</c>.</returns>
		public override bool CanUpdate()
		{
			// Always true, so no permission rule at this level stops a document being updated,
			// deleted or inserted.
			return true;
		}

		/// <summary>
		/// Check if it can delete.
		/// </summary>
		/// <returns><c>true</c> if this instance can be deleted; otherwise, <c>false</c>.</returns>
		public override bool CanDelete()
		{
			return true;
		}

		/// <summary>
		/// Checks if it can be inserted.
		/// </summary>
		/// <returns><c>true</c> if this instance can be added; otherwise, <c>false</c>.</returns>
		public override bool CanInsert()
		{
			return true;
		}

		/// <summary>
		/// Creates this instance.
		/// </summary>
		/// <param name="validationMessages">The validation messages.</param>
		/// <returns>ValidationResult.</returns>
		public ValidationResult Create(out List<string> validationMessages)
		{
			// The list is created before any work, so callers always get a non-null list, which is
			// empty on success.
			validationMessages = new List<string>();

			// Save runs inside a transaction context, so any writes it made are discarded by the
			// rollback on a false return or an exception.
			using (var dbContext = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					if (!this.Save())
					{
						// The same localized message is used for a false Save and for an
						// exception, so the caller cannot tell them apart; the exception itself
						// only reaches the log.
						validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_AddError_Message"));
						dbContext.Transaction.Rollback();
						return ValidationResult.Error;
					}

					// Commit happens only after Save has returned true.
					dbContext.Transaction.Commit();
				}
				catch (Exception ex)
				{
					dbContext.Transaction.Rollback();
					StaticProxy.Logger.Log(ex);
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_AddError_Message"));
					return ValidationResult.Error;
				}
			}

			// Reached only when the commit ran without throwing.
			return ValidationResult.Success;
		}

		/// <summary>
		/// Updates this instance.
		/// </summary>
		/// <param name="validationMessages">The validation messages.</param>
		/// <returns>ValidationResult.</returns>
		public ValidationResult Update(out List<string> validationMessages)
		{
			validationMessages = new List<string>();

			if (!this.Exists)
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_NoExists_Message"));
			}

			using (var dbContext = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// This calls the parameterless base Update that returns a bool, not this
					// method, because the signatures differ.
					if (!this.Update())
					{
						dbContext.Transaction.Rollback();
						validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_EditError_Message"));
						return ValidationResult.Error;
					}

					dbContext.Transaction.Commit();
				}
				catch (Exception ex)
				{
					dbContext.Transaction.Rollback();
					StaticProxy.Logger.Log(ex);
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_EditError_Message"));
					return ValidationResult.Error;
				}
			}

			return ValidationResult.Success;
		}

		#endregion

		#region Nested Types

		/// <summary>
		/// Filters.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// The by external reference.
			/// </summary>
			ByExternalReference
		}

		/// <summary>
		/// Validation results.
		/// </summary>
		public enum ValidationResult
		{
			/// <summary>
			/// The no permissions.
			/// </summary>
			NoPermissions,

			/// <summary>
			/// The already exist.
			/// </summary>
			AlreadyExist,

			/// <summary>
			/// The error.
			/// </summary>
			Error,

			/// <summary>
			/// The success.
			/// </summary>
			Success
		}

		#endregion
	}
}
