// Stand-in for Microsoft SQL Server (the central database) used by the tests: a small TDS 7.4
// server on loopback, written from the MS-TDS specification. It answers PRELOGIN and LOGIN7,
// then runs each SQL batch and each sp_executesql call on SQLite (Engine.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: SqlServer.exe <port> <schema.sql> <sqlite-file>");
                return;
            }
            var engine = new Engine(args[2], File.ReadAllText(args[1]));
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, engine).Run()) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>
    /// One client connection: reads request messages, writes tabular responses (type 4).
    /// </summary>
    class Session
    {
        const int PacketSize = 4096;
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General CI_AS
        readonly TcpClient client;
        readonly NetworkStream net;
        readonly Engine engine;
        byte packetId;

        public Session(TcpClient client, Engine engine)
        {
            this.client = client;
            this.engine = engine;
            net = client.GetStream();
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte type;
                    var msg = ReadMessage(out type);
                    if (msg == null) break;
                    switch (type)
                    {
                        case 0x12: Send(PreLoginResponse()); break;
                        case 0x10: Send(LoginResponse(msg)); break;
                        case 0x01: Send(Batch(msg)); break;
                        case 0x03: Send(Rpc(msg)); break;
                        // An attention request is acknowledged with a DONE that carries the
                        // attention bit, but nothing is cancelled, because each request has
                        // already finished before the next message is read; SQL Server stops the
                        // running request.
                        case 0x06: { var w = new TokenWriter(); w.Done(0xFD, 0x20, 0, 0); Send(w.ToArray()); break; }
                        default:
                            {
                                var w = new TokenWriter();
                                w.Error("Request type " + type + " is not supported by the stand-in.");
                                w.Done(0xFD, 0x02, 0, 0);
                                Send(w.ToArray());
                                break;
                            }
                    }
                }
            }
            catch (IOException) { }
            catch (Exception ex) { Console.WriteLine("session: " + ex); }
            client.Close();
        }

        byte[] ReadMessage(out byte type)
        {
            type = 0;
            var body = new MemoryStream();
            var head = new byte[8];
            while (true)
            {
                if (!ReadFull(head, 8)) return null;
                type = head[0];
                int len = (head[2] << 8) | head[3];
                var data = new byte[len - 8];
                if (!ReadFull(data, data.Length)) return null;
                body.Write(data, 0, data.Length);
                if ((head[1] & 0x01) != 0) return body.ToArray();
            }
        }

        bool ReadFull(byte[] buf, int count)
        {
            int got = 0;
            while (got < count)
            {
                int n = net.Read(buf, got, count - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }

        void Send(byte[] data)
        {
            int pos = 0;
            do
            {
                int n = Math.Min(PacketSize - 8, data.Length - pos);
                bool last = pos + n >= data.Length;
                var pkt = new byte[n + 8];
                pkt[0] = 0x04;
                pkt[1] = (byte)(last ? 0x01 : 0x00);
                pkt[2] = (byte)((n + 8) >> 8);
                pkt[3] = (byte)((n + 8) & 0xFF);
                pkt[6] = ++packetId;
                Buffer.BlockCopy(data, pos, pkt, 8, n);
                net.Write(pkt, 0, pkt.Length);
                pos += n;
            } while (pos < data.Length);
        }

        static byte[] PreLoginResponse()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off).
            var opts = new List<KeyValuePair<byte, byte[]>>
            {
                new KeyValuePair<byte, byte[]>(0x00, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),
                new KeyValuePair<byte, byte[]>(0x01, new byte[] { 0x02 }),
                new KeyValuePair<byte, byte[]>(0x02, new byte[] { 0x00 }),
                new KeyValuePair<byte, byte[]>(0x03, new byte[4]),
                new KeyValuePair<byte, byte[]>(0x04, new byte[] { 0x00 }),
            };
            var ms = new MemoryStream();
            int offset = opts.Count * 5 + 1;
            foreach (var o in opts)
            {
                ms.WriteByte(o.Key);
                ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(o.Value.Length >> 8)); ms.WriteByte((byte)o.Value.Length);
                offset += o.Value.Length;
            }
            ms.WriteByte(0xFF);
            foreach (var o in opts) ms.Write(o.Value, 0, o.Value.Length);
            return ms.ToArray();
        }

        /// <summary>
        /// Any login is accepted: the user name and password are never read, and the requested
        /// database is echoed back without checking that it exists, whereas SQL Server
        /// authenticates the login and refuses an unknown database.
        /// </summary>
        static byte[] LoginResponse(byte[] login)
        {
            // ibDatabase/cchDatabase sit at offset 68 of the LOGIN7 fixed part.
            int ib = BitConverter.ToUInt16(login, 68), cch = BitConverter.ToUInt16(login, 70);
            string database = cch > 0 ? Encoding.Unicode.GetString(login, ib, cch * 2) : "master";
            var w = new TokenWriter();
            w.EnvChange(1, TokenWriter.BVarChar(database), TokenWriter.BVarChar("master"));
            w.EnvChange(7, TokenWriter.BVarByte(Collation), new byte[] { 0 });
            // The packet size is fixed at 4096 whatever LOGIN7 asks for, while SQL Server adopts
            // the client's requested size within its configured limits.
            w.EnvChange(4, TokenWriter.BVarChar(PacketSize.ToString()), TokenWriter.BVarChar(PacketSize.ToString()));
            var ack = new MemoryStream();
            ack.WriteByte(1); // SQL_TSQL
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4); // TDS 7.4
            var name = TokenWriter.BVarChar("Microsoft SQL Server");
            ack.Write(name, 0, name.Length);
            ack.Write(new byte[] { 15, 0, 0x07, 0xD0 }, 0, 4);
            w.Byte(0xAD); w.UShort(ack.Length); w.Bytes(ack.ToArray());
            w.Done(0xFD, 0, 0, 0);
            return w.ToArray();
        }

        static int SkipAllHeaders(byte[] msg)
        {
            return msg.Length >= 4 ? BitConverter.ToInt32(msg, 0) : 0;
        }

        byte[] Batch(byte[] msg)
        {
            int start = SkipAllHeaders(msg);
            string sql = Encoding.Unicode.GetString(msg, start, msg.Length - start);
            var w = new TokenWriter();
            engine.Run(sql, new Dictionary<string, object>(), w, false);
            return w.ToArray();
        }

        byte[] Rpc(byte[] msg)
        {
            var r = new ParamReader(msg, SkipAllHeaders(msg));
            int nameLen = r.UShort();
            string proc = nameLen == 0xFFFF ? "#" + r.UShort() : r.Ucs2(nameLen);
            r.UShort(); // option flags
            var values = new List<KeyValuePair<string, object>>();
            while (!r.End && r.Peek != 0x80 && r.Peek != 0xFF && r.Peek != 0xFE)
            {
                string pname = r.Ucs2(r.Byte());
                r.Byte(); // status flags
                values.Add(new KeyValuePair<string, object>(pname, r.Value()));
            }
            var w = new TokenWriter();
            // Only sp_executesql, called by name or by procedure id 10, is run; any other
            // procedure gets an error, unlike SQL Server, which executes stored and system
            // procedures by name or id.
            if ((proc == "#10" || proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) && values.Count > 0)
            {
                var pars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                // The second parameter, the declaration list, is skipped, so parameter types come
                // only from the values that were sent; SQL Server uses that list to declare and
                // type the parameters.
                for (int i = 2; i < values.Count; i++) pars[values[i].Key.TrimStart('@')] = values[i].Value;
                engine.Run(Convert.ToString(values[0].Value), pars, w, true);
            }
            else
            {
                w.Error("Could not find stored procedure '" + proc + "'.");
                w.Done(0xFE, 0x02, 0, 0);
            }
            return w.ToArray();
        }
    }

    /// <summary>
    /// Reads the typed parameter values of an RPC request (TYPE_INFO followed by the value).
    /// </summary>
    class ParamReader
    {
        readonly byte[] b;
        int pos;

        public ParamReader(byte[] data, int start) { b = data; pos = start; }
        public bool End => pos >= b.Length;
        public byte Peek => b[pos];
        public byte Byte() => b[pos++];
        public int UShort() { int v = BitConverter.ToUInt16(b, pos); pos += 2; return v; }
        int Int() { int v = BitConverter.ToInt32(b, pos); pos += 4; return v; }
        byte[] Take(int n) { var r = new byte[n]; Buffer.BlockCopy(b, pos, r, 0, n); pos += n; return r; }
        public string Ucs2(int chars) => Encoding.Unicode.GetString(Take(chars * 2));

        byte[] Plp()
        {
            ulong total = BitConverter.ToUInt64(b, pos); pos += 8;
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int n = Int();
                if (n == 0) break;
                ms.Write(Take(n), 0, n);
            }
            return ms.ToArray();
        }

        public object Value()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26: // INTN
                    {
                        Byte(); int len = Byte();
                        var v = Take(len);
                        switch (len)
                        {
                            case 0: return DBNull.Value;
                            case 1: return (long)v[0];
                            case 2: return (long)BitConverter.ToInt16(v, 0);
                            case 4: return (long)BitConverter.ToInt32(v, 0);
                            default: return BitConverter.ToInt64(v, 0);
                        }
                    }
                case 0x30: return (long)Byte();
                case 0x34: return (long)BitConverter.ToInt16(Take(2), 0);
                case 0x38: return (long)Int();
                case 0x7F: return BitConverter.ToInt64(Take(8), 0);
                case 0x32: return (long)Byte();
                case 0x68: // BITN
                    {
                        Byte(); int len = Byte();
                        return len == 0 ? (object)DBNull.Value : (long)(Byte() != 0 ? 1 : 0);
                    }
                case 0x6D: // FLTN
                    {
                        Byte(); int len = Byte();
                        if (len == 0) return DBNull.Value;
                        var v = Take(len);
                        return len == 4 ? BitConverter.ToSingle(v, 0) : BitConverter.ToDouble(v, 0);
                    }
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                    {
                        Byte(); Byte(); int scale = Byte(); int len = Byte();
                        if (len == 0) return DBNull.Value;
                        bool positive = Byte() == 1;
                        var mag = new byte[16];
                        Buffer.BlockCopy(Take(len - 1), 0, mag, 0, len - 1);
                        return new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), !positive, (byte)scale);
                    }
                case 0x6E: // MONEYN
                    {
                        Byte(); int len = Byte();
                        if (len == 0) return DBNull.Value;
                        if (len == 4) return Int() / 10000m;
                        long hi = Int(); long lo = (uint)Int();
                        return ((hi << 32) | lo) / 10000m;
                    }
                case 0x6F: // DATETIMN
                    {
                        Byte(); int len = Byte();
                        if (len == 0) return DBNull.Value;
                        if (len == 4) { int d = UShort(); int m = UShort(); return new DateTime(1900, 1, 1).AddDays(d).AddMinutes(m); }
                        int days = Int(); uint t = (uint)Int();
                        return new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(t * 10 / 3.0));
                    }
                case 0x28: // DATE
                    {
                        int len = Byte();
                        return len == 0 ? (object)DBNull.Value : Date3();
                    }
                case 0x2A: // DATETIME2
                    {
                        int scale = Byte(); int len = Byte();
                        if (len == 0) return DBNull.Value;
                        var t = new byte[8];
                        Buffer.BlockCopy(Take(len - 3), 0, t, 0, len - 3);
                        long ticks = BitConverter.ToInt64(t, 0);
                        for (int i = scale; i < 7; i++) ticks *= 10;
                        return Date3().AddTicks(ticks);
                    }
                case 0x24: // GUID
                    {
                        Byte(); int len = Byte();
                        return len == 0 ? (object)DBNull.Value : new Guid(Take(16)).ToString();
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, BIGVARCHAR, BIGCHAR
                    {
                        int max = UShort(); Take(5);
                        byte[] v;
                        if (max == 0xFFFF) v = Plp();
                        else { int len = UShort(); v = len == 0xFFFF ? null : Take(len); }
                        if (v == null) return DBNull.Value;
                        return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(v) : Encoding.GetEncoding(1252).GetString(v);
                    }
                case 0x63: case 0x23: // NTEXT, TEXT
                    {
                        Int(); Take(5);
                        int len = Int();
                        if (len < 0) return DBNull.Value;
                        var v = Take(len);
                        return type == 0x63 ? Encoding.Unicode.GetString(v) : Encoding.GetEncoding(1252).GetString(v);
                    }
                case 0xA5: case 0xAD: // BIGVARBINARY, BIGBINARY
                    {
                        int max = UShort();
                        if (max == 0xFFFF) return (object)Plp() ?? DBNull.Value;
                        int len = UShort();
                        return len == 0xFFFF ? (object)DBNull.Value : Take(len);
                    }
                case 0x22: // IMAGE
                    {
                        Int(); int len = Int();
                        return len < 0 ? (object)DBNull.Value : Take(len);
                    }
                default:
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
        }

        DateTime Date3()
        {
            int days = b[pos] | (b[pos + 1] << 8) | (b[pos + 2] << 16);
            pos += 3;
            return new DateTime(1, 1, 1).AddDays(days);
        }
    }

    /// <summary>
    /// Builds a token stream: ENVCHANGE, COLMETADATA, ROW, DONE, ERROR, RETURNSTATUS.
    /// </summary>
    class TokenWriter
    {
        readonly MemoryStream ms = new MemoryStream();

        public byte[] ToArray() => ms.ToArray();
        public void Byte(int v) => ms.WriteByte((byte)v);
        public void Bytes(byte[] v) => ms.Write(v, 0, v.Length);
        public void UShort(long v) => Bytes(BitConverter.GetBytes((ushort)v));
        public void Int(int v) => Bytes(BitConverter.GetBytes(v));
        public void Long(long v) => Bytes(BitConverter.GetBytes(v));

        public static byte[] BVarChar(string s)
        {
            var d = Encoding.Unicode.GetBytes(s);
            var r = new byte[d.Length + 1];
            r[0] = (byte)s.Length;
            Buffer.BlockCopy(d, 0, r, 1, d.Length);
            return r;
        }

        public static byte[] BVarByte(byte[] v)
        {
            var r = new byte[v.Length + 1];
            r[0] = (byte)v.Length;
            Buffer.BlockCopy(v, 0, r, 1, v.Length);
            return r;
        }

        public void EnvChange(int type, byte[] newValue, byte[] oldValue)
        {
            Byte(0xE3); UShort(1 + newValue.Length + oldValue.Length); Byte(type);
            Bytes(newValue); Bytes(oldValue);
        }

        /// <summary>
        /// DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).
        /// </summary>
        public void Done(int token, int status, int curCmd, long rows)
        {
            Byte(token); UShort(status); UShort(curCmd); Long(rows);
        }

        public void ReturnStatus(int v) { Byte(0x79); Int(v); }

        public void Error(string message, int number = 50000)
        {
            var text = Encoding.Unicode.GetBytes(message);
            var server = BVarChar("standin");
            var body = new MemoryStream();
            body.Write(BitConverter.GetBytes(number), 0, 4);
            body.WriteByte(1); body.WriteByte(16); // state, class
            body.Write(BitConverter.GetBytes((ushort)message.Length), 0, 2);
            body.Write(text, 0, text.Length);
            body.Write(server, 0, server.Length);
            body.WriteByte(0); // procedure name
            body.Write(BitConverter.GetBytes(1), 0, 4);
            Byte(0xAA); UShort(body.Length); Bytes(body.ToArray());
        }

        public void ColMetaData(IList<Column> cols)
        {
            Byte(0x81); UShort(cols.Count);
            foreach (var c in cols)
            {
                Int(0); UShort(0x0001); // user type, nullable
                switch (c.Kind)
                {
                    case Kind.Int: Byte(0x26); Byte(4); break;
                    case Kind.BigInt: Byte(0x26); Byte(8); break;
                    case Kind.Bit: Byte(0x68); Byte(1); break;
                    case Kind.Float: Byte(0x6D); Byte(8); break;
                    case Kind.Decimal: Byte(0x6A); Byte(17); Byte(38); Byte(c.Scale); break;
                    case Kind.DateTime: Byte(0x6F); Byte(8); break;
                    // Any column kind not listed above is described as nvarchar(max), where SQL
                    // Server describes each column with its actual type and length.
                    default: Byte(0xE7); UShort(0xFFFF); Bytes(Session.Collation); break;
                }
                Bytes(BVarChar(c.Name));
            }
        }

        public void Row(IList<Column> cols, object[] values)
        {
            Byte(0xD1);
            for (int i = 0; i < cols.Count; i++)
            {
                object v = values[i];
                bool nul = v == null || v is DBNull;
                switch (cols[i].Kind)
                {
                    case Kind.Int: if (nul) Byte(0); else { Byte(4); Int(Convert.ToInt32(v)); } break;
                    case Kind.BigInt: if (nul) Byte(0); else { Byte(8); Long(Convert.ToInt64(v)); } break;
                    case Kind.Bit: if (nul) Byte(0); else { Byte(1); Byte(Convert.ToBoolean(v) ? 1 : 0); } break;
                    case Kind.Float: if (nul) Byte(0); else { Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); } break;
                    case Kind.Decimal:
                        if (nul) Byte(0);
                        else
                        {
                            decimal d = Convert.ToDecimal(v);
                            decimal m = decimal.Truncate(decimal.Round(Math.Abs(d), cols[i].Scale) * Pow10(cols[i].Scale));
                            int[] bits = decimal.GetBits(m);
                            Byte(17); Byte(d < 0 ? 0 : 1);
                            Int(bits[0]); Int(bits[1]); Int(bits[2]); Int(0);
                        }
                        break;
                    case Kind.DateTime:
                        if (nul) Byte(0);
                        else
                        {
                            var dt = (DateTime)v;
                            Byte(8);
                            Int((dt.Date - new DateTime(1900, 1, 1)).Days);
                            Int((int)((long)dt.TimeOfDay.TotalMilliseconds * 3 / 10));
                        }
                        break;
                    default:
                        if (nul) Long(-1);
                        else
                        {
                            var d = Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                            Long(d.Length);
                            if (d.Length > 0) { Int(d.Length); Bytes(d); }
                            Int(0);
                        }
                        break;
                }
            }
        }

        static decimal Pow10(int n)
        {
            decimal r = 1;
            for (int i = 0; i < n; i++) r *= 10;
            return r;
        }
    }

    enum Kind { Int, BigInt, Bit, Float, Decimal, DateTime, NVarChar }

    class Column
    {
        public string Name;
        public Kind Kind;
        public int Scale;
    }
}
