/*
 * Extends StockRequisition with three database operations, each handed to a stored procedure named
 * from the requisition's table name. As in the other extension classes, each public method runs on
 * DatabaseAccessContext.CurrentContext when it is set. Otherwise it opens a context around the
 * single call and disposes it afterwards. UpdateRevisions and DeleteExtraApprovers return whether
 * any row was reported affected. GetTypeOfRequisition reads a scalar from its procedure and casts
 * it to the requisition type enum.
 */
namespace VelneNix.Enterprise.BusinessLayer
{
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Shared.BusinessLayer.DAL;
    using System.Data;
    using System.Data.SqlClient;

    public static class ExStockRequisition
    {
        /// <summary>
        /// True when at least one row is reported affected; the procedure receives the requisition
        /// id and its EditParentId.
        /// </summary>
        public static bool UpdateRevisions(this StockRequisition requisition)
        {
            int result = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = UpdateRevisions(requisition, requisition.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = UpdateRevisions(requisition, requisition.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        /// <summary>
        /// The integer from the procedure is cast to StockRequisitionType without a range check, so
        /// a value with no named member still becomes an enum value rather than an error.
        /// </summary>
        public static StockRequisition.StockRequisitionType GetTypeOfRequisition(this StockRequisition requisition)
        {
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    // Returning inside the using block still disposes the new context once the
                    // lookup completes.
                    return (StockRequisition.StockRequisitionType)GetTypeOfRequisition(requisition.Id, requisition.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                return (StockRequisition.StockRequisitionType)GetTypeOfRequisition(requisition.Id, requisition.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
        }

        /// <summary>
        /// dateFrom and approvalType are both bound as procedure parameters; approvalType is 0 when
        /// the caller omits it.
        /// </summary>
        public static bool DeleteExtraApprovers(this StockRequisition requisition, int NumberOfApproversRequired, System.DateTime dateFrom, int approvalType = 0)
        {
            int result = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = DeleteExtraApprovers(requisition, NumberOfApproversRequired, dateFrom, approvalType, requisition.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = DeleteExtraApprovers(requisition, NumberOfApproversRequired, dateFrom, approvalType, requisition.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        private static int UpdateRevisions(StockRequisition requisition, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            // Uses the same suffix as the purchase-order revisions procedure, but the prefix is
            // this table's name, so each table resolves to its own procedure.
            string storedProcedureName = string.Format("{0}_ExUpdateRevisions", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("StockRequisitionId", SqlDbType.Int);
                parameter1.Value = requisition.Id;
                command.Parameters.Add(parameter1);

                SqlParameter parameter2 = new SqlParameter("ParentStockRequisitionId", SqlDbType.Int);
                parameter2.Value = requisition.EditParentId;
                command.Parameters.Add(parameter2);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        private static int DeleteExtraApprovers(StockRequisition requisition, int NumberOfApproversRequired, System.DateTime dateFrom, int approvalType, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            // This suffix has no Ex prefix, so the name becomes <table>_DeleteExtraApprovals, for
            // example StockRequisition_DeleteExtraApprovals.
            string storedProcedureName = string.Format("{0}_DeleteExtraApprovals", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("@StockRequisitionId", SqlDbType.Int);
                parameter1.Value = requisition.Id;
                command.Parameters.Add(parameter1);

                SqlParameter parameter2 = new SqlParameter("@NumberOfApproversToDelete", SqlDbType.Int);
                // One less than the required count: requiring 2 approvers sends 1, and requiring 0
                // sends -1.
                parameter2.Value = NumberOfApproversRequired - 1;
                command.Parameters.Add(parameter2);

                SqlParameter parameter3 = new SqlParameter("@DateFrom", SqlDbType.DateTime);
                // dateFrom is bound as SqlDbType.DateTime, so a value before that type's 1753
                // lower bound, such as DateTime.MinValue, makes execution fail.
                parameter3.Value = dateFrom;
                command.Parameters.Add(parameter3);

                SqlParameter parameter4 = new SqlParameter("@ApprovalType", SqlDbType.Int);
                parameter4.Value = approvalType;
                command.Parameters.Add(parameter4);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        /// <summary>
        /// Takes only the id and table name, not the requisition, and returns the raw integer for
        /// the public method to cast.
        /// </summary>
        private static int GetTypeOfRequisition(int id, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            string storedProcedureName = string.Format("{0}_ExGetTypeOfRequisition", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter = new SqlParameter("@Id", SqlDbType.Int);
                parameter.Value = id;
                command.Parameters.Add(parameter);

                // ExecuteScalar returns the first column of the first row; if the procedure
                // returns no rows or a NULL, the unboxing cast to int throws.
                result = (int)command.ExecuteScalar();
            }

            return result;
        }
    }
}
