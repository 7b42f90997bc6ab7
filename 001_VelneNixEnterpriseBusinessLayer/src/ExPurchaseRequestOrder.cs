/*
 * Gives PurchaseRequestOrder a set of extension methods, each backed by one stored procedure whose
 * name is the order's table name plus a fixed suffix. Each public method runs against
 * DatabaseAccessContext.CurrentContext when it exists, joining that connection and transaction.
 * Otherwise it opens a context just for the call and disposes it afterwards. The private
 * counterparts build the SqlCommand, bind the order id and any extra values, and execute it. Most
 * return an affected-row count, which the public side reduces to a bool. DeletePOData instead
 * reports failure through an error message, and HasOrderAnyStockableItems reads an output
 * parameter.
 */
namespace VelneNix.Enterprise.BusinessLayer
{
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.DAL;
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public static class ExPurchaseRequestOrder
    {
        /// <summary>
        /// True when the revisions procedure reports at least one affected row; no rows, or -1 from
        /// a procedure that suppresses counts, gives false.
        /// </summary>
        public static bool UpdateRevisions(this PurchaseRequestOrder order)
        {
            int result = 0;

            // A context is created only when none is ambient, so calls made inside an outer unit
            // of work stay on that work's connection and transaction.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = UpdateRevisions(order, order.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = UpdateRevisions(order, order.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        /// <summary>
        /// Runs the purchase-order details procedure with the order id and the global decimal-place
        /// setting; success means at least one affected row.
        /// </summary>
        public static bool UpdatePurchaseOrderDetails(this PurchaseRequestOrder order)
        {
            int result = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = UpdatePurchaseOrderDetails(order, order.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = UpdatePurchaseOrderDetails(order, order.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        /// <summary>
        /// Same pattern as UpdateRevisions, using the stock-requisitions procedure with the same id
        /// and parent id pair.
        /// </summary>
        public static bool UpdateStockRequisitions(this PurchaseRequestOrder order)
        {
            int result = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = UpdateStockRequisitions(order, order.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = UpdateStockRequisitions(order, order.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        /// <summary>
        /// userId comes from the caller here, whereas ArchiveDepartments on Company reads
        /// User.CurrentUser; success means at least one affected row.
        /// </summary>
        public static bool SetAccounts(this PurchaseRequestOrder order, int userId)
        {
            int result = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = SetAccounts(order, userId, order.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = SetAccounts(order, userId, order.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        /// <summary>
        /// True when the procedure reports at least one affected row; the private overload shows
        /// how the delete count is derived from NumberOfApproversRequired.
        /// </summary>
        public static bool DeleteExtraApprovers(this PurchaseRequestOrder order, int NumberOfApproversRequired, int approvalType = 0)
        {
            int result = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = DeleteExtraApprovers(order, NumberOfApproversRequired, approvalType, order.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = DeleteExtraApprovers(order, NumberOfApproversRequired, approvalType, order.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        /// <summary>
        /// Success is judged by errorMessages rather than a row count: it stays empty unless
        /// executing the procedure throws, in which case it holds the exception message and the
        /// method returns false.
        /// </summary>
        public static bool DeletePOData(this PurchaseRequestOrder order, out string errorMessages)
        {
            errorMessages = string.Empty;

            // Only exceptions raised while executing the command are caught; a failure while
            // creating the context propagates to the caller.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    DeletePODAta(order, out errorMessages, databaseContext);
                }
            }
            else
            {
                DeletePODAta(order, out errorMessages, DatabaseAccessContext.CurrentContext);
            }
            // The affected-row count from DeletePODAta is discarded, so a run that changes nothing
            // still returns true.
            if (errorMessages == string.Empty) return true;
            else return false;
        }

        /// <summary>
        /// Writes the order's Seen flag and SupplierPOStatus through the procedure; true when at
        /// least one row is reported affected.
        /// </summary>
        public static bool UpdateSupplierAcceptanceStatus(this PurchaseRequestOrder order)
        {
            int result = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = UpdateSupplierAcceptanceStatus(order, order.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = UpdateSupplierAcceptanceStatus(order, order.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        /// <summary>
        /// The bool comes from the procedure's Count output parameter, not from an affected-row
        /// count.
        /// </summary>
        public static bool HasOrderAnyStockableItems(this PurchaseRequestOrder order)
        {
            bool result = false;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    // Lookups follow the same ambient-context rule, so a read inside an open
                    // transaction runs on that transaction and sees its own uncommitted writes.
                    result = HasOrderAnyStockableItems(order, order.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = HasOrderAnyStockableItems(order, order.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result;
        }

        private static int UpdateRevisions(PurchaseRequestOrder order, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            // Example: a table attribute name of PurchaseRequestOrder yields
            // PurchaseRequestOrder_ExUpdateRevisions.
            string storedProcedureName = string.Format("{0}_ExUpdateRevisions", tableName);

            // The command takes the context's connection and transaction, so when a transaction is
            // open its changes commit or roll back with it.
            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("PurchaseRequestOrderId", SqlDbType.Int);
                parameter1.Value = order.Id;
                command.Parameters.Add(parameter1);

                SqlParameter parameter2 = new SqlParameter("ParentPurchaseRequestOrderId", SqlDbType.Int);
                // EditParentId is bound as ParentPurchaseRequestOrderId, so it needs to be set on
                // the order before this is called.
                parameter2.Value = order.EditParentId;
                command.Parameters.Add(parameter2);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        private static int UpdatePurchaseOrderDetails(PurchaseRequestOrder order, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            // This produces <table>_ExUpdatePurchaseOrderDetails; the id is bound as
            // PurchaseOrderId, not as PurchaseRequestOrderId as in the sibling procedures.
            string storedProcedureName = string.Format("{0}_ExUpdatePurchaseOrderDetails", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("PurchaseOrderId", SqlDbType.Int);
                parameter1.Value = order.Id;
                command.Parameters.Add(parameter1);

                SqlParameter parameter2 = new SqlParameter("NumberOfDecimals", SqlDbType.Int);
                // StaticProxy.DecimalPlaces is read at call time, so the procedure receives the
                // current global setting rather than any value stored on the order.
                parameter2.Value = StaticProxy.DecimalPlaces;
                command.Parameters.Add(parameter2);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        private static int UpdateStockRequisitions(PurchaseRequestOrder order, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            string storedProcedureName = string.Format("{0}_ExUpdateStockRequisitions", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("PurchaseRequestOrderId", SqlDbType.Int);
                parameter1.Value = order.Id;
                command.Parameters.Add(parameter1);

                SqlParameter parameter2 = new SqlParameter("ParentPurchaseRequestOrderId", SqlDbType.Int);
                // Binds the same id pair as UpdateRevisions, so both procedures receive identical
                // identifiers for one edited order.
                parameter2.Value = order.EditParentId;
                command.Parameters.Add(parameter2);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        private static int SetAccounts(PurchaseRequestOrder order, int userId, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            string storedProcedureName = string.Format("{0}_ExSetAccounts", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("PurchaseRequestOrderId", SqlDbType.Int);
                parameter1.Value = order.Id;
                command.Parameters.Add(parameter1);

                SqlParameter parameter2 = new SqlParameter("UserId", SqlDbType.Int);
                // userId is bound exactly as passed in; it is not read from the order.
                parameter2.Value = userId;
                command.Parameters.Add(parameter2);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        private static int DeleteExtraApprovers(PurchaseRequestOrder order, int NumberOfApproversRequired, int approvalType, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            string storedProcedureName = string.Format("{0}_ExDeleteExtraApprovals", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("@Purchase_Request_Order_ID", SqlDbType.Int);
                parameter1.Value = order.Id;
                command.Parameters.Add(parameter1);

                SqlParameter parameter2 = new SqlParameter("@NumberOfApproversToDelete", SqlDbType.Int);
                // The delete count is one less than the required count: requiring 3 approvers
                // sends 2, requiring 1 sends 0, and requiring 0 sends -1.
                parameter2.Value = NumberOfApproversRequired - 1;
                command.Parameters.Add(parameter2);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        /// <summary>
        /// Returns the affected-row count, or 0 when execution throws; the public wrapper does not
        /// use the count.
        /// </summary>
        private static int DeletePODAta(PurchaseRequestOrder order, out string errorMessages, DatabaseAccessContext databaseContext)
        {
            int result = 0;
            errorMessages = string.Empty;

            // Unlike the other helpers, this one reads the table name from the order itself
            // instead of receiving it as an argument.
            string storedProcedureName = string.Format("{0}_ExDeletePOData", order.TableAttribute.Name);
            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                // The try covers only execution: on an exception, the error is logged through
                // StaticProxy.Logger, its message is handed back, and result stays 0.
                try
                {
                    result = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    errorMessages = ex.Message;
                    StaticProxy.Logger.Log(ex);
                }
            }

            return result;
        }

        private static int UpdateSupplierAcceptanceStatus(PurchaseRequestOrder order, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            string storedProcedureName = string.Format("{0}_ExUpdateSeenStatus", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("PurchaseRequestOrderId", SqlDbType.Int);
                SqlParameter parameter2 = new SqlParameter("Seen", SqlDbType.Bit);
                SqlParameter parameter3 = new SqlParameter("SupplierAcceptStatus", SqlDbType.Int);

                parameter1.Value = order.Id;
                // Seen is bound as a bit and SupplierPOStatus as an int, both taken from the
                // order's current in-memory values.
                parameter2.Value = order.Seen;
                parameter3.Value = order.SupplierPOStatus;

                command.Parameters.Add(parameter1);
                command.Parameters.Add(parameter2);
                command.Parameters.Add(parameter3);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        /// <summary>
        /// Returns a bool directly instead of a row count, so the public wrapper passes it through
        /// unchanged.
        /// </summary>
        private static bool HasOrderAnyStockableItems(PurchaseRequestOrder order, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            string storedProcedureName = string.Format("{0}_ExHasOrderAnyStockableItems", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter = new SqlParameter("PurchaseRequestOrderId", SqlDbType.Int);
                parameter.Value = order.Id;
                command.Parameters.Add(parameter);

                // Count is an output parameter; the procedure fills it in, and it is read back
                // after execution.
                command.Parameters.Add(new SqlParameter() { ParameterName = "Count", DbType = DbType.Int32, Direction = ParameterDirection.Output });

                result = command.ExecuteNonQuery();
                // A DBNull Count gives false; any other value is unboxed as an int, so 2 stockable
                // lines gives true and 0 gives false.
                if (command.Parameters["Count"].Value != DBNull.Value) return (int)command.Parameters["Count"].Value > 0;
            }

            // Reached only when Count came back as DBNull.
            return false;
        }
    }
}
