/*
 * Stores a document record for an invoice in the InvoiceDocument table and keeps matching Document
 * rows in step with file events on it. A caller builds it with an id, or with a filter plus
 * arguments, and then calls Load. The ByInvoice filter loads through a named query keyed on the
 * invoice id, while None falls back to the base loading. The upload, delete and move handlers find
 * the Document row by this entity's id, the file name, an attachment flag and the InvoiceDocument
 * entity type, then create, resize, archive or re-flag it. Exceptions in that Document work are
 * caught and logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.StorageManagers.EventArguments;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    [Table( "InvoiceDocument" )]
    [FilePathAttibute( "InvoiceDocuments", 5 )]
    public class InvoiceDocument : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Enumerators

        /// <summary>
        /// Chooses how Load finds the row: None uses the base loading, and ByInvoice looks it up by
        /// an invoice id taken from the constructor arguments.
        /// </summary>
        public enum Filter
        {
            None,
            ByInvoice
        }

        #endregion

        #region Constants

        /// <summary>
        /// Query name passed to Load for the ByInvoice filter.
        /// </summary>
        private const string BY_INVOICE = "ByInvoice";

        #endregion

        #region Attributes

        /// <summary>
        /// Parameter name to which the first constructor argument is bound in the ByInvoice query.
        /// </summary>
        private const string INVOICE_ID = "InvoiceId";

        /// <summary>
        /// Primary key; Id exposes it read-only, and in this class only the id constructor assigns
        /// it.
        /// </summary>
        [Key]
        [Column( "Id" )]
        private int id;

        [Column( "MessageId" )]
        private string messageId;

        [Column( "EmailSubject" )]
        private string emailSubject;

        [Column( "EmailDateTime" )]
        private DateTime emailDateTime;

        [Column( "FromEmailAddress" )]
        private string fromEmailAddress;

        [Column( "PO_No" )]
        private string po_No;

        [Column( "SupplierId" )]
        private int? supplierId;

        [Column( "SupplierName" )]
        private string supplierName;

        [Column( "InvoiceId" )]
        private int? invoiceId;

        [Column( "EmailBodyDocumentId" )]
        private int? emailBodyDocumentId;

        [Column( "IsArchived" )]
        private bool isArchived;

        [Column( "CompanyId" )]
        private int? companyId;

        [Column( "ItemIds" )]
        private string itemIds;

        [Column( "LineItemsFromTemplate" )]
        private string lineItemsFromTemplate;

        [Column( "InvoiceNumber" )]
        private string invoiceNumber;

        [Column( "InvoiceDate" )]
        private DateTime? invoiceDate;

        [Column( "InvoiceTotal" )]
        private decimal? invoiceTotal;

        /// <summary>
        /// Defaults to None, so objects built with the parameterless or id constructor load through
        /// the base Load.
        /// </summary>
        private Filter filter = Filter.None;

        /// <summary>
        /// Arguments from the filter constructor; ByInvoice reads args[0] as the invoice id, so
        /// that filter needs at least one argument.
        /// </summary>
        private object[] args;

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
        }

        public string MessageId
        {
            get { return messageId; }
            set { messageId = value; }
        }

        public string EmailSubject
        {
            get { return emailSubject; }
            set { emailSubject = value; }
        }

        public DateTime EmailDateTime
        {
            get { return emailDateTime; }
            set { emailDateTime = value; }
        }

        public string FromEmailAddress
        {
            get { return fromEmailAddress; }
            set { fromEmailAddress = value; }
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

        public int? InvoiceId
        {
            get { return invoiceId; }
            set { invoiceId = value; }
        }

        public int? EmailBodyDocumentId
        {
            get { return emailBodyDocumentId; }
            set { emailBodyDocumentId = value; }
        }

        public bool IsArchived
        {
            get { return isArchived; }
            set { isArchived = value; }
        }

        public int? CompanyId
        {
            get { return companyId; }
            set { companyId = value; }
        }

        public string ItemIds
        {
            get { return itemIds; }
            set { itemIds = value; }
        }

        public string InvoiceNumber
        {
            get { return invoiceNumber; }
            set { invoiceNumber = value; }
        }

        public DateTime? InvoiceDate
        {
            get { return invoiceDate; }
            set { invoiceDate = value; }
        }

        public decimal? InvoiceTotal
        {
            get { return invoiceTotal; }
            set { invoiceTotal = value; }
        }

        public string LineItemsFromTemplate
        {
            get { return lineItemsFromTemplate; }
            set { lineItemsFromTemplate = value; }
        }
        #endregion

        private bool fileAuditTrailEnabled = true;

        #region Constructors

        public InvoiceDocument()
        {
        }

        public InvoiceDocument( int id ) : this()
        {
            this.id = id;
        }

        /// <summary>
        /// Only stores the filter and its arguments for a later Load call; nothing is queried here.
        /// </summary>
        public InvoiceDocument( Filter filter, params Object[] args ) : this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Methods

        public override Boolean Load()
        {
            switch( filter )
            {
                case Filter.ByInvoice:
                    // Example: new InvoiceDocument(Filter.ByInvoice, 42).Load() runs the ByInvoice
                    // query with InvoiceId = 42 and returns its result.
                    return Load( BY_INVOICE, new KeyValuePair<string, object>( INVOICE_ID, args[0] ) );

                default:
                    return base.Load();
            }
        }

        /// <summary>
        /// Runs the base upload handling first, then records the file in a Document row. Inside
        /// this handler the args parameter is the file event and hides the args field.
        /// </summary>
        public override void PersistentEntity_FileUploaded( object sender, FileEventArgs args )
        {
            Logger.Log( new Exception( "Entered overrided file upload event" ) );

            base.PersistentEntity_FileUploaded( sender, args );

            Logger.Log( new Exception( "Finished base file upload event" ) );

            try
            {
                // A new file (IsUpdated false) gets a fresh Document row with a new Guid, while a
                // replaced file updates the existing row instead.
                if( !args.IsUpdated )
                {
                    Logger.Log( new Exception( "Entered document create" ) );

                    new Document
                    {
                        // ObjectType and ObjectId tie the row to this entity, and the update,
                        // delete and move handlers use them to find it again.
                        ObjectType = EntityType.InvoiceDocument,
                        ObjectId = Id,
                        Size = args.FileSize,
                        Name = args.FileName,
                        IsAttached = args.IsAttached,
                        Guid = Guid.NewGuid()
                    }.Save();

                    Logger.Log( new Exception( "Document saved" ) );
                }
                else
                {
                    Logger.Log( new Exception( "Entered document update" ) );

                    // Looks up the row by this entity's id, the file name, the current attachment
                    // flag and the entity type; if no row matches, nothing is written.
                    Document document = new Document( Document.Filter.ByObjectAndName, id, args.FileName, args.IsAttached, EntityType.InvoiceDocument );
                    if( document.Load() == true )
                    {
                        Logger.Log( new Exception( "Document found" ) );

                        document.Size = args.FileSize;
                        document.IsAttached = args.IsAttached;
                        document.Update();

                        Logger.Log( new Exception( "Document updated" ) );
                    }
                }
            }
            catch( Exception exc )
            {
                // The exception is logged here and does not leave this handler.
                Logger.Log( exc );
            }
        }

        /// <summary>
        /// Archives rather than removes the Document row: the row stays, with IsArchived set and
        /// the attachment flag taken from the event.
        /// </summary>
        public override void PersistentEntity_FileDeleted( object sender, FileEventArgs args )
        {
            try
            {
                User user = (User)User.CurrentUser;

                Document document = new Document( Document.Filter.ByObjectAndName, id, args.FileName, args.IsAttached, EntityType.InvoiceDocument );
                if( document.Load() == true )
                {
                    document.IsAttached = args.IsAttached;
                    document.IsArchived = true;

                    document.Update();
                }
            }
            catch( Exception exc )
            {
                Logger.Log( exc );
            }
        }

        public override void PersistentEntity_FileMoved( object sender, FileEventArgs args )
        {
            try
            {
                User user = (User)User.CurrentUser;

                // The lookup uses the opposite of the event's IsAttached, which is the row's state
                // before the move, and then switches the row to the new state. Example: a move to
                // attached (true) finds the row stored with false and sets it to true.
                Document document = new Document( Document.Filter.ByObjectAndName, id, args.FileName, !args.IsAttached, EntityType.InvoiceDocument );
                if( document.Load() == true )
                {
                    document.IsAttached = args.IsAttached;

                    document.Update();
                }
            }
            catch( Exception exc )
            {
                Logger.Log( exc );
            }
        }

        /// <summary>
        /// Adds nothing to the base download handling.
        /// </summary>
        public override void PersistentEntity_FileDownloaded( object sender, FileEventArgs args )
        {
            base.PersistentEntity_FileDownloaded( sender, args );
        }

        #endregion
    }
}
