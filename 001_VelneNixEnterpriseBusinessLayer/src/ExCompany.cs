/*
 * Adds two extension methods on Company, each of which runs a stored procedure named after the
 * company's table. Each one runs on the ambient DatabaseAccessContext when one exists, or on a
 * short-lived context otherwise. Each public method picks the context and hands off to a private
 * method of the same purpose. That method builds the SqlCommand, binds the company id and one more
 * value, and returns the affected-row count. The public side turns that count into a success flag.
 */
namespace VelneNix.Enterprise.BusinessLayer
{
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Shared.BusinessLayer.DAL;
    using System.Data;
    using System.Data.SqlClient;

    public static class ExCompany
    {
        /// <summary>
        /// Returns true only when the procedure reports at least one affected row; a count of zero,
        /// or -1 from a procedure that reports no counts, gives false.
        /// </summary>
        public static bool ArchiveDepartments(this Company company)
        {
            int result = 0;

            // With no ambient context, a new one is opened and disposed right after the call;
            // otherwise the call joins the ambient context, so it shares its connection and any
            // open transaction.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = ArchiveDepartments(company, company.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = ArchiveDepartments(company, company.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        /// <summary>
        /// Follows the same context choice and success rule as ArchiveDepartments, but runs the
        /// financial-period procedure.
        /// </summary>
        public static bool UpdateDepartmentsStartAndEndFinancialYear(this Company company)
        {
            int result = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    result = UpdateDepartmentsStartAndEndFinancialPeriod(company, company.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                result = UpdateDepartmentsStartAndEndFinancialPeriod(company, company.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return result > 0;
        }

        private static int ArchiveDepartments(Company company, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            // For a table name of Company this yields Company_ExArchiveDepartments, so each table
            // name needs its own procedure with this suffix.
            string storedProcedureName = string.Format("{0}_ExArchiveDepartments", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("CompanyId", SqlDbType.Int);
                parameter1.Value = company.Id;
                command.Parameters.Add(parameter1);

                SqlParameter parameter2 = new SqlParameter("UserId", SqlDbType.Int);
                // Reads User.CurrentUser.Id, so a current user must be available whenever
                // departments are archived.
                parameter2.Value = User.CurrentUser.Id;
                command.Parameters.Add(parameter2);

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        private static int UpdateDepartmentsStartAndEndFinancialPeriod(Company company, string tableName, DatabaseAccessContext databaseContext)
        {
            int result;
            string storedProcedureName = string.Format("{0}_UpdateDepartmentsStartAndEndFinancialPeriod", tableName);

            using (SqlCommand command = new SqlCommand()
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName,
                Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null
            })
            {
                SqlParameter parameter1 = new SqlParameter("CompanyId", SqlDbType.Int);
                SqlParameter parameter2 = new SqlParameter("StartOfFinancialYear", SqlDbType.DateTime);

                parameter1.Value = company.Id;
                // Only the start of the financial year is bound; no end date is sent with the
                // command.
                parameter2.Value = company.StartOfFinancialYear;

                command.Parameters.Add(parameter1);
                command.Parameters.Add(parameter2);

                result = command.ExecuteNonQuery();
            }

            return result;
        }
    }
}
