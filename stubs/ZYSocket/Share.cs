// Stand-in for the ZYSocket packet helpers (ZYSocket.share): a packet is its whole length
// (Int32, itself included), the command number (Int32) and the body: the object's public
// properties in name order, each as it is (a string as a null flag and length-prefixed UTF-8),
// so every character arrives exactly as it was sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZYSocket
{
    /// <summary>
    /// The command number a type travels under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FormatClassAttribute : Attribute
    {
        public int Cmd { get; }
        public FormatClassAttribute(int cmd) { Cmd = cmd; }
    }
}

namespace ZYSocket.share
{
    public static class BufferFormat
    {
        /// <summary>
        /// Length, command number from the type's FormatClass attribute, body.
        /// </summary>
        public static byte[] FormatFCA(object o)
        {
            var attr = (FormatClassAttribute)Attribute.GetCustomAttribute(o.GetType(), typeof(FormatClassAttribute))
                ?? throw new ArgumentException(o.GetType().Name + " has no FormatClass attribute");
            var ms = new MemoryStream();
            ms.Write(new byte[8], 0, 8);
            var w = new BinaryWriter(ms, Encoding.UTF8);
            foreach (var p in Fields(o.GetType()))
            {
                object v = p.GetValue(o);
                if (p.PropertyType == typeof(string)) { w.Write(v != null); if (v != null) w.Write((string)v); }
                else if (p.PropertyType == typeof(int)) w.Write((int)v);
                else if (p.PropertyType == typeof(bool)) w.Write((bool)v);
                else if (p.PropertyType == typeof(DateTime)) w.Write(((DateTime)v).ToBinary());
                else throw new NotSupportedException(p.PropertyType.Name + " " + p.Name);
            }
            w.Flush();
            var data = ms.ToArray();
            BitConverter.GetBytes(data.Length).CopyTo(data, 0);
            BitConverter.GetBytes(attr.Cmd).CopyTo(data, 4);
            return data;
        }

        /// <summary>
        /// The properties a body carries, in the order both ends write and read them.
        /// </summary>
        internal static PropertyInfo[] Fields(Type t) =>
            t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite)
                .OrderBy(p => p.Name, StringComparer.Ordinal).ToArray();
    }

    /// <summary>
    /// Reads a packet from its start: Int32 values, then the body as an object.
    /// </summary>
    public class ReadBytes
    {
        readonly byte[] data;
        int pos;
        public ReadBytes(byte[] data) { this.data = data; }
        public int Length => data.Length;

        public bool ReadInt32(out int value)
        {
            value = 0;
            if (pos + 4 > data.Length) return false;
            value = BitConverter.ToInt32(data, pos);
            pos += 4;
            return true;
        }

        /// <summary>
        /// The rest of the packet as a T; false when it is not one.
        /// </summary>
        public bool ReadObject<T>(out T obj)
        {
            obj = default(T);
            var ms = new MemoryStream(data, pos, data.Length - pos);
            var r = new BinaryReader(ms, Encoding.UTF8);
            T o = Activator.CreateInstance<T>();
            try
            {
                foreach (var p in BufferFormat.Fields(typeof(T)))
                {
                    if (p.PropertyType == typeof(string)) p.SetValue(o, r.ReadBoolean() ? r.ReadString() : null);
                    else if (p.PropertyType == typeof(int)) p.SetValue(o, r.ReadInt32());
                    else if (p.PropertyType == typeof(bool)) p.SetValue(o, r.ReadBoolean());
                    else if (p.PropertyType == typeof(DateTime)) p.SetValue(o, DateTime.FromBinary(r.ReadInt64()));
                    else return false;
                }
            }
            catch (Exception e) when (e is IOException || e is FormatException) { return false; }
            if (ms.Position != ms.Length) return false;
            obj = o;
            pos = data.Length;
            return true;
        }
    }

    /// <summary>
    /// Joins received bytes into whole packets by the length each starts with, however the bytes arrive.
    /// </summary>
    public class BuffList
    {
        readonly byte[] buf;
        int count;
        public BuffList(int maxSize) { buf = new byte[maxSize]; }

        /// <summary>
        /// Adds data; true with the packets it completed. lengthSize: bytes of the length field.
        /// </summary>
        public bool InsertByteArray(byte[] data, int lengthSize, out List<byte[]> packets)
        {
            packets = new List<byte[]>();
            lock (this)
            {
                if (count + data.Length > buf.Length) count = 0; // overflow: what was held is lost
                Buffer.BlockCopy(data, 0, buf, count, data.Length);
                count += data.Length;
                int start = 0;
                while (count - start >= lengthSize)
                {
                    long len = 0;
                    for (int i = lengthSize - 1; i >= 0; i--) len = (len << 8) | buf[start + i];
                    if (len < lengthSize || len > buf.Length) { start = count; break; } // not a packet start
                    if (count - start < len) break;
                    var p = new byte[len];
                    Buffer.BlockCopy(buf, start, p, 0, (int)len);
                    packets.Add(p);
                    start += (int)len;
                }
                Buffer.BlockCopy(buf, start, buf, 0, count - start);
                count -= start;
            }
            return packets.Count > 0;
        }
    }
}
