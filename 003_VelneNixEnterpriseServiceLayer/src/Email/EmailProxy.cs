/*
 * Builds typed notification emails for user accounts, orders, invoices, stock, suppliers, fleet,
 * comments, documents and integrations, and hands each one to EmailManager for delivery. Most
 * methods take plain string receiver lists, turn each string into a MailAddress, pass the to and
 * bcc lists (or null for an empty side) to the matching email type's static Create factory, and
 * return whatever EmailManager reports. Every method except the supplier purchase-order one goes
 * through SendEmailAsyncThread; that one calls SendEmailSync with the requesting user's id. The
 * class keeps no state, so calls are independent, though the comment and upload methods read the
 * current user and company settings at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Email;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.StorageManagers.Base;

namespace VelneNix.Enterprise.ServiceLayer.Email
{
    /// <summary>
    /// Holds only static methods and no fields, so there is nothing to construct or initialise
    /// before sending.
    /// </summary>
    public class EmailProxy
    {
        #region Public SendMethods

        #region Systems

        /// <summary>
        /// The single address goes to Create as a raw string and is not parsed or checked here,
        /// unlike the list-based methods below. The result is whatever SendEmailAsyncThread
        /// returns.
        /// </summary>
        public static bool SendWelcomeEmail(string userEmail, string passwordGuid)
        {
            return EmailManager.SendEmailAsyncThread(WelcomeEmail.Create(userEmail, passwordGuid, null, null, null, null));
        }

        /// <summary>
        /// Takes only the address; the four trailing arguments to Create are always null from this
        /// entry point.
        /// </summary>
        public static bool SendPasswordResetConfirmationEmail(string userEmail)
        {
            return EmailManager.SendEmailAsyncThread(PasswordResetConfirmationEmail.Create(userEmail, null, null, null, null));
        }

        /// <summary>
        /// Same shape as the welcome email: the address and password GUID string go straight to
        /// Create, followed by four nulls.
        /// </summary>
        public static bool SendPasswordResetRequestEmail(string userEmail, string passwordGuid)
        {
            return EmailManager.SendEmailAsyncThread(PasswordResetRequestEmail.Create(userEmail, passwordGuid, null, null, null, null));
        }

        /// <summary>
        /// The validation code is passed through unchanged; this method does not format or check
        /// it.
        /// </summary>
        public static bool SendValidationCodeEmail(string userEmail, string validationCode)
        {
            return EmailManager.SendEmailAsyncThread(ValidationCodeEmail.Create(userEmail, validationCode, null, null, null, null));
        }


        #endregion

        #region PurchaseOrders

        /// <summary>
        /// A null or empty receiver list becomes a null address list rather than an empty one, so
        /// Create gets null for any side with no receivers. The approval type defaults to NotSet,
        /// while works orders default to Generic.
        /// </summary>
        public static bool SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType type, int purchaseOrderId, List<string> toReceivers, List<string> bccReceivers = null,
            List<FileMetadata> files = null, string asProxyOf = null, string comments = null, string rejectionComments = null,
            ApprovalRule.ApprovalRuleType approvalType = ApprovalRule.ApprovalRuleType.NotSet, string forwardedTo = null)
        {
            // With no receivers on either side nothing is built or queued, and true is returned,
            // so callers see a no-recipient call as success rather than failure.
            if ((toReceivers == null || toReceivers.Count == 0) && (bccReceivers == null || bccReceivers.Count == 0))
                return true;

            // Left null, not empty, when toReceivers has no entries; Create then gets null for the
            // to side, as the summary above describes.
            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                foreach (var item in toReceivers)
                {
                    // The MailAddress constructor throws on a null, empty or malformed string, and
                    // the exception leaves this method. For example, a list of three receivers
                    // whose second entry is badly formed sends nothing at all.
                    toAddresses.Add(new MailAddress(item));
                }
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                foreach (var item in bccReceivers)
                {
                    bccAddresses.Add(new MailAddress(item));
                }
            }

            if ((toAddresses != null && toAddresses.Count > 0) || (bccAddresses != null && bccAddresses.Count > 0))
            {
                // for syncronous sending change to SendEmailSync
                var res = EmailManager.SendEmailAsyncThread(PurchaseOrderEmail.Create(purchaseOrderId, type, asProxyOf, comments, rejectionComments, approvalType,
                    toAddresses, null, bccAddresses, null, files, forwardedTo));

                // The boolean comes straight from SendEmailAsyncThread; this method adds no
                // success logic of its own.
                return res;
            }

            return true;
        }

        #endregion

        #region WorksOrders

        /// <summary>
        /// This follows the purchase-order rules for empty receivers, null lists and address
        /// parsing. The approval type defaults to the Generic rule type.
        /// </summary>
        public static bool SendWorksOrderEmail(WorksOrderEmail.EmailType type, int worksOrderId, List<string> toReceivers, List<string> bccReceivers = null,
            List<FileMetadata> files = null, string asProxyOf = null, string comments = null, string rejectionComments = null,
            ApprovalRule.ApprovalRuleType approvalType = ApprovalRule.ApprovalRuleType.Generic, string forwardedTo = null)
        {
            // Same early exit as the purchase-order method: both lists null or empty gives true
            // with nothing queued.
            if ((toReceivers == null || toReceivers.Count == 0) && (bccReceivers == null || bccReceivers.Count == 0))
                return true;

            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                foreach (var item in toReceivers)
                {
                    // A malformed entry throws here and aborts the whole works-order send, as in
                    // the purchase-order method.
                    toAddresses.Add(new MailAddress(item));
                }
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                foreach (var item in bccReceivers)
                {
                    bccAddresses.Add(new MailAddress(item));
                }
            }

            if ((toAddresses != null && toAddresses.Count > 0) || (bccAddresses != null && bccAddresses.Count > 0))
            {
                // for syncronous sending change to SendEmailSync
                var res = EmailManager.SendEmailAsyncThread(WorksOrderEmail.Create(worksOrderId, type, asProxyOf, comments, rejectionComments, approvalType,
                    toAddresses, null, bccAddresses, null, files, forwardedTo));

                // Returns EmailManager's result unchanged; the approval type passed to Create is
                // Generic unless the caller supplies another.
                return res;
            }

            return true;
        }
        #endregion

        #region Invoices

        /// <summary>
        /// Both receiver lists are optional here, so a caller can pass only bcc receivers. Unlike
        /// the order methods there is no approval type; Create gets the proxy, comment and
        /// rejection strings directly.
        /// </summary>
        public static bool SendInvoiceEmail(InvoiceEmail.EmailType type, int invoiceId, List<string> toReceivers = null, List<string> bccReceivers = null,
            List<FileMetadata> files = null, string asProxyOf = null, string comments = null, string rejectionComments = null,
            string forwardedTo = null)
        {
            // No receivers on either side returns true before any MailAddress is built.
            if ((toReceivers == null || toReceivers.Count == 0) && (bccReceivers == null || bccReceivers.Count == 0))
                return true;

            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                foreach (var item in toReceivers)
                {
                    toAddresses.Add(new MailAddress(item));
                }
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                foreach (var item in bccReceivers)
                {
                    bccAddresses.Add(new MailAddress(item));
                }
            }

            if ((toAddresses == null || toAddresses.Count == 0) && (bccAddresses == null || bccAddresses.Count == 0))
                return true;

            // for syncronous sending change to SendEmailSync
            var res = EmailManager.SendEmailAsyncThread(InvoiceEmail.Create(invoiceId, type, asProxyOf, comments, rejectionComments,
                toAddresses, null, bccAddresses, null, files, forwardedTo));

            // Returns SendEmailAsyncThread's result for the invoice email.
            return res;
        }
        #endregion

        #region GoodsReceived
        /// <summary>
        /// Takes no proxy, rejection or forwarding values; comments is passed to Create last, after
        /// the file list.
        /// </summary>
        public static bool SendGoodsReceivedEmail(GoodsReceivedEmail.EmailType type, int orderId,
            List<string> toReceivers, List<string> bccReceivers = null, List<FileMetadata> files = null,
            string comments = null)
        {
            // An empty call counts as success: true with nothing sent.
            if ((toReceivers == null || toReceivers.Count == 0) && (bccReceivers == null || bccReceivers.Count == 0))
                return true;

            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                foreach (var item in toReceivers)
                {
                    toAddresses.Add(new MailAddress(item));
                }
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                foreach (var item in bccReceivers)
                {
                    bccAddresses.Add(new MailAddress(item));
                }
            }

            if ((toAddresses == null || toAddresses.Count == 0) && (bccAddresses == null || bccAddresses.Count == 0))
                return true;

            // for syncronous sending change to SendEmailSync
            var res = EmailManager.SendEmailAsyncThread(GoodsReceivedEmail.Create(orderId, type, toAddresses, null, bccAddresses, null, files, comments));

            // The boolean from EmailManager is returned unchanged.
            return res;
        }
        #endregion

        #region PO Need Authorisation flow

        /// <summary>
        /// Unlike every other method here, this one sends synchronously: SendEmailSync receives the
        /// built email, orderRequestedById and true, and the caller waits for its result. The
        /// unique identifier, the editing-reason flag and the attachments HTML are all passed
        /// straight to Create.
        /// </summary>
        public static bool SendPurchaseOrderToSupplierEmail(int orderId, Guid mailUniqueIdentifier,
            List<string> toReceivers, List<string> bccReceivers, int orderRequestedById, List<FileMetadata> files = null,
            bool includeReasonForEditing = false, string attachmentsHtml = null)
        {
            // Returns true with nothing sent when both lists are null or empty.
            if ((toReceivers == null || toReceivers.Count == 0) && (bccReceivers == null || bccReceivers.Count == 0))
                return true;

            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                // Select is enumerated by ToList before AddRange, so one bad address throws before
                // any entry is added and the synchronous send never starts.
                toAddresses.AddRange(toReceivers.Select(x => new MailAddress(x)).ToList());
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                bccAddresses.AddRange(bccReceivers.Select(x => new MailAddress(x)).ToList());
            }

            var res = EmailManager.SendEmailSync(
                PurchaseOrderToSupplierEmail.Create(orderId, mailUniqueIdentifier, toAddresses,
                    null, bccAddresses, null, files, includeReasonForEditing, attachmentsHtml), orderRequestedById, true);

            return res;
        }

        /// <summary>
        /// isDepartmentBudgetIsOff picks which email type is built, and the two breached amounts
        /// only reach the increase-budget email. For example, with the flag true and
        /// orderBreachedTotal 500m, the 500 is dropped and DepartmentBudgetIsOFFEmail is sent with
        /// the order id, comments, addresses and files only.
        /// </summary>
        public static bool SendIncreaseDepartmentBudgetEmail(int orderId, string comments, List<string> toReceivers, List<string> bccReceivers = null,
            List<FileMetadata> files = null, decimal orderBreachedTotal = 0m, decimal orderBreachedMonthly = 0m,
            bool isDepartmentBudgetIsOff = false)
        {
            // No receivers on either side returns true, so neither budget email is built.
            if ((toReceivers == null || toReceivers.Count == 0) && (bccReceivers == null || bccReceivers.Count == 0))
                return true;

            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                toAddresses.AddRange(toReceivers.Select(x => new MailAddress(x)).ToList());
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                bccAddresses.AddRange(bccReceivers.Select(x => new MailAddress(x)).ToList());
            }

            // Either branch returns SendEmailAsyncThread's result; the breached amounts default to
            // 0m when the caller leaves them out.
            if (isDepartmentBudgetIsOff)
                return EmailManager.SendEmailAsyncThread(
                    DepartmentBudgetIsOFFEmail.Create(orderId, comments, toAddresses,
                        null, bccAddresses, null, files));
            else
                return EmailManager.SendEmailAsyncThread(
                    IncreaseDepartmentBudgetEmail.Create(orderId, comments, toAddresses,
                        null, bccAddresses, null, files, orderBreachedTotal, orderBreachedMonthly));
        }
        #endregion

        #region SupplierApproval
        /// <summary>
        /// The comments string is required here and goes to Create before the address lists.
        /// </summary>
        public static bool SendSupplierApproval(int supplierId, SupplierApprovalEmail.EmailType type, string comments,
            List<string> toReceivers, List<string> bccReceivers = null, List<FileMetadata> files = null)
        {
            // Both lists null or empty gives true with nothing sent.
            if ((toReceivers == null || toReceivers.Count == 0) && (bccReceivers == null || bccReceivers.Count == 0))
                return true;

            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                toAddresses.AddRange(toReceivers.Select(x => new MailAddress(x)).ToList());
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                bccAddresses.AddRange(bccReceivers.Select(x => new MailAddress(x)).ToList());
            }

            // There is no second emptiness check after building; the guard above already ensures
            // at least one side is non-null.
            return EmailManager.SendEmailAsyncThread(SupplierApprovalEmail.Create(supplierId, type, comments,
                toAddresses, null, bccAddresses, null, files));
        }
        #endregion

        #region StockRequisitions

        /// <summary>
        /// Mirrors the invoice method's parameters, with the requisition id and type in front.
        /// </summary>
        public static bool SendStockRequisitionEmail(StockRequisitionEmail.EmailType type, int stockRequisitionId, List<string> toReceivers, List<string> bccReceivers = null,
            List<FileMetadata> files = null, string asProxyOf = null, string comments = null, string rejectionComments = null,
            string forwardedTo = null)
        {
            // Empty receivers on both sides give true and skip the build.
            if ((toReceivers == null || toReceivers.Count == 0) && (bccReceivers == null || bccReceivers.Count == 0))
                return true;

            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                toAddresses.AddRange(toReceivers.Select(x => new MailAddress(x)).ToList());
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                bccAddresses.AddRange(bccReceivers.Select(x => new MailAddress(x)).ToList());
            }

            // for syncronous sending change to SendEmailSync
            return EmailManager.SendEmailAsyncThread(StockRequisitionEmail.Create(stockRequisitionId, type, asProxyOf, comments, rejectionComments,
                toAddresses, null, bccAddresses, null, files, forwardedTo));
        }
        #endregion

        #region Stock Room Goods Received
        /// <summary>
        /// This method has no receiver guard: with both lists null or empty, Create gets null for
        /// both sides, the email is still passed to SendEmailAsyncThread, and its result is
        /// returned.
        /// </summary>
        public static bool SendStockRoomGoodsReceivedEmail(StockRoomGoodsReceivedEmail.EmailType type, int orderId,
            List<string> toReceivers, List<string> bccReceivers = null, List<FileMetadata> files = null)
        {
            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                // Any malformed address throws here and stops the send.
                toAddresses.AddRange(toReceivers.Select(x => new MailAddress(x)).ToList());
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                bccAddresses.AddRange(bccReceivers.Select(x => new MailAddress(x)).ToList());
            }

            return EmailManager.SendEmailAsyncThread(StockRoomGoodsReceivedEmail.Create(orderId, type, toAddresses, null, bccAddresses, null, files));
        }
        #endregion

        #region FleetAssignment
        /// <summary>
        /// Like the stock-room method, there is no early return for empty receivers, so Create and
        /// SendEmailAsyncThread run even when both address lists are null.
        /// </summary>
        public static bool SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType type, int assetAssignmentId,
            List<string> toReceivers, List<string> bccReceivers = null, List<FileMetadata> files = null,
            string asProxyOf = null, string comments = null, string rejectionComments = null, string forwardedTo = null)
        {
            List<MailAddress> toAddresses = null;
            if (toReceivers != null && toReceivers.Count > 0)
            {
                toAddresses = new List<MailAddress>();
                toAddresses.AddRange(toReceivers.Select(x => new MailAddress(x)).ToList());
            }

            List<MailAddress> bccAddresses = null;
            if (bccReceivers != null && bccReceivers.Count > 0)
            {
                bccAddresses = new List<MailAddress>();
                bccAddresses.AddRange(bccReceivers.Select(x => new MailAddress(x)).ToList());
            }

            // The proxy, comment, rejection and forwarding strings go to Create in that order,
            // after the type.
            return EmailManager.SendEmailAsyncThread(FleetAssignmentEmail.Create(assetAssignmentId, type, asProxyOf, comments,
                rejectionComments, toAddresses, null, bccAddresses, null, files, forwardedTo));
        }
        #endregion

        #region UploadInvalidDocument
        /// <summary>
        /// Only a to list is accepted; the bcc slot passed to Create is always null. Unlike most
        /// methods here, having no receivers returns false, not true.
        /// </summary>
        public static bool SendUploadInvalidDocumentTypeEmail(string filename, List<string> emailReceivers, List<FileMetadata> files = null)
        {
            if (emailReceivers != null && emailReceivers.Count > 0)
            {
                var toAddresses = new List<MailAddress>();
                toAddresses.AddRange(emailReceivers.Select(x => new MailAddress(x)).ToList());

                // The email is built for SlUser.CurrentUser, so the result depends on who is
                // signed in when this is called.
                return EmailManager.SendEmailAsyncThread(
                    UploadInvalidDocumentTypeEmail.Create(SlUser.CurrentUser, filename, toAddresses, null, null, null, files));
            }
            return false;
        }
        #endregion

        #region Comments
        /// <summary>
        /// Here files holds file names, not metadata; they are matched against the files stored on
        /// the commented entity. A send is queued when there is at least one receiver, but the
        /// method's own return value never reflects it.
        /// </summary>
        public static bool SendCommentEmail(SlComment comment, string link, string message,
            List<string> emailReceivers, List<string> files = null, string commentFrom = null)
        {
            // When the main company is set to DefaultEmailAddress, the sender is the configured
            // client-app default; any other setting uses the current user's email.
            var senderDetailsEmailAdress = Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress
                        ? ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress
                        : User.CurrentUser.Email;

            // Loads the entity the comment belongs to from its id and its entity type, cast to the
            // business-layer enum.
            var entity = EntityTypeCreator.GetEntityInstance(comment.EntityId, (BusinessLayer.Base.EntityType)comment.EntityType);
            // Starts empty, so with no file names requested the email gets an empty list rather
            // than null.
            var fileMetadatas = new List<FileMetadata>();
            if (files != null)
            {
                List<string> tempList; // value unused
                // Only the returned list is used; the out list is discarded.
                var documentList = entity.GetFiles(out tempList);
                if (documentList != null)
                {
                    // An inner join on exact string equality of FileName and the requested name. A
                    // requested name that matches no stored file is silently dropped, and a name
                    // listed twice in files yields that file's metadata twice.
                    var query = documentList.Join(files,
                        file => file.FileName,
                        fl => fl,
                        (file, fl) => file);
                    if (query != null)
                        fileMetadatas = query.ToList();
                }
            }
            // Copies the receivers into a new list; a null emailReceivers throws on the foreach
            // before anything is sent.
            var emailAdresses = new List<string>();
            foreach (var emailReceiver in emailReceivers)
            {
                emailAdresses.Add(emailReceiver);
            }

            // With no receivers nothing is queued, and the method still falls through to false.
            if (emailAdresses != null && emailAdresses.Count > 0)
            {
                // The chosen sender address is passed both as the sender detail and as a one-item
                // list in a later argument. The result of SendEmailAsyncThread is discarded.
                EmailManager.SendEmailAsyncThread(CommentEmail.Create(comment, User.CurrentUser.FullName, senderDetailsEmailAdress, link, entity,
                    emailAdresses.ToList(),
                    null, null,
                    new List<string>() { senderDetailsEmailAdress },
                    fileMetadatas, commentFrom));
            }
            // Returns false on every path, whether or not an email was queued.
            return false;
        }
        #endregion

        #region DocumentWebHook
        /// <summary>
        /// A single address string goes to Create along with the document and its URL, with no
        /// parsing here; the email type comes from the DNA business-layer namespace.
        /// </summary>
        public static bool SendDocumentWebHookAddedEmail(SlDocument document, string emailAddress, string documentUrl)
        {
            return EmailManager.SendEmailAsyncThread(
                DNA.BusinessLayer.Email.DocumentWebHookAddedEmail.Create(document, documentUrl, emailAddress, null, null, null, null));
        }
        #endregion

        #region Intergration without token
        /// <summary>
        /// Send an email to the admin about integration without token
        /// </summary>
        /// <param name="userEmail"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool SendIntegrationEmail(string userEmail, string message, IntegrationEmail.IntegrationAction integrationAction, string integrationName = null, string _object = null)
        {
            // The integration name and object are optional and are passed through as given,
            // followed by three nulls. The result is EmailManager's.
            return EmailManager.SendEmailAsyncThread(IntegrationEmail.Create(userEmail, message, integrationAction, integrationName, _object, null, null, null));
        }
        #endregion
        #endregion
    }
}
