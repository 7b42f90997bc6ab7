/*
 * Wraps an invoice document query object so the service layer can read and set its email,
 * supplier, file and invoice fields, each property passing straight through to Target. On top of
 * these pass-throughs it derives display values: the formatted invoice total, the file extension
 * without its dot, and line items parsed from a JSON string. Instances come from an id, from a
 * filter with arguments that builds the business object directly, or from an existing business
 * object through the implicit operator, and Load hands the refresh to that object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Newtonsoft.Json;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvInvoiceDocument : SlObject<QvInvoiceDocument>
    {
        #region Properties

        public int Id
        {
            get => Target.Id;
            set => Target.Id = value;
        }

        public string EmailSubject
        {
            get => Target.EmailSubject;
            set => Target.EmailSubject = value;
        }

        public DateTime EmailDateTime
        {
            get => Target.EmailDateTime;
            set => Target.EmailDateTime = value;
        }

        public string FromEmailAddress
        {
            get => Target.FromEmailAddress;
            set => Target.FromEmailAddress = value;
        }

        public string Po_No
        {
            get => Target.Po_No;
            set => Target.Po_No = value;
        }

        public int? SupplierId
        {
            get => Target.SupplierId;
            set => Target.SupplierId = value;
        }

        public string SupplierName
        {
            get => Target.SupplierName;
            set => Target.SupplierName = value;
        }

        public string FileName
        {
            get => Target.FileName;
            set => Target.FileName = value;
        }

        public int? InvoiceId
        {
            get => Target.InvoiceId;
            set => Target.InvoiceId = value;
        }

        public int? DocumentId
        {
            get => Target.DocumentId;
            set => Target.DocumentId = value;
        }

        public bool IsArchived
        {
            get => Target.IsArchived;
            set => Target.IsArchived = value;
        }

        public int? EmailBodyDocumentId
        {
            get => Target.EmailBodyDocumentId;
            set => Target.EmailBodyDocumentId = value;
        }

        public int? CompanyId
        {
            get => Target.CompanyId;
            set => Target.CompanyId = value;
        }

        public string ItemIds
        {
            get => Target.ItemIds;
            set => Target.ItemIds = value;
        }

        public string LineItemsFromTemplate
        {
            get => Target.LineItemsFromTemplate;
            set => Target.LineItemsFromTemplate = value;
        }

        public string InvoiceNumber
        {
            get => Target.InvoiceNumber;
            set => Target.InvoiceNumber = value;
        }

        public DateTime? InvoiceDate
        {
            get => Target.InvoiceDate;
            set => Target.InvoiceDate = value;
        }

        public decimal? InvoiceTotal
        {
            get => Target.InvoiceTotal;
            set => Target.InvoiceTotal = value;
        }

        /// <summary>
        /// An empty string stands in for a missing total, so the formatter only ever sees a value
        /// that exists.
        /// </summary>
        public string InvoiceTotalToString
        {
            get => InvoiceTotal.HasValue ? InvoiceTotal.ConvertToFormatedNumberAtViewPage() : string.Empty;
        }

        public bool? NonPoInvoice
        {
            get => Target.NonPoInvoice;
            set => Target.NonPoInvoice = value;
        }

        /// <summary>
        /// Computed from FileName on every read. For "scan.pdf", Path.GetExtension gives ".pdf" and
        /// the leading dot is cut to return "pdf". A name without an extension, or a null FileName,
        /// gives an empty string.
        /// </summary>
        public string FileExtension
        {
            get
            {
                var extension = Path.GetExtension(FileName);

                if (!string.IsNullOrEmpty(extension))
                {
                    //exclude dot
                    return extension.Substring(1);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Parses LineItemsFromTemplate as JSON on every read and returns a new object each time,
        /// so edits to the result are not written back to the string. Null, empty or whitespace
        /// text gives null, and malformed JSON makes the deserializer throw.
        /// </summary>
        public LineItems LineItemsFromTemplateList
        {
            get
            {
                LineItems items = null;

                if (!string.IsNullOrWhiteSpace(LineItemsFromTemplate))
                {
                    items = JsonConvert.DeserializeObject<LineItems>(LineItemsFromTemplate);
                }

                return items;
            }
        }

        #endregion

        #region Constructors

        public SlQvInvoiceDocument()
        {
        }

        public SlQvInvoiceDocument(int id) : base(id)
        {
        }

        /// <summary>
        /// The implicit operator below uses this constructor to wrap an existing business object.
        /// </summary>
        protected internal SlQvInvoiceDocument(QvInvoiceDocument invoiceDocument) : base(invoiceDocument)
        {
        }

        /// <summary>
        /// Bypasses the base constructors and builds the business object itself. The filter is cast
        /// by numeric value, so this enum's members must keep the same order and values as
        /// QvInvoiceDocument.Filter. For example, NextDocumentBySearchParameters (1) must mean the
        /// same thing there.
        /// </summary>
        public SlQvInvoiceDocument(Filter filter, params object[] args)
        {
            targetEntity = new QvInvoiceDocument((QvInvoiceDocument.Filter)filter, args);
        }

        #endregion

        #region Operators

        public static implicit operator QvInvoiceDocument(SlQvInvoiceDocument slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator SlQvInvoiceDocument(QvInvoiceDocument blObject)
        {
            return blObject == null ? null : new SlQvInvoiceDocument(blObject);
        }
        

        #endregion

        #region Methods

        /// <summary>
        /// Loading is delegated entirely to the wrapped business object.
        /// </summary>
        public override bool Load()
        {
            return Target.Load();
        }

        #endregion

        #region Enums

        public enum Filter
        {
            None,
            NextDocumentBySearchParameters
        }

        #endregion

    }

    /// <summary>
    /// Plain serializable line data with a name, code, quantity and total; nothing here computes
    /// the total or checks it against the quantity.
    /// </summary>
    [Serializable]
    public class LineItem
    {
        public string Name { get; set; }

        public decimal Total { get; set; }

        public string Code { get; set; }

        public decimal Quantity { get; set; }
    }
}
