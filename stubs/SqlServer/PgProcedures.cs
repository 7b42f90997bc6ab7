// Part of the SQL Server stand-in (see Program.cs): runs a stored-procedure call as the PostgreSQL
// function of the same name and writes what it gives back as TDS tokens.
using Npgsql;

namespace VelneNix.Stubs.SqlServer;

/// <summary>A parameter of an RPC call; IsDefault when the client sent no value (null), so that
/// the function's default applies, as the procedure's would.</summary>
public sealed record RpcParameter(string Name, bool IsOutput, bool IsDefault, TdsType Type, object Value)
{
    public string BareName => Name.TrimStart('@');
}

/// <summary>An error the stand-in reports itself, with SQL Server's number for it.</summary>
public sealed class SqlError(int number, string message) : Exception(message)
{
    public int Number { get; } = number;
}

sealed class ResultSet
{
    public string[] Names, Types;
    public List<object[]> Rows = new();

    public static ResultSet Read(NpgsqlDataReader reader)
    {
        var set = new ResultSet { Names = new string[reader.FieldCount], Types = new string[reader.FieldCount] };
        for (var i = 0; i < reader.FieldCount; i++)
        {
            set.Names[i] = reader.GetName(i);
            set.Types[i] = reader.GetDataTypeName(i);
        }
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            for (var i = 0; i < row.Length; i++)
                row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i) switch
                {
                    DateOnly date => date.ToDateTime(TimeOnly.MinValue),
                    TimeOnly time => time.ToTimeSpan(),
                    var value => value,
                };
            set.Rows.Add(row);
        }
        return set;
    }

    public static ResultSet Query(NpgsqlCommand command)
    {
        using var reader = command.ExecuteReader();
        return Read(reader);
    }

    public void Write(TdsWriter w, byte doneToken)
    {
        var types = Types.Select((t, i) => TdsType.ForPostgres(t, Rows.Select(r => r[i]))).ToArray();
        w.Byte(0x81); // COLMETADATA
        w.UShort((ushort)Names.Length);
        for (var i = 0; i < Names.Length; i++)
        {
            w.Int(0);
            // Every column is marked nullable in COLMETADATA, whatever the PostgreSQL column
            // allows, whereas SQL Server reports each column's own nullability.
            w.UShort(0x0001); // nullable
            types[i].Write(w);
            w.BVarChar(Names[i]);
        }
        foreach (var row in Rows)
        {
            w.Byte(0xD1); // ROW
            for (var i = 0; i < row.Length; i++) types[i].WriteValue(w, row[i]);
        }
        TdsSession.Done(w, doneToken, TdsSession.DoneMore | TdsSession.DoneCount, TdsSession.CmdSelect, Rows.Count);
    }
}

sealed record PgArgument(string Name, char Mode, string Type)
{
    public bool IsInput => Mode is 'i' or 'b' or 'v';
    public bool IsOutput => Mode is 'o' or 'b';
}

sealed class PgFunction
{
    public string Schema, Name, ReturnType;
    public bool ReturnsSet;
    public int Defaults;
    public List<PgArgument> Arguments = new();

    /// <summary>The function a procedure name stands for: [schema.]name, without regard to case.</summary>
    public static PgFunction Find(NpgsqlConnection pg, string procedure)
    {
        var parts = procedure.Split('.').Select(s => s.Trim('[', ']', '"')).ToArray();
        // The database part of a three-part name is ignored, where SQL Server would run the
        // procedure in that database.
        var schema = parts.Length > 1 ? parts[^2] : "public";
        if (schema.Equals("dbo", StringComparison.OrdinalIgnoreCase)) schema = "public";
        using var command = new NpgsqlCommand(
            @"SELECT n.nspname, p.proname, p.proretset, format_type(p.prorettype, NULL), p.pronargdefaults,
                     coalesce(p.proargnames, '{}'), coalesce(p.proargmodes::text[], '{}'),
                     ARRAY(SELECT format_type(a.t, NULL)
                           FROM unnest(coalesce(p.proallargtypes, p.proargtypes::oid[])) WITH ORDINALITY AS a(t, i)
                           ORDER BY a.i)
              FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
              WHERE lower(n.nspname) = lower($1) AND lower(p.proname) = lower($2) AND p.prokind = 'f'
              ORDER BY (n.nspname = $1 AND p.proname = $2) DESC", pg);
        command.Parameters.Add(new NpgsqlParameter { Value = schema });
        // PostgreSQL keeps the first 63 characters of a longer name; the call names it in full.
        command.Parameters.Add(new NpgsqlParameter { Value = parts[^1].Length > 63 ? parts[^1][..63] : parts[^1] });
        using var reader = command.ExecuteReader();
        if (!reader.Read()) return null;
        var function = new PgFunction
        {
            Schema = reader.GetString(0), Name = reader.GetString(1), ReturnsSet = reader.GetBoolean(2),
            ReturnType = reader.GetString(3), Defaults = reader.GetInt16(4),
        };
        var names = reader.GetFieldValue<string[]>(5);
        var modes = reader.GetFieldValue<string[]>(6);
        var types = reader.GetFieldValue<string[]>(7);
        for (var i = 0; i < types.Length; i++)
            function.Arguments.Add(new PgArgument(i < names.Length ? names[i] : "", modes.Length > 0 ? modes[i][0] : 'i', types[i]));
        return function;
    }
}

public static class PgProcedures
{
    static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    static bool Is(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    /// <summary>Runs one RPC call and writes its result sets, return status, output parameters and DONEPROC.</summary>
    public static void Call(TdsSession session, string procedure, List<RpcParameter> parameters, TdsWriter w)
    {
        var results = new List<ResultSet>();
        var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        long? rowsAffected = null;
        var status = 0;
        try
        {
            InOwnTransaction(session, () =>
            {
                var pg = session.Connection;
                var function = PgFunction.Find(pg, procedure)
                    ?? throw new SqlError(2812, $"Could not find stored procedure '{procedure}'.");
                using var command = Command(pg, function, procedure, parameters);
                var hasOutputs = function.Arguments.Any(a => a.IsOutput);
                if (function.ReturnType == "void" && !hasOutputs)
                {
                    command.ExecuteNonQuery();
                    return;
                }
                var main = ResultSet.Query(command);
                var cursors = main.Types.Select(t => t == "refcursor").ToArray();
                if (!cursors.Contains(true) && (function.ReturnsSet || !hasOutputs))
                {
                    results.Add(main);
                    return;
                }
                foreach (var row in function.ReturnsSet ? main.Rows : main.Rows.Take(1))
                    for (var i = 0; i < row.Length; i++)
                    {
                        if (cursors[i])
                        {
                            if (row[i] is not string cursor) continue;
                            using var fetch = new NpgsqlCommand("FETCH ALL FROM " + Quote(cursor), pg);
                            results.Add(ResultSet.Query(fetch));
                        }
                        else if (function.ReturnsSet) continue;
                        else if (Is(main.Names[i], "RowsAffected")) rowsAffected = row[i] == null ? null : Convert.ToInt64(row[i]);
                        else if (Is(main.Names[i], "RETURN_VALUE")) status = row[i] == null ? 0 : Convert.ToInt32(row[i]);
                        else outputs[main.Names[i]] = row[i];
                    }
            });
        }
        catch (Exception e) when (e is PostgresException or SqlError)
        {
            // The whole call is undone, and no return status or output parameters follow the
            // error. SQL Server, for an error that ends only the statement, goes on with the rest
            // of the procedure.
            Error(w, e, procedure);
            TdsSession.Done(w, TdsSession.DoneProcToken, TdsSession.DoneError, TdsSession.CmdExecute, 0);
            return;
        }
        foreach (var set in results) set.Write(w, TdsSession.DoneInProcToken);
        if (rowsAffected is { } count)
            TdsSession.Done(w, TdsSession.DoneInProcToken, TdsSession.DoneMore | TdsSession.DoneCount, TdsSession.CmdUpdate, count);
        w.Byte(0x79); // RETURNSTATUS
        w.Int(status);
        for (var i = 0; i < parameters.Count; i++)
        {
            var parameter = parameters[i];
            if (!parameter.IsOutput) continue;
            var value = outputs.TryGetValue(parameter.BareName, out var output) ? output : parameter.Value;
            var type = parameter.Type.ForOutput(value);
            w.Byte(0xAC); // RETURNVALUE
            w.UShort((ushort)i);
            w.BVarChar(parameter.Name);
            w.Byte(0x01);
            w.Int(0);
            w.UShort(0x0001);
            type.Write(w);
            type.WriteValue(w, value);
        }
        TdsSession.Done(w, TdsSession.DoneProcToken, 0, TdsSession.CmdExecute, 0);
    }

    /// <summary>SELECT * FROM "schema"."name"("arg" => $1::type, ...) for the parameters given.</summary>
    static NpgsqlCommand Command(NpgsqlConnection pg, PgFunction function, string procedure, List<RpcParameter> parameters)
    {
        var command = new NpgsqlCommand { Connection = pg };
        var arguments = new List<string>();
        var given = new HashSet<PgArgument>();
        foreach (var parameter in parameters)
        {
            var argument = function.Arguments.FirstOrDefault(a => Is(a.Name, parameter.BareName) && a.Mode != 't')
                ?? throw new SqlError(8145, $"{parameter.Name} is not a parameter for procedure {procedure}.");
            if (!argument.IsInput || parameter.IsDefault) continue;
            given.Add(argument);
            command.Parameters.Add(new NpgsqlParameter { Value = parameter.Value ?? DBNull.Value });
            arguments.Add($"{Quote(argument.Name)} => ${command.Parameters.Count}::{argument.Type}");
        }
        var inputs = function.Arguments.Where(a => a.IsInput).ToList();
        var missing = inputs.Take(inputs.Count - function.Defaults).FirstOrDefault(a => !given.Contains(a));
        if (missing != null)
            throw new SqlError(201, $"Procedure or function '{procedure}' expects parameter '@{missing.Name}', which was not supplied.");
        command.CommandText = $"SELECT * FROM {Quote(function.Schema)}.{Quote(function.Name)}({string.Join(", ", arguments)})";
        return command;
    }

    /// <summary>A text command (CommandType.Text), run as given.</summary>
    public static void RunText(TdsSession session, string sql, TdsWriter w)
    {
        var results = new List<ResultSet>();
        var affected = -1;
        try
        {
            InOwnTransaction(session, () =>
            {
                // The text goes to PostgreSQL untranslated, so T-SQL that PostgreSQL does not
                // understand fails here, though SQL Server would run it.
                using var command = new NpgsqlCommand(sql, session.Connection);
                using var reader = command.ExecuteReader();
                do
                {
                    if (reader.FieldCount > 0) results.Add(ResultSet.Read(reader));
                } while (reader.NextResult());
                affected = reader.RecordsAffected;
            });
        }
        catch (PostgresException e)
        {
            Error(w, e, "");
            TdsSession.Done(w, TdsSession.DoneToken, TdsSession.DoneError, 0, 0);
            return;
        }
        foreach (var set in results) set.Write(w, TdsSession.DoneToken);
        // One DONE carries the count for the whole batch, where SQL Server sends a DONE after each
        // statement with that statement's count.
        TdsSession.Done(w, TdsSession.DoneToken, affected >= 0 ? TdsSession.DoneCount : (ushort)0, TdsSession.CmdUpdate, Math.Max(affected, 0));
    }

    /// <summary>Runs work in a transaction of its own, or in a savepoint of the client's transaction,
    /// so that an error undoes only this call, as a failed statement does in SQL Server.</summary>
    internal static void InOwnTransaction(TdsSession session, Action work)
    {
        var inTransaction = session.InTransaction;
        // Outside a client transaction the whole call is atomic, so an error in any statement of
        // the function undoes all of it. SQL Server in autocommit mode commits each statement of a
        // procedure on its own.
        session.Postgres(inTransaction ? "SAVEPOINT tds_call" : "BEGIN");
        try
        {
            work();
        }
        catch
        {
            session.Postgres(inTransaction ? "ROLLBACK TO SAVEPOINT tds_call" : "ROLLBACK");
            throw;
        }
        session.Postgres(inTransaction ? "RELEASE SAVEPOINT tds_call" : "COMMIT");
    }

    /// <summary>A PostgreSQL error, or the stand-in's own, as a SQL Server error of class 16.</summary>
    public static void Error(TdsWriter w, Exception e, string procedure)
    {
        var number = e switch
        {
            SqlError own => own.Number,
            PostgresException { SqlState: "23505" } => 2627, // unique violation
            PostgresException { SqlState: "23503" } => 547,  // foreign key violation
            PostgresException { SqlState: "23502" } => 515,  // NULL into a NOT NULL column
            _ => 50000,
        };
        var message = e is PostgresException pgError ? pgError.MessageText + (pgError.Detail is { } detail ? " " + detail : "") : e.Message;
        TdsSession.Error(w, number, message, procedure, 16);
    }
}
