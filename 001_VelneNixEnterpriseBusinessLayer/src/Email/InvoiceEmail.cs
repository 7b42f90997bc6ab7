/*
 * Builds the localized HTML body and subject of a notification email about one invoice. Create
 * loads the invoice, its currency and its items, then sets the sender and reply-to address from
 * the current user. CreateBody fills a localized template with several parts: the approver or
 * rejecter, one HTML row per invoice item, an optional quick-approval link, and a block of
 * custom-field rows built from the invoice attributes. The EmailType value is the prefix of most
 * resource keys, so each type reads its own title, link text and subject. Every free-text value
 * passes through HtmlText before it goes into the markup.
 */
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.TypedValues;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
  public class InvoiceEmail : ShEmailBase
  {
    public const Base.EntityType InvoiceEntityType = Base.EntityType.Invoice;
    /// <summary>
    /// These suffixes are joined to the EmailType name as "{type}_{suffix}". For example,
    /// InvoiceRejection gives the key "InvoiceRejection_Message_LabelTitle".
    /// </summary>
    private const string MESSAGE_TITLE = "Message_LabelTitle";
    private const string MESSAGE_LINK_TEXT = "Message_LinkText";
    private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";
    private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
    private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";
    /// <summary>
    /// These formats take a suffix, so "Message_Body" gives the key "Invoice_Message_Body",
    /// "InvoiceItem_Message_Body" or "OrderCustomField_Message_Body".
    /// </summary>
    private const string INVOICE_MESSAGE_FORMAT = "Invoice_{0}";
    private const string INVOICE_ITEM_MESSAGE_FORMAT = "InvoiceItem_{0}";
    private const string ORDER_CUSTOM_FIELD_MESSAGE_FORMAT = "OrderCustomField_{0}";

    private string asProxyOf;
    private Invoice invoice;
    private IUser currentUser;
    private string comments;
    private string rejectionComments;
    private EmailType type;
    private string forwarderdTo;

    /// <summary>
    /// The invoice must not be null, because its Id is read at once. Its Currency and Items are
    /// read later by CreateBody, so they should already be loaded, as Create does.
    /// </summary>
    public InvoiceEmail(Invoice invoice, IUser user, EmailType type, string asProxyOf = null,
      string comments = null, string rejectionComments = null, String forwarderdTo = null)
    {
      this.invoice = invoice;
      this.asProxyOf = asProxyOf;
      this.comments = comments;
      this.rejectionComments = rejectionComments;
      this.currentUser = user;
      this.type = type;
      this.forwarderdTo = forwarderdTo;

      EntityId = invoice.Id;
      EntityTypeId = 8;
    }

    protected override string CreateBody()
    {
      string body = string.Empty;
      string link = string.Empty;
      // The title key depends on the type. For example, InvoiceApproval reads
      // "InvoiceApproval_Message_LabelTitle".
      string title = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE));

      body = StaticProxy.Local.GetString("Email", "InvoiceHeader_Message_Text");
      // The header resource's {0} placeholder receives the type-specific title.
      body = string.Format(body, title);

      link = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_LINK_TEXT));

      var mainBodyTemplate = StaticProxy.Local.GetString("Email", string.Format(INVOICE_MESSAGE_FORMAT, "Message_Body"));
      var customFieldSubject = StaticProxy.Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Subject"));
      var customFieldBody = StaticProxy.Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Body"));
      var labelApprovedBy = string.Empty;

      // The custom-field block starts with its heading and gains one row for each attribute shown.
      // If no attribute qualifies, it is cleared further down so the heading never appears alone.
      var customFields = customFieldSubject;

      // The status history is loaded once and used both for the approver label and for the
      // rejecter label.
      var statusComments = new InvoiceStatusCommentCollection(InvoiceStatusCommentCollection.Filter.ByInvoice, new object[] { this.invoice.Id });
      statusComments.Load();

      if (invoice.ApprovalStatus == Invoice.StatusApproval.Approved)
      {
        if (statusComments != null)
        {
          // For an approved invoice, the label names the user on the last Approved entry in the
          // loaded order, using the "_AuthorisedBy" variant of the body key.
          var last = statusComments.LastOrDefault(x => x.ApprovalStatus == Invoice.StatusApproval.Approved);

          if (last != null)
          {
            last.User.Load();
            
            labelApprovedBy = string.Format(StaticProxy.Local.GetString("Email", string.Format(INVOICE_MESSAGE_FORMAT, "Message_Body") + "_AuthorisedBy"), HtmlText(last.User.FullName));
          }
        }
      }

      if (invoice.ApprovalStatus == Invoice.StatusApproval.Rejected)
      {
        if (statusComments != null)
        {
          // For a rejected invoice, the label names the user on the first Rejected entry in the
          // collection order. If no matching entry exists, labelApprovedBy stays empty.
          var last = statusComments.FirstOrDefault(x => x.ApprovalStatus == Invoice.StatusApproval.Rejected);

          if (last != null)
          {
            last.User.Load();

            labelApprovedBy = string.Format(StaticProxy.Local.GetString("Email", string.Format(INVOICE_MESSAGE_FORMAT, "Message_Body") + "_RejectedBy"), HtmlText(last.User.FullName));
          }
        }
      }

      var itemsAsRows = string.Empty;

      // Unit prices use UnitPriceDecimalFormat when it is set, and fall back to the general
      // DecimalFormat when it is empty or null.
      var decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

      if (invoice.Items != null)
      {
        // Order items and orders are loaded once by invoice and then matched in memory for each
        // line. An item with PurchaseRequestOrderItemId or PurchaseRequestOrderId set needs a
        // matching loaded row, because First is used on the match.
        var orderItems = new PurchaseRequestOrderItemCollection(PurchaseRequestOrderItemCollection.Filter.ByInvoice, new object[] { invoice.Id });
        orderItems.Load();

        var orders = new PurchaseRequestOrderCollection(PurchaseRequestOrderCollection.Filter.ByInvoice, new object[] { invoice.Id });
        orders.Load();

        // The arguments fill the item-row template in this order: PO number, code, description, GL
        // code, charge-to name, department, price, quantity, discount, tax code, total, and an
        // optional unit-of-measure cell. The resource's placeholders must follow the same order.
        itemsAsRows = string.Concat(invoice.Items.Select(item =>
          string.Format(StaticProxy.Local.GetString("Email", string.Format(INVOICE_ITEM_MESSAGE_FORMAT, "Message_Body")),
            HtmlText(item.PurchaseOrderNumber),
            HtmlText(item.Code),
            HtmlText(item.Description),
            HtmlText(item.GeneralLedgerCode),
            !item.PurchaseRequestOrderItemId.HasValue ? string.Empty : HtmlText(orderItems.Where(order => order.PurchaseRequestOrderId == item.PurchaseRequestOrderId && item.PurchaseRequestOrderItemId == order.Id).First().ChargeToName),
            !item.PurchaseRequestOrderId.HasValue ? string.Empty : HtmlText(orders.Where(order => order.Id == item.PurchaseRequestOrderId).First().DepartmentName),
            invoice.Currency.Symbol + item.Price.ConvertToFormatedNumberAtViewPage(decimalFormat),
            item.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
            item.Discount.ConvertToFormatedNumberAtViewPage(),
            HtmlText(item.TaxCode),
            invoice.Currency.Symbol + item.Total.ConvertToFormatedNumberAtViewPage(),
            (PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<td style='width:50px; border-bottom: solid 1px black; '>" + HtmlText(item.UnitOfMeasure) + "</td>" : "")
            )));
      }

      var linkURL = string.Empty;
      var buttonApproveQuickAction = string.Empty;
      // The quick-approval link and its button text are filled only when a forwarderdTo value is
      // given and quick approval is enabled. Otherwise both template slots receive empty strings.
      if (!string.IsNullOrEmpty(forwarderdTo) && PcApplicationSettings.Instance.ApplicationSettings.IsQuickApprovalEnabled)
      {
        linkURL = $"{ShConfigurationManager.Instance.General.RootUrl}/Login/ActionLogin/{forwarderdTo}/1/{invoice.Id}";
        buttonApproveQuickAction = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_QUICKACTION_LINK_TEXT));
      }

      // Only attributes flagged printable or internal-email-only are listed. The filter runs after
      // the attributes are loaded.
      invoice.Attributes.Load(true);

      var attributesEmail = invoice.Attributes.Where(m => m.IsPrintable || m.IncludeInInternalEmailsOnly);

      if (attributesEmail != null && attributesEmail.Count() > 0)
      {
        foreach (var attribute in attributesEmail)
        {
          attribute.Values.Load();

          // For a drop-down, an empty value or the value "0" still adds a row, but with a blank
          // value. Any other value shows the selected option's display name.
          if (attribute.DataType == AttributeDataType.DropDownList)
          {
            if (attribute.Values.FirstOrDefault() != null && attribute.Values.FirstOrDefault().Value != "")
            {
              var value = attribute.Values.FirstOrDefault();

              value.AttributeDefinition = attribute.Definition;

              if (attribute.Values.FirstOrDefault().Value != "0")
              {
                // The "{nl}" markers in the row resource become real newlines before formatting.
                // Placeholder {0} takes the attribute's localization key and {1} takes its value.
                customFields += string.Format(customFieldBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, HtmlText(value.DisplayName));
              }

              else
              {
                customFields += string.Format(customFieldBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, string.Empty);
              }
            }
            else
            {
              customFields += string.Format(customFieldBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, string.Empty);
            }
          }
          else
          {
            // A non-drop-down attribute is skipped entirely when it is inactive and has no value.
            // An active attribute with no value adds a blank row.
            var value = attribute.Values.FirstOrDefault();

            if (attribute.IsActive || value != null)
            {
              if (value != null)
              {
                value.AttributeDefinition = attribute.Definition;

                var displayValue = GetDisplayValue(attribute, value);

                customFields += string.Format(customFieldBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, displayValue);
              }
              else
              {
                customFields += string.Format(customFieldBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, string.Empty);
              }
            }
          }
        }
      }
      else
      {
        // Clearing the block here also removes the heading that was set at the start.
        customFields = string.Empty;
      }

      // The "created by" name comes from a freshly loaded user record for CreatedById, not from
      // the current user.
      var andTheUser = new User(invoice.CreatedById);
      andTheUser.Load();

      // The "{nl}" markers are swapped for newlines first, so string.Format sees only its numbered
      // placeholders.
      mainBodyTemplate = mainBodyTemplate.Replace("{nl}", Environment.NewLine);

      // The positional order must match the "Invoice_Message_Body" resource. The order is: header,
      // invoice URL, link text, quick-action URL, quick-action text, creator, approver label,
      // number, supplier, date, currency code, receipt date, total, due date, terms, posting date,
      // approval status, posted status, item rows, total again, notes, unit-of-measure header,
      // custom fields, tax, gross total.
      mainBodyTemplate = string.Format(mainBodyTemplate,
        body,
        invoice.Url,
        link,
        linkURL,
        buttonApproveQuickAction,
        HtmlText(andTheUser.FullName),
        labelApprovedBy,
        HtmlText(invoice.Number),
        HtmlText(invoice.SupplierName),
        invoice.Date.ToString(DateFormat),
        invoice.Currency.ThreeLetterCode,
        !invoice.ReceiptDate.HasValue ? string.Empty : invoice.ReceiptDate.Value.ToString(DateFormat),
        invoice.Currency.Symbol + invoice.Total.ConvertToFormatedNumberAtViewPage(),
        !invoice.DueDate.HasValue ? string.Empty : invoice.DueDate.Value.ToString(DateFormat),
        HtmlText(invoice.Terms),
        !invoice.PostingDate.HasValue ? string.Empty : invoice.PostingDate.Value.ToString(DateFormat),
        invoice.ApprovalStatus.ToLocalizedString(),
        invoice.PostedStatus.ToLocalizedString(),
        itemsAsRows,
        invoice.Currency.Symbol + invoice.Total.ConvertToFormatedNumberAtViewPage(),
        HtmlText(invoice.Notes),
        (PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Unit of Meas.</th>" : ""),
        customFields,
        invoice.Currency.Symbol + invoice.Tax.ConvertToFormatedNumberAtViewPage(),
        invoice.Currency.Symbol + invoice.GrossTotal.ConvertToFormatedNumberAtViewPage());

      return mainBodyTemplate;
    }

    /// <summary>
    /// The subject key is "{type}_Message_Subject". Its {0} is the invoice number and {1} is the
    /// current user's full name.
    /// </summary>
    protected override string CreateSubject()
    {
      string subject = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, "Message_Subject"));
      subject = string.Format(subject, invoice.Number, currentUser.FullName);

      return subject;
    }

    /// <summary>
    /// Loads the invoice together with its currency and items before building the email, because
    /// CreateBody reads all three. The sender and reply-to address are taken from User.CurrentUser.
    /// </summary>
    public static InvoiceEmail Create(int invoiceId, EmailType type, string asProxyOf = null, string comments = null,
      string rejectionComments = null, IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null,
      IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null, string forwardedTo = null)
    {
      var invoice = new Invoice(invoiceId);
      invoice.Load();
      invoice.Currency.Load();
      invoice.Items.Load();

      var email = new InvoiceEmail(invoice, User.CurrentUser, type, asProxyOf, comments, rejectionComments, forwardedTo)
      {
        To = to,
        Cc = cc,
        Bcc = bcc,
        ReplyTo = replyTo,
        FileAttachments = attachments
      };
      
      // This line replaces any replyTo passed by the caller, so replies always go to the current
      // user.
      email.ReplyTo = new List<MailAddress>() { new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName) };

      // When the main company uses the default sender type, the configured default address is sent
      // under the current user's name. Otherwise the user's own address is used.
      if (Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
      {
        email.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress, User.CurrentUser.FullName);
      }
      else
      {
        email.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
      }

      return email;
    }

    /// <summary>
    /// Returns an empty string for null. Any other value is turned into text with ToString and then
    /// HTML-encoded.
    /// </summary>
    private static string HtmlText(object value)
    {
      return value == null ? string.Empty : WebUtility.HtmlEncode(value.ToString());
    }

    /// <summary>
    /// Chooses the formatting by the concrete typed-value class. Dates use DateFormat, booleans use
    /// the localized "switch_true" or "switch_false" text, hyperlinks become an encoded anchor,
    /// decimals use the view-page number format, and anything else is HTML-encoded text.
    /// </summary>
    private static string GetDisplayValue(ShAttribute attribute, ShAttributeValue attributeValue)
    {
      string displayValue;
      var value = attributeValue.TypedValue.ValueFromObject();

      if (value != null
          && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDateTime)
          && ((DateTime?)value).HasValue)
      {
        displayValue = ((DateTime)value).ToString(DateFormat);
      }
      else if (value != null
               && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableBoolean)
               && ((bool?)value).HasValue)
      {
        var b = (bool)value;

        if (b)
        {
          displayValue = StaticProxy.Local.GetString("Shared", "switch_true");
        }
        else
        {
          displayValue = StaticProxy.Local.GetString("Shared", "switch_false");
        }
      }
      else if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueHyperlink))
      {
        displayValue = value.ToString();

        if (!string.IsNullOrWhiteSpace(displayValue))
        {
          var encodedValue = WebUtility.HtmlEncode(displayValue);
          // The same encoded string serves as both href and link text. For example, "a&b" is
          // written as "a&amp;b" in both places.
          displayValue = $"<a target='_blank' href='{encodedValue}'>{encodedValue}</a>";
        }
      }
      else if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDecimal))
      {
        // A decimal whose text form is empty gives an empty display value instead of a formatted
        // number.
        if (value != null && value.ToString() != string.Empty)
          displayValue = ((decimal)value).ConvertToFormatedNumberAtViewPage();
        else displayValue = string.Empty;
      }
      else
      {
        displayValue = HtmlText(value);
      }

      // For drop-down attributes, a non-empty result is replaced by the option's encoded display
      // name instead of the stored value.
      if (attribute.DataType == AttributeDataType.DropDownList && !string.IsNullOrEmpty(displayValue))
      {
        displayValue = HtmlText(attributeValue.DisplayName);
      }

      return displayValue;
    }

    /// <summary>
    /// The enum names are the prefixes of the type-specific resource keys, so renaming a member
    /// changes which strings are looked up.
    /// </summary>
    public enum EmailType
    {
      InvoiceApproval = 0,
      InvoiceAuthorisation = 1,
      InvoiceRejection = 2
    }
  }
}
