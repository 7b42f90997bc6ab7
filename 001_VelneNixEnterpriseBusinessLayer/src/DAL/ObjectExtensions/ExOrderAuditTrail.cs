/*
 * Writes one order audit-trail entry by running the "<table>_Insert" stored procedure for the
 * OrderAuditTrail table. The public extension method joins DatabaseAccessContext.CurrentContext,
 * and with it that context's transaction, when one is active. Otherwise it opens its own context
 * and disposes it after the insert. The private overload maps the entry's properties to named
 * procedure parameters and returns the row count from ExecuteNonQuery, which the public method
 * turns into true when it is above zero.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL;
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions
{
    public static class ExOrderAuditTrail
    {
        /// <summary>
        /// Returns true only when the procedure reports at least one affected row. A procedure that
        /// runs with SET NOCOUNT ON makes ExecuteNonQuery return -1, so this method then returns
        /// false even after a successful insert.
        /// </summary>
        public static bool CreateOrderAuditTrail(this OrderAuditTrail orderAuditTrail)
        {
            int returnValue = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (var databaseContext = new DatabaseAccessContext())
                {
                    returnValue = CreateOrderAuditTrail(orderAuditTrail, orderAuditTrail.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                returnValue = CreateOrderAuditTrail(orderAuditTrail, orderAuditTrail.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            var result = returnValue > 0;

            return result;
        }

        private static int CreateOrderAuditTrail(OrderAuditTrail orderAuditTrail, string tableName, DatabaseAccessContext databaseContext)
        {
            int returnValue;

            string procedureName = string.Format("{0}_Insert", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = procedureName,
                Transaction = databaseContext.Transaction == null ? null : databaseContext.Transaction
            })
            {
                // Declared InputOutput, so the order id is sent to the procedure and the procedure
                // may also write to it. This method reads nothing back from the parameter after
                // execution.
                SqlParameter prot_ID = new SqlParameter("Purchase_Request_Order_ID", SqlDbType.Int);
                prot_ID.Value = orderAuditTrail.PurchaseRequestOrderId;
                prot_ID.Direction = ParameterDirection.InputOutput;
                command.Parameters.Add(prot_ID);

                SqlParameter userId = new SqlParameter("User_ID", SqlDbType.Int);
                userId.Value = orderAuditTrail.UserId;
                command.Parameters.Add(userId);

                // The Event property is sent as an integer under the Event_ID name.
                SqlParameter eventName = new SqlParameter("Event_ID", SqlDbType.Int);
                eventName.Value = orderAuditTrail.Event;
                command.Parameters.Add(eventName);

                SqlParameter eventDate = new SqlParameter("Event_Date", SqlDbType.DateTime);
                eventDate.Value = orderAuditTrail.EventDate;
                command.Parameters.Add(eventDate);

                // No size is given for the VarChar parameters, so ADO.NET infers each size from
                // the length of the value.
                SqlParameter userComment = new SqlParameter("Event_UserComment", SqlDbType.VarChar);
                userComment.Value = orderAuditTrail.UserComment;
                command.Parameters.Add(userComment);

                SqlParameter systemComment = new SqlParameter("Event_SystemComment", SqlDbType.VarChar);
                systemComment.Value = orderAuditTrail.SystemComment;
                command.Parameters.Add(systemComment);

                SqlParameter seccondaryUserId = new SqlParameter("Seccondary_User_ID", SqlDbType.Int);
                // A missing secondary user id is sent as DBNull.Value, which passes SQL NULL. A
                // plain null Value would make the parameter count as not supplied.
                if (orderAuditTrail.SeccondaryUserId.HasValue)
                {
                    seccondaryUserId.Value = orderAuditTrail.SeccondaryUserId.Value;
                }
                else
                {
                    seccondaryUserId.Value = DBNull.Value;
                }
                command.Parameters.Add(seccondaryUserId);

                SqlParameter orderEvent = new SqlParameter("Order_Event", SqlDbType.Int);
                orderEvent.Value = orderAuditTrail.EventOrder;
                // For an Output parameter, the value assigned above is not sent to the procedure.
                orderEvent.Direction = ParameterDirection.Output;
                command.Parameters.Add(orderEvent);

                SqlParameter transRefNumber = new SqlParameter("TransRefNumber", SqlDbType.VarChar);
                transRefNumber.Value = orderAuditTrail.TransRefNumber;
                command.Parameters.Add(transRefNumber);

                SqlParameter userName = new SqlParameter("User_Name", SqlDbType.VarChar);
                userName.Value = orderAuditTrail.UserName;
                command.Parameters.Add(userName);

                SqlParameter secondaryUserName = new SqlParameter("Seccondary_User_Name", SqlDbType.VarChar);
                // Empty or whitespace-only names are stored as NULL instead of as blank text.
                if (!String.IsNullOrWhiteSpace(orderAuditTrail.SeccondaryUserName))
                {
                    secondaryUserName.Value = orderAuditTrail.SeccondaryUserName;
                }
                else
                {
                    secondaryUserName.Value = DBNull.Value;
                }
                command.Parameters.Add(secondaryUserName);

                returnValue = command.ExecuteNonQuery();
            }

            return returnValue;
        }
    }
}
