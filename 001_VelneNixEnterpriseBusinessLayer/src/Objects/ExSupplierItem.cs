/*
 * Asks a per-table stored procedure whether a supplier item can be archived, by sending its id and
 * reading a scalar integer back. The public extension reuses the ambient database context or opens
 * one scoped to the query. The answer is true when the scalar is above zero.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data;
using System.Data.SqlClient;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExSupplierItem
    {
        public static bool CanBeArchived(this SupplierItem supplierItem)
        {
            // With no ambient context, one is created and disposed around the query. Otherwise the
            // caller's connection and any open transaction are reused.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    return CanBeArchived(supplierItem, supplierItem.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                return CanBeArchived(supplierItem, supplierItem.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
        }

        #region Private methods

        private static bool CanBeArchived(SupplierItem supplierItem, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // Resolves to the table name plus _ExCanBeArchived, the same suffix the item check
            // uses, but on the supplier item's table.
            string storedProcedureName = string.Format("{0}_ExCanBeArchived", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                SqlParameter supplierItemIdParameter = new SqlParameter("SupplierItemId", SqlDbType.Int);
                supplierItemIdParameter.Value = supplierItem.Id;
                command.Parameters.Add(supplierItemIdParameter);
                // The first column of the first row is unboxed as int. A result set with no rows,
                // a NULL, or a non-int column makes this throw instead of returning false.
                totalAffected = (int)command.ExecuteScalar();
            }
            return totalAffected > 0;
        }

        #endregion
    }
}
