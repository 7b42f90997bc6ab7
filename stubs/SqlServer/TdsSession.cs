// Part of the SQL Server stand-in (see Program.cs): one client connection. It reads TDS messages
// (pre-login, login, RPC, SQL batch, bulk load, transaction manager, attention) and answers them.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace VelneNix.Stubs.SqlServer;

public sealed class TdsSession
{
    const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, BulkLoad = 0x07, Login7 = 0x10,
        TransactionManager = 0x0E, PreLogin = 0x12;
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
    public const ushort CmdSelect = 0xC1, CmdUpdate = 0xC5, CmdExecute = 0xE0;

    readonly TcpClient client;
    readonly NetworkStream net;
    readonly Settings settings;
    NpgsqlConnection pg;
    int packetSize = 4096;
    byte packetId;
    long transaction, transactions;

    public TdsSession(TcpClient client, Settings settings)
    {
        this.client = client;
        net = client.GetStream();
        this.settings = settings;
    }

    record Message(byte Type, byte Status, byte[] Data);

    public void Run()
    {
        try
        {
            using (client)
            {
                if (!Handshake()) return;
                while (ReadMessage() is { } message) Handle(message);
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { pg?.Dispose(); }
    }

    Message ReadMessage()
    {
        var data = new MemoryStream();
        var header = new byte[8];
        byte type = 0, status = 0;
        for (var first = true; ; first = false)
        {
            if (!ReadExactly(header)) return null;
            var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            if (!ReadExactly(body)) return null;
            if (first) { type = header[0]; status = header[1]; }
            data.Write(body);
            if ((header[1] & 0x01) != 0) return new Message(type, status, data.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        for (int read = 0, n; read < buffer.Length; read += n)
            if ((n = net.Read(buffer, read, buffer.Length - read)) == 0) return false;
        return true;
    }

    void Send(byte[] payload)
    {
        var chunk = packetSize - 8;
        for (var offset = 0; offset == 0 || offset < payload.Length; offset += chunk)
        {
            var length = Math.Min(chunk, payload.Length - offset);
            // Every session puts the same server process id into the packet header, where SQL
            // Server gives each session its own.
            var header = new byte[] { Reply, (byte)(offset + length >= payload.Length ? 1 : 0), 0, 0, 0, 51, ++packetId, 0 };
            BinaryPrimitives.WriteUInt16BigEndian(header.AsSpan(2), (ushort)(length + 8));
            net.Write(header);
            net.Write(payload, offset, length);
        }
    }

    bool Handshake()
    {
        if (ReadMessage() is not { Type: PreLogin }) return false;
        // Options VERSION, ENCRYPTION (2: not supported, so nothing is encrypted), INSTOPT, MARS.
        Send(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
            16, 0, 0, 0, 0, 0, 2, 0, 0 });

        if (ReadMessage() is not { Type: Login7 } login) return false;
        var d = login.Data;
        var tdsVersion = BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(4));
        packetSize = Math.Clamp((int)BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(8)), 512, 32767);
        var user = LoginField(d, 40);
        var password = LoginField(d, 44, isPassword: true);
        var database = LoginField(d, 68);
        var w = new TdsWriter();
        if (!user.Equals(settings["LOGIN"], StringComparison.OrdinalIgnoreCase) || password != settings["PASSWORD"])
        {
            Error(w, 18456, $"Login failed for user '{user}'.", "", 14);
            Done(w, DoneToken, DoneError, 0, 0);
            SendLoginReply(w);
            return false;
        }
        try
        {
            pg = new NpgsqlConnection(settings.PostgreSqlConnectionString);
            pg.Open();
        }
        catch (Exception e)
        {
            Error(w, 4060, $"Cannot open database \"{database}\" requested by the login. {e.Message}", "", 11);
            Done(w, DoneToken, DoneError, 0, 0);
            SendLoginReply(w);
            return false;
        }
        // The database the client asks for is only echoed back, and every session works in the one
        // PostgreSQL database of the settings. SQL Server would open the requested database or
        // fail the login.
        EnvChange(w, 1, Unicode(database.Length > 0 ? database : settings["DATABASE"]), Unicode("master"));
        EnvChange(w, 7, TdsType.DefaultCollation, Array.Empty<byte>());
        var ack = new TdsWriter();
        ack.Byte(1);
        var version = new byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(version, tdsVersion);
        ack.Bytes(version);
        ack.BVarChar("VelneNix SQL Server stand-in");
        ack.Bytes(new byte[] { 16, 0, 0, 0 });
        Token(w, 0xAD, ack);
        EnvChange(w, 4, Unicode(packetSize.ToString()), Unicode("4096"));
        Done(w, DoneToken, 0, 0, 0);
        SendLoginReply(w);
        return true;
    }

    void SendLoginReply(TdsWriter w)
    {
        // The reply to LOGIN7 still goes in packets of the size used before login.
        var negotiated = packetSize;
        packetSize = 4096;
        Send(w.ToArray());
        packetSize = negotiated;
    }

    static string LoginField(byte[] d, int at, bool isPassword = false)
    {
        int offset = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at));
        int length = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at + 2)) * 2;
        var bytes = d[offset..(offset + length)];
        if (isPassword)
            for (var i = 0; i < bytes.Length; i++)
            {
                var b = bytes[i] ^ 0xA5;
                bytes[i] = (byte)((b >> 4) | (b << 4));
            }
        return Encoding.Unicode.GetString(bytes);
    }

    void Handle(Message message)
    {
        var w = new TdsWriter();
        try
        {
            // A connection taken back from the client's pool starts with a reset: an open
            // transaction is rolled back, unless the client asks to keep it (0x10).
            if ((message.Status & 0x08) != 0 && (message.Status & 0x10) == 0 && transaction != 0)
            {
                // Only the open transaction is undone on a reset here, while SQL Server's reset
                // also clears the session's SET options and temporary objects.
                Postgres("ROLLBACK");
                transaction = 0;
            }
            if ((message.Status & 0x18) != 0) EnvChange(w, 18, Array.Empty<byte>(), Array.Empty<byte>());
            switch (message.Type)
            {
                case Rpc: HandleRpc(message.Data, w); break;
                case SqlBatch: HandleBatch(message.Data, w); break;
                case BulkLoad: BulkCopy.Load(this, message.Data, w); break;
                case TransactionManager: HandleTransaction(message.Data, w); break;
                case Attention: Done(w, DoneToken, DoneAttention, 0, 0); break;
                default: throw new NotSupportedException($"TDS message type 0x{message.Type:X2}");
            }
        }
        catch (Exception e) when (e is not IOException and not NpgsqlException { IsTransient: true })
        {
            w = new TdsWriter();
            Error(w, 50000, e.Message, "", 16);
            Done(w, DoneToken, DoneError, 0, 0);
        }
        Send(w.ToArray());
    }

    static int SkipAllHeaders(byte[] d) => (int)BinaryPrimitives.ReadUInt32LittleEndian(d);

    void HandleRpc(byte[] d, TdsWriter w)
    {
        var p = SkipAllHeaders(d);
        while (p < d.Length)
        {
            int nameLength = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p));
            p += 2;
            if (nameLength == 0xFFFF)
                throw new NotSupportedException($"system procedure {BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p))}: only stored procedures are run");
            var procedure = Encoding.Unicode.GetString(d, p, nameLength * 2);
            p += nameLength * 2 + 2;
            var parameters = new List<RpcParameter>();
            while (p < d.Length && d[p] != 0xFF && d[p] != 0x80)
            {
                var name = Encoding.Unicode.GetString(d, p + 1, d[p] * 2);
                p += 1 + d[p] * 2;
                var status = d[p++];
                var type = TdsType.Read(d, ref p);
                parameters.Add(new RpcParameter(name, (status & 0x01) != 0, (status & 0x02) != 0, type, type.ReadValue(d, ref p)));
            }
            if (p < d.Length) p++;
            PgProcedures.Call(this, procedure, parameters, w);
        }
    }

    void HandleBatch(byte[] d, TdsWriter w)
    {
        var p = SkipAllHeaders(d);
        var sql = Encoding.Unicode.GetString(d, p, d.Length - p);
        if (!BulkCopy.TryText(this, sql, w)) PgProcedures.RunText(this, sql, w);
    }

    void HandleTransaction(byte[] d, TdsWriter w)
    {
        var p = SkipAllHeaders(d);
        var request = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p));
        p += 2;
        switch (request)
        {
            case 5: // TM_BEGIN_XACT
                // The isolation level and name that come with the request are not read, so
                // PostgreSQL's default level applies, where SQL Server would use the level asked
                // for.
                Begin(w);
                break;
            case 7 or 8: // TM_COMMIT_XACT, TM_ROLLBACK_XACT: name, then whether to begin a new one
                p += 1 + d[p] * 2;
                var beginNew = p < d.Length && (d[p] & 0x01) != 0;
                var ended = transaction;
                transaction = 0;
                try
                {
                    Postgres(request == 7 ? "COMMIT" : "ROLLBACK");
                }
                catch (PostgresException e)
                {
                    PgProcedures.Error(w, e, "");
                    request = 8;
                }
                EnvChange(w, (byte)(request == 7 ? 9 : 10), Array.Empty<byte>(), BitConverter.GetBytes(ended));
                if (beginNew) Begin(w);
                break;
            default:
                // Other requests, such as setting a save point, are refused, while SQL Server
                // carries them out.
                throw new NotSupportedException($"transaction manager request {request}");
        }
        Done(w, DoneToken, 0, 0, 0);
    }

    void Begin(TdsWriter w)
    {
        Postgres("BEGIN");
        transaction = ++transactions;
        EnvChange(w, 8, BitConverter.GetBytes(transaction), Array.Empty<byte>());
    }

    public NpgsqlConnection Connection => pg;
    public bool InTransaction => transaction != 0;

    /// <summary>The table and columns of the bulk load the client announced ("insert bulk").</summary>
    public (string Table, string[] Columns)? BulkTarget { get; set; }

    public void Postgres(string sql)
    {
        using var command = new NpgsqlCommand(sql, pg);
        command.ExecuteNonQuery();
    }

    static byte[] Unicode(string s) => Encoding.Unicode.GetBytes(s);

    /// <summary>ENVCHANGE; values of type 1, 2 and 4 are text (B_VARCHAR), the others bytes (B_VARBYTE).</summary>
    static void EnvChange(TdsWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        var text = type is 1 or 2 or 4;
        var body = new TdsWriter();
        body.Byte(type);
        body.Byte((byte)(text ? newValue.Length / 2 : newValue.Length));
        body.Bytes(newValue);
        body.Byte((byte)(text ? oldValue.Length / 2 : oldValue.Length));
        body.Bytes(oldValue);
        Token(w, 0xE3, body);
    }

    static void Token(TdsWriter w, byte token, TdsWriter body)
    {
        var bytes = body.ToArray();
        w.Byte(token);
        w.UShort((ushort)bytes.Length);
        w.Bytes(bytes);
    }

    public static void Error(TdsWriter w, int number, string message, string procedure, byte severity)
    {
        var body = new TdsWriter();
        body.Int(number);
        body.Byte(1);
        body.Byte(severity);
        body.USVarChar(message);
        body.BVarChar("VelneNix");
        body.BVarChar(procedure);
        body.Int(1);
        Token(w, 0xAA, body);
    }

    public static void Done(TdsWriter w, byte token, ushort status, ushort command, long count)
    {
        w.Byte(token);
        w.UShort(status);
        w.UShort(command);
        w.Long(count);
    }
}
