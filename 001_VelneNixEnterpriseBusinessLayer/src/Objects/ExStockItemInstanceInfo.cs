/*
 * Stores a stock item instance's Booked flag by running a per-table stored procedure keyed by the
 * instance id. The public extension reuses the ambient database context, or opens one for the
 * call, and hands it to the private worker. Exceptions from the database are not caught.
 */
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data.SqlClient;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExStockItemInstanceInfo
    {
        public static bool BookInstance(this StockItemInstanceInfo itemInstanceInfo)
        {
            int totalAffected = 0;
            // A context created here is disposed right after the update. An ambient context
            // remains owned by the caller.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    totalAffected = BookInstance(itemInstanceInfo, itemInstanceInfo.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                totalAffected = BookInstance(itemInstanceInfo, itemInstanceInfo.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
            return totalAffected > 0;
        }

        #region Private methods

        private static int BookInstance(StockItemInstanceInfo itemInstanceInfo, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // The procedure name is the table name plus _ExBookInstance.
            string storedProcedureName = string.Format("{0}_ExBookInstance", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                //Parameters
                SqlParameter idParameter = new SqlParameter("Id", SqlDbType.Int);
                idParameter.Value = itemInstanceInfo.Id;
                command.Parameters.Add(idParameter);

                SqlParameter bookedParameter = new SqlParameter("Booked", SqlDbType.Bit);
                // The flag is sent as a SQL bit, so the same procedure both books and unbooks,
                // depending on the current Booked value.
                bookedParameter.Value = itemInstanceInfo.Booked;
                command.Parameters.Add(bookedParameter);

                // Reported row count. Zero, or -1 when the procedure gives no count, makes
                // BookInstance return false.
                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }

        #endregion
    }
}
