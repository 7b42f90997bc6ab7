/*
 * Asks a per-table stored procedure whether a stock item can be deleted, by sending the item's id
 * and reading a scalar count back. The public extension reuses the ambient database context or
 * opens one just for this query.
 */
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data.SqlClient;
using System.Data;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExStockItem
    {
        public static bool CanBeDeleted(this StockItem stockItem)
        {
            // A new context is created and disposed only when no ambient context exists. Otherwise
            // the caller's connection and transaction are used.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    return CanBeDeleted(stockItem, stockItem.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                return CanBeDeleted(stockItem, stockItem.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
        }

        #region Private methods

        private static bool CanBeDeleted(StockItem stockItem, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // The procedure name is the table name plus _ExCanBeDeleted.
            string storedProcedureName = string.Format("{0}_ExCanBeDeleted", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                SqlParameter stockItemIdParameter = new SqlParameter("StockItemId", SqlDbType.Int);
                stockItemIdParameter.Value = stockItem.Id;
                command.Parameters.Add(stockItemIdParameter);
                // The scalar is unboxed as int. A missing row or a NULL value throws here instead
                // of returning false. Any positive number means the item can be deleted, for
                // example 1 gives true and 0 gives false.
                totalAffected = (int)command.ExecuteScalar();
            }
            return totalAffected > 0;
        }

        #endregion
    }
}
