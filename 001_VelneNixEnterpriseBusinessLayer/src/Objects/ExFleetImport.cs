/*
 * Runs two per-table stored procedures for a fleet import: a revision update against its edit
 * parent, and a deletion of surplus approvals. Each public extension reuses the ambient database
 * context when there is one, or opens one for the duration of the call. It then delegates to a
 * private worker that names the procedure after the entity's table, binds parameters and executes
 * it. Database exceptions propagate to the caller. The Boolean results mean only that at least one
 * row was reported as affected.
 */
using System;
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data.SqlClient;
using System.Data;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExFleetImport
    {
        /// <summary>
        /// Returns true when the revision procedure reports more than zero affected rows.
        /// </summary>
        public static bool UpdateRevisions(this FleetImport requisition)
        {
            int totalAffected = 0;
            // A context created here lives only for this call. An ambient one belongs to the
            // caller and is left open.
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
            // Zero rows, or the -1 that ExecuteNonQuery returns when no row count is reported,
            // both give false.
            return totalAffected > 0;
        }
        /// <summary>
        /// approvalType defaults to 0. True only when the delete procedure reports at least one
        /// affected row.
        /// </summary>
        public static bool DeleteExtraApprovers(this FleetImport requisition, int NumberOfApproversRequired, DateTime dateFrom, int approvalType = 0)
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
        /// Binds the import's id and its EditParentId as the pair the revision procedure works on.
        /// </summary>
        private static int UpdateRevisions(FleetImport requisition, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // The table attribute's name plus a suffix selects the procedure, so each mapped table
            // needs its own matching procedure.
            string storedProcedureName = string.Format("{0}_ExUpdateRevisions", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                // Joins the context's open transaction, when there is one, so this update is
                // atomic with the caller's other statements.
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                //Parameters
                SqlParameter FleetImportIdParameter = new SqlParameter("FleetImportId", SqlDbType.Int);
                FleetImportIdParameter.Value = requisition.Id;
                command.Parameters.Add(FleetImportIdParameter);

                SqlParameter ParentFleetImportIdParameter = new SqlParameter("ParentFleetImportId", SqlDbType.Int);
                ParentFleetImportIdParameter.Value = requisition.EditParentId;
                command.Parameters.Add(ParentFleetImportIdParameter);

                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }
        /// <summary>
        /// Sends the import id, an adjusted approver count, the start date and the approval type.
        /// Failures are not caught, and the command is disposed either way.
        /// </summary>
        private static int DeleteExtraApprovers(FleetImport requisition, int NumberOfApproversRequired, DateTime dateFrom, int approvalType, string tableName, DatabaseAccessContext databaseContext)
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
                SqlParameter FleetImportIdParameter = new SqlParameter("@FleetImportId", SqlDbType.Int);
                FleetImportIdParameter.Value = requisition.Id;
                command.Parameters.Add(FleetImportIdParameter);
   
                SqlParameter NumberOfApproversToDeleteParameter = new SqlParameter("@NumberOfApproversToDelete", SqlDbType.Int);
                // Sends one less than the required count. For example, 4 required sends 3, and 1
                // required sends 0.
                NumberOfApproversToDeleteParameter.Value = NumberOfApproversRequired - 1;
                command.Parameters.Add(NumberOfApproversToDeleteParameter);

                SqlParameter DateFromParameter = new SqlParameter("@DateFrom", SqlDbType.DateTime);
                DateFromParameter.Value = dateFrom;
                command.Parameters.Add(DateFromParameter);

                SqlParameter ApprovalTypeParameter = new SqlParameter("@ApprovalType", SqlDbType.Int);
                ApprovalTypeParameter.Value = approvalType;
                command.Parameters.Add(ApprovalTypeParameter);

                // Count of rows reported by the procedure, passed back unchanged for the public
                // wrapper to test against zero.
                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }

        #endregion
    }
}
