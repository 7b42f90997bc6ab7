/*
 * Marks comments as seen for one user on one entity by running a stored procedure named after the
 * CommentStatus table with "_ExSetCommentsAsSeen" added. The public extension method reuses
 * DatabaseAccessContext.CurrentContext when one exists, so the call shares that context's
 * connection and transaction. Otherwise it opens a short-lived context and disposes it when the
 * call returns. The private overload builds and runs the command.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL;
using System.Data;
using System.Data.SqlClient;

namespace VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions
{
    public static class ExCommentStatus
    {
        /// <summary>
        /// Only the table name is read from commentStatus; userId, entityId and entityType go
        /// straight to the procedure.
        /// </summary>
        public static bool ExSetCommentsAsSeen(this CommentStatus commentStatus, int userId, int entityId, int entityType)
        {
            int returnValue = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (var databaseContext = new DatabaseAccessContext())
                {
                    returnValue = ExSetCommentsAsSeen(userId, entityId, entityType, commentStatus.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                returnValue = ExSetCommentsAsSeen(userId, entityId, entityType, commentStatus.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            var result = returnValue > 0;

            return result;
        }

        private static int ExSetCommentsAsSeen(int userId, int entityId, int entityType, string tableName, DatabaseAccessContext databaseContext)
        {
            int returnValue;

            // For a table named T this runs the procedure T_ExSetCommentsAsSeen, so the procedure
            // must exist under that exact name.
            string procedureName = string.Format("{0}_ExSetCommentsAsSeen", tableName);
            SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = procedureName,
                Transaction = databaseContext.Transaction
            };

            try
            {
                // Parameters are bound by name, so these names must match the parameters the
                // procedure declares.
                command.Parameters.Add
                    (new SqlParameter() { Value = userId, ParameterName = "UserId", DbType = DbType.Int32, Direction = ParameterDirection.Input });
                command.Parameters.Add
                    (new SqlParameter() { Value = entityId, ParameterName = "EntityId", DbType = DbType.Int32, Direction = ParameterDirection.Input });
                command.Parameters.Add
                    (new SqlParameter() { Value = entityType, ParameterName = "EntityType", DbType = DbType.Int32, Direction = ParameterDirection.Input });
                returnValue = command.ExecuteNonQuery();
            }
            finally { command?.Dispose(); };

            return 1;
        }
    }
}
