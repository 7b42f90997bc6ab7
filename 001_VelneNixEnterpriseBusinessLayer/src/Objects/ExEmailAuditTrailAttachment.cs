/*
 * Runs a stored procedure that archives e-mail audit trail attachments by document id, and reports
 * failure through an error string rather than an exception. The public extension picks a database
 * context and hands it to the private worker. The worker names the procedure after the entity's
 * table, binds the document id and executes the procedure.
 */
using System;
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data.SqlClient;
using System.Data;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExEmailAuditTrailAttachment
    {
        public static bool ArchiveByDocumentIdInternal(this EmailAuditTrailAttachment attachment, int documentId, out string errorMessages)
        {
            errorMessages = string.Empty;
            // With no ambient context, a new one is created and disposed when the call returns.
            // Otherwise the caller's context, with any transaction on it, is reused.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    ArchiveByDocumentId(attachment, documentId, out errorMessages, databaseContext);
                }
            }
            else
            {
                ArchiveByDocumentId(attachment, documentId, out errorMessages, DatabaseAccessContext.CurrentContext);
            }
            // Success means only that no exception message was recorded, so a run that affects
            // zero rows still returns true.
            if (errorMessages == string.Empty)
                return true;
            else
                return false;
        }

        #region Private methods

        private static int ArchiveByDocumentId(EmailAuditTrailAttachment attachment, int documentId, out string errorMessages, DatabaseAccessContext databaseContext)
        {
            int totalAffected = 0;
            errorMessages = string.Empty;
            // The procedure name is the table name plus a fixed suffix. For example, a table named
            // Attachment gives Attachment_ExArchiveAttachmentByDocumentId.
            string storedProcedureName = string.Format("{0}_ExArchiveAttachmentByDocumentId", attachment.TableAttribute.Name);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                // Enlists the command in the context's open transaction, if there is one, so the
                // archive commits or rolls back with the caller's other work.
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                try
                {
                    SqlParameter documentIdParameter = new SqlParameter("DocumentId", SqlDbType.Int);

                    documentIdParameter.Value = documentId;
                    command.Parameters.Add(documentIdParameter);

                    totalAffected = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Exceptions from binding or executing are caught here. The message goes back
                    // to the caller, the exception is logged, and the affected count stays 0.
                    errorMessages = ex.Message;
                    Logger.Log(ex);
                }
            }
            return totalAffected;
        }

        #endregion
    }
}
