/*
 * Changes the posting state of not-posted invoices and records posting comments through two stored
 * procedures, "_ExPost" and "_ExPostComments", named after the QvNotPostedInvoice table. Each
 * public extension method reads the table name from a new QvNotPostedInvoice and the acting user
 * from UserManager.CurrentUser. It then calls its private overload on
 * DatabaseAccessContext.CurrentContext if one exists, joining that transaction, or on a context it
 * opens and disposes itself. The private overloads pass the invoice Guids as one comma-separated
 * string and return the ExecuteNonQuery row count, which becomes true when above zero. The
 * collection instance the methods extend is not read.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectsCollections;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions
{
    public static class ExQvNotPostedInvoiceCollection
    {
        /// <summary>
        /// Returns false when the procedure reports no affected rows. It also returns false when
        /// the procedure runs with SET NOCOUNT ON, because ExecuteNonQuery then returns -1.
        /// </summary>
        public static bool PostInvoices(this QvNotPostedInvoiceCollection collection, List<Guid> guids, Guid companyGuid, QvNotPostedInvoiceCollection.PostAction action)
        {
            int returnValue = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (var databaseContext = new DatabaseAccessContext())
                {
                    // UserManager.CurrentUser is passed as is, and the private overload reads its
                    // Id, so a call with no current user throws there.
                    returnValue = PostInvoices(guids, companyGuid, action, UserManager.CurrentUser, new QvNotPostedInvoice().TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                returnValue = PostInvoices(guids, companyGuid, action, UserManager.CurrentUser, new QvNotPostedInvoice().TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            var result = returnValue > 0;

            return result;
        }

        private static int PostInvoices(List<Guid> guids, Guid companyGuid, QvNotPostedInvoiceCollection.PostAction action, IUser user, string tableName, DatabaseAccessContext databaseContext)
        {
            int returnValue = 0;

            // The QvNotPostedInvoice table name prefixes the procedure name, so a table T runs
            // T_ExPost.
            string procedureName = string.Format("{0}_ExPost", tableName);
            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = procedureName,
                Transaction = databaseContext.Transaction
            })
            {
                command.Parameters.Add
                    (new SqlParameter() { Value = user.Id, ParameterName = "UserId", DbType = DbType.Int32, Direction = ParameterDirection.Input });
                // The PostAction value is bound as an Int32 parameter named Action.
                command.Parameters.Add
                    (new SqlParameter() { Value = action, ParameterName = "Action", DbType = DbType.Int32, Direction = ParameterDirection.Input });
                // Guids are joined with commas in their default 36-character hyphenated form, so
                // two ids give two such strings separated by one comma. An empty list sends an
                // empty string, and the procedure has to split this text itself.
                command.Parameters.Add(new SqlParameter()
                {
                    Value = String.Join(",", guids),
                    ParameterName = "Guids",
                    DbType = DbType.String,
                    Direction = ParameterDirection.Input
                });
                command.Parameters.Add(new SqlParameter()
                {
                    Value = companyGuid,
                    ParameterName = "CompanyGuid",
                    DbType = DbType.Guid,
                    Direction = ParameterDirection.Input
                });

                returnValue = command.ExecuteNonQuery();
            }

            return returnValue;
        }


        /// <summary>
        /// Uses the same context handling and return rule as PostInvoices, but runs the comments
        /// procedure and also sends the comment text.
        /// </summary>
        public static bool AddPostedComments(this QvNotPostedInvoiceCollection collection, List<Guid> guids, Guid companyGuid, string comment, QvNotPostedInvoiceCollection.PostAction action)
        {
            int returnValue = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (var databaseContext = new DatabaseAccessContext())
                {
                    returnValue = AddPostedComments(guids, companyGuid, comment, action, UserManager.CurrentUser, new QvNotPostedInvoice().TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                returnValue = AddPostedComments(guids, companyGuid, comment, action, UserManager.CurrentUser, new QvNotPostedInvoice().TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            var result = returnValue > 0;

            return result;
        }

        private static int AddPostedComments(List<Guid> guids, Guid companyGuid, string comment, QvNotPostedInvoiceCollection.PostAction action, IUser user, string tableName, DatabaseAccessContext databaseContext)
        {
            int returnValue = 0;

            // For table T this runs T_ExPostComments, and the parameter names below must match
            // that procedure.
            string procedureName = string.Format("{0}_ExPostComments", tableName);
            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = procedureName,
                Transaction = databaseContext.Transaction
            })
            {
                command.Parameters.Add
                    (new SqlParameter() { Value = user.Id, ParameterName = "UserId", DbType = DbType.Int32, Direction = ParameterDirection.Input });
                // The comment is sent unchanged as a String parameter. A null comment leaves the
                // parameter without a value instead of sending SQL NULL.
                command.Parameters.Add
                    (new SqlParameter() { Value = comment, ParameterName = "Comment", DbType = DbType.String, Direction = ParameterDirection.Input });
                command.Parameters.Add
                    (new SqlParameter() { Value = action, ParameterName = "Action", DbType = DbType.Int32, Direction = ParameterDirection.Input });
                command.Parameters.Add(new SqlParameter()
                {
                    Value = String.Join(",", guids),
                    ParameterName = "Guids",
                    DbType = DbType.String,
                    Direction = ParameterDirection.Input
                });
                command.Parameters.Add(new SqlParameter()
                {
                    Value = companyGuid,
                    ParameterName = "CompanyGuid",
                    DbType = DbType.Guid,
                    Direction = ParameterDirection.Input
                });

                returnValue = command.ExecuteNonQuery();
            }

            return returnValue;
        }
    }
}
