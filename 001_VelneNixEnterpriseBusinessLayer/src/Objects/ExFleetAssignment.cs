/*
 * Runs two per-table stored procedures for a fleet assignment: one updates its revisions against
 * its edit parent, and one deletes surplus approvals. Each public extension either reuses the
 * ambient database context or opens one scoped to the call. It then passes the table name from the
 * entity's table attribute to a private worker that builds and runs the command. Database errors
 * are not caught here; they reach the caller. The Boolean results report only whether any rows
 * were counted as affected.
 */
using System;
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data.SqlClient;
using System.Data;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExFleetAssignment
    {
        /// <summary>
        /// Returns true when the revision procedure reports at least one affected row.
        /// </summary>
        public static bool UpdateRevisions(this FleetAssignment requisition)
        {
            int totalAffected = 0;
            // The ambient context is reused so the update joins the caller's connection and
            // transaction. A context created here is disposed as soon as the worker returns.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    totalAffected = UpdateRevisions(requisition, requisition.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                totalAffected = UpdateRevisions(requisition, requisition.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
            // ExecuteNonQuery returns -1 when the procedure reports no row counts. That case, like
            // 0 rows, gives false here.
            return totalAffected > 0;
        }
        /// <summary>
        /// The approval type defaults to 0 when the caller omits it. The return is true only if the
        /// delete procedure reports at least one affected row.
        /// </summary>
        public static bool DeleteExtraApprovers(this FleetAssignment requisition, int NumberOfApproversRequired, DateTime dateFrom, int approvalType = 0)
        {
            int totalAffected = 0;
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    totalAffected = DeleteExtraApprovers(requisition, NumberOfApproversRequired, dateFrom, approvalType, requisition.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                totalAffected = DeleteExtraApprovers(requisition, NumberOfApproversRequired, dateFrom, approvalType, requisition.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
            return totalAffected > 0;
        }
        #region Private methods

        /// <summary>
        /// Passes the assignment's own id and its EditParentId so the procedure can relate the
        /// edited copy to its parent.
        /// </summary>
        private static int UpdateRevisions(FleetAssignment requisition, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // Both procedures are resolved by the table name plus a suffix, so the entity's table
            // attribute decides which procedure runs.
            string storedProcedureName = string.Format("{0}_ExUpdateRevisions", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                // Uses the context's transaction when one is open, so this update commits or rolls
                // back with the rest of the caller's work.
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                //Parameters
                SqlParameter FleetAssignmentIdParameter = new SqlParameter("FleetAssignmentId", SqlDbType.Int);
                FleetAssignmentIdParameter.Value = requisition.Id;
                command.Parameters.Add(FleetAssignmentIdParameter);

                SqlParameter ParentFleetAssignmentIdParameter = new SqlParameter("ParentFleetAssignmentId", SqlDbType.Int);
                ParentFleetAssignmentIdParameter.Value = requisition.EditParentId;
                command.Parameters.Add(ParentFleetAssignmentIdParameter);

                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }
        /// <summary>
        /// Sends the assignment id, an adjusted approver count, the start date and the approval
        /// type. Any exception from execution propagates, and the using block still disposes the
        /// command.
        /// </summary>
        private static int DeleteExtraApprovers(FleetAssignment requisition, int NumberOfApproversRequired, DateTime dateFrom, int approvalType, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            string storedProcedureName = string.Format("{0}_DeleteExtraApprovals", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                //Parameters
                SqlParameter FleetAssignmentIdParameter = new SqlParameter("@FleetAssignmentId", SqlDbType.Int);
                FleetAssignmentIdParameter.Value = requisition.Id;
                command.Parameters.Add(FleetAssignmentIdParameter);
   
                SqlParameter NumberOfApproversToDeleteParameter = new SqlParameter("@NumberOfApproversToDelete", SqlDbType.Int);
                // The value sent is one less than the number required. For example,
                // NumberOfApproversRequired 3 sends 2, and 0 sends -1.
                NumberOfApproversToDeleteParameter.Value = NumberOfApproversRequired - 1;
                command.Parameters.Add(NumberOfApproversToDeleteParameter);

                SqlParameter DateFromParameter = new SqlParameter("@DateFrom", SqlDbType.DateTime);
                DateFromParameter.Value = dateFrom;
                command.Parameters.Add(DateFromParameter);

                SqlParameter ApprovalTypeParameter = new SqlParameter("@ApprovalType", SqlDbType.Int);
                ApprovalTypeParameter.Value = approvalType;
                command.Parameters.Add(ApprovalTypeParameter);

                // Row count as reported by the procedure. Its sign and meaning depend on the
                // procedure's own row-count output.
                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }

        #endregion
    }
}
