/*
 * Wraps a business-layer invoice without a purchase order (Target) so the service layer can read,
 * edit, save and route it through approval. Nearly every property passes straight through to
 * Target, and the status and integration enums are cast by number between this class's enums and
 * the business ones. The collection getters return null for an invoice with Id 0 and otherwise
 * turn Target's collections into service-layer lists, optionally reloading them first. Approve and
 * Reject change Target's state first and notify only on success, while ForwardForApproval sends
 * its e-mail first and records the forward only if that send succeeds. Implicit conversions let
 * callers pass either the wrapper or the business object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Email;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Email;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BusinessInvoice = VelneNix.Enterprise.BusinessLayer.Objects.Invoice;
using BusinessInvoiceItem = VelneNix.Enterprise.BusinessLayer.Objects.InvoiceItemWithoutPO;
using BusinessInvoiceWithoutPO = VelneNix.Enterprise.BusinessLayer.Objects.InvoiceWithoutPO;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Target and targetEntity come from SlIntegrationBase; the constructors either hand the base
	/// an id or business object, or set targetEntity themselves.
	/// </summary>
	public class SlInvoiceWithoutPO : SlIntegrationBase<BusinessInvoiceWithoutPO>, ISinglePrimaryKeyEntity, IAttributeContainer
	{
		/// <summary>
		/// Composite format strings: the view URL takes two arguments ({0}, {1}), so callers must
		/// pass them to string.Format in that order.
		/// </summary>
		public const string INVOICE_VIEW_URL = "{0}/Invoice/View/{1}";
		/// <summary>
		/// Takes three arguments ({0}, {1}, {2}); passing fewer makes string.Format throw a
		/// FormatException.
		/// </summary>
		public const string INVOICE_QUICK_APPROVE_URL = "{0}/Login/ActionLogin/{1}/1/{2}";

		#region Public properties

		/// <summary>
		/// Id 0 is what the Get methods below treat as an invoice with nothing to load, returning
		/// null for it.
		/// </summary>
		public int Id
		{
			get => Target.Id;
			set => Target.Id = value;
		}

		/// <summary>
		/// Read-only here: there is no setter, so the path can't be changed through this wrapper.
		/// </summary>
		public string FilePath => Target.FilePath;

		[Required]
		public int CurrencyId
		{
			get => Target.CurrencyId;
			set => Target.CurrencyId = value;
		}

		[Required]
		public string Number
		{
			get => Target.Number;
			set => Target.Number = value;
		}

		[Required]
		[DisplayName("Invoice Date")]
		public DateTime Date
		{
			get => Target.Date;
			set => Target.Date = value;
		}

		public decimal Total
		{
			get => Target.Total;
			set => Target.Total = value;
		}

		public decimal Tax
		{
			get => Target.Tax;
			set => Target.Tax = value;
		}

		/// <summary>
		/// Read-only: GrossTotal can't be assigned through this wrapper, unlike Total and Tax.
		/// </summary>
		public decimal GrossTotal => Target.GrossTotal;

		/// <summary>
		/// With ConvertEmptyStringToNull = false, model binding keeps a blank Terms value as ""
		/// instead of turning it into null.
		/// </summary>
		[DisplayFormat(ConvertEmptyStringToNull = false)]
		public string Terms
		{
			get => Target.Terms;
			set => Target.Terms = value;
		}

		[Required]
		public string SupplierName
		{
			get => Target.SupplierName;
			set => Target.SupplierName = value;
		}

		[DisplayName("Receipt Date")]
		public DateTime? ReceiptDate
		{
			get => Target.ReceiptDate;
			set => Target.ReceiptDate = value;
		}

		[DisplayName("Due Date")]
		public DateTime? DueDate
		{
			get => Target.DueDate;
			set => Target.DueDate = value;
		}

		public DateTime? PostingDate
		{
			get => Target.PostingDate;
			set => Target.PostingDate = value;
		}

		/// <summary>
		/// The cast is by numeric value, so Rejected = 3 here becomes whatever business
		/// StatusApproval member has the value 3; the two enums must keep matching numbers.
		/// </summary>
		public StatusApproval ApprovalStatus
		{
			get => (StatusApproval)Target.ApprovalStatus;
			set => Target.ApprovalStatus = (BusinessInvoice.StatusApproval)value;
		}

		/// <summary>
		/// Cast by number in both directions, like ApprovalStatus: Posted = 2 maps to the business
		/// member with value 2.
		/// </summary>
		public StatusPosted PostedStatus
		{
			get => (StatusPosted)Target.PostedStatus;
			set => Target.PostedStatus = (BusinessInvoice.StatusPosted)value;
		}

		public bool IsDeleted
		{
			get => Target.IsDeleted;
			set => Target.IsDeleted = value;
		}

		public int? SupplierId
		{
			get => Target.SupplierId;
			set => Target.SupplierId = value;
		}

		public bool ExportedToSage
		{
			get => Target.ExportedToSage;
			set => Target.ExportedToSage = value;
		}

		public decimal? TaxOverride
		{
			get => Target.TaxOverride;
			set => Target.TaxOverride = value;
		}

		public DateTime? SageExportDate
		{
			get => Target.SageExportDate;
			set => Target.SageExportDate = value;
		}

		public bool Exported
		{
			get => Target.Exported;
			set => Target.Exported = value;
		}

		public DateTime? ExportedDate
		{
			get => Target.ExportedDate;
			set => Target.ExportedDate = value;
		}

		public int? CompanyId
		{
			get => Target.CompanyId;
			set => Target.CompanyId = value;
		}

		public string CompanyName
		{
			get => Target.CompanyName;
			set => Target.CompanyName = value;
		}

		public string CompanyCode
		{
			get => Target.CompanyCode;
			set => Target.CompanyCode = value;
		}

		public string ExtensionData
		{
			get => Target.ExtensionData;
			set => Target.ExtensionData = value;
		}

		public string CurrencySymbol
		{
			get => Target.CurrencySymbol;
			set => Target.CurrencySymbol = value;
		}

		public string Notes
		{
			get => Target.Notes;
			set => Target.Notes = value;
		}

		/// <summary>
		/// Validation rejects a JobCostCode longer than 50 characters; the setter itself doesn't
		/// enforce it.
		/// </summary>
		[StringLength(50)]
		public string JobCostCode
		{
			get => Target.JobCostCode;
			set => Target.JobCostCode = value;
		}

		public int? AuthorizedBy
		{
			get => Target.AuthorizedBy;
			set => Target.AuthorizedBy = value;
		}

		public int? ForwardedTo
		{
			get => Target.ForwardedTo;
			set => Target.ForwardedTo = value;
		}

		public int? RejectedBy
		{
			get => Target.RejectedBy;
			set => Target.RejectedBy = value;
		}

		public int? PostedBy
		{
			get => Target.PostedBy;
			set => Target.PostedBy = value;
		}

		public string AuthorizedByFullName
		{
			get => Target.AuthorizedByFullName;
			set => Target.AuthorizedByFullName = value;
		}

		public string ForwardedToFullName
		{
			get => Target.ForwardedToFullName;
			set => Target.ForwardedToFullName = value;
		}

		public string RejectedByFullName
		{
			get => Target.RejectedByFullName;
			set => Target.RejectedByFullName = value;
		}

		public string PostedByFullName
		{
			get => Target.PostedByFullName;
			set => Target.PostedByFullName = value;
		}

		public int? TermId
		{
			get => Target.TermId;
			set => Target.TermId = value;
		}

		public DateTime? AuthorizedDate
		{
			get => Target.AuthorizedDate;
			set => Target.AuthorizedDate = value;
		}

		public DateTime? ForwardedDate
		{
			get => Target.ForwardedDate;
			set => Target.ForwardedDate = value;
		}

		public DateTime? RejectedDate
		{
			get => Target.RejectedDate;
			set => Target.RejectedDate = value;
		}
		
		public string AuthorizedByEmail
		{
			get => Target.AuthorizedByEmail;
			set => Target.AuthorizedByEmail = value;
		}
		
		public string PostedByEmail
		{
			get => Target.PostedByEmail;
			set => Target.PostedByEmail = value;
		}

		public string ForwardedToEmail
		{
			get => Target.ForwardedToEmail;
			set => Target.ForwardedToEmail = value;
		}

		public string RejectedByEmail
		{
			get => Target.RejectedByEmail;
			set => Target.RejectedByEmail = value;
		}
		
		public string CreatedByEmail
		{
			get => Target.CreatedByEmail;
			set => Target.CreatedByEmail = value;
		}

		public string CreatedByFullName
		{
			get => Target.CreatedByFullName;
			set => Target.CreatedByFullName = value;
		}

		/// <summary>
		/// Period reads and writes Target.TwinfieldPeriod, a differently named field, so searches
		/// for Period on the business object will not find it.
		/// </summary>
		public DateTime? Period
		{
			get => Target.TwinfieldPeriod;
			set => Target.TwinfieldPeriod = value;
		}

		/// <summary>
		/// Same numeric cast as the status enums: Unpost = 2 maps to business value 2.
		/// </summary>
		public IntegrationActions IntegrationAction
		{
			get => (IntegrationActions)Target.IntegrationAction;
			set => Target.IntegrationAction = (BusinessInvoice.IntegrationActions)value;
		}

		public Guid Guid
		{
			get => Target.Guid;
			set => Target.Guid = value;
		}

		public bool NonPOInvoice
		{
			get => Target.NonPOInvoice;
			set => Target.NonPOInvoice = value;
		}

		public bool IgnoreCanLoadPermissions
		{
			get => Target.IgnoreCanLoadPermissions;
			set => Target.IgnoreCanLoadPermissions = value;
		}

		public int NumOfDaysFromInvoiceDate
		{
			get => Target.NumOfDaysFromInvoiceDate;
			set => Target.NumOfDaysFromInvoiceDate = value;
		}

		public decimal PercentageOfEarlyPaymentDiscount
		{
			get =>  Target.PercentageOfEarlyPaymentDiscount;
			set => Target.PercentageOfEarlyPaymentDiscount = value;
		}
		
		public decimal DiscountValue
		{
			get => Target.DiscountValue;
			set => Target.DiscountValue = value;
		}

		public decimal TotalIncludingEarlyPaymentDiscount
		{
			get =>  Target.TotalIncludingEarlyPaymentDiscount;
			set => Target.TotalIncludingEarlyPaymentDiscount = value;
		}

		/// <summary>
		/// Both directions depend on conversions between SlCurrency and the business currency type;
		/// the getter's cast doesn't test the type first.
		/// </summary>
		public SlCurrency Currency
		{
			get => (SlCurrency)Target.Currency;
			set => Target.Currency = value;
		}
		
		public SlSupplier Supplier
		{
			get => (SlSupplier)Target.Supplier;
			set => Target.Supplier = value;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Three outcomes: null for an unsaved invoice (Id 0), the current Target.Items wrapped
		/// as-is when reload is false, or, when reload is true, the freshly loaded items, with null
		/// if Load returns false.
		/// </summary>
		public IEnumerable<SlInvoiceItemWithoutPO> GetItems(bool reload = false)
		{
			if (Target.Id == 0) return null;

			if (!reload)
				return SlInvoiceItemWithoutPOCollection.FillList(Target.Items);

			return Target.Items.Load() ? SlInvoiceItemWithoutPOCollection.FillList(Target.Items) : null;
		}

		/// <summary>
		/// Same pattern as GetItems: null for Id 0, the cached RelatedDocuments without reload, and
		/// null if a requested reload fails.
		/// </summary>
		public IEnumerable<SlDocument> GetRelatedDocuments(bool reload = false)
		{
			if (Target.Id == 0) return null;

			if (!reload)
				return SlDocumentCollection.FillList(Target.RelatedDocuments);

			return Target.RelatedDocuments.Load() ? SlDocumentCollection.FillList(Target.RelatedDocuments) : null;
		}

		/// <summary>
		/// Creates the item collection if it is missing, then copies the incoming items into a
		/// list, so a null items argument becomes an empty list rather than an exception before the
		/// collection helper applies clear.
		/// </summary>
		public void AddItems(IEnumerable<SlInvoiceItemWithoutPO> items, bool clear = false)
		{
			if (Target.Items == null)
				Target.Items = new InvoiceItemWithoutPOCollection();

			var invItems = new List<SlInvoiceItemWithoutPO>();

			if (items != null)
			{
				foreach (var item in items)
				{
					invItems.Add(item);
				}
			}

			SlInvoiceItemWithoutPOCollection.AddItems(Target.Items, invItems, clear);
		}

		/// <summary>
		/// Creates the collection on first use; the service item is added to the business
		/// collection Target.Items.
		/// </summary>
		public void AddItem(SlInvoiceItemWithoutPO item)
		{
			if (Target.Items == null)
				Target.Items = new InvoiceItemWithoutPOCollection();

			Target.Items.Add(item);
		}

		/// <summary>
		/// Null for Id 0; with reload, null also when StatusComments.Load() returns false.
		/// </summary>
		public IEnumerable<SlInvoiceStatusComment> GetStatusComments(bool reload = false)
		{
			if (Target.Id == 0) return null;

			if (!reload)
				return SlInvoiceStatusCommentCollection.FillList(Target.StatusComments);

			return Target.StatusComments.Load() ? SlInvoiceStatusCommentCollection.FillList(Target.StatusComments) : null;
		}

		/// <summary>
		/// Same null-for-Id-0 and null-on-failed-reload rule as the other getters.
		/// </summary>
		public IEnumerable<SlDeliveryLocation> GetDeliveryLocationsWithSpecificPermissions(bool reload = false)
		{
			if (Target.Id == 0) return null;

			if (!reload)
				return SlDeliveryLocationCollection.FillList(Target.DeliveryLocationsWithSpecificPermissions);

			return Target.DeliveryLocationsWithSpecificPermissions.Load() ? SlDeliveryLocationCollection.FillList(Target.DeliveryLocationsWithSpecificPermissions) : null;
		}

		/// <summary>
		/// Passes Target.StatusComments straight to the helper, without the create-if-null step
		/// that AddStatusComment performs.
		/// </summary>
		public void AddStatusComments(IEnumerable<SlInvoiceStatusComment> statusComments, bool clear = false)
		{
			SlInvoiceStatusCommentCollection.AddItems(Target.StatusComments, statusComments, clear);
		}

		/// <summary>
		/// Creates the status comment collection on first use, then adds the comment.
		/// </summary>
		public void AddStatusComment(SlInvoiceStatusComment statusComment)
		{
			if (Target.StatusComments == null)
				Target.StatusComments = new InvoiceStatusCommentCollection();

			Target.StatusComments.Add(statusComment);
		}

		public SlInvoiceWithoutPO()
		{
		}

		/// <summary>
		/// The base class receives the id; no loading happens in this constructor's body.
		/// </summary>
		public SlInvoiceWithoutPO(int id) : base(id)
		{
		}

		/// <summary>
		/// Used by the implicit conversion from the business type to wrap an existing business
		/// invoice.
		/// </summary>
		protected internal SlInvoiceWithoutPO(BusinessInvoiceWithoutPO invoice) : base(invoice)
		{
		}

		/// <summary>
		/// Sets targetEntity directly from a Guid instead of going through a base constructor.
		/// </summary>
		public SlInvoiceWithoutPO(Guid guid)
		{
			targetEntity = new BusinessInvoiceWithoutPO(guid);
		}

		/// <summary>
		/// Like the Guid constructor, but also passes a company Guid to the business constructor.
		/// </summary>
		public SlInvoiceWithoutPO(Guid guid, Guid companyGuid)
		{
			targetEntity = new BusinessInvoiceWithoutPO(guid, companyGuid);
		}

		/// <summary>
		/// Builds a new list by casting each business attribute, so adding to or removing from the
		/// result leaves Target.Attributes unchanged.
		/// </summary>
		public IEnumerable<ShSlAttribute> GetAttributes()
		{
			var result = new List<ShSlAttribute>();

			foreach (var attribute in Target.Attributes)
			{
				var sl = (ShSlAttribute)attribute;
				result.Add(sl);
			}

			return result;
		}

		/// <summary>
		/// The Where filter is lazy: each enumeration of the result re-tests IsPrintable over the
		/// list built by this call.
		/// </summary>
		public IEnumerable<ShSlAttribute> GetPrintableAttributes()
		{
			var attributes = GetAttributes();
			return attributes.Where(m => m.IsPrintable);
		}

		public IEnumerable<ShSlAttribute> GetSearchableAttributes()
		{
			var attributes = GetAttributes();
			return attributes.Where(m => m.IsSearchable);
		}

		public IEnumerable<ShSlAttribute> GetExportableAttributes()
		{
			var attributes = GetAttributes();
			return attributes.Where(m => m.IsExportable);
		}

		/// <summary>
		/// Each attribute is cast to the business attribute type when it is added.
		/// </summary>
		public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
		{
			// With the clear flag the existing attributes are removed first; the others are
			// appended. A null attributes argument throws on enumeration.
			if (clear)
				Target.Attributes.Clear();

			foreach (var attribute in attributes)
			{
				Target.Attributes.Add(attribute);
			}
		}

		public void AddAttribute(ShSlAttribute attribute)
		{
			Target.Attributes.Add(attribute);
		}

		public bool Update(out List<string> validationMessages)
		{
			return Target.Update(out validationMessages);
		}

		public bool Delete(out List<string> validationMessages)
		{
			return Target.Delete(out validationMessages);
		}

		/// <summary>
		/// Default arguments are an empty Guid and a null document id; both go to Target.Save
		/// unchanged.
		/// </summary>
		public bool Save(out List<string> validationMessages, Guid tempGuid = new Guid(), int? invoiceDocumentId = null)
		{
			return Target.Save(out validationMessages, tempGuid, invoiceDocumentId);
		}

		public bool MarkAsPosted(out List<string> validationMessages)
		{
			return Target.MarkAsPosted(out validationMessages);
		}

		/// <summary>
		/// Steps: Target.Approve; on success, notify the chosen approvers, then the invoice creator
		/// if needed, then send a single authorisation e-mail covering everyone left after the
		/// channel filter. On failure nothing is sent and res is false.
		/// </summary>
		public bool Approve(IEnumerable<int> approversToNotify, string comments, out List<string> validationMessages)
		{
			var slNotification = new SlNotification();

			var res = Target.Approve(comments, out validationMessages);

			if (res)
			{
				var emails = new List<string>();

				// Same descriptor shape as in Reject, passed to the approver query below.
				var descriptor = new SlObjectCollectionDescriptor
				{
					OrderDirection = DbObject.OrderByDirection.Asc,
					PageNumber = 1,
					RowsPerPage = -1,
				};


				// Loads the users the InvoiceApprovers filter returns for this invoice's Id; only
				// these can be notified as approvers.
				var approverUsers = SlUserCollection.Load(descriptor, SlUserCollection.Filter.InvoiceApprovers, Id);

				if (approversToNotify != null && approverUsers != null)
				{
					// Keeps only approvers whose Id was requested: with approvers {4, 7, 9} and
					// approversToNotify {7, 12}, only user 7 is notified and 12 is ignored because
					// it isn't an approver.
					var invoiceAprroversToNotify = approverUsers.ToList().Where(x => approversToNotify.Contains(x.Id)).ToList();
					var invoiceAprroversEmail = invoiceAprroversToNotify.Select(u => u.Email).ToList();
					
					slNotification.HanldeStandardExNotifications(
						invoiceAprroversEmail,
						(int)Notification.NotificationTypes.InvoiceAuthorisation,
						Target.Id,
						InvoiceEmail.InvoiceEntityType,
						Number,
						comments);
					
					Notification.CreateForListOfUsers(invoiceAprroversEmail,
						Notification.NotificationTypes.InvoiceAuthorisation,
						Target.Id,
						InvoiceEmail.InvoiceEntityType,
						comments,
						Number);

					// Standard and stored notifications above go to the full list; this call
					// narrows it for e-mail only, per the InvoiceAuthorisation type.
					invoiceAprroversEmail = NotificationChannel.UsersToEmail(invoiceAprroversEmail, Notification.NotificationTypes.InvoiceAuthorisation);

					foreach (var mail in invoiceAprroversEmail)
					{
						emails.Add(mail);
					}
				}

				// The creator is notified only when someone else approves and the creator wasn't
				// already among approversToNotify, so no one receives two notifications this way.
				if (Target.CreatedById != SlUser.CurrentUser.Id)
				{
					if (approversToNotify == null || !approversToNotify.Contains(Target.CreatedById))
					{
						var createdBy = new SlUser(Target.CreatedById);
						createdBy.Load();
						var miscEmails = new List<string> { createdBy.Email };

						slNotification.HanldeStandardExNotifications(
							miscEmails,
							(int)Notification.NotificationTypes.InvoiceAuthorisation,
							Target.Id,
							InvoiceEmail.InvoiceEntityType,
							Number,
							comments);
					
						Notification.CreateForListOfUsers(miscEmails,
							Notification.NotificationTypes.InvoiceAuthorisation,
							Target.Id,
							InvoiceEmail.InvoiceEntityType,
							comments,
							Number);
					
						miscEmails = NotificationChannel.UsersToEmail(miscEmails, Notification.NotificationTypes.InvoiceAuthorisation);

						// Creator addresses join the e-mail list only if the channel filter left
						// any.
						if (miscEmails.Count() > 0)
						{
							emails.AddRange(miscEmails);
						}
					}
				}

				// With exactly one address, the list goes in the third argument; with two or more,
				// the third is null and the list goes in the fourth. With none, no e-mail is sent.
				if (emails.Count > 0)
				{
					if (emails.Count == 1)
					{
						EmailProxy.SendInvoiceEmail(InvoiceEmail.EmailType.InvoiceAuthorisation, Id, emails);
					}
					else
					{
						EmailProxy.SendInvoiceEmail(InvoiceEmail.EmailType.InvoiceAuthorisation, Id, null, emails);
					}					
				}								
			}

			return res;
		}

		/// <summary>
		/// The approver query runs before res is checked, so it happens even when the rejection
		/// fails. Notifications need both a successful Target.Reject and a non-null approver
		/// result; if the query returns null, the creator isn't notified either.
		/// </summary>
		public bool Reject(IEnumerable<int> approversToNotify, string comments, out List<string> validationMessages)
		{
			var slNotification = new SlNotification();

			var res = Target.Reject(comments, out validationMessages);
			
			var descriptor = new SlObjectCollectionDescriptor
			{
				OrderDirection = DbObject.OrderByDirection.Asc,
				PageNumber = 1,
				RowsPerPage = -1,
			};

			var approverUsers = SlUserCollection.Load(descriptor, SlUserCollection.Filter.InvoiceApprovers, Id);
			
			if (res && approverUsers != null)
			{
				var emails = new List<string>();
				
				if (approversToNotify != null && approversToNotify.Count() > 0)
				{
					// Only requested users who are approvers are kept: with approvers {3, 5} and
					// approversToNotify {5, 8}, the list holds user 5's e-mail.
					emails = approverUsers.Where(x => approversToNotify.Contains(x.Id)).Select(x => x.Email).ToList();
					
					slNotification.HanldeStandardExNotifications(
						emails,
						(int)Notification.NotificationTypes.InvoiceRejection,
						Target.Id,
						InvoiceEmail.InvoiceEntityType,
						Number,
						comments);
					
					Notification.CreateForListOfUsers(emails,
						Notification.NotificationTypes.InvoiceRejection,
						Target.Id,
						InvoiceEmail.InvoiceEntityType,
						comments,
						Number);
					
					emails = NotificationChannel.UsersToEmail(emails, Notification.NotificationTypes.InvoiceRejection);

					// si no pertenece a los destinatarios y no soy yo el user creador, notifico
					if (!approversToNotify.Contains(Target.CreatedById) && !(SlUser.CurrentUser.Id == Target.CreatedById))
					{
						SlUser createdBy = new SlUser(Target.CreatedById);
						// Unlike in Approve, the creator is notified only if their user record
						// loads.
						if (createdBy.Load())
						{
							var miscEmails = new List<string> { createdBy.Email };
							
							slNotification.HanldeStandardExNotifications(
								miscEmails,
								(int)Notification.NotificationTypes.InvoiceRejection,
								Target.Id,
								InvoiceEmail.InvoiceEntityType,
								Number,
								comments);
					
							Notification.CreateForListOfUsers(miscEmails,
								Notification.NotificationTypes.InvoiceRejection,
								Target.Id,
								InvoiceEmail.InvoiceEntityType,
								comments,
								Number);
					
							miscEmails = NotificationChannel.UsersToEmail(miscEmails, Notification.NotificationTypes.InvoiceRejection);

							if (miscEmails.Count() > 0)
							{
								emails.AddRange(miscEmails);
							}
						}							
					}
				}
				else
				{
					// No approvers were requested, so only the creator is considered, and only
					// when the current user isn't the creator.
					if (!(SlUser.CurrentUser.Id == Target.CreatedById))
					{
						var creator = new SlUser(Target.CreatedById);
						if (creator.Load())
						{
							var miscEmails = new List<string> { creator.Email };
							
							slNotification.HanldeStandardExNotifications(
								miscEmails,
								(int)Notification.NotificationTypes.InvoiceRejection,
								Target.Id,
								InvoiceEmail.InvoiceEntityType,
								Number,
								comments);
					
							Notification.CreateForListOfUsers(miscEmails,
								Notification.NotificationTypes.InvoiceRejection,
								Target.Id,
								InvoiceEmail.InvoiceEntityType,
								comments,
								Number);
					
							miscEmails = NotificationChannel.UsersToEmail(miscEmails, Notification.NotificationTypes.InvoiceRejection);

							if (miscEmails.Count() > 0)
							{
								emails.AddRange(miscEmails);
							}
						}
					}
				}
				
				// Called whenever the rejection succeeds and approvers loaded, even when the list
				// is empty; recipients always go in the fourth argument.
				EmailProxy.SendInvoiceEmail(InvoiceEmail.EmailType.InvoiceRejection, Id, null, emails);
			}
			
			return res;
		}

		/// <summary>
		/// Notifies the chosen user first, with no comment text, and records the forward only after
		/// the e-mail step.
		/// </summary>
		public bool ForwardForApproval(int userIdToForward, out List<string> validationMessages)
		{
			var slNotification = new SlNotification();

			// Set at the start so the out parameter has a value even when the send fails and
			// Target.ForwardForApproval is never called.
			validationMessages = new List<string>();
			var user = new SlUser(userIdToForward);
			user.Load();
			
			var emails = new List<string> { user.Email };
			
			slNotification.HanldeStandardExNotifications(
				emails,
				(int)Notification.NotificationTypes.InvoiceApproval,
				Target.Id,
				InvoiceEmail.InvoiceEntityType,
				Number);
					
			Notification.CreateForListOfUsers(emails,
				Notification.NotificationTypes.InvoiceApproval,
				Target.Id,
				InvoiceEmail.InvoiceEntityType,
				null,
				Number);
					
			emails = NotificationChannel.UsersToEmail(emails, Notification.NotificationTypes.InvoiceApproval);

			// The notification e-mail is sent before the forward is recorded, and the forward is
			// recorded only when that send succeeds. The method returns true only when both the
			// send and the forward succeed; validationMessages tells why a forward failed.
			var res = EmailProxy.SendInvoiceEmail(InvoiceEmail.EmailType.InvoiceApproval, Id, emails, null, null, null, null, null, user.Email);

			if (res)
			{
				// The validation messages decide the result: zero messages means success, while
				// one or more turns res from true to false.
				Target.ForwardForApproval(user, out validationMessages);
				res = validationMessages.Count == 0;
			}

			return res;
		}

		public bool SaveExtensionData(string data, out List<string> validationMessages)
		{
			return Target.SaveExtensionData(data, out validationMessages);
		}

		public bool ClearExtensionData(out List<string> validationMessages)
		{
			return Target.ClearExtensionData(out validationMessages);
		}

		#endregion

		#region Public static methods

		/// <summary>
		/// Null-safe: a null wrapper converts to a null business invoice instead of throwing.
		/// </summary>
		public static implicit operator BusinessInvoiceWithoutPO(SlInvoiceWithoutPO slInvoice)
		{
			return slInvoice?.Target;
		}

		public static implicit operator SlInvoiceWithoutPO(BusinessInvoiceWithoutPO invoice)
		{
			// Each conversion builds a new wrapper, so converting one business invoice twice gives
			// two distinct SlInvoiceWithoutPO instances.
			return invoice == null ? null : new SlInvoiceWithoutPO(invoice);
		}

		public static bool CanAddNew()
		{
			// Delegates to the base Invoice type's static check, not to the without-PO type.
			return BusinessInvoice.CanAddNew();
		}

		public bool CanView()
		{
			return Target.CanView();
		}

		public bool CanApprove()
		{
			return Target.CanApprove();
		}

		#endregion

		#region Dynamic properties

		public ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;

		public ShAttributeCollection Attributes
		{
			get => Target.Attributes;
			set => Target.Attributes = value;
		}

		/// <summary>
		/// A no-op when Attributes is null; loadValues is passed through to Load.
		/// </summary>
		public void LoadAttributes(bool loadValues = false)
		{
			Attributes?.Load(loadValues);
		}

		#endregion

		#region Enums

		/// <summary>
		/// Values are cast by number to and from the business IntegrationActions, so renumbering
		/// breaks the mapping.
		/// </summary>
		public enum IntegrationActions
		{
			None = 0,
			Export = 1,
			Unpost = 2
		}

		/// <summary>
		/// Numbering starts at 1, so default(StatusApproval), value 0, has no named member.
		/// </summary>
		public enum StatusApproval
		{
			WaitingForApproval = 1,
			Approved = 2,
			Rejected = 3
		}

		public enum StatusPosted
		{
			NotPosted = 1,
			Posted = 2
		}

		#endregion
	}
}
