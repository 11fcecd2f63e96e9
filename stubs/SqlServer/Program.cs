// Stand-in for Microsoft SQL Server: speaks the part of TDS 7.4 that Mono's System.Data.SqlClient uses and runs the statements on SQLite.
// Usage: SqlServer <port> <sqlite-file> <schema.sql>
// Protocol facts: /work/shared/facts/tds.md. T-SQL rewriting: Translate.cs.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Program
{
    static string connString;

    static int Main(string[] args)
    {
        if (args.Length < 3) { Console.Error.WriteLine("usage: SqlServer <port> <sqlite-file> <schema.sql>"); return 2; }
        int port = int.Parse(args[0]);
        string file = Path.GetFullPath(args[1]);
        connString = new SqliteConnectionStringBuilder { DataSource = file, DefaultTimeout = 30, Pooling = false }.ToString();
        if (!File.Exists(file) && !CreateDatabase(file, args[2])) return 1;
        using (var c = new SqliteConnection(connString)) { c.Open(); Exec(c, "pragma journal_mode=wal"); }

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data {file}");
        Console.Out.Flush();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
        }
    }

    static void Exec(SqliteConnection c, string sql)
    {
        using var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
    }

    // Creates the data file from the T-SQL schema; on any error removes the file again and fails.
    static bool CreateDatabase(string file, string schema)
    {
        int errors = 0;
        using (var c = new SqliteConnection(connString))
        {
            c.Open();
            foreach (var batch in Translate.SplitGo(File.ReadAllText(schema)))
                foreach (var stmt in Translate.Split(batch))
                {
                    try { Exec(c, Translate.ToSqlite(stmt)); }
                    catch (SqliteException e) { errors++; Console.Error.WriteLine($"schema error: {e.Message}\n  in: {stmt}\n  as: {Translate.ToSqlite(stmt)}"); }
                }
        }
        if (errors == 0) return true;
        SqliteConnection.ClearAllPools();
        File.Delete(file);
        Console.Error.WriteLine($"{errors} schema statement(s) failed; {file} not created");
        return false;
    }

    public static string ConnString => connString;
}

enum Kind { Int, Long, Double, Date, Str, StrMax }

class Session
{
    const int PacketSize = 4096;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static long nextTx;

    readonly TcpClient client;
    readonly NetworkStream net;
    readonly SqliteConnection db = new(Program.ConnString);
    SqliteTransaction tx;
    long txId;
    MemoryStream outBuf = new();
    BinaryWriter w;

    public Session(TcpClient c) { client = c; c.NoDelay = true; net = c.GetStream(); w = new BinaryWriter(outBuf); }

    public void Run()
    {
        try
        {
            db.Open();
            while (true)
            {
                var (type, body) = ReadMessage();
                if (type < 0) break;
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: Login(); break;
                    case 0x01: Batch(Encoding.Unicode.GetString(body, Headers(body), body.Length - Headers(body))); break;
                    case 0x0E: TransactionManager(body, Headers(body)); break;
                    case 0x06: Done(0x20, 0, 0); break;
                    // Other request types, such as the RPC requests SQL Server runs for
                    // parameterized and stored-procedure calls, get only an error and a DONE with
                    // the error bit here.
                    default: Error($"request type 0x{type:X2} not supported by the stand-in"); Done(0x02, 0, 0); break;
                }
                Send(0x04);
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine("session error: " + e); }
        finally { try { tx?.Rollback(); } catch { } db.Dispose(); client.Close(); }
    }

    // ---- packets ----
    (int, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        var hdr = new byte[8];
        int type = -1;
        while (true)
        {
            if (!ReadFull(hdr, 8)) return (-1, null);
            type = hdr[0];
            int len = (hdr[2] << 8) | hdr[3];
            var data = new byte[len - 8];
            if (!ReadFull(data, data.Length)) return (-1, null);
            body.Write(data);
            if ((hdr[1] & 0x01) != 0) return (type, body.ToArray());   // 0x08/0x10 reset bits: accepted, nothing to do
        }
    }

    bool ReadFull(byte[] buf, int n)
    {
        int got = 0;
        while (got < n) { int r = net.Read(buf, got, n - got); if (r <= 0) return false; got += r; }
        return true;
    }

    void Send(byte type)
    {
        var data = outBuf.ToArray();
        var packets = new MemoryStream();
        int pos = 0; byte id = 1;
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - pos);
            bool last = pos + n >= data.Length;
            var hdr = new byte[] { type, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 };
            packets.Write(hdr); packets.Write(data, pos, n);
            pos += n;
        } while (pos < data.Length);
        packets.WriteTo(net);
        outBuf = new MemoryStream(); w = new BinaryWriter(outBuf);
    }

    static int Headers(byte[] body) => body.Length >= 4 ? BitConverter.ToInt32(body, 0) : 0;   // ALL_HEADERS total length

    // ---- login ----
    void PreLogin()
    {
        // option tokens: VERSION(6), ENCRYPTION(1)=NOT_SUP, INSTOPT(1), THREADID(0), MARS(1), terminator
        byte[][] opts = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, Array.Empty<byte>(), new byte[] { 0 } };
        int off = opts.Length * 5 + 1;
        for (int i = 0; i < opts.Length; i++)
        {
            w.Write((byte)i); w.Write((byte)(off >> 8)); w.Write((byte)off); w.Write((byte)0); w.Write((byte)opts[i].Length);
            off += opts[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (var o in opts) w.Write(o);
    }

    void Login()
    {
        // The login message is never read: any user, password and database are accepted, and the
        // reported database is always the one named here, unlike SQL Server, which checks the
        // login.
        EnvChange(1, BVarChar("QCHAT"), BVarChar("master"));
        EnvChange(7, Bytes(Collation), new byte[] { 0 });
        var prog = BVarChar("Microsoft SQL Server");
        w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + prog.Length + 4));
        w.Write((byte)1); w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); w.Write(prog); w.Write(new byte[] { 16, 0, 0x10, 0x00 });
        Done(0, 0, 0);
    }

    static byte[] BVarChar(string s) { var b = Encoding.Unicode.GetBytes(s); return new[] { (byte)s.Length }.Concat(b).ToArray(); }
    static byte[] Bytes(byte[] b) => new[] { (byte)b.Length }.Concat(b).ToArray();

    void EnvChange(byte type, byte[] newVal, byte[] oldVal)
    {
        w.Write((byte)0xE3); w.Write((ushort)(1 + newVal.Length + oldVal.Length)); w.Write(type); w.Write(newVal); w.Write(oldVal);
    }

    // ---- transactions (request 0x0E) ----
    void TransactionManager(byte[] body, int pos)
    {
        int req = BitConverter.ToUInt16(body, pos);
        var desc = BitConverter.GetBytes(txId);
        try
        {
            if (req == 5)
            {
                tx?.Rollback();
                tx = db.BeginTransaction();
                txId = Interlocked.Increment(ref nextTx);
                EnvChange(8, Bytes(BitConverter.GetBytes(txId)), new byte[] { 0 });
            }
            else if (req == 7 || req == 8)
            {
                if (req == 7) tx?.Commit(); else tx?.Rollback();
                tx = null; txId = 0;
                EnvChange((byte)(req == 7 ? 9 : 10), new byte[] { 0 }, Bytes(desc));
            }
            else { Error($"transaction request {req} not supported"); Done(0x02, 0, 0); return; }
            Done(0, 0, 0);
        }
        catch (SqliteException e) { Error(e.Message); Done(0x02, 0, 0); }
    }

    // ---- SQL batch ----
    void Batch(string sql)
    {
        var stmts = Translate.Split(sql);
        if (stmts.Count == 0) { Done(0, 0, 0); return; }
        for (int i = 0; i < stmts.Count; i++)
        {
            ushort more = (ushort)(i < stmts.Count - 1 ? 0x01 : 0);
            try { Statement(stmts[i], more); }
            catch (SqliteException e)
            {
                Error(e.Message);
                Done(0x02, 0, 0);   // the rest of the batch is not run
                return;
            }
        }
    }

    void Statement(string tsql, ushort more)
    {
        string verb = Regex.Match(tsql, @"^\w+").Value.ToLowerInvariant();

        using var cmd = db.CreateCommand();
        cmd.CommandText = Translate.ToSqlite(tsql);
        cmd.Transaction = tx;
        using var r = cmd.ExecuteReader();
        // Column wire types are chosen by ChooseKind from the SQLite declared type and the
        // returned values, not from a SQL Server column type.
        if (r.FieldCount > 0) { SendResult(r); Done((ushort)(0x10 | more), 0xC1, rowsSent); }
        else if (verb is "insert" or "update" or "delete") Done((ushort)(0x10 | more), 0xC5, Math.Max(0, r.RecordsAffected));
        else Done(more, 0, 0);
    }

    long rowsSent;

    void SendResult(SqliteDataReader r)
    {
        int n = r.FieldCount;
        var decl = new string[n];
        for (int i = 0; i < n; i++)
        {
            try { decl[i] = r.GetDataTypeName(i); } catch { decl[i] = ""; }
            if (decl[i] is "INTEGER" or "REAL" or "TEXT") decl[i] = "";   // Microsoft.Data.Sqlite's guess from the value, not a declaration
            decl[i] = decl[i].ToLowerInvariant();
        }
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rows.Add(row);
        }
        var kinds = new Kind[n];
        for (int i = 0; i < n; i++) kinds[i] = ChooseKind(decl[i], rows.Select(x => x[i]).Where(v => v != null).ToList());

        w.Write((byte)0x81); w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            w.Write(0); w.Write((ushort)0x0009);
            switch (kinds[i])
            {
                case Kind.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                case Kind.Long: w.Write((byte)0x26); w.Write((byte)8); break;
                case Kind.Double: w.Write((byte)0x6D); w.Write((byte)8); break;
                case Kind.Date: w.Write((byte)0x6F); w.Write((byte)8); break;
                case Kind.Str: w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Collation); break;
                case Kind.StrMax: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); break;
            }
            w.Write(BVarChar(r.GetName(i)));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < n; i++) WriteValue(kinds[i], row[i]);
        }
        rowsSent = rows.Count;
    }

    static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-M-d H:m:s", "yyyy-M-d" };
    static bool ParseDate(object v, out DateTime d)
    {
        d = default;
        return v is string s && DateTime.TryParseExact(s.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
    }

    static Kind ChooseKind(string decl, List<object> vals)
    {
        bool anyReal = vals.Any(v => v is double);
        bool anyStr = vals.Any(v => v is string);
        bool fits = vals.All(v => v is not long l || (l >= int.MinValue && l <= int.MaxValue));
        bool isMax = vals.Any(v => v is string s && s.Length > 4000);
        Kind str = isMax || Regex.IsMatch(decl, "text|clob") ? Kind.StrMax : Kind.Str;
        Kind num = anyStr ? str : anyReal ? Kind.Double : fits ? Kind.Int : Kind.Long;
        if (Regex.IsMatch(decl, "date|time")) return vals.All(v => ParseDate(v, out _)) ? Kind.Date : str;
        // Decimal, numeric and money columns go out as float, not as SQL Server's decimal or money
        // types.
        if (Regex.IsMatch(decl, "float|real|doub|dec|num|money")) return anyStr ? str : Kind.Double;
        // Bit columns go out as int, where SQL Server sends bit, which SqlClient reads as Boolean.
        if (Regex.IsMatch(decl, "int|bit")) return num;
        if (Regex.IsMatch(decl, "char|text|clob")) return str;
        if (vals.Count == 0) return Kind.Int;
        if (vals[0] is string && vals.All(v => v is string s && Regex.IsMatch(s, @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$") && ParseDate(v, out _))) return Kind.Date;
        return num;
    }

    void WriteValue(Kind k, object v)
    {
        switch (k)
        {
            case Kind.Int:
                if (v == null) w.Write((byte)0); else { w.Write((byte)4); w.Write(Convert.ToInt32(v, CultureInfo.InvariantCulture)); }
                break;
            case Kind.Long:
                if (v == null) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToInt64(v, CultureInfo.InvariantCulture)); }
                break;
            case Kind.Double:
                if (v == null) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture)); }
                break;
            case Kind.Date:
                if (v == null || !ParseDate(v, out var d)) { w.Write((byte)0); break; }
                w.Write((byte)8);
                w.Write((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays);
                w.Write((uint)Math.Round(d.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0)));
                break;
            case Kind.Str:
                if (v == null) { w.Write((ushort)0xFFFF); break; }
                var b = Encoding.Unicode.GetBytes(ToText(v)); w.Write((ushort)b.Length); w.Write(b);
                break;
            case Kind.StrMax:
                if (v == null) { w.Write(ulong.MaxValue); break; }
                var p = Encoding.Unicode.GetBytes(ToText(v));
                w.Write((ulong)p.Length);
                if (p.Length > 0) { w.Write(p.Length); w.Write(p); }
                w.Write(0);
                break;
        }
    }

    static string ToText(object v) => v is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);

    // ---- tokens ----
    void Done(ushort status, ushort cmd, long count)
    {
        w.Write((byte)0xFD); w.Write(status); w.Write(cmd); w.Write(count);
    }

    void Error(string msg)
    {
        var m = Encoding.Unicode.GetBytes(msg);
        var server = BVarChar("QCHAT-STANDIN");
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + m.Length + server.Length + 1 + 4));
        // Every error carries the same fixed number, state, class and line, whatever SQLite
        // reported, unlike SQL Server, which sends a number specific to the error.
        w.Write(50000); w.Write((byte)1); w.Write((byte)16);
        w.Write((ushort)msg.Length); w.Write(m);
        w.Write(server); w.Write((byte)0); w.Write(1);
    }
}
