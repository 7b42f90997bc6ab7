/*
 * Holds one incoming invoice e-mail, its attached file and the invoice fields read from it, and
 * loads that row through a named query. A caller builds the object with a Filter value and that
 * filter's arguments, then calls Load(). Load() checks the argument count for the chosen filter
 * and hands the filter's string name, plus any named parameter, to the inherited Load overload.
 * The properties read and write the attributed fields directly, with no checks or conversions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Incoming invoice e-mails with their file and invoice fields.
    /// </summary>
    [Table("qvInvoiceDocument")]
    public class QvInvoiceDocument : VolatileEntity
    {
        #region Constants

        /// <summary>
        /// Load() sends these strings to the inherited Load as the query name, so renaming one
        /// changes which query is asked for, even though the Filter member keeps its name.
        /// </summary>
        private const string NONE_FILTER = "None";
        private const string NEXT_DOCUMENT_BY_SEARCH_PARAMETERS_FILTER = "NextDocumentBySearchParameters";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("CompanyId")]
        private int? companyId;
        [VirtualColumn("DocumentId")]
        private int? documentId;
        [VirtualColumn("EmailBodyDocumentId")]
        private int? emailBodyDocumentId;
        [VirtualColumn("EmailDateTime")]
        private DateTime emailDateTime;
        [VirtualColumn("EmailSubject")]
        private string emailSubject;
        [VirtualColumn("FileName")]
        private string fileName;
        [VirtualColumn("FromEmailAddress")]
        private string fromEmailAddress;
        [VirtualColumn("InvoiceDate")]
        private DateTime? invoiceDate;
        [VirtualColumn("InvoiceId")]
        private int? invoiceId;
        [VirtualColumn("InvoiceNumber")]
        private string invoiceNumber;
        [VirtualColumn("InvoiceTotal")]
        private decimal? invoiceTotal;
        [VirtualColumn("IsArchived")]
        private bool isArchived;
        [VirtualColumn("ItemIds")]
        private string itemIds;
        [VirtualColumn("LineItemsFromTemplate")]
        private string lineItemsFromTemplate;
        [VirtualColumn("NonPoInvoice")]
        private bool? nonPoInvoice;
        [VirtualColumn("Po_No")]
        private string po_No;
        [VirtualColumn("SupplierId")]
        private int? supplierId;
        [VirtualColumn("SupplierName")]
        private string supplierName;
        /// <summary>
        /// The chosen query and its arguments: only the second constructor sets them, and only
        /// Load() reads them.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public QvInvoiceDocument()
        {
        }

        /// <summary>
        /// Any trailing arguments are collected into args, and with none given it is an empty
        /// array. So new QvInvoiceDocument(Filter.None) passes the zero-length check in Load().
        /// </summary>
        public QvInvoiceDocument(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int? CompanyId
        {
            get { return companyId; }
            set { companyId = value; }
        }

        public int? DocumentId
        {
            get { return documentId; }
            set { documentId = value; }
        }

        public int? EmailBodyDocumentId
        {
            get { return emailBodyDocumentId; }
            set { emailBodyDocumentId = value; }
        }

        public DateTime EmailDateTime
        {
            get { return emailDateTime; }
            set { emailDateTime = value; }
        }

        public string EmailSubject
        {
            get { return emailSubject; }
            set { emailSubject = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string FromEmailAddress
        {
            get { return fromEmailAddress; }
            set { fromEmailAddress = value; }
        }

        public DateTime? InvoiceDate
        {
            get { return invoiceDate; }
            set { invoiceDate = value; }
        }

        public int? InvoiceId
        {
            get { return invoiceId; }
            set { invoiceId = value; }
        }

        public string InvoiceNumber
        {
            get { return invoiceNumber; }
            set { invoiceNumber = value; }
        }

        public decimal? InvoiceTotal
        {
            get { return invoiceTotal; }
            set { invoiceTotal = value; }
        }

        public bool IsArchived
        {
            get { return isArchived; }
            set { isArchived = value; }
        }

        public string ItemIds
        {
            get { return itemIds; }
            set { itemIds = value; }
        }

        public string LineItemsFromTemplate
        {
            get { return lineItemsFromTemplate; }
            set { lineItemsFromTemplate = value; }
        }

        public bool? NonPoInvoice
        {
            get { return nonPoInvoice; }
            set { nonPoInvoice = value; }
        }

        public string Po_No
        {
            get { return po_No; }
            set { po_No = value; }
        }

        public int? SupplierId
        {
            get { return supplierId; }
            set { supplierId = value; }
        }

        public string SupplierName
        {
            get { return supplierName; }
            set { supplierName = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Picks the query from filter and requires args to hold exactly the count that query
        /// takes: zero for None, one for NextDocumentBySearchParameters. A wrong count throws an
        /// Exception whose message is WRONG_NUMBER_OF_PARAMETERS, rather than returning false.
        /// Example: new QvInvoiceDocument(Filter.NextDocumentBySearchParameters, p).Load() sends
        /// "NextDocumentBySearchParameters" with one named parameter, SearchParameters = p, and
        /// returns whatever that Load returns.
        /// </summary>
        public override bool Load()
        {
            switch (filter)
            {
                case Filter.None:
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(NONE_FILTER);
                case Filter.NextDocumentBySearchParameters:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // The single argument goes through as a plain object under the name
                    // SearchParameters, and its type is not checked here.
                    return Load(NEXT_DOCUMENT_BY_SEARCH_PARAMETERS_FILTER, new KeyValuePair<string, object>("SearchParameters", args[0]));
            }

            // Reached only for a Filter value with no case, such as a number cast to Filter
            // outside 0 to 1; no query runs then.
            return false;
        }

        #endregion

        /// <summary>
        /// Selects which query Load() runs: None is 0 and NextDocumentBySearchParameters is 1, and
        /// each sends the string constant of the same name.
        /// </summary>
        public enum Filter
        {
            None,
            NextDocumentBySearchParameters
        }
    }
}
