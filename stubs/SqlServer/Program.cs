// SQL Server stand-in (stubs/SqlServer). No SQL Server runs on this machine. This small TDS server
// listens where the project's connection string points (settings.conf). The data layer logs in
// through System.Data.SqlClient, with no encryption, and only the login the settings name gets in.
// Each stored-procedure call it sends runs as the PostgreSQL function of the same name, and
// PostgreSQL does the work. The schema, with the procedures as functions, is in Database/.
//
// How a call maps to its function:
//  - "shared.Document_Get" calls "shared"."Document_Get". A name without a schema, or in dbo, is in
//    public. Names match without regard to case, as they do in SQL Server.
//  - Parameters go by name (without the @) to the function's IN and INOUT arguments.
//  - A set-returning function (RETURNS TABLE / SETOF) sends its rows as the result set. A function
//    that returns one plain value or row sends it as a one-row result set (ExecuteScalar).
//  - A function with OUT/INOUT arguments, and not a set, sends back one row of them:
//      * each one goes to the output parameter of the same name;
//      * an OUT refcursor is fetched and sent as a result set, so one call gives rows and outputs;
//      * OUT "RowsAffected" is the count ExecuteNonQuery returns (-1 without it, as with NOCOUNT);
//      * OUT "RETURN_VALUE" is the procedure's return status (0 without it).
//  - A PostgreSQL error comes back as a SQL error (class 16) and undoes the call.
//  - The client's BeginTransaction/Commit/Rollback become BEGIN/COMMIT/ROLLBACK. A call outside a
//    transaction runs in one of its own.
//  - A text command (CommandType.Text) runs as given.
//  - SqlBulkCopy's rows go into the table of the destination's name (BulkCopy.cs).
using System.Net;
using System.Net.Sockets;

namespace VelneNix.Stubs.SqlServer;

public static class Program
{
    public static int Main(string[] args)
    {
        var path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "settings.conf");
        var settings = Settings.Read(path);
        var listener = new TcpListener(IPAddress.Parse(settings["LISTEN"]), int.Parse(settings["PORT"]));
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on {settings["LISTEN"]},{settings["PORT"]}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true; // each reply goes out at once, not held back for the next ACK (Nagle)
            new Thread(() => new TdsSession(client, settings).Run()) { IsBackground = true }.Start();
        }
    }
}

/// <summary>KEY=VALUE lines of settings.conf; # starts a comment.</summary>
public sealed class Settings : Dictionary<string, string>
{
    public static Settings Read(string path)
    {
        var settings = new Settings();
        foreach (var line in File.ReadAllLines(path))
        {
            var text = line.Trim();
            var eq = text.IndexOf('=');
            if (text.Length == 0 || text[0] == '#' || eq < 0) continue;
            settings[text[..eq]] = text[(eq + 1)..];
        }
        return settings;
    }

    public string PostgreSqlConnectionString =>
        $"Host={this["PG_HOST"]};Port={this["PG_PORT"]};Database={this["PG_DATABASE"]};" +
        $"Username={this["PG_USER"]};Password={this["PG_PASSWORD"]};Pooling=false";
}
