/*
 * Runs a parameterless per-table stored procedure that sets default test data for the setup wizard
 * table. The public extension reuses the ambient database context or opens one for the call, and
 * reports whether any rows were affected.
 */
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data.SqlClient;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExQvAutoSetupWizzard
    {
        /// <summary>
        /// The wizard instance supplies only its table name; none of its values are sent to the
        /// database.
        /// </summary>
        public static bool SetDefaultTestData(this QvAutoSetupWizzard wizzard)
        {
            int totalAffected = 0;
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    totalAffected = SetDefaultTestData(wizzard, wizzard.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                totalAffected = SetDefaultTestData(wizzard, wizzard.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
            return totalAffected > 0;
        }

        #region Private methods

        private static int SetDefaultTestData(QvAutoSetupWizzard wizzard, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // The procedure name is the table name plus _SetDefaultTestData, without the Ex prefix
            // that most procedures in these files use.
            string storedProcedureName = string.Format("{0}_SetDefaultTestData", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                // The procedure gets no parameters. Errors propagate to the caller after the
                // command is disposed.
                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }

        #endregion
    }
}
