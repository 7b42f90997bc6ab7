/*
 * Renders the HTML body of an invoice notification from localized templates in the "Email"
 * resource set. CreateBody loads data related to the held invoice (status comments, order items,
 * orders, custom attributes and the creating user). It turns each part into an HTML fragment and
 * fills the invoice body template with 25 positional values. GetDisplayValue formats one
 * custom-attribute value according to its typed-value class, and HtmlEncode escapes free-text
 * values before they go into markup. The invoice must be set, through the constructor or the
 * Invoice property, before CreateBody runs, because every step reads from it.
 */
using System;
using System.Linq;
using System.Net;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.TypedValues;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.Email.Base;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// Encapsulates an email notification related to an invoice to be sent. 
    /// </summary>
    public class InvoiceNotificationEmail
    {
        #region Constants

        private const string MESSAGE_TITLE = "Message_LabelTitle";

        private const string MESSAGE_LINK_TEXT = "Message_LinkText";

        private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";

        private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
        
        private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";
        
        /// <summary>
        /// Resource keys are built by filling these formats, so "Invoice_{0}" with "Message_Body"
        /// gives the key "Invoice_Message_Body".
        /// </summary>
        private const string INVOICE_MESSAGE_FORMAT = "Invoice_{0}";

        private const string INVOICE_ITEM_MESSAGE_FORMAT = "InvoiceItem_{0}";

        private const string ORDER_CUSTOM_FIELD_MESSAGE_FORMAT = "OrderCustomField_{0}";


        #endregion Constants

        #region Attributes

        /// <summary>
        /// The invoice that CreateBody reads. It is dereferenced without a null check, so it and
        /// its Currency must be set.
        /// </summary>
        private Invoice invoice;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Gets or sets the value of invoice.
        /// </summary>
        public Invoice Invoice
        {
            get
            {
                return this.invoice;
            }
            set
            {
                this.invoice = value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Public constructor which takes the invoice to notify about. 
        /// </summary>
        public InvoiceNotificationEmail(Invoice invoice)
        {
            this.invoice = invoice;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the filled invoice template. Placeholders 0, 2, 3 and 4 receive empty strings,
        /// and the others take invoice fields and the fragments built below.
        /// </summary>
        internal string CreateBody()
        {
            string title = string.Empty;
            string titleLabel = string.Empty;
            title = string.Empty;
            titleLabel = string.Empty;
            string messageBody = Local.GetString("Email", string.Format(INVOICE_MESSAGE_FORMAT, "Message_Body"));
            string orderMessageSubject = Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Subject"));
            string orderMessageBody = Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Body"));
            string auhorisedBy = string.Empty;
            // customFields starts with the custom-field heading template, and each listed
            // attribute appends one row to it.
            string customFields = orderMessageSubject;

            // Status comments are loaded for every invoice, but they are only used when the status
            // is Approved or Rejected.
            InvoiceStatusCommentCollection comments = new InvoiceStatusCommentCollection(InvoiceStatusCommentCollection.Filter.ByInvoice, invoice.Id);
            comments.Load();

            if (invoice.ApprovalStatus == Invoice.StatusApproval.Approved)
            {
                if (comments != null)
                {
                    // LastOrDefault picks the final Approved comment in load order. Its user fills
                    // the "Invoice_Message_Body_AuthorisedBy" template, which becomes placeholder
                    // 6. For statuses other than Approved or Rejected, placeholder 6 stays empty.
                    InvoiceStatusComment approved = comments.LastOrDefault(x => x.ApprovalStatus == Invoice.StatusApproval.Approved);
                    if (approved != null)
                    {
                        approved.User.Load();
                        auhorisedBy = string.Format(Local.GetString("Email", string.Format(INVOICE_MESSAGE_FORMAT, "Message_Body") + "_AuthorisedBy"), HtmlEncode(approved.User.FullName));
                    }
                }
            }

            if (invoice.ApprovalStatus == Invoice.StatusApproval.Rejected)
            {
                if (comments != null)
                {
                    // For rejection the last matching comment is taken, so the most recent
                    // rejecter is named.
                    InvoiceStatusComment approved = comments.LastOrDefault(x => x.ApprovalStatus == Invoice.StatusApproval.Rejected);
                    if (approved != null)
                    {
                        approved.User.Load();
                        auhorisedBy = string.Format(Local.GetString("Email", string.Format(INVOICE_MESSAGE_FORMAT, "Message_Body") + "_RejectedBy"), HtmlEncode(approved.User.FullName));
                    }
                }
            }
            

            // Item prices use UnitPriceDecimalFormat when it is non-empty and fall back to
            // DecimalFormat otherwise. Quantities use QuantityDecimalFormat, and discount and
            // total pass an empty format.
            string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;
            string items = string.Empty;
            if (invoice.Items != null)
            {
                // Order items and orders for the whole invoice are loaded once here, and each line
                // item then looks them up in memory.
                PurchaseRequestOrderItemCollection orderItems = new PurchaseRequestOrderItemCollection(PurchaseRequestOrderItemCollection.Filter.ByInvoice, invoice.Id);
                orderItems.Load();
                PurchaseRequestOrderCollection orders = new PurchaseRequestOrderCollection(PurchaseRequestOrderCollection.Filter.ByInvoice, invoice.Id);
                orders.Load();
                // Each invoice item fills the "InvoiceItem_Message_Body" template with 12 values
                // (0 to 11), and the rows are joined into placeholder 18. Charge-to and department
                // names are looked up only when the item has the matching id. First() throws if no
                // loaded record matches, so every referenced order and order item must belong to
                // this invoice. Value 11 is a unit-of-measure cell, or empty when that setting is
                // off. This matches the header cell passed as body placeholder 21.
                items = string.Concat(invoice.Items.Select(item => string.Format(Local.GetString("Email", string.Format(INVOICE_ITEM_MESSAGE_FORMAT, "Message_Body")), 
                                                                                HtmlEncode(item.PurchaseOrderNumber), 
                                                                                HtmlEncode(item.Code), 
                                                                                HtmlEncode(item.Description),
                                                                                HtmlEncode(item.GeneralLedgerCode),
                                                                                !item.PurchaseRequestOrderItemId.HasValue ? string.Empty : HtmlEncode(orderItems.Where(order => order.PurchaseRequestOrderId == item.PurchaseRequestOrderId && item.PurchaseRequestOrderItemId == order.Id).First().ChargeToName),
                                                                                !item.PurchaseRequestOrderId.HasValue ? string.Empty : HtmlEncode(orders.Where(order => order.Id == item.PurchaseRequestOrderId).First().DepartmentName),
                                                                                this.invoice.Currency.Symbol + item.Price.ConvertToFormatedNumberAtViewPage(decimalFormat),
                                                                                item.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                                                                                item.Discount.ConvertToFormatedNumberAtViewPage(string.Empty),
                                                                                HtmlEncode(item.TaxCode),
                                                                                this.invoice.Currency.Symbol + item.Total.ConvertToFormatedNumberAtViewPage(string.Empty), 
                                                                                PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<td style='width:50px; border-bottom: solid 1px black; '>" + HtmlEncode(item.UnitOfMeasure) + "</td>" : "")));
            }
            string attached = string.Empty;
            string attachedTitle = string.Empty;
            
            this.invoice.Attributes.Load(true);
            // The filter is lazy, so Count() and the foreach each enumerate the loaded attributes.
            // Only attributes marked printable or internal-email-only are listed.
            var attributes = this.invoice.Attributes.Where(m => m.IsPrintable || m.IncludeInInternalEmailsOnly);
            if (attributes != null && attributes.Count() > 0)
            {
                foreach (var attribute in attributes)
                {
                    attribute.Values.Load();
                    if (attribute.DataType == AttributeDataType.DropDownList)
                    {
                        // A drop-down row shows a value only when a first value exists and is
                        // neither "" nor "0". Otherwise the row is written with an empty value.
                        if (attribute.Values.FirstOrDefault() != null && attribute.Values.FirstOrDefault().Value != "")
                        {
                            ShAttributeValue selectedValue = attribute.Values.FirstOrDefault();
                            // The definition is attached to the value before its DisplayName is
                            // read.
                            selectedValue.AttributeDefinition = attribute.Definition;
                            if (attribute.Values.FirstOrDefault().Value != "0")
                            {
                                // In each row, {0} is the attribute's LocalizationKey and {1} is
                                // its display text, after {nl} tokens become line breaks.
                                customFields += string.Format(orderMessageBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, HtmlEncode(selectedValue.DisplayName));
                            }
                            else
                                customFields += string.Format(orderMessageBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, string.Empty);
                        }
                        else
                            customFields += string.Format(orderMessageBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, string.Empty);
                    }
                    else
                    {
                        var value = attribute.Values.FirstOrDefault();
                        // A non-drop-down attribute with no value is listed, empty, only when
                        // active. An inactive attribute without a value is skipped entirely.
                        if (attribute.IsActive || value != null)
                        {
                            if (value != null)
                            {
                                value.AttributeDefinition = attribute.Definition;
                                // Dates, booleans, hyperlinks and decimals are formatted by type
                                // in GetDisplayValue, and anything else is HTML-encoded text.
                                string atChecked = GetDisplayValue(attribute, value);
                                customFields += string.Format(orderMessageBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, atChecked);
                            }
                            else
                            {
                                customFields += string.Format(orderMessageBody.Replace("{nl}", Environment.NewLine), attribute.LocalizationKey, string.Empty);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no matching attributes, the heading is dropped as well, so placeholder 22
                // is empty.
                customFields = string.Empty;
            }


            // The creator is loaded by id only to put their encoded full name in placeholder 5.
            User createdBy = new User(this.invoice.CreatedById);
            createdBy.Load();

            // The {nl} tokens are replaced before string.Format. Left in place, string.Format
            // would read {nl} as a format item and throw FormatException.
            messageBody = messageBody.Replace("{nl}", Environment.NewLine);
            // There are 25 arguments, indexed 0 to 24. The grand total appears twice (12 and 19),
            // and 23 and 24 are tax and gross total. Each amount is the currency symbol followed
            // by the formatted number, and dates use ShEmailBase.DateFormat.
            messageBody = 
                string.Format(messageBody, 
                                title,                                       // 0
                                this.invoice.Url,                                    // 1
                                titleLabel, // 2
                                attached,                                       // 3
                                attachedTitle,                                   // 4
                                HtmlEncode(createdBy.FullName),
                                auhorisedBy,
                                HtmlEncode(this.invoice.Number),                                          // 7
                                HtmlEncode(this.invoice.SupplierName),                           // 8
                                this.invoice.Date.ToString(ShEmailBase.DateFormat),                         // 9
                                this.invoice.Currency.ThreeLetterCode,               // 10
                                !this.invoice.ReceiptDate.HasValue ? string.Empty : this.invoice.ReceiptDate.Value.ToString(ShEmailBase.DateFormat),                 // 11
                                this.invoice.Currency.Symbol + this.invoice.Total.ConvertToFormatedNumberAtViewPage(string.Empty),                   // 12
                                !this.invoice.DueDate.HasValue ? string.Empty : this.invoice.DueDate.Value.ToString(ShEmailBase.DateFormat),                    // 13
                                HtmlEncode(this.invoice.Terms),                                  // 14
                                !this.invoice.PostingDate.HasValue ? string.Empty : this.invoice.PostingDate.Value.ToString(ShEmailBase.DateFormat),               // 15
                                this.invoice.ApprovalStatus.ToLocalizedString(),              // 16
                                this.invoice.PostedStatus.ToLocalizedString(),                // 17
                                items,                         // 18
                                this.invoice.Currency.Symbol + this.invoice.Total.ConvertToFormatedNumberAtViewPage(string.Empty),                         // 19
                                HtmlEncode(this.invoice.Notes),
                                PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Unit of Meas.</th>" : "",
                                customFields,
                                this.invoice.Currency.Symbol + this.invoice.Tax.ConvertToFormatedNumberAtViewPage(string.Empty),
                                this.invoice.Currency.Symbol + this.invoice.GrossTotal.ConvertToFormatedNumberAtViewPage(string.Empty));
                             
            return messageBody;
        }

        /// <summary>
        /// Chooses the formatting by the exact runtime type of the typed value, so a subclass of
        /// these types falls through to the plain-text branch. A null value yields an empty string.
        /// </summary>
        private static string GetDisplayValue(ShAttribute attribute, ShAttributeValue attributeValue)
        {
            string retVal;

            var value = attributeValue.TypedValue.ValueFromObject();
            if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDateTime) && ((DateTime?)value).HasValue)
            {
                // Non-null dates are formatted with the shared email date format.
                retVal = ((DateTime)value).ToString(ShEmailBase.DateFormat);
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableBoolean) && ((bool?)value).HasValue)
            {
                if ((bool)value)
                {
                    // Booleans become the localized "switch_true" or "switch_false" text from the
                    // "Shared" set.
                    retVal = Local.GetString("Shared", "switch_true");
                }
                else
                {
                    retVal = Local.GetString("Shared", "switch_false");
                }
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueHyperlink))
            {
                retVal = value.ToString();
                if (!string.IsNullOrWhiteSpace(retVal))
                {
                    // The encoded URL serves as both the href and the link text. Blank or
                    // whitespace-only links stay as they are.
                    retVal = string.Format("<a target='_blank' href='{0}'>{0}</a>", HtmlEncode(retVal));
                }
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDecimal))
            {
                if (value != null && value.ToString() != string.Empty)
                    retVal = ((decimal)value).ConvertToFormatedNumberAtViewPage(string.Empty);
                else
                    retVal = string.Empty;
            }
            else
            {
                // Any other type, such as a string, is HTML-encoded text from ToString.
                retVal = value != null ? HtmlEncode(value.ToString()) : string.Empty;
            }

            // For drop-down attributes, a non-empty result is replaced by the value's encoded
            // DisplayName. This shows the option label rather than the stored value.
            if (attribute.DataType == AttributeDataType.DropDownList && !string.IsNullOrEmpty(retVal))
            {
                retVal = HtmlEncode(attributeValue.DisplayName);
            }

            return retVal;
        }

        /// <summary>
        /// Converts null to an empty string, and otherwise escapes ToString() with
        /// WebUtility.HtmlEncode, so "A &amp; B" becomes "A &amp;amp; B".
        /// </summary>
        private static string HtmlEncode(object value)
        {
            return value == null ? string.Empty : WebUtility.HtmlEncode(value.ToString());
        }


        #endregion Methods

    }

}
