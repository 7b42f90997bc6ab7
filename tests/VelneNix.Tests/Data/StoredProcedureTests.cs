using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace VelneNix.Tests.Data
{
    /// <summary>
    /// The database as the data layer reaches it: System.Data.SqlClient calling stored procedures on
    /// the SQL Server stand-in (stubs/SqlServer, started with PostgreSQL by its start.sh).
    /// </summary>
    [Collection("Database")]
    public class StoredProcedureTests
    {
        private static readonly string ConnectionString = XDocument
            .Load(Path.Combine(RepositoryRoot(), "Database", "ConnectionStrings.config"))
            .Descendants("ConnectionString").Single(e => (string)e.Attribute("Name") == "Default")
            .Attribute("Connection").Value;

        internal static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "Database"))) dir = dir.Parent;
            return dir.FullName;
        }

        private static SqlConnection Open()
        {
            var connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        private static SqlCommand Procedure(SqlConnection connection, string name, SqlTransaction transaction = null) =>
            new SqlCommand(name, connection, transaction) { CommandType = CommandType.StoredProcedure };

        private static int Insert(SqlConnection connection, SqlTransaction transaction, DateTime start, object duration)
        {
            var command = Procedure(connection, "shared.Schedule_Insert", transaction);
            var id = command.Parameters.Add(new SqlParameter("Id", DbType.Int32) { Value = 0, Direction = ParameterDirection.InputOutput });
            command.Parameters.Add(new SqlParameter("StartDate", DbType.DateTime) { Value = start });
            command.Parameters.Add(new SqlParameter("EndDate", DbType.Object) { Value = DBNull.Value });
            command.Parameters.Add(new SqlParameter("Duration", DbType.Object) { Value = duration });
            command.Parameters.Add(new SqlParameter("IsActive", DbType.Boolean) { Value = true });
            command.Parameters.Add(new SqlParameter("IsArchived", DbType.Boolean) { Value = false });
            command.Parameters.Add(new SqlParameter("ScheduleRecurrenceId", DbType.Int32) { Value = 1 });
            command.Parameters.Add(new SqlParameter("CreatedBy", DbType.Int32) { Value = 1 });
            command.Parameters.Add(new SqlParameter("CreatedOn", DbType.DateTime) { Value = start });
            command.Parameters.Add(new SqlParameter("ModifiedBy", DbType.Object) { Value = DBNull.Value });
            command.Parameters.Add(new SqlParameter("ModifiedOn", DbType.Object) { Value = DBNull.Value });
            Assert.Equal(1, command.ExecuteNonQuery());
            return (int)id.Value;
        }

        private static object[] Get(SqlConnection connection, int id, SqlTransaction transaction = null)
        {
            var command = Procedure(connection, "shared.Schedule_Get", transaction);
            command.Parameters.AddWithValue("Id", id);
            using (var reader = command.ExecuteReader())
            {
                if (!reader.Read()) return null;
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                return row;
            }
        }

        [Fact]
        public void InsertGivesTheKeyAndTheRowReadsBackTypedUntilDeleted()
        {
            using (var connection = Open())
            {
                var start = new DateTime(2024, 2, 29, 13, 45, 10);
                var id = Insert(connection, null, start, 12.75m);

                Assert.Equal(new object[] { id, start, DBNull.Value, 12.75m, true, false, 1, 1, start, DBNull.Value, DBNull.Value }, Get(connection, id));

                var delete = Procedure(connection, "shared.Schedule_Delete");
                delete.Parameters.AddWithValue("Id", id);
                Assert.Equal(1, delete.ExecuteNonQuery());
                Assert.Equal(0, delete.ExecuteNonQuery());
                Assert.Null(Get(connection, id));
            }
        }

        [Fact]
        public void PageComesWithTheRowCountAsOutput()
        {
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                var ids = Enumerable.Range(1, 3).Select(i => Insert(connection, transaction, new DateTime(2030, 1, i), DBNull.Value)).ToList();
                var page = Procedure(connection, "shared.Schedule_GetAll", transaction);
                page.Parameters.AddWithValue("PageNumber", 2);
                page.Parameters.AddWithValue("RowsPerPage", 1);
                page.Parameters.AddWithValue("OrderBy", "StartDate");
                page.Parameters.AddWithValue("OrderDirection", 2);
                page.Parameters.AddWithValue("RowCount", 0).Direction = ParameterDirection.Output;
                var rows = new System.Collections.Generic.List<int>();
                using (var reader = page.ExecuteReader())
                    while (reader.Read()) rows.Add((int)reader["Id"]);

                Assert.True((int)page.Parameters["RowCount"].Value >= 3);
                Assert.Equal(new[] { ids[1] }, rows);
                transaction.Rollback();
            }
        }

        [Fact]
        public void CommittedChangeStaysAndRolledBackOneDoesNot()
        {
            using (var connection = Open())
            {
                int kept, dropped;
                using (var transaction = connection.BeginTransaction())
                {
                    kept = Insert(connection, transaction, new DateTime(2031, 1, 1), DBNull.Value);
                    transaction.Commit();
                }
                using (var transaction = connection.BeginTransaction())
                {
                    dropped = Insert(connection, transaction, new DateTime(2031, 1, 2), DBNull.Value);
                    Assert.NotNull(Get(connection, dropped, transaction));
                    transaction.Rollback();
                }
                Assert.NotNull(Get(connection, kept));
                Assert.Null(Get(connection, dropped));
            }
        }

        [Fact]
        public void DatabaseErrorArrivesAsSqlExceptionAndUndoesOnlyThatCall()
        {
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                var id = Insert(connection, transaction, new DateTime(2032, 1, 1), DBNull.Value);
                var update = Procedure(connection, "shared.Schedule_Update", transaction);
                foreach (var name in new[] { "Id", "StartDate", "EndDate", "Duration", "IsActive", "IsArchived", "ScheduleRecurrenceId", "CreatedBy", "CreatedOn", "ModifiedBy", "ModifiedOn" })
                    update.Parameters.AddWithValue(name, DBNull.Value);
                update.Parameters["Id"].Value = id;

                var error = Assert.Throws<SqlException>(() => update.ExecuteNonQuery());
                Assert.Equal(515, error.Number);
                Assert.Contains("StartDate", error.Message);
                Assert.Equal(2812, Assert.Throws<SqlException>(() => Procedure(connection, "shared.Schedule_Nothing", transaction).ExecuteNonQuery()).Number);

                Assert.NotNull(Get(connection, id, transaction));
                transaction.Rollback();
            }
        }

        [Fact]
        public void OnlyTheLoginOfTheSettingsGetsIn()
        {
            var wrong = new SqlConnectionStringBuilder(ConnectionString) { Password = "not-the-password" };
            using (var connection = new SqlConnection(wrong.ConnectionString))
                Assert.Equal(18456, Assert.Throws<SqlException>(() => connection.Open()).Number);
        }
    }
}
