// Stand-in for Microsoft SQL Server, which cannot be had on this machine. It listens on
// 127.0.0.1 (port from the command line), speaks the part of TDS 7.4 that the site's
// System.Data.SqlClient uses (PRELOGIN without encryption, LOGIN7, SQL batches, RPC calls of
// sp_executesql and of stored procedures by name, PLP values) and hands the SQL to SQLite
// (Store.cs). Errors go back as ERROR tokens, row counts in DONE tokens.
//   SqlServerStandIn PORT DATABASE_FILE SCHEMA_FILE
// The schema (T-SQL batches separated by GO) is loaded only when the database file is new.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn PORT DATABASE_FILE SCHEMA_FILE");
                return 2;
            }
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            bool isNew = !File.Exists(args[1]);
            var store = new Store(args[1]);
            if (isNew) store.LoadScript(File.ReadAllText(args[2]));
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, store).Run()) { IsBackground = true }.Start();
            }
        }
    }

    class Session
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly Store store;
        const int PacketSize = 4096;
        // Chinese_PRC_CI_AS (LCID 0x0804, code page 936), this college's default collation
        static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        public Session(TcpClient client, Store store)
        {
            this.client = client;
            this.stream = client.GetStream();
            this.store = store;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte type;
                    byte[] message = ReadMessage(out type);
                    if (message == null) break;
                    switch (type)
                    {
                        case 0x12: Send(PreLoginAnswer()); break;
                        // The LOGIN7 message is not read, so every user name and password is
                        // accepted. SQL Server checks them and answers a failed login with an
                        // error.
                        case 0x10: Send(LoginAnswer()); break;
                        case 0x01: Send(Batch(message)); break;
                        case 0x03: Send(Rpc(message)); break;
                        case 0x06: Send(Done(0xFD, 0x0020, 0, 0)); break;
                        // Any other message type, a transaction manager request among them, gets
                        // only a DONE token. So no transaction is begun, committed or rolled back
                        // here, unlike SQL Server.
                        default: Send(Done(0xFD, 0, 0, 0)); break;
                    }
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally { client.Close(); }
        }

        byte[] ReadMessage(out byte type)
        {
            type = 0;
            var message = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                if (!ReadExactly(header, 8)) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var body = new byte[length - 8];
                if (!ReadExactly(body, body.Length)) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return false;
                read += n;
            }
            return true;
        }

        void Send(byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int size = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + size >= payload.Length;
                var packet = new byte[size + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, size);
                stream.Write(packet, 0, packet.Length);
                offset += size;
            } while (offset < payload.Length);
        }

        static byte[] PreLoginAnswer()
        {
            // VERSION, ENCRYPTION (not supported, so no TLS), INSTOPT, MARS (off)
            byte[][] options = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] tokens = { 0x00, 0x01, 0x02, 0x04 };
            var w = new Writer();
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                w.Byte(tokens[i]);
                w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
                w.Byte(0); w.Byte((byte)options[i].Length);
                offset += options[i].Length;
            }
            w.Byte(0xFF);
            foreach (byte[] option in options) w.Bytes(option);
            return w.ToArray();
        }

        static byte[] LoginAnswer()
        {
            var w = new Writer();
            // Every session reports the same database, whatever database LOGIN7 names, where SQL
            // Server switches to the one that was requested.
            EnvChange(w, 1, BVarChar("ThesisDb"), BVarChar("master"));
            EnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
            EnvChange(w, 4, BVarChar(PacketSize.ToString()), BVarChar(PacketSize.ToString()));
            var ack = new Writer();
            ack.Byte(1);
            ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.Bytes(BVarChar("Microsoft SQL Server"));
            ack.Bytes(new byte[] { 11, 0, 0, 0 });
            w.Byte(0xAD); w.UShort(ack.Length); w.Bytes(ack.ToArray());
            w.Bytes(Done(0xFD, 0, 0, 0));
            return w.ToArray();
        }

        static void EnvChange(Writer w, byte type, byte[] newValue, byte[] oldValue)
        {
            w.Byte(0xE3); w.UShort(1 + newValue.Length + oldValue.Length);
            w.Byte(type); w.Bytes(newValue); w.Bytes(oldValue);
        }

        static byte[] BVarChar(string s)
        {
            return new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
        }

        static byte[] Done(byte token, ushort status, ushort command, long count)
        {
            var w = new Writer();
            w.Byte(token); w.UShort(status); w.UShort(command); w.Long(count);
            return w.ToArray();
        }

        static int SkipAllHeaders(byte[] message)
        {
            return message.Length >= 4 ? BitConverter.ToInt32(message, 0) : 0;
        }

        byte[] Batch(byte[] message)
        {
            int start = SkipAllHeaders(message);
            string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
            var w = new Writer();
            Write(w, store.Run(sql, null), false);
            return w.ToArray();
        }

        byte[] Rpc(byte[] message)
        {
            var r = new Reader(message, SkipAllHeaders(message));
            int nameLength = r.UShort();
            // Of the procedure IDs, only 10 (sp_executesql) is known. Any other ID becomes "?",
            // which the store then reports as a procedure it cannot find; SQL Server also runs
            // sp_prepare, sp_execute and the other special procedures.
            string name = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Chars(nameLength);
            r.UShort(); // option flags
            var parameters = new List<KeyValuePair<string, object>>();
            while (!r.End)
            {
                string parameter = r.Chars(r.Byte());
                r.Byte(); // status flags
                parameters.Add(new KeyValuePair<string, object>(parameter, r.Value()));
            }
            Outcome outcome;
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                outcome = store.Run((string)parameters[0].Value, parameters.Skip(2).ToDictionary(p => p.Key, p => p.Value));
            else
                outcome = store.RunProcedure(name, parameters.ToDictionary(p => p.Key, p => p.Value));
            var w = new Writer();
            Write(w, outcome, true);
            // The return status is 0 on success and -6 on failure. SQL Server sends the value of
            // the procedure's RETURN statement instead.
            w.Byte(0x79); w.Int(outcome.Error == null ? 0 : -6);
            w.Bytes(Done(0xFE, (ushort)(outcome.Error == null ? 0 : 0x0002), 0xE0, 0));
            return w.ToArray();
        }

        /// <summary>Result sets, then an error or the final row count, as SQL Server sends them.</summary>
        static void Write(Writer w, Outcome outcome, bool inProcedure)
        {
            byte done = inProcedure ? (byte)0xFF : (byte)0xFD;
            foreach (ResultSet result in outcome.Results)
            {
                WriteResult(w, result);
                w.Bytes(Done(done, 0x0011, 0xC1, result.Rows.Count));
            }
            if (outcome.Error != null)
            {
                var e = new Writer();
                e.Int(50000); e.Byte(1); e.Byte(16);
                e.UShort(outcome.Error.Length); e.Bytes(Encoding.Unicode.GetBytes(outcome.Error));
                e.Bytes(BVarChar("127.0.0.1")); e.Byte(0); e.Int(1);
                w.Byte(0xAA); w.UShort(e.Length); w.Bytes(e.ToArray());
                w.Bytes(Done(done, 0x0002, 0, 0));
            }
            else if (outcome.RecordsAffected >= 0 && !(outcome.RecordsAffected == 0 && outcome.Results.Count > 0))
                w.Bytes(Done(done, 0x0010, 0xC3, outcome.RecordsAffected));
            else if (!inProcedure || outcome.Results.Count == 0)
                w.Bytes(Done(done, 0, 0, 0));
        }

        enum Kind { Int, BigInt, Float, DateTime, Text, Binary }

        static Kind KindOf(ResultSet result, int column)
        {
            string declared = result.DeclaredTypes[column].ToUpperInvariant();
            var values = result.Rows.Select(row => row[column]).Where(v => v != null && !(v is DBNull)).ToList();
            bool allIntegers = values.All(v => v is long);
            if (values.Count > 0 && values.All(v => v is byte[])) return Kind.Binary;
            if (declared.Contains("INT") && allIntegers || declared == "" && values.Count > 0 && allIntegers)
                return values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? Kind.Int : Kind.BigInt;
            if ((declared.Contains("DATE") || declared.Contains("TIME")) && values.All(v => v is string && System.DateTime.TryParse((string)v, out _)))
                return Kind.DateTime;
            bool allNumbers = values.All(v => v is long || v is double);
            if ((declared.Contains("FLOAT") || declared.Contains("REAL") || declared.Contains("DOUBLE") || declared.Contains("DECIMAL")
                || declared.Contains("NUMERIC") || declared.Contains("MONEY") || declared == "" && values.Count > 0) && allNumbers)
                return Kind.Float;
            return Kind.Text;
        }

        static void WriteResult(Writer w, ResultSet result)
        {
            var kinds = Enumerable.Range(0, result.Names.Count).Select(i => KindOf(result, i)).ToArray();
            w.Byte(0x81); w.UShort(kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                w.Int(0); w.UShort(0x0001);
                switch (kinds[i])
                {
                    case Kind.Int: w.Byte(0x26); w.Byte(4); break;
                    case Kind.BigInt: w.Byte(0x26); w.Byte(8); break;
                    case Kind.Float: w.Byte(0x6D); w.Byte(8); break;
                    case Kind.DateTime: w.Byte(0x6F); w.Byte(8); break;
                    // Text columns are always described as nvarchar(max) and sent as PLP, and the
                    // other kinds are chosen from the values' own types. SQL Server describes each
                    // column by its declared type and length.
                    case Kind.Text: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
                    case Kind.Binary: w.Byte(0xA5); w.UShort(0xFFFF); break;
                }
                w.Bytes(BVarChar(result.Names[i]));
            }
            foreach (object[] row in result.Rows)
            {
                w.Byte(0xD1);
                for (int i = 0; i < kinds.Length; i++)
                {
                    object v = row[i];
                    bool isNull = v == null || v is DBNull;
                    switch (kinds[i])
                    {
                        case Kind.Int:
                            if (isNull) w.Byte(0); else { w.Byte(4); w.Int((int)(long)v); }
                            break;
                        case Kind.BigInt:
                            if (isNull) w.Byte(0); else { w.Byte(8); w.Long((long)v); }
                            break;
                        case Kind.Float:
                            if (isNull) w.Byte(0); else { w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); }
                            break;
                        case Kind.DateTime:
                            if (isNull) w.Byte(0);
                            else
                            {
                                System.DateTime d = System.DateTime.Parse((string)v);
                                w.Byte(8); w.Int((d.Date - new System.DateTime(1900, 1, 1)).Days);
                                w.Int((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                            }
                            break;
                        default:
                            if (isNull) { w.Long(-1); break; }
                            byte[] data = v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                            w.Long(data.Length);
                            if (data.Length > 0) { w.Int(data.Length); w.Bytes(data); }
                            w.Int(0);
                            break;
                    }
                }
            }
        }
    }

    class Writer
    {
        readonly MemoryStream m = new MemoryStream();
        public int Length { get { return (int)m.Length; } }
        public void Byte(byte b) { m.WriteByte(b); }
        public void Bytes(byte[] b) { m.Write(b, 0, b.Length); }
        public void UShort(int v) { Bytes(BitConverter.GetBytes((ushort)v)); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void Long(long v) { Bytes(BitConverter.GetBytes(v)); }
        public byte[] ToArray() { return m.ToArray(); }
    }

    /// <summary>Reads the values of RPC parameters (TYPE_INFO followed by the value).</summary>
    class Reader
    {
        readonly byte[] b;
        int p;
        public Reader(byte[] buffer, int position) { b = buffer; p = position; }
        public bool End { get { return p >= b.Length; } }
        public byte Byte() { return b[p++]; }
        public int UShort() { p += 2; return BitConverter.ToUInt16(b, p - 2); }
        public int Int() { p += 4; return BitConverter.ToInt32(b, p - 4); }
        public long Long() { p += 8; return BitConverter.ToInt64(b, p - 8); }
        public byte[] Take(int n) { var r = new byte[n]; Buffer.BlockCopy(b, p, r, 0, n); p += n; return r; }
        public string Chars(int n) { return Encoding.Unicode.GetString(Take(n * 2)); }

        byte[] Plp()
        {
            if (Long() == -1) return null;
            var data = new MemoryStream();
            for (int chunk = Int(); chunk > 0; chunk = Int()) data.Write(Take(chunk), 0, chunk);
            return data.ToArray();
        }

        public object Value()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    {
                        Byte();
                        int length = Byte();
                        if (length == 0) return null;
                        byte[] v = Take(length);
                        switch (type)
                        {
                            case 0x26: return length == 1 ? v[0] : length == 2 ? BitConverter.ToInt16(v, 0) : length == 4 ? BitConverter.ToInt32(v, 0) : BitConverter.ToInt64(v, 0);
                            case 0x68: return v[0] != 0 ? 1L : 0L;
                            case 0x6D: return length == 4 ? BitConverter.ToSingle(v, 0) : BitConverter.ToDouble(v, 0);
                            case 0x6E: return length == 4 ? BitConverter.ToInt32(v, 0) / 10000.0 : ((long)BitConverter.ToInt32(v, 0) << 32 | BitConverter.ToUInt32(v, 4)) / 10000.0;
                            case 0x6F:
                                var day = new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v, 0));
                                return (length == 4 ? day.AddMinutes(BitConverter.ToUInt16(v, 2)) : day.AddMilliseconds(BitConverter.ToUInt32(v, 4) / 0.3)).ToString("yyyy-MM-dd HH:mm:ss");
                            default: return new Guid(v).ToString();
                        }
                    }
                case 0x6A: case 0x6C:
                    {
                        Byte(); Byte(); int scale = Byte();
                        int length = Byte();
                        if (length == 0) return null;
                        byte sign = Byte();
                        byte[] magnitude = Take(length - 1);
                        var value = new System.Numerics.BigInteger(magnitude.Concat(new byte[] { 0 }).ToArray());
                        return (sign == 1 ? 1 : -1) * (double)value / Math.Pow(10, scale);
                    }
                case 0x28:
                    {
                        int length = Byte();
                        if (length == 0) return null;
                        byte[] v = Take(3);
                        return new DateTime(1, 1, 1).AddDays(v[0] | v[1] << 8 | v[2] << 16).ToString("yyyy-MM-dd");
                    }
                case 0x2A:
                    {
                        int scale = Byte();
                        int length = Byte();
                        if (length == 0) return null;
                        byte[] v = Take(length);
                        long time = 0;
                        for (int i = length - 4; i >= 0; i--) time = time << 8 | v[i];
                        int days = v[length - 3] | v[length - 2] << 8 | v[length - 1] << 16;
                        return new DateTime(1, 1, 1).AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale)).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        int max = UShort();
                        bool text = type != 0xA5 && type != 0xAD;
                        byte[] collation = text ? Take(5) : null;
                        byte[] v;
                        if (max == 0xFFFF) v = Plp();
                        else { int length = UShort(); v = length == 0xFFFF ? null : Take(length); }
                        return Decode(type, v, collation);
                    }
                case 0x63: case 0x23: case 0x22:
                    {
                        Int();
                        byte[] collation = type != 0x22 ? Take(5) : null;
                        int length = Int();
                        return Decode(type, length == -1 ? null : Take(length), collation);
                    }
                default:
                    // A parameter of any other type ends the session: the exception reaches Run,
                    // which logs it and closes the connection. SQL Server accepts such types.
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
        }

        /// <summary>A value as text: UTF-16 for nchar/nvarchar/ntext, else the code page of the
        /// collation's language (its LCID, the low 20 bits).</summary>
        static object Decode(byte type, byte[] v, byte[] collation)
        {
            if (v == null) return null;
            switch (type)
            {
                case 0xE7: case 0xEF: case 0x63: return Encoding.Unicode.GetString(v);
                case 0xA7: case 0xAF: case 0x23:
                    int lcid = collation[0] | collation[1] << 8 | (collation[2] & 0x0F) << 16;
                    return Encoding.GetEncoding(new System.Globalization.CultureInfo(lcid).TextInfo.ANSICodePage).GetString(v);
                default: return v;
            }
        }
    }
}
