// A stand-in for SQL Server, for the example and the tests only: it speaks as much TDS on 127.0.0.1 as
// Mono's SqlClient uses for GetData, and runs the database script, the queries and the stored
// procedures on SQLite in memory. Started as: mono SqlServer.exe <port> <script>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace QLLINHKIEN.Stubs
{
    public class SqlServer
    {
        static SqliteConnection db = new SqliteConnection("Data Source=:memory:");
        static Dictionary<string, string> procs = new Dictionary<string, string>();
        static DateTime epoch = new DateTime(1900, 1, 1);
        // The TDS type and length of fixed-size result columns; the others are sent as nvarchar.
        static Dictionary<Type, ushort> types = new Dictionary<Type, ushort>
        {
            { typeof(int), 0x0426 }, { typeof(double), 0x086D }, { typeof(DateTime), 0x086F }
        };

        static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        // Runs the script's GO-separated batches, keeping each procedure's body by name, and listens.
        public static void Start(int port, string script)
        {
            db.Open();
            foreach (string batch in Regex.Split(File.ReadAllText(script), @"^GO\s*$", RegexOptions.Multiline))
            {
                Match m = Regex.Match(batch, @"^\s*CREATE PROCEDURE (\w+).*?\bAS\b(.*)", RegexOptions.Singleline);
                if (m.Success)
                    procs[m.Groups[1].Value] = m.Groups[2].Value;
                else
                    Run(batch, new BinaryWriter(Stream.Null));
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                    new Thread(Serve) { IsBackground = true }.Start(listener.AcceptTcpClient().GetStream());
            }) { IsBackground = true }.Start();
        }

        // One connection, until the client closes it.
        static void Serve(object stream)
        {
            try
            {
                while (true)
                    Message((Stream)stream);
            }
            catch (Exception)
            {
                ((Stream)stream).Close();
            }
        }

        // One message, joined from its packets, and its whole answer in packets of 4,096 bytes at most.
        static void Message(Stream s)
        {
            MemoryStream m = new MemoryStream(), reply = new MemoryStream();
            BinaryWriter w = new BinaryWriter(reply, Encoding.Unicode);
            byte[] h;
            do
            {
                h = new BinaryReader(s).ReadBytes(8); // empty once the client has closed
                byte[] body = new BinaryReader(s).ReadBytes((h[2] << 8 | h[3]) - 8);
                m.Write(body, 0, body.Length);
            } while ((h[1] & 1) == 0);
            m.Position = 0;
            try
            {
                Answer(h[0], new BinaryReader(m, Encoding.Unicode), w);
            }
            catch (Exception e)
            {
                // ERROR (state 1, class 16), then DONE with the error bit
                reply.SetLength(0);
                w.Write((byte)0xAA);
                w.Write((ushort)(e.Message.Length * 2 + 14));
                w.Write(50000);
                w.Write((ushort)0x1001);
                w.Write((ushort)e.Message.Length);
                w.Write(e.Message.ToCharArray());
                w.Write(new byte[6]);
                Done(w, 2, 0);
            }
            for (int i = 0; i < reply.Length; i += 4088)
            {
                int n = (int)Math.Min(4088, reply.Length - i);
                s.Write(new byte[] { 4, (byte)(i + n == reply.Length ? 1 : 0), (byte)(n + 8 >> 8), (byte)(n + 8), 0, 0, 1, 0 }, 0, 8);
                s.Write(reply.GetBuffer(), i, n);
            }
        }

        // The whole answer to one message, by the type in its packets' header.
        static void Answer(byte type, BinaryReader r, BinaryWriter w)
        {
            if (type == 0x12)
            {
                // PRELOGIN: version, and encryption not supported
                w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2 });
                return;
            }
            if (type == 0x10)
            {
                // LOGIN7: LOGINACK (TDS 7.4), ENVCHANGE 7 (the collation), DONE
                w.Write(new byte[] { 0xAD, 10, 0, 1, 0x74, 0, 0, 4, 0, 15, 0, 7, 0xD0, 0xE3, 8, 0, 7, 5, 9, 4, 0xD0, 0, 0x34, 0 });
                Done(w, 0, 0);
                return;
            }
            Stream m = r.BaseStream;
            r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
            if (type == 1)
            {
                // SQL_BATCH: the text
                Run(new string(r.ReadChars((int)(m.Length - m.Position) / 2)), w);
                return;
            }
            // RPC: the procedure's name, option flags, then each parameter's name, status, type and value
            string name = new string(r.ReadChars(r.ReadUInt16()));
            r.ReadUInt16();
            List<SqliteParameter> ps = new List<SqliteParameter>();
            while (m.Position < m.Length)
                ps.Add(new SqliteParameter(new string(r.ReadChars(r.ReadByte())), Value(r)));
            Run(procs[name], w, ps.ToArray());
        }

        // A parameter's value, in the types that the BLL sends: nvarchar, int, float, real, datetime.
        static object Value(BinaryReader r)
        {
            r.ReadByte();
            byte type = r.ReadByte();
            if (type == 0xE7)
            {
                r.ReadBytes(7);
                int n = r.ReadUInt16();
                return n == 0xFFFF ? (object)DBNull.Value : new string(r.ReadChars(n / 2));
            }
            int len = r.ReadBytes(2)[1];
            if (type == 0x26)
                return r.ReadInt32();
            if (type == 0x6D)
                return len == 4 ? (object)r.ReadSingle() : r.ReadDouble();
            if (type == 0x6F)
                return epoch.AddDays(r.ReadInt32()).AddTicks(r.ReadInt32() * 100000L / 3);
            throw new NotSupportedException("TDS type " + type);
        }

        // Runs SQL on SQLite, and answers COLMETADATA and a ROW a row when it returns columns, then DONE.
        [MethodImpl(MethodImplOptions.Synchronized)]
        static void Run(string sql, BinaryWriter w, params SqliteParameter[] ps)
        {
            sql = Regex.Replace(sql, @"\bN'", "'");
            SqliteCommand cmd = new SqliteCommand(Regex.Replace(sql, @"convert\(varchar,\s*(\w+),\s*103\)", "strftime('%d/%m/%Y', $1)"), db);
            cmd.Parameters.AddRange(ps);
            using (cmd)
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                int count = r.FieldCount, rows = 0;
                Type[] t = new Type[count];
                if (count > 0)
                {
                    w.Write((byte)0x81);
                    w.Write((ushort)count);
                }
                for (int i = 0; i < count; i++)
                {
                    t[i] = r.GetFieldType(i);
                    w.Write(0);
                    w.Write((ushort)1); // nullable
                    if (types.ContainsKey(t[i]))
                        w.Write(types[t[i]]);
                    else
                        w.Write(new byte[] { 0xE7, 0x40, 0x1F, 9, 4, 0xD0, 0, 0x34 }); // nvarchar(4000), collation
                    w.Write((byte)r.GetName(i).Length);
                    w.Write(r.GetName(i).ToCharArray());
                }
                for (; count > 0 && r.Read(); rows++)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < count; i++)
                        Write(w, t[i], r.GetValue(i));
                }
                Done(w, 0x10, count > 0 ? rows : r.RecordsAffected);
            }
        }

        // A value in a ROW: nvarchar as its byte length and UTF-16, the others as their length and bytes.
        static void Write(BinaryWriter w, Type t, object v)
        {
            if (!types.ContainsKey(t))
            {
                w.Write((ushort)(v is DBNull ? 0xFFFF : v.ToString().Length * 2));
                w.Write(v.ToString().ToCharArray());
            }
            else if (v is DBNull)
                w.Write((byte)0);
            else if (v is DateTime)
            {
                w.Write((byte)8);
                w.Write(((DateTime)v - epoch).Days);
                w.Write((int)(((DateTime)v).TimeOfDay.Ticks * 3 / 100000));
            }
            else
            {
                w.Write((byte)(types[t] >> 8));
                w.Write((dynamic)v);
            }
        }

        static void Done(BinaryWriter w, int status, long rows)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(rows);
        }
    }
}
