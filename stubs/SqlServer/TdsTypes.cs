// Part of the SQL Server stand-in (see Program.cs): TDS data types, read from RPC parameters and
// written into result sets and output parameters.
using System.Buffers.Binary;
using System.Numerics;
using System.Text;

namespace VelneNix.Stubs.SqlServer;

/// <summary>A TDS TYPE_INFO: the type byte and what follows it.</summary>
public sealed class TdsType
{
    public const byte Guid = 0x24, IntN = 0x26, DateN = 0x28, DateTime2N = 0x2A, Int1 = 0x30, Bit = 0x32,
        Int2 = 0x34, Int4 = 0x38, DateTim4 = 0x3A, Flt4 = 0x3B, Money = 0x3C, DateTime8 = 0x3D, Flt8 = 0x3E,
        Variant = 0x62, BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E,
        DateTimeN = 0x6F, Int8 = 0x7F, Money4 = 0x7A, BigVarBinary = 0xA5, BigVarChar = 0xA7,
        BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF;

    /// <summary>SQL_Latin1_General_CP1_CI_AS, the collation the stand-in announces.</summary>
    public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    /// <summary>
    /// All varchar and char text is decoded and encoded as code page 1252, whatever collation a
    /// parameter carries, where SQL Server uses the code page of that collation.
    /// </summary>
    static readonly Encoding Ansi;
    static TdsType()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Ansi = Encoding.GetEncoding(1252);
    }

    public byte Type;
    public int MaxLength;
    public byte Precision, Scale;
    public byte[] Collation;

    bool IsPlp => MaxLength == 0xFFFF && Type is BigVarBinary or BigVarChar or NVarChar;
    bool IsText => Type is BigVarChar or BigChar or NVarChar or NChar;
    bool IsBinary => Type is BigVarBinary or BigBinary;

    public static TdsType Read(byte[] d, ref int p)
    {
        var t = new TdsType { Type = d[p++] };
        switch (t.Type)
        {
            case IntN or BitN or FltN or MoneyN or DateTimeN or Guid:
                t.MaxLength = d[p++];
                break;
            case DecimalN or NumericN:
                t.MaxLength = d[p++];
                t.Precision = d[p++];
                t.Scale = d[p++];
                break;
            case DateN:
                break;
            case DateTime2N:
                t.Scale = d[p++];
                break;
            case BigVarChar or BigChar or NVarChar or NChar:
                t.MaxLength = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p));
                t.Collation = d[(p + 2)..(p + 7)];
                p += 7;
                break;
            case BigVarBinary or BigBinary:
                t.MaxLength = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p));
                p += 2;
                break;
            case Variant:
                t.MaxLength = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(p));
                p += 4;
                break;
            // Types not listed, such as time, datetimeoffset, xml and table-valued parameters, are
            // refused, while SQL Server accepts them.
            default:
                throw new NotSupportedException($"TDS type 0x{t.Type:X2} is not supported by the stand-in");
        }
        return t;
    }

    /// <summary>Reads one value of this type; null for NULL.</summary>
    public object ReadValue(byte[] d, ref int p)
    {
        if (IsPlp)
        {
            var total = BinaryPrimitives.ReadUInt64LittleEndian(d.AsSpan(p));
            p += 8;
            if (total == ulong.MaxValue) return null;
            var data = new MemoryStream();
            for (int chunk; (chunk = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(p))) != 0; p += chunk)
                data.Write(d, p += 4, chunk);
            p += 4;
            return Decode(data.ToArray());
        }
        if (IsText || IsBinary)
        {
            int len = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p));
            p += 2;
            if (len == 0xFFFF) return null;
            p += len;
            return Decode(d[(p - len)..p]);
        }
        if (Type == Variant)
        {
            int len = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(p));
            p += 4;
            if (len == 0) return null;
            int end = p + len;
            var inner = new TdsType { Type = d[p] };
            int props = d[p + 1];
            p += 2;
            if (inner.Type is DecimalN or NumericN) { inner.Precision = d[p]; inner.Scale = d[p + 1]; }
            if (inner.Type == DateTime2N) inner.Scale = d[p];
            if (inner.IsText) inner.Collation = d[p..(p + 5)];
            p += props;
            // Only a fixed-size value inside a sql_variant can be read here. A variant holding
            // text or binary reaches ReadFixed's default and is refused, though SQL Server accepts
            // it.
            var value = inner.ReadFixed(d[p..end]);
            p = end;
            return value;
        }
        int n = d[p++];
        if (n == 0) return null;
        p += n;
        return ReadFixed(d[(p - n)..p]);
    }

    object Decode(byte[] bytes) =>
        IsBinary ? bytes : Type is NVarChar or NChar ? Encoding.Unicode.GetString(bytes) : Ansi.GetString(bytes);

    /// <summary>A value of a fixed-size or nullable type from its bytes (the length is theirs).</summary>
    object ReadFixed(byte[] b)
    {
        switch (Type)
        {
            case IntN or Int1 or Int2 or Int4 or Int8:
                return b.Length switch
                {
                    1 => (short)b[0],
                    2 => BinaryPrimitives.ReadInt16LittleEndian(b),
                    4 => BinaryPrimitives.ReadInt32LittleEndian(b),
                    _ => (object)BinaryPrimitives.ReadInt64LittleEndian(b),
                };
            case BitN or Bit:
                return b[0] != 0;
            case FltN or Flt4 or Flt8:
                return b.Length == 4 ? BinaryPrimitives.ReadSingleLittleEndian(b) : BinaryPrimitives.ReadDoubleLittleEndian(b);
            case MoneyN or Money or Money4:
                long cents = b.Length == 4 ? BinaryPrimitives.ReadInt32LittleEndian(b)
                    : ((long)BinaryPrimitives.ReadInt32LittleEndian(b) << 32) | BinaryPrimitives.ReadUInt32LittleEndian(b.AsSpan(4));
                return cents / 10000m;
            case DateTimeN or DateTime8 or DateTim4:
                if (b.Length == 4)
                    return new DateTime(1900, 1, 1).AddDays(BinaryPrimitives.ReadUInt16LittleEndian(b))
                        .AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(b.AsSpan(2)));
                return new DateTime(1900, 1, 1).AddDays(BinaryPrimitives.ReadInt32LittleEndian(b))
                    .AddTicks((long)Math.Round(BinaryPrimitives.ReadUInt32LittleEndian(b.AsSpan(4)) * 100000.0 / 3));
            case DateN:
                return DateTime.MinValue.AddDays(b[0] | b[1] << 8 | b[2] << 16);
            case DateTime2N:
            {
                var time = new byte[8];
                Array.Copy(b, time, b.Length - 3);
                var units = BinaryPrimitives.ReadInt64LittleEndian(time);
                var date = b[^3] | b[^2] << 8 | b[^1] << 16;
                return DateTime.MinValue.AddDays(date).AddTicks(units * (long)Math.Pow(10, 7 - Scale));
            }
            case Guid:
                return new System.Guid(b);
            case DecimalN or NumericN:
            {
                var magnitude = new BigInteger(b.AsSpan(1), isUnsigned: true);
                // A value beyond the range of .NET decimal, about 29 digits, fails here, where SQL
                // Server's decimal holds up to 38 digits.
                var value = (decimal)magnitude / (decimal)BigInteger.Pow(10, Scale);
                return b[0] == 1 ? value : -value;
            }
            default:
                throw new NotSupportedException($"TDS type 0x{Type:X2} is not supported by the stand-in");
        }
    }

    /// <summary>The type a result column or output parameter gets for a PostgreSQL type and its values.</summary>
    public static TdsType ForPostgres(string pgType, IEnumerable<object> values)
    {
        var name = pgType.Split('(')[0];
        switch (name)
        {
            case "smallint": return new TdsType { Type = IntN, MaxLength = 2 };
            case "integer": return new TdsType { Type = IntN, MaxLength = 4 };
            case "bigint": return new TdsType { Type = IntN, MaxLength = 8 };
            case "boolean": return new TdsType { Type = BitN, MaxLength = 1 };
            case "real": return new TdsType { Type = FltN, MaxLength = 4 };
            case "double precision": return new TdsType { Type = FltN, MaxLength = 8 };
            case "money": return new TdsType { Type = MoneyN, MaxLength = 8 };
            case "uuid": return new TdsType { Type = Guid, MaxLength = 16 };
            case "date": return new TdsType { Type = DateN };
            case "timestamp without time zone" or "timestamp with time zone":
                return new TdsType { Type = DateTimeN, MaxLength = 8 };
            case "bytea": return new TdsType { Type = BigVarBinary, MaxLength = 0xFFFF };
            case "numeric":
                var scale = values.OfType<decimal>().Select(v => (decimal.GetBits(v)[3] >> 16) & 0xFF)
                    .DefaultIfEmpty(0).Max();
                // Precision is always 38 and the scale is the largest among the values, where SQL
                // Server reports the column's declared precision and scale.
                return new TdsType { Type = NumericN, MaxLength = 17, Precision = 38, Scale = (byte)scale };
            default:
                // Every other PostgreSQL type, time among them, is sent as nvarchar text in the
                // invariant culture, where SQL Server would send a time column as time.
                var longest = values.Select(v => v == null ? 0 : Text(v).Length).DefaultIfEmpty(0).Max();
                // Text columns, varchar ones too, become nvarchar(4000) or nvarchar(max) depending
                // on the longest value, not the declared type and length SQL Server would report.
                return new TdsType { Type = NVarChar, MaxLength = longest > 4000 ? 0xFFFF : 8000, Collation = DefaultCollation };
        }
    }

    /// <summary>The type an output parameter is sent back in: the one the client declared, widened
    /// where the value needs it.</summary>
    public TdsType ForOutput(object value)
    {
        // A sql_variant output parameter comes back in the type of its value, or as int when it is
        // NULL, where SQL Server returns it as sql_variant.
        if (Type == Variant) return value == null ? new TdsType { Type = IntN, MaxLength = 4 } : ForValue(value);
        var t = (TdsType)MemberwiseClone();
        if ((Type is NVarChar or NChar) && value != null && !IsPlp && Text(value).Length * 2 > MaxLength)
            t.MaxLength = Text(value).Length > 4000 ? 0xFFFF : 8000;
        if ((Type is BigVarChar or BigChar or BigVarBinary or BigBinary) && value != null && !IsPlp)
            t.MaxLength = 0xFFFF;
        if (Type is NChar or BigChar) t.Type = Type == NChar ? NVarChar : BigVarChar;
        if (Type == BigBinary) t.Type = BigVarBinary;
        if (Type is DecimalN or NumericN && value != null)
            t.Scale = (byte)Math.Max(Scale, (decimal.GetBits(Convert.ToDecimal(value))[3] >> 16) & 0xFF);
        return t;
    }

    static TdsType ForValue(object value) => value switch
    {
        bool => ForPostgres("boolean", new[] { value }),
        short => ForPostgres("smallint", new[] { value }),
        int => ForPostgres("integer", new[] { value }),
        long => ForPostgres("bigint", new[] { value }),
        float => ForPostgres("real", new[] { value }),
        double => ForPostgres("double precision", new[] { value }),
        decimal => ForPostgres("numeric", new[] { value }),
        System.DateTime => ForPostgres("timestamp without time zone", new[] { value }),
        System.Guid => ForPostgres("uuid", new[] { value }),
        byte[] => ForPostgres("bytea", new[] { value }),
        _ => ForPostgres("text", new[] { value }),
    };

    static string Text(object value) => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

    public void Write(TdsWriter w)
    {
        w.Byte(Type);
        switch (Type)
        {
            case IntN or BitN or FltN or MoneyN or DateTimeN or Guid:
                w.Byte((byte)MaxLength);
                break;
            case DecimalN or NumericN:
                w.Byte(17);
                w.Byte(Precision == 0 ? (byte)38 : Precision);
                w.Byte(Scale);
                break;
            case DateTime2N:
                w.Byte(Scale);
                break;
            case BigVarChar or NVarChar:
                w.UShort((ushort)MaxLength);
                w.Bytes(Collation ?? DefaultCollation);
                break;
            case BigVarBinary:
                w.UShort((ushort)MaxLength);
                break;
        }
    }

    /// <summary>Writes a value (null for NULL) in this type, converting it as SQL Server would.</summary>
    public void WriteValue(TdsWriter w, object value)
    {
        if (value is DBNull) value = null;
        if (IsText || IsBinary)
        {
            byte[] bytes = value == null ? null
                : IsBinary ? (value as byte[] ?? Encoding.Unicode.GetBytes(Text(value)))
                : Type == NVarChar ? Encoding.Unicode.GetBytes(Text(value)) : Ansi.GetBytes(Text(value));
            if (IsPlp)
            {
                if (bytes == null) { w.ULong(ulong.MaxValue); return; }
                w.ULong((ulong)bytes.Length);
                if (bytes.Length > 0) { w.Int(bytes.Length); w.Bytes(bytes); }
                w.Int(0);
                return;
            }
            if (bytes == null) { w.UShort(0xFFFF); return; }
            w.UShort((ushort)bytes.Length);
            w.Bytes(bytes);
            return;
        }
        if (value == null) { w.Byte(0); return; }
        switch (Type)
        {
            case IntN:
                var l = Convert.ToInt64(value);
                w.Byte((byte)MaxLength);
                if (MaxLength == 1) w.Byte((byte)l);
                else if (MaxLength == 2) w.Short((short)l);
                else if (MaxLength == 4) w.Int(checked((int)l));
                else w.Long(l);
                break;
            case BitN:
                w.Byte(1);
                w.Byte(Convert.ToBoolean(value) ? (byte)1 : (byte)0);
                break;
            case FltN:
                w.Byte((byte)MaxLength);
                if (MaxLength == 4) w.Bytes(BitConverter.GetBytes(Convert.ToSingle(value)));
                else w.Bytes(BitConverter.GetBytes(Convert.ToDouble(value)));
                break;
            case MoneyN:
                var cents = (long)Math.Round(Convert.ToDecimal(value) * 10000m);
                w.Byte((byte)MaxLength);
                if (MaxLength == 4) w.Int((int)cents);
                else { w.Int((int)(cents >> 32)); w.Int((int)cents); }
                break;
            case DateTimeN:
                var dt = Convert.ToDateTime(value);
                var days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                w.Byte((byte)MaxLength);
                if (MaxLength == 4) { w.UShort((ushort)days); w.UShort((ushort)dt.TimeOfDay.TotalMinutes); }
                else { w.Int(days); w.Int((int)Math.Round(dt.TimeOfDay.Ticks * 3 / 100000.0)); }
                break;
            case DateN:
                w.Byte(3);
                w.Bytes(BitConverter.GetBytes(Convert.ToDateTime(value).Date.Subtract(DateTime.MinValue).Days)[..3]);
                break;
            case DateTime2N:
            {
                var v = Convert.ToDateTime(value);
                int timeLength = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                w.Byte((byte)(timeLength + 3));
                var units = v.TimeOfDay.Ticks / (long)Math.Pow(10, 7 - Scale);
                w.Bytes(BitConverter.GetBytes(units)[..timeLength]);
                w.Bytes(BitConverter.GetBytes(v.Date.Subtract(DateTime.MinValue).Days)[..3]);
                break;
            }
            case Guid:
                w.Byte(16);
                w.Bytes((value is System.Guid g ? g : System.Guid.Parse(Text(value))).ToByteArray());
                break;
            case DecimalN or NumericN:
            {
                var dec = Math.Round(Convert.ToDecimal(value), Math.Min((int)Scale, 28));
                var bits = decimal.GetBits(dec);
                var mantissa = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                var unscaled = mantissa * BigInteger.Pow(10, Scale - ((bits[3] >> 16) & 0xFF));
                var magnitude = new byte[16];
                unscaled.TryWriteBytes(magnitude, out _, isUnsigned: true);
                w.Byte(17);
                w.Byte(dec < 0 ? (byte)0 : (byte)1);
                w.Bytes(magnitude);
                break;
            }
            default:
                throw new NotSupportedException($"TDS type 0x{Type:X2} is not supported by the stand-in");
        }
    }
}

/// <summary>Little-endian writer of a TDS token stream.</summary>
public sealed class TdsWriter
{
    readonly MemoryStream buffer = new();
    public byte[] ToArray() => buffer.ToArray();
    public void Byte(byte b) => buffer.WriteByte(b);
    public void Bytes(byte[] b) => buffer.Write(b);
    public void UShort(ushort v) => Bytes(BitConverter.GetBytes(v));
    public void Short(short v) => Bytes(BitConverter.GetBytes(v));
    public void Int(int v) => Bytes(BitConverter.GetBytes(v));
    public void Long(long v) => Bytes(BitConverter.GetBytes(v));
    public void ULong(ulong v) => Bytes(BitConverter.GetBytes(v));
    /// <summary>B_VARCHAR: a length in characters (one byte), then UCS-2.</summary>
    public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    /// <summary>US_VARCHAR: a length in characters (two bytes), then UCS-2.</summary>
    public void USVarChar(string s) { UShort((ushort)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
}
