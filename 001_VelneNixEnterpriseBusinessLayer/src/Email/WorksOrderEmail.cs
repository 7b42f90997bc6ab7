/*
 * Builds a localized HTML email, with its subject, about one works order for one of the eight
 * EmailType kinds. Create loads the order with its items and company and picks the reply-to
 * address by kind. For the forwarded and error kinds it also copies the forwarded-to user's name
 * and email onto the order, then sets the sender from the main company's setting. CreateBody and
 * CreateSubject then read the stored fields and look up "Email" resource templates keyed by the
 * kind's name. They fill those templates' numbered placeholders from the order, so the ForwardedTo
 * values set in Create reach both texts.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.ApprovalRule;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.TypedValues;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
	/// <summary>
	/// Holds one loaded works order plus the context for a single notification. Resource keys join
	/// the kind name and a suffix, so WorksOrderRejection with MESSAGE_TITLE looks up
	/// "WorksOrderRejection_Message_LabelTitle".
	/// </summary>
	public class WorksOrderEmail : ShEmailBase
	{
		/// <summary>
		/// The "_{0}" constants take a key suffix, so WORKS_ORDER_MESSAGE_FORMAT with
		/// "Message_Body" gives the key "WorksOrder_Message_Body".
		/// </summary>
		private const string WORKS_ORDER_NOTIFICATION_MESSAGE_FORMAT = "WorksOrderNotification_{0}";
		private const string MESSAGE_TITLE = "Message_LabelTitle";
		private const string MESSAGE_LINK_TEXT = "Message_LinkText";
		private const string WORKS_ORDER_ITEM_MESSAGE_FORMAT = "WorksOrderItem_{0}";
		private const string PENDING_SUFFIX = "Pending";
		private const string STOCK_REQUISITION_ADD_VERSION_NUMBER = "StockRequisitionAddVersionNumber_EmailLabel";
		private const string WORKS_ORDER_WO_NUMBER = "WorksOrderWONumber_EmailLabel";
		private const string ORDER_CUSTOM_FIELD_MESSAGE_FORMAT = "OrderCustomField_{0}";
		private const string WORKS_ORDER_MESSAGE_FORMAT = "WorksOrder_{0}";
		private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";
		private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
		private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";
		private const string WORKS_ORDER_REJECTIONNOTES_LABEL_FORMAT = "WorksOrderRejectionNotes_{0}";
		/// <summary>
		/// When not null, the body title comes from the AsProxyOf template, with this name
		/// HTML-encoded into its {0}.
		/// </summary>
		private string asProxyOf;

		private WorksOrder order;
		private IUser currentUser;
		/// <summary>
		/// Optional free text for body slot 32; it is encoded and its CRLF breaks become
		/// &lt;br/&gt;.
		/// </summary>
		private string comments;
		/// <summary>
		/// Read only for WorksOrderRejection, where it is encoded into the rejection notes label.
		/// </summary>
		private string rejectionComments;

		/// <summary>
		/// Each member name is part of the resource keys used for its title, link text and subject,
		/// so renaming a member changes which localized strings are found.
		/// </summary>
		public enum EmailType
		{
			WorksOrderRequest,
			WorksOrderAuthorisation,
			WorksOrderApproval,
			WorksOrderRequestNotify,
			AutomaticApprovalError,
			ApprovalOutOfTheOfficeError,
			WorksOrderRejection,
			WorksOrderCancellation
		}

		private WorksOrderEmail.EmailType type;

		private ApprovalRule.ApprovalRuleType approvalType;

		/// <summary>
		/// For WorksOrderRequest this value becomes a path segment of the quick-action link; Create
		/// also passes it as the key of the user to load.
		/// </summary>
		private string forwarderdTo;

		/// <summary>
		/// Loads nothing itself and expects an order already loaded by the caller. The order must
		/// not be null, because its Id is read here.
		/// </summary>
		public WorksOrderEmail(WorksOrder order, IUser user, EmailType type, string asProxyOf = null, string comments = null, string rejectionComments = null, ApprovalRule.ApprovalRuleType approvalType = ApprovalRule.ApprovalRuleType.Generic, string forwarderdTo = null)
		{
			this.order = order;
			this.asProxyOf = asProxyOf;
			this.comments = comments;
			this.rejectionComments = rejectionComments;
			this.approvalType = approvalType;
			currentUser = user;
			this.type = type;
			this.forwarderdTo = forwarderdTo;
			EntityId = order.Id;
			EntityTypeId = 56;
		}

		/// <summary>
		/// Assembles the body in stages: title and link text, the people involved for this kind, a
		/// block of custom attribute rows, item rows, and finally one format call over placeholders
		/// 0 to 34.
		/// </summary>
		protected override string CreateBody()
		{
			var title = string.Empty;
			var linkText = string.Empty;

			if (asProxyOf == null)
			{
				title = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE));
			}
			else
			{
				// The proxy title template gets a single argument, so it may reference only {0};
				// any higher index makes string.Format throw.
				title = string.Format(StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE_AS_PROXY_OF)), WebUtility.HtmlEncode(asProxyOf));
			}

			linkText = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_LINK_TEXT));
			var messageBodyformat = StaticProxy.Local.GetString("Email", string.Format(WORKS_ORDER_MESSAGE_FORMAT, "Message_Body"));
			var messageBodyOrderCustomFieldSubject = StaticProxy.Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Subject"));
			var messageBodyOrderCustomFieldBody = StaticProxy.Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Body"));

			var author = string.Empty;
			var authorised = string.Empty;
			var rejectionLabel = string.Empty;
			// The requester's name comes from the order, but the email has to come from the loaded
			// User record.
			var requestedBy = new User(order.RequestedById);

			requestedBy.Load();

			var requester = string.Format("{0} ({1})", WebUtility.HtmlEncode(order.RequestedByFullName), WebUtility.HtmlEncode(requestedBy.Email));
			var worksOrderNumber = WebUtility.HtmlEncode(order.WorksOrderNumber);
			var stockRequisitionAddVersionNumber = StaticProxy.Local.GetString("Email", WORKS_ORDER_WO_NUMBER);
			var baseUrl = order.Url;
			// Encoding happens before the replace, so the inserted <br/> is not escaped:
			// "a<b\r\nc" becomes "a&lt;b<br/>c".
			var commentsHTML = string.IsNullOrEmpty(comments) ? string.Empty : WebUtility.HtmlEncode(comments).Replace("\r\n", "<br/>");
			// Starts as the section heading and gains one row per attribute; it is reset to empty
			// when no attribute qualifies, so the heading appears only with rows.
			var orderCUstomFieldBody = messageBodyOrderCustomFieldSubject;
			var quickAction = string.Empty;
			var quickActionLink = string.Empty;


			// Sets author to the kind's localized label and authorised to "Name (email)" of the
			// acting user. When the acting user's id is null, authorised stays empty.
			switch (type)
			{
				case EmailType.WorksOrderRequest:
					baseUrl = order.Url;
					// A quick-action link is offered only when approvers cannot edit the order and
					// quick approval is on; otherwise slots 3 and 4 stay empty.
					if (!(PcApplicationSettings.Instance.ApplicationSettings.IsOrderEditableOnApproval) && PcApplicationSettings.Instance.ApplicationSettings.IsQuickApprovalEnabled)
					{
						// The link joins the root URL, the forwarded-to value and the order id; a
						// null forwarded-to value leaves that segment empty.
						quickActionLink = $"{ShConfigurationManager.Instance.General.RootUrl}/Login/ActionLogin/{this.forwarderdTo}/6/{order.Id}";
						quickAction = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_QUICKACTION_LINK_TEXT));
					}

					break;
				case EmailType.WorksOrderAuthorisation:
					author = EmailType.WorksOrderAuthorisation.ToLocalizedString();
					if (order.AuthorizedById.HasValue)
					{
						var authorizedBy = new User(order.AuthorizedById.Value);
						authorizedBy.Load();
						authorised = string.Format("{0} ({1})", WebUtility.HtmlEncode(authorizedBy.FullName), WebUtility.HtmlEncode(authorizedBy.Email));
					}

					break;
				case EmailType.WorksOrderApproval:
					baseUrl = order.Url;
					break;
				case EmailType.WorksOrderRequestNotify:
					author = EmailType.WorksOrderRequestNotify.ToLocalizedString();
					// ForwardedToFullName and ForwardedToEmail are filled by Create for this kind
					// and the two error kinds below.
					authorised = string.Format("{0} ({1})", WebUtility.HtmlEncode(order.ForwardedToFullName), WebUtility.HtmlEncode(order.ForwardedToEmail));
					break;

				case EmailType.AutomaticApprovalError:
					author = EmailType.WorksOrderRequestNotify.ToLocalizedString();
					authorised = string.Format("{0} ({1})", WebUtility.HtmlEncode(order.ForwardedToFullName), WebUtility.HtmlEncode(order.ForwardedToEmail));
					break;

				case EmailType.ApprovalOutOfTheOfficeError:
					author = EmailType.WorksOrderRequestNotify.ToLocalizedString();
					authorised = string.Format("{0} ({1})", WebUtility.HtmlEncode(order.ForwardedToFullName), WebUtility.HtmlEncode(order.ForwardedToEmail));
					break;

				case EmailType.WorksOrderRejection:
					author = EmailType.WorksOrderRejection.ToLocalizedString();
					if (order.RejectedById.HasValue)
					{
						var rejectedBy = new User(order.RejectedById.Value);
						rejectedBy.Load();
						authorised = string.Format("{0} ({1})", WebUtility.HtmlEncode(rejectedBy.FullName), WebUtility.HtmlEncode(rejectedBy.Email));
					}

					// The label template gets the encoded rejection comments as {0}; a null
					// comment encodes to null, which string.Format renders as empty text.
					rejectionLabel = string.Format(StaticProxy.Local.GetString("Email", string.Format(WORKS_ORDER_REJECTIONNOTES_LABEL_FORMAT, "Message_Label")), WebUtility.HtmlEncode(rejectionComments));
					break;
				case EmailType.WorksOrderCancellation:
					author = EmailType.WorksOrderCancellation.ToLocalizedString();

					if (order.CancelledById.HasValue)
					{
						var cancelledBy = new User(order.CancelledById.Value);
						cancelledBy.Load();
						authorised = string.Format("{0} ({1})", WebUtility.HtmlEncode(cancelledBy.FullName), WebUtility.HtmlEncode(cancelledBy.Email));
					}

					break;
			}

			if (order.Attributes != null)
			{
				// Attributes are loaded here, so the caller does not need to load them first.
				order.Attributes.Load(true);
				// Keeps attributes that are printable or that are marked for internal emails.
				var attributes = order.Attributes.Where(m => m.IsPrintable || m.IncludeInInternalEmailsOnly);
				// Where never yields null, so the count alone decides between emitting rows and
				// dropping the heading.
				if (attributes != null && attributes.Count() > 0)
				{
					foreach (ShAttribute shAttribute in attributes)
					{
						string attributeValueToString = string.Empty;
						shAttribute.Values.Load();
						// Only the first stored value of each attribute is shown.
						ShAttributeValue value = shAttribute.Values.FirstOrDefault();

						if (value != null)
						{
							// The value is given its attribute's definition before its typed value
							// is read.
							value.AttributeDefinition = shAttribute.Definition;

							var valueObject = value.TypedValue.ValueFromObject();

							// A date is written in the email's DateFormat; a null date has no
							// HasValue and drops through to the fallback.
							if (valueObject != null && value.TypedValue.GetType() == typeof(AttributeTypedValueNullableDateTime) && ((DateTime?)valueObject).HasValue)
							{
								attributeValueToString = ((DateTime)valueObject).ToString(DateFormat);
							}
							else if (valueObject != null && value.TypedValue.GetType() == typeof(AttributeTypedValueNullableBoolean) && ((bool?)valueObject).HasValue)
							{
								// A boolean is shown as the localized "switch_true" or
								// "switch_false" text from the "Shared" set, not as True or False.
								var booleanValue = (bool)valueObject;
								if (booleanValue)
								{
									attributeValueToString = StaticProxy.Local.GetString("Shared", "switch_true");
								}
								else
								{
									attributeValueToString = StaticProxy.Local.GetString("Shared", "switch_false");
								}
							}
							else if (valueObject != null && value.TypedValue.GetType() == typeof(AttributeTypedValueHyperlink))
							{
								attributeValueToString = valueObject.ToString();
								if (!string.IsNullOrWhiteSpace(attributeValueToString))
								{
									// The same encoded text is used as both the href and the
									// visible text, so a link like "a&b" appears as "a&amp;b" in
									// both places.
									attributeValueToString = string.Format("<a target='_blank' href='{0}'>{0}</a>", WebUtility.HtmlEncode(attributeValueToString));
								}
							}
							else if (valueObject != null && value.TypedValue.GetType() == typeof(AttributeTypedValueNullableDecimal))
							{
								// A decimal is formatted with the view-page number formatter,
								// passing an empty format string.
								if (valueObject != null && valueObject.ToString() != String.Empty)
									attributeValueToString = ((decimal)valueObject).ConvertToFormatedNumberAtViewPage("");
								else
									attributeValueToString = string.Empty;
							}
							else
							{
								// This fallback covers every other typed value. It is also reached
								// for a date or boolean whose value is null, and such a value
								// is shown as an empty string.
								attributeValueToString = valueObject == null ? string.Empty : WebUtility.HtmlEncode(valueObject.ToString());
							}
							// If we have another datatype with a listing
							if (shAttribute.DataType == VelneNix.Shared.BusinessLayer.Attributes.Enums.AttributeDataType.DropDownList && !String.IsNullOrEmpty(attributeValueToString))
							{
								// For a drop-down list, any non-empty text is replaced by the
								// chosen option's encoded display name.
								attributeValueToString = WebUtility.HtmlEncode(value.DisplayName);
							}

							// The row template has {nl} turned into a line break, then takes the
							// encoded localization key as {0} and the value text as {1}. The value
							// text goes in unchanged because each branch above already produced
							// its final text.
							orderCUstomFieldBody += string.Format(messageBodyOrderCustomFieldBody.Replace("{nl}", Environment.NewLine), WebUtility.HtmlEncode(shAttribute.LocalizationKey), attributeValueToString);
						}
						else
							orderCUstomFieldBody += string.Format(messageBodyOrderCustomFieldBody.Replace("{nl}", Environment.NewLine), WebUtility.HtmlEncode(shAttribute.LocalizationKey), string.Empty);
					}
				}
				else
				{
					// No qualifying attributes means no heading either.
					orderCUstomFieldBody = String.Empty;
				}
			}
			else
				orderCUstomFieldBody = String.Empty;

			string orderItemsEmailFormatting = String.Empty;
			var unitPriceDecimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;
			if (order.OrderItems != null)
			{
				// Builds one item row per order item and joins them. Placeholder {2} is either a
				// whole unit-of-measure cell or nothing, and it follows the same setting as header
				// slot 33, so row and header column counts agree.
				orderItemsEmailFormatting =
					string.Concat(order.OrderItems.Select(item =>
						string.Format(StaticProxy.Local.GetString("Email",
							string.Format(WORKS_ORDER_ITEM_MESSAGE_FORMAT, "Message_Body")),
							// 0
							WebUtility.HtmlEncode(item.ItemName),
							//1
							item.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
							//2
							(PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<td style='width:50px; border-bottom: solid 1px black;  '>" + WebUtility.HtmlEncode(item.UnitOfMeasureSymbol) + "</td>" : ""),
							// 3
							WebUtility.HtmlEncode(item.Comment),
							// 4
							item.IsRejected ? StaticProxy.Local.GetString("Admin", "Yes_Text") : StaticProxy.Local.GetString("Admin", "No_Text")
						)
					));
			}

			// {nl} markers are expanded before formatting; replacing them afterwards would not
			// work if an inserted value contained the text "{nl}".
			messageBodyformat = messageBodyformat.Replace("{nl}", Environment.NewLine);

			// The body template may use any index from 0 to 34, and many slots are passed empty.
			// Order data is HTML-encoded here, while title, link text and other resource strings
			// go in raw as HTML.
			messageBodyformat = string.Format(messageBodyformat,
				// 0
				title,
				// 1
				baseUrl,
				// 2
				linkText,
				// 3
				quickActionLink,
				// 4
				quickAction,
				// 5
				requester,
				// 6
				author,
				// 7
				authorised,
				// 8
				WebUtility.HtmlEncode(order.DepartmentNameCode),
				// 9
				worksOrderNumber,
				// 10
				order.Company == null ? string.Empty : WebUtility.HtmlEncode(order.Company.Name),
				// 11
				"",
				// 12
				"",
				// 13
				"",
				// 14
				"",
				// 15
				"",
				// 16
				String.Empty,
				// 17
				"",
				// 18
				WebUtility.HtmlEncode(order.DeliveryName),
				// 19
				"",
				// 20
				string.IsNullOrEmpty(order.DeliveryAddress) ? string.Empty : WebUtility.HtmlEncode(order.DeliveryAddress).Replace("\r\n", "<br/>"),
				// 21
				"",
				// 22
				order.RequestedDeliveryDate.HasValue ? order.RequestedDeliveryDate.Value.ToString(DateFormat) : string.Empty,
				// 23
				"",
				// 24
				"",
				// 25
				String.Empty,
				// 26
				String.Empty,
				// 27
				"",
				// 28
				string.IsNullOrEmpty(rejectionLabel) ? rejectionLabel : rejectionLabel.Replace("\r\n", "<br/>"),
				// 29
				orderItemsEmailFormatting,
				// 30
				String.Empty,
				// 31
				stockRequisitionAddVersionNumber,
				// 32
				commentsHTML,
				// 33
				(PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Unit of Meas.</th>" : ""),
				// 34
				orderCUstomFieldBody
			);

			return messageBodyformat;
		}

		/// <summary>
		/// The subject template key is "&lt;kind&gt;_Message_Subject", and arguments differ by
		/// kind; for WorksOrderRequest, {0} is the requester name and {1} the works order number.
		/// Unlike the body, these values are not HTML-encoded.
		/// </summary>
		protected override string CreateSubject()
		{
			var subject = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, "Message_Subject"));

			switch (type)
			{
				case EmailType.WorksOrderRequest:
					subject = string.Format(subject, order.RequestedByFullName, order.WorksOrderNumber);
					break;
				case EmailType.WorksOrderAuthorisation:
					subject = string.Format(subject, order.WorksOrderNumber);
					break;
				case EmailType.WorksOrderApproval:
					subject = string.Format(subject, order.WorksOrderNumber);
					break;
				case EmailType.WorksOrderRequestNotify:
					// The two extra empty arguments let the template reference {1} and {2} without
					// string.Format throwing.
					subject = string.Format(subject, order.ForwardedToFullName, "", "");
					break;
				case EmailType.AutomaticApprovalError:
					subject = string.Format(subject, order.ForwardedToFullName, "", "");
					break;
				case EmailType.ApprovalOutOfTheOfficeError:
					subject = string.Format(subject, order.ForwardedToFullName, "", "");
					break;
				case EmailType.WorksOrderRejection:
					subject = string.Format(subject, order.WorksOrderNumber, order.RejectedByFullName);
					break;
				case EmailType.WorksOrderCancellation:
					subject = string.Format(subject, order.WorksOrderNumber, order.CancelledByFullName);
					break;
			}

			return subject;
		}

		/// <summary>
		/// Factory that loads everything the email needs, then sets recipients, reply-to and
		/// sender. It requires a current user, since that user's name or email is read for the
		/// sender.
		/// </summary>
		public static WorksOrderEmail Create(int worksOrderId, EmailType type, string asProxyOf = null, string comments = null, string rejectionComments = null, ApprovalRule.ApprovalRuleType approvalType = ApprovalRule.ApprovalRuleType.Generic, IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null, string forwardedTo = null)
		{
			var WORKS_ORDER = new WorksOrder(worksOrderId);
			WORKS_ORDER.Load();
			// Items and company are loaded here because CreateBody reads them; order.Company must
			// exist for this call.
			WORKS_ORDER.OrderItems.Load();
			WORKS_ORDER.Company.Load();


			replyTo = new List<MailAddress>();
			switch (type)
			{
				case EmailType.WorksOrderRequest:
					// Request and Approval mails take replies at the user sending them.
					replyTo.Add(new MailAddress(User.CurrentUser.Email));
					break;
				case EmailType.WorksOrderAuthorisation:
					// Authorisation requires AuthorizedById to be set; reading Value on a null id
					// throws InvalidOperationException. Rejection and Cancellation below carry the
					// same requirement for their ids.
					var WORKS_ORDER_AUTHORISED_BY = new User(WORKS_ORDER.AuthorizedById.Value);
					WORKS_ORDER_AUTHORISED_BY.Load();
					replyTo.Add(new MailAddress(WORKS_ORDER_AUTHORISED_BY.Email));
					break;
				case EmailType.WorksOrderApproval:
					replyTo.Add(new MailAddress(User.CurrentUser.Email));
					break;

				case EmailType.WorksOrderRequestNotify:
				case EmailType.AutomaticApprovalError:
				case EmailType.ApprovalOutOfTheOfficeError:
					// We want to reply to the User in charge.
					var WORKS_ORDER_REQUESTED_BY = new User(WORKS_ORDER.RequestedById);
					WORKS_ORDER_REQUESTED_BY.Load();
					replyTo.Add(new MailAddress(WORKS_ORDER_REQUESTED_BY.Email));

					// The forwarded-to value is loaded as a user, and that user's name and email
					// are copied onto the in-memory order so the body and subject can show them.
					var requestedTo = new User(forwardedTo);
					requestedTo.Load();
					WORKS_ORDER.ForwardedToFullName = requestedTo.FullName;
					WORKS_ORDER.ForwardedToEmail = requestedTo.Email;
					break;
				case EmailType.WorksOrderRejection:
					var WORKS_ORDER_REJECTED_BY = new User(WORKS_ORDER.RejectedById.Value);
					WORKS_ORDER_REJECTED_BY.Load();
					replyTo.Add(new MailAddress(WORKS_ORDER_REJECTED_BY.Email));
					break;
				case EmailType.WorksOrderCancellation:
					var WORKS_ORDER_CANCELLED_BY = new User(WORKS_ORDER.CancelledById.Value);
					WORKS_ORDER_CANCELLED_BY.Load();
					replyTo.Add(new MailAddress(WORKS_ORDER_CANCELLED_BY.Email));
					break;
				default:
					replyTo = null;
					break;
			}

			WorksOrderEmail worksOrderEmail = new WorksOrderEmail(WORKS_ORDER, User.CurrentUser, type, asProxyOf, comments, rejectionComments, approvalType, forwardedTo)
			{
				To = to,
				Cc = cc,
				Bcc = bcc,
				ReplyTo = replyTo,
				FileAttachments = attachments
			};

			// With the default-address setting, mail comes from the configured address but shows
			// the current user's name. Otherwise it comes from the current user's own address, and
			// MailAddress throws if that address is empty or malformed.
			if (Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
			{
				worksOrderEmail.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress, User.CurrentUser.FullName);
			}
			else
			{
				worksOrderEmail.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
			}

			return worksOrderEmail;
		}


	}
}
