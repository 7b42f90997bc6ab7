// Part of the SQL Server stand-in (see Program.cs): SqlBulkCopy. The client first asks for the
// table's columns ("select @@trancount; SET FMTONLY ON select * from T SET FMTONLY OFF; exec
// ..sp_tablecollations_100 N'T'"), then names the columns it fills ("insert bulk T ([C] type, ...)"),
// then sends the rows in a bulk load message. The rows go into the PostgreSQL table of that name.
using System.Buffers.Binary;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace VelneNix.Stubs.SqlServer;

public static class BulkCopy
{
    static readonly Regex Metadata = new(@"SET\s+FMTONLY\s+ON\s+select\s+\*\s+from\s+(.+?)\s+SET\s+FMTONLY\s+OFF", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex InsertBulk = new(@"^\s*insert\s+bulk\s+(.+?)\s*\((.*)\)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex Column = new(@"\[((?:[^\]]|\]\])+)\]\s+\w");

    /// <summary>The table a T-SQL name stands for: [schema.]name, dbo as public, quoted for PostgreSQL.</summary>
    static string Table(string name)
    {
        var parts = name.Split('.').Select(s => s.Trim().Trim('[', ']', '"')).Where(s => s.Length > 0).ToArray();
        var schema = parts.Length > 1 && !parts[^2].Equals("dbo", StringComparison.OrdinalIgnoreCase) ? parts[^2] : "public";
        return Quote(schema) + "." + Quote(parts[^1]);
    }

    static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    /// <summary>Answers the two text commands of a bulk copy; false for any other text.</summary>
    public static bool TryText(TdsSession session, string sql, TdsWriter w)
    {
        if (Metadata.Match(sql) is { Success: true } metadata)
        {
            new ResultSet { Names = new[] { "" }, Types = new[] { "integer" }, Rows = { new object[] { session.InTransaction ? 1 : 0 } } }.Write(w, TdsSession.DoneToken);
            using var command = new NpgsqlCommand($"SELECT * FROM {Table(metadata.Groups[1].Value)} LIMIT 0", session.Connection);
            var columns = ResultSet.Query(command);
            columns.Write(w, TdsSession.DoneToken);
            var collations = new ResultSet { Names = new[] { "colid", "name", "tds_collation", "collation_name" }, Types = new[] { "integer", "text", "bytea", "text" } };
            for (var i = 0; i < columns.Names.Length; i++) collations.Rows.Add(new object[] { i + 1, columns.Names[i], null, null });
            collations.Write(w, TdsSession.DoneToken);
            TdsSession.Done(w, TdsSession.DoneToken, 0, 0, 0);
            return true;
        }
        if (InsertBulk.Match(sql) is { Success: true } insert)
        {
            session.BulkTarget = (Table(insert.Groups[1].Value), Column.Matches(insert.Groups[2].Value).Select(m => m.Groups[1].Value.Replace("]]", "]")).ToArray());
            TdsSession.Done(w, TdsSession.DoneToken, 0, 0, 0);
            return true;
        }
        return false;
    }

    /// <summary>A bulk load message: COLMETADATA, then ROW tokens, then DONE. Each row is inserted
    /// into the table the last "insert bulk" named, its values as parameters.</summary>
    public static void Load(TdsSession session, byte[] d, TdsWriter w)
    {
        var (table, names) = session.BulkTarget ?? throw new SqlError(4022, "Bulk load data was expected but not sent.");
        var p = 0;
        if (d[p++] != 0x81) throw new SqlError(4022, "Bulk load data must start with its column metadata.");
        var types = new TdsType[BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p))];
        p += 2;
        for (var i = 0; i < types.Length; i++)
        {
            p += 4 + 2; // user type, flags
            types[i] = TdsType.Read(d, ref p);
            p += 1 + d[p] * 2; // column name
        }
        var rows = new List<object[]>();
        while (p < d.Length && d[p] == 0xD1)
        {
            p++;
            var row = new object[types.Length];
            for (var i = 0; i < types.Length; i++) row[i] = types[i].ReadValue(d, ref p);
            rows.Add(row);
        }
        try
        {
            PgProcedures.InOwnTransaction(session, () =>
            {
                var columns = string.Join(", ", names.Take(types.Length).Select(Quote));
                var values = string.Join(", ", Enumerable.Range(1, types.Length).Select(i => "$" + i));
                foreach (var row in rows)
                {
                    using var command = new NpgsqlCommand($"INSERT INTO {table} ({columns}) VALUES ({values})", session.Connection);
                    foreach (var value in row) command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
                    command.ExecuteNonQuery();
                }
            });
        }
        catch (PostgresException e)
        {
            PgProcedures.Error(w, e, "");
            TdsSession.Done(w, TdsSession.DoneToken, TdsSession.DoneError, 0, 0);
            return;
        }
        finally
        {
            session.BulkTarget = null;
        }
        TdsSession.Done(w, TdsSession.DoneToken, TdsSession.DoneCount, 0, rows.Count);
    }
}
