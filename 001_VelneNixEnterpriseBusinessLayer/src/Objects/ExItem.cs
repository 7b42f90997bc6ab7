/*
 * Asks a per-table stored procedure whether an item can be archived. The procedure's scalar result
 * is read as an int, and any value above zero means yes. The public extension reuses the ambient
 * database context or opens one just for the query.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data;
using System.Data.SqlClient;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExItem
    {
        public static bool CanBeArchived(this Item item)
        {
            // A context opened here is disposed after the query. An ambient one keeps its
            // connection and transaction for the caller.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    return CanBeArchived(item, item.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                return CanBeArchived(item, item.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
        }

        #region Private methods

        private static bool CanBeArchived(Item item, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // The procedure is the table name followed by _ExCanBeArchived.
            string storedProcedureName = string.Format("{0}_ExCanBeArchived", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                SqlParameter itemIdParameter = new SqlParameter("ItemId", SqlDbType.Int);
                itemIdParameter.Value = item.Id;
                command.Parameters.Add(itemIdParameter);
                // The first column of the first row is unboxed as int. No row (null) or a NULL
                // value makes this cast throw, and so does a non-int column type.
                totalAffected = (int)command.ExecuteScalar();
            }
            // For example, a result of 2 gives true, and 0 or a negative value gives false.
            return totalAffected > 0;
        }

        #endregion
    }
}
