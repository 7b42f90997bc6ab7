/*
 * Saves a location section's Filled value by running a per-table stored procedure keyed by the
 * section id. The public extension either reuses the ambient database context, with its
 * transaction, or opens one scoped to the call. It then lets the private worker build and execute
 * the command. Execution errors propagate to the caller.
 */
using System;
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data.SqlClient;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExLocationSection
    {
        public static bool FillLocationSection(this LocationSection locationSection)
        {
            int totalAffected = 0;
            // When no ambient context exists, a new one is created and disposed once the worker
            // returns.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    totalAffected = FillLocationSection(locationSection, locationSection.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                totalAffected = FillLocationSection(locationSection, locationSection.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
            // True only when the procedure reports at least one affected row. A missing row, or a
            // procedure that suppresses row counts (-1), gives false.
            return totalAffected > 0;
        }

        #region Private methods

        private static int FillLocationSection(LocationSection locationSection, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // The procedure name is the table name plus _ExFillLocationSection.
            string storedProcedureName = string.Format("{0}_ExFillLocationSection", tableName);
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
                idParameter.Value = locationSection.Id;
                command.Parameters.Add(idParameter);

                SqlParameter filledParameter = new SqlParameter("Filled", SqlDbType.Decimal);
                // Filled is sent as a SQL decimal. Precision and scale are not set on the
                // parameter.
                filledParameter.Value = locationSection.Filled;
                command.Parameters.Add(filledParameter);

                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }

        #endregion
    }
}
