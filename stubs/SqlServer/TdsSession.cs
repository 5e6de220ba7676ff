// Stand-in for SQL Server (not the real product): one client connection spoken in TDS 7.4, with
// one PostgreSQL connection behind it.
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

public class TdsSession
{
    private const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, TransactionManager = 14, Login7 = 16, PreLogin = 18;
    private const ushort DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttention = 0x20;
    // Chinese_PRC_CI_AS: LCID 0x0804 (code page 936), case-insensitive, kana- and width-insensitive.
    private static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    private static readonly Encoding VarcharEncoding;

    static TdsSession()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        VarcharEncoding = Encoding.GetEncoding(936);
    }

    private readonly TcpClient _client;
    private readonly NetworkStream _stream;
    private readonly string _connectionString;
    private readonly Dictionary<string, Procedure> _procedures;
    private NpgsqlConnection _pg;
    private NpgsqlTransaction _transaction;
    private long _transactionId;
    private readonly MemoryStream _out = new();

    public TdsSession(TcpClient client, string connectionString, Dictionary<string, Procedure> procedures)
    {
        _client = client;
        _stream = client.GetStream();
        _connectionString = connectionString;
        _procedures = procedures;
    }

    public void Run()
    {
        try
        {
            _pg = new NpgsqlConnection(_connectionString);
            _pg.Open();
            while (true)
            {
                var (type, status, message) = ReadMessage();
                if (type == 0) break;
                if ((status & 0x08) != 0 && _transaction != null) { _transaction.Rollback(); _transaction = null; }
                switch (type)
                {
                    case PreLogin: WritePreLogin(); break;
                    // The login message is never read: any user name and password are accepted and
                    // the database is always DB_ZK3, where SQL Server checks the credentials and
                    // the requested database.
                    case Login7: WriteLoginAck(); break;
                    case SqlBatch: RunBatch(message); break;
                    case Rpc: RunRpc(message); break;
                    case TransactionManager: RunTransaction(message); break;
                    // Each request runs to its end before the next message is read, so an
                    // attention here only gets its acknowledgement and cancels nothing; SQL Server
                    // stops the running request.
                    case Attention: WriteDone(DoneAttention, 0, 0, 0xFD); break;
                    default: throw new NotSupportedException("TDS packet type " + type);
                }
                Flush();
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is EndOfStreamException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally
        {
            _pg?.Dispose();
            _client.Dispose();
        }
    }

    // ---- packets ----

    private (byte, byte, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        byte type = 0, first = 0;
        var header = new byte[8];
        while (true)
        {
            if (!ReadExactly(header)) return (0, 0, null);
            if (body.Length == 0) first = header[1];
            type = header[0];
            int length = (header[2] << 8) | header[3];
            var data = new byte[length - 8];
            if (!ReadExactly(data)) return (0, 0, null);
            body.Write(data);
            if ((header[1] & 0x01) != 0) return (type, first, body.ToArray());
        }
    }

    private bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = _stream.Read(buffer, read, buffer.Length - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    private void Flush()
    {
        byte[] data = _out.ToArray();
        _out.SetLength(0);
        // Replies are always cut into 4096-byte packets, the size the login acknowledgement
        // announces, whatever size the client asked for; SQL Server uses the size the client
        // requests.
        const int max = 4096 - 8;
        int offset = 0, id = 1;
        do
        {
            int size = Math.Min(max, data.Length - offset);
            bool last = offset + size >= data.Length;
            var header = new byte[] { Reply, (byte)(last ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, (byte)id++, 0 };
            _stream.Write(header);
            _stream.Write(data, offset, size);
            offset += size;
        } while (offset < data.Length);
    }

    // ---- login ----

    private void WritePreLogin()
    {
        // VERSION, ENCRYPTION = NOT_SUP, INSTOPT, THREADID, MARS, then the terminator.
        byte[] options = { 0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 4, 0x04, 0, 38, 0, 1, 0xFF };
        _out.Write(options);
        _out.Write(new byte[] { 15, 0, 0x07, 0xD0, 0, 0 });
        _out.Write(new byte[] { 0x02, 0x00, 0, 0, 0, 0, 0x00 });
    }

    private void WriteLoginAck()
    {
        WriteEnvChange(1, Encoding.Unicode.GetBytes("DB_ZK3"), Encoding.Unicode.GetBytes("master"), true);
        var collation = new MemoryStream();
        collation.WriteByte(5); collation.Write(Collation); collation.WriteByte(0);
        WriteToken(0xE3, w => { w.Write((byte)7); w.Write(collation.ToArray()); });
        WriteToken(0xAD, w =>
        {
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            WriteBVarChar(w, "Microsoft SQL Server");
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        });
        WriteEnvChange(4, Encoding.Unicode.GetBytes("4096"), Encoding.Unicode.GetBytes("4096"), true);
        WriteDone(0, 0, 0, 0xFD);
    }

    private void WriteEnvChange(byte type, byte[] newValue, byte[] oldValue, bool chars)
    {
        WriteToken(0xE3, w =>
        {
            w.Write(type);
            w.Write((byte)(chars ? newValue.Length / 2 : newValue.Length)); w.Write(newValue);
            w.Write((byte)(chars ? oldValue.Length / 2 : oldValue.Length)); w.Write(oldValue);
        });
    }

    private void WriteToken(byte token, Action<BinaryWriter> body)
    {
        var ms = new MemoryStream();
        body(new BinaryWriter(ms));
        _out.WriteByte(token);
        _out.Write(BitConverter.GetBytes((ushort)ms.Length));
        _out.Write(ms.ToArray());
    }

    private static void WriteBVarChar(BinaryWriter w, string s)
    {
        w.Write((byte)s.Length);
        w.Write(Encoding.Unicode.GetBytes(s));
    }

    // ---- requests ----

    private static int SkipAllHeaders(byte[] m) => BitConverter.ToInt32(m, 0);

    private void RunBatch(byte[] message)
    {
        int start = SkipAllHeaders(message);
        string text = Encoding.Unicode.GetString(message, start, message.Length - start);
        RunStatements(Translator.Split(text), new Dictionary<string, object>(), 0xFD);
    }

    private void RunTransaction(byte[] message)
    {
        int at = SkipAllHeaders(message);
        ushort request = BitConverter.ToUInt16(message, at);
        var descriptor = BitConverter.GetBytes(_transactionId);
        switch (request)
        {
            case 5:
                _transaction = _pg.BeginTransaction();
                descriptor = BitConverter.GetBytes(++_transactionId);
                WriteEnvChange(8, descriptor, Array.Empty<byte>(), false);
                break;
            case 7:
                _transaction?.Commit(); _transaction = null;
                WriteEnvChange(9, Array.Empty<byte>(), descriptor, false);
                break;
            case 8:
                _transaction?.Rollback(); _transaction = null;
                WriteEnvChange(10, Array.Empty<byte>(), descriptor, false);
                break;
            // Only begin, commit and rollback are served. Any other transaction manager request,
            // such as a save point, throws and ends the session, where SQL Server serves it.
            default: throw new NotSupportedException("transaction request " + request);
        }
        WriteDone(0, 0, 0, 0xFD);
    }

    private void RunRpc(byte[] m)
    {
        int at = SkipAllHeaders(m);
        ushort nameLength = BitConverter.ToUInt16(m, at); at += 2;
        string procName = null;
        if (nameLength == 0xFFFF)
        {
            ushort id = BitConverter.ToUInt16(m, at); at += 2;
            // Only this one numbered system procedure is accepted; its first value is read as the
            // statement text and its second as the parameter declaration. SQL Server also serves
            // the others, such as those that prepare statements.
            if (id != 10) throw new NotSupportedException("RPC procedure id " + id);
        }
        else
        {
            procName = Encoding.Unicode.GetString(m, at, nameLength * 2); at += nameLength * 2;
        }
        at += 2; // option flags
        var values = new List<(string, object)>();
        while (at < m.Length)
        {
            int len = m[at++];
            string name = Encoding.Unicode.GetString(m, at, len * 2).ToLowerInvariant(); at += len * 2;
            at++; // status flags
            values.Add((name, ReadValue(m, ref at)));
        }

        var parameters = new Dictionary<string, object>();
        List<string> statements;
        if (procName == null)
        {
            statements = Translator.Split((string)values[0].Item2);
            // @params declares the names of the values that follow, in order.
            var declared = values.Count > 1 ? ((string)values[1].Item2).Split(',') : Array.Empty<string>();
            for (int i = 2; i < values.Count; i++)
            {
                string name = values[i].Item1.Length > 0 ? values[i].Item1 : declared[i - 2].Trim().Split(' ')[0].ToLowerInvariant();
                parameters[name] = values[i].Item2;
            }
        }
        else
        {
            if (!_procedures.TryGetValue(Procedure.NormalizeName(procName), out var proc))
            {
                WriteError("Could not find stored procedure '" + procName + "'.");
                WriteDone(DoneError, 0, 0, 0xFE);
                return;
            }
            for (int i = 0; i < values.Count; i++)
                parameters[values[i].Item1.Length > 0 ? values[i].Item1 : proc.Parameters[i]] = values[i].Item2;
            statements = Translator.Split(proc.Body);
        }
        RunStatements(statements, parameters, 0xFF);
        WriteDone(0, 0, 0, 0xFE);
    }

    private object ReadValue(byte[] m, ref int at)
    {
        byte type = m[at++];
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: // INTN, BITN, FLTN, DATETIMN
            {
                at++;
                int len = m[at++];
                if (len == 0) return null;
                var bytes = m.AsSpan(at, len); at += len;
                return type switch
                {
                    0x26 => len switch { 1 => (long)bytes[0], 2 => BitConverter.ToInt16(bytes), 4 => BitConverter.ToInt32(bytes), _ => BitConverter.ToInt64(bytes) },
                    0x68 => bytes[0] != 0,
                    0x6D => len == 4 ? BitConverter.ToSingle(bytes) : BitConverter.ToDouble(bytes),
                    _ => len == 4
                        ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(bytes)).AddMinutes(BitConverter.ToUInt16(bytes.Slice(2)))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(bytes)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(bytes.Slice(4)) * 10 / 3.0)),
                };
            }
            case 0x6A: case 0x6C: // DECIMALN, NUMERICN
            {
                at++; at++; byte scale = m[at++];
                int len = m[at++];
                if (len == 0) return null;
                bool positive = m[at] == 1;
                var magnitude = new BigInteger(m.AsSpan(at + 1, len - 1), isUnsigned: true);
                at += len;
                decimal value = (decimal)magnitude / (decimal)BigInteger.Pow(10, scale);
                return positive ? value : -value;
            }
            case 0xE7: case 0xA7: case 0xA5: // NVARCHAR, VARCHAR, BIGVARBINARY
            {
                ushort max = BitConverter.ToUInt16(m, at); at += 2;
                if (type != 0xA5) at += 5;
                byte[] data;
                if (max == 0xFFFF)
                {
                    ulong total = BitConverter.ToUInt64(m, at); at += 8;
                    if (total == ulong.MaxValue) return null;
                    var ms = new MemoryStream();
                    while (true)
                    {
                        int chunk = BitConverter.ToInt32(m, at); at += 4;
                        if (chunk == 0) break;
                        ms.Write(m, at, chunk); at += chunk;
                    }
                    data = ms.ToArray();
                }
                else
                {
                    ushort len = BitConverter.ToUInt16(m, at); at += 2;
                    if (len == 0xFFFF) return null;
                    data = m.AsSpan(at, len).ToArray(); at += len;
                }
                return type switch { 0xE7 => Encoding.Unicode.GetString(data), 0xA7 => VarcharEncoding.GetString(data), _ => data };
            }
            // Any parameter type not listed above, such as money or date, throws and ends the
            // session, where SQL Server accepts it.
            default: throw new NotSupportedException("TDS parameter type 0x" + type.ToString("X2"));
        }
    }

    // ---- statements ----

    private void RunStatements(List<string> statements, Dictionary<string, object> parameters, byte doneToken)
    {
        for (int s = 0; s < statements.Count; s++)
        {
            // Inside a procedure (DONEINPROC) the closing DONEPROC follows, so every token says more.
            ushort more = s == statements.Count - 1 && doneToken == 0xFD ? (ushort)0 : DoneMore;
            try
            {
                var t = Translator.Translate(statements[s]);
                using var cmd = new NpgsqlCommand(t.Sql, _pg, _transaction);
                foreach (string name in t.ParameterNames)
                {
                    parameters.TryGetValue(name, out object value);
                    cmd.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = ToText(value) });
                }
                using var reader = cmd.ExecuteReader();
                if (reader.FieldCount > 0)
                {
                    long rows = WriteResult(reader);
                    WriteDone((ushort)(DoneCount | more), 0xC1, rows, doneToken);
                }
                else
                {
                    reader.Close();
                    string verb = statements[s].TrimStart().Split(' ', '\n', '\r', '\t')[0].ToLowerInvariant();
                    // A row count is sent only when the text starts with insert, update or delete.
                    // Such a statement that opens with a WITH clause or a comment gets no count
                    // here, though SQL Server reports one.
                    ushort curCmd = verb switch { "insert" => 0xC3, "update" => 0xC5, "delete" => 0xC4, _ => 0 };
                    bool counted = curCmd != 0;
                    WriteDone((ushort)((counted ? DoneCount : 0) | more), curCmd, counted ? reader.RecordsAffected : 0, doneToken);
                }
            }
            catch (Exception e) when (e is PostgresException || e is NotSupportedException || e is FormatException)
            {
                WriteError(e is PostgresException pe ? pe.MessageText : e.Message);
                WriteDone(DoneError, 0, 0, doneToken);
                // The rest of the batch is skipped after the first failing statement, where SQL
                // Server carries on after many statement-level errors.
                return;
            }
        }
    }

    private static object ToText(object value) => value switch
    {
        null => DBNull.Value,
        bool b => b ? "true" : "false",
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
        byte[] bytes => "\\x" + Convert.ToHexString(bytes),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString()
    };

    /// <summary>
    /// Every error goes out with the same fixed number, state and class, whatever went wrong; SQL
    /// Server sends each error's own number and severity.
    /// </summary>
    private void WriteError(string message)
    {
        WriteToken(0xAA, w =>
        {
            w.Write(50000); w.Write((byte)1); w.Write((byte)16);
            w.Write((ushort)message.Length); w.Write(Encoding.Unicode.GetBytes(message));
            WriteBVarChar(w, "DB_ZK3");
            WriteBVarChar(w, "");
            w.Write(1);
        });
    }

    private void WriteDone(ushort status, ushort curCmd, long rows, byte token)
    {
        var w = new BinaryWriter(_out);
        w.Write(token); w.Write(status); w.Write(curCmd); w.Write(rows);
    }

    // ---- results ----

    private enum Kind { Int, Long, Short, Bit, Float, Real, Date, Decimal, Text, Binary }

    private long WriteResult(NpgsqlDataReader reader)
    {
        int n = reader.FieldCount;
        var pgTypes = Enumerable.Range(0, n).Select(reader.GetDataTypeName).ToArray();
        var kinds = pgTypes.Select(KindOf).ToArray();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++)
            {
                if (reader.IsDBNull(i)) continue;
                row[i] = kinds[i] == Kind.Decimal ? reader.GetDecimal(i)
                    : kinds[i] == Kind.Date ? reader.GetDateTime(i)
                    : reader.GetValue(i);
            }
            rows.Add(row);
        }

        var scales = new byte[n];
        var max = new bool[n];
        var w = new BinaryWriter(_out);
        w.Write((byte)0x81);
        w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            if (kinds[i] == Kind.Decimal)
            {
                var typmod = System.Text.RegularExpressions.Regex.Match(pgTypes[i], @",\s*(\d+)\)");
                scales[i] = typmod.Success ? byte.Parse(typmod.Groups[1].Value)
                    : (byte)rows.Select(r => r[i] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
            }
            if (kinds[i] == Kind.Text)
                max[i] = rows.Any(r => r[i] != null && Convert.ToString(r[i], CultureInfo.InvariantCulture).Length > 4000);
            w.Write(0u);            // user type
            // Every column is marked nullable with the same fixed flags, whatever the table
            // declares; SQL Server reports each column's real nullability.
            w.Write((ushort)0x09);  // nullable, updateable unknown
            switch (kinds[i])
            {
                case Kind.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                case Kind.Long: w.Write((byte)0x26); w.Write((byte)8); break;
                case Kind.Short: w.Write((byte)0x26); w.Write((byte)2); break;
                case Kind.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case Kind.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                case Kind.Real: w.Write((byte)0x6D); w.Write((byte)4); break;
                case Kind.Date: w.Write((byte)0x6F); w.Write((byte)8); break;
                // Decimal columns always report precision 38. The scale comes from the PostgreSQL
                // type or, failing that, from the largest scale among the rows. SQL Server reports
                // the declared precision and scale.
                case Kind.Decimal: w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write(scales[i]); break;
                case Kind.Binary: w.Write((byte)0xA5); w.Write((ushort)8000); break;
                // Every other type, char and varchar included, is sent as nvarchar, widened to
                // nvarchar(max) only when some value in this result exceeds 4000 characters; SQL
                // Server keeps each column's declared type.
                default: w.Write((byte)0xE7); w.Write(max[i] ? (ushort)0xFFFF : (ushort)8000); w.Write(Collation); break;
            }
            WriteBVarChar(w, reader.GetName(i));
        }

        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < n; i++)
            {
                object v = row[i];
                // A null of a fixed-length type is a zero length; text and binary mark it below.
                if (v == null && kinds[i] != Kind.Text && kinds[i] != Kind.Binary) { w.Write((byte)0); continue; }
                switch (kinds[i])
                {
                    case Kind.Int: case Kind.Long: case Kind.Short:
                        int size = kinds[i] == Kind.Int ? 4 : kinds[i] == Kind.Long ? 8 : 2;
                        w.Write((byte)size);
                        long l = Convert.ToInt64(v);
                        w.Write(BitConverter.GetBytes(l), 0, size);
                        break;
                    case Kind.Bit:
                        w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0));
                        break;
                    case Kind.Float:
                        w.Write((byte)8); w.Write(Convert.ToDouble(v));
                        break;
                    case Kind.Real:
                        w.Write((byte)4); w.Write(Convert.ToSingle(v));
                        break;
                    case Kind.Date:
                        var dt = (DateTime)v;
                        w.Write((byte)8);
                        w.Write((int)(dt.Date - new DateTime(1900, 1, 1)).TotalDays);
                        w.Write((uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 3 / 10));
                        break;
                    case Kind.Decimal:
                        decimal d = Math.Round((decimal)v, scales[i], MidpointRounding.AwayFromZero);
                        var unscaled = BigInteger.Parse(Math.Abs(d).ToString("F" + scales[i], CultureInfo.InvariantCulture).Replace(".", ""));
                        var bytes = new byte[16];
                        unscaled.TryWriteBytes(bytes, out _, isUnsigned: true);
                        w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1)); w.Write(bytes);
                        break;
                    case Kind.Binary:
                        if (v == null) { w.Write((ushort)0xFFFF); break; }
                        var b = (byte[])v;
                        w.Write((ushort)b.Length); w.Write(b);
                        break;
                    default:
                        string s = v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
                        if (max[i])
                        {
                            if (s == null) { w.Write(ulong.MaxValue); break; }
                            var text = Encoding.Unicode.GetBytes(s);
                            w.Write((ulong)text.Length);
                            if (text.Length > 0) { w.Write(text.Length); w.Write(text); }
                            w.Write(0);
                        }
                        else
                        {
                            if (s == null) { w.Write((ushort)0xFFFF); break; }
                            w.Write((ushort)(s.Length * 2)); w.Write(Encoding.Unicode.GetBytes(s));
                        }
                        break;
                }
            }
        }
        return rows.Count;
    }

    private static Kind KindOf(string pgType) => pgType switch
    {
        "integer" => Kind.Int,
        "bigint" => Kind.Long,
        "smallint" => Kind.Short,
        "boolean" => Kind.Bit,
        "double precision" => Kind.Float,
        "real" => Kind.Real,
        "bytea" => Kind.Binary,
        _ when pgType.StartsWith("numeric") => Kind.Decimal,
        _ when pgType.StartsWith("timestamp") || pgType == "date" => Kind.Date,
        _ => Kind.Text
    };
}
