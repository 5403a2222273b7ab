// Stand-in for the host's T2 packer and unpacker (TORREBEX.Communication). An own simple binary
// format, not the maker's: a column list (name, type) followed by rows of typed values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace TORREBEX.Communication
{
    /// <summary>Field type codes as the requests name them.</summary>
    public static class T2Type
    {
        public const char S = 'S';
        public const char I = 'I';
        public const char C = 'C';
    }

    /// <summary>Field type codes of the system header.</summary>
    public static class SysHeadDefine
    {
        public const char T_INT = 'I';
        public const char T_STRING = 'S';
        public const char T_CHAR = 'C';
        public const char T_BINARY = 'R';
    }

    public enum T2PackerFieldType
    {
        String
    }

    public interface IT2Packer : IDisposable
    {
        byte[] PackerBuffer { get; }
        int PackerLength { get; }
        void BeginPack();
        void EndPack();
        void AddField(string name, char type, int value);
        void AddField(string name, char type, string value);
        void AddField(string name, char type, char value);
        void AddField(string name, sbyte type, double value);
        void AddField(string name, char type, int length, byte[] value);
        void AddField(string name, T2PackerFieldType type, int width, int scale);
    }

    /// <summary>
    /// Builds one packet. AddField adds a column with its value to the current row; NewRow starts
    /// another row (used by the server stand-in to answer several rows).
    /// </summary>
    public class T2Packer : IT2Packer
    {
        private readonly List<string> names = new List<string>();
        private readonly List<char> types = new List<char>();
        private readonly List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        private byte[] buffer;

        public byte[] PackerBuffer => buffer;

        public int PackerLength => buffer?.Length ?? 0;

        public void BeginPack()
        {
            names.Clear();
            types.Clear();
            rows.Clear();
            buffer = null;
        }

        public void NewRow()
        {
            rows.Add(new Dictionary<string, object>());
        }

        private void Add(string name, char type, object value)
        {
            if (rows.Count == 0)
                NewRow();
            if (!names.Contains(name))
            {
                names.Add(name);
                types.Add(type);
            }
            rows[rows.Count - 1][name] = value;
        }

        public void AddField(string name, char type, int value) => Add(name, type, value);

        public void AddField(string name, char type, string value) => Add(name, type, value);

        public void AddField(string name, char type, char value) => Add(name, type, value);

        public void AddField(string name, sbyte type, double value) => Add(name, (char)type, value);

        public void AddField(string name, char type, int length, byte[] value) => Add(name, type, value?.Take(length).ToArray());

        /// <summary>Declares a string field with no value.</summary>
        public void AddField(string name, T2PackerFieldType type, int width, int scale) => Add(name, 'S', "");

        public void EndPack()
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms, Encoding.UTF8))
            {
                w.Write(names.Count);
                for (int i = 0; i < names.Count; i++)
                {
                    w.Write(names[i]);
                    w.Write((byte)types[i]);
                }
                w.Write(rows.Count);
                foreach (var row in rows)
                {
                    for (int i = 0; i < names.Count; i++)
                    {
                        row.TryGetValue(names[i], out object v);
                        T2Value.Write(w, types[i], v);
                    }
                }
                w.Flush();
                buffer = ms.ToArray();
            }
        }

        public void Dispose()
        {
        }
    }

    internal static class T2Value
    {
        public static void Write(BinaryWriter w, char type, object v)
        {
            switch (type)
            {
                case 'I': w.Write(Convert.ToInt32(v ?? 0, CultureInfo.InvariantCulture)); break;
                case 'L': w.Write(Convert.ToInt64(v ?? 0L, CultureInfo.InvariantCulture)); break;
                case 'D':
                case 'F': w.Write(Convert.ToDouble(v ?? 0d, CultureInfo.InvariantCulture)); break;
                case 'C': w.Write((ushort)Convert.ToChar(v is string s ? (s.Length > 0 ? s[0] : '\0') : v ?? '\0')); break;
                case 'R':
                    var bytes = v as byte[] ?? new byte[0];
                    w.Write(bytes.Length);
                    w.Write(bytes);
                    break;
                default: w.Write(Convert.ToString(v ?? "", CultureInfo.InvariantCulture)); break;
            }
        }

        public static object Read(BinaryReader r, char type)
        {
            switch (type)
            {
                case 'I': return r.ReadInt32();
                case 'L': return r.ReadInt64();
                case 'D':
                case 'F': return r.ReadDouble();
                case 'C': return (char)r.ReadUInt16();
                case 'R': return r.ReadBytes(r.ReadInt32());
                default: return r.ReadString();
            }
        }
    }

    public interface IT2UnPacker
    {
        bool IsEmpty { get; }
        bool IsEOF { get; }
        int ColumnCount { get; }
        void Next();
        string GetColName(int index);
        int GetColType(int index);
        string GetStr(string name);
        string GetStr(string name, string defaultValue);
        int GetInt(string name);
        int GetInt(string name, int defaultValue);
        long GetInt64(string name);
        double GetDouble(string name);
        double GetDouble(string name, double defaultValue);
        char GetChar(string name);
        char GetChar(string name, char defaultValue);
        byte[] GetRaw(string name);
    }

    /// <summary>
    /// Reads a packet made by T2Packer: typed getters by column name on the current row, with a
    /// default where the column is missing, and a row cursor.
    /// </summary>
    public class T2UnPacker : IT2UnPacker
    {
        private readonly List<string> names = new List<string>();
        private readonly List<char> types = new List<char>();
        private readonly List<object[]> rows = new List<object[]>();
        private int cursor;

        public T2UnPacker(byte[] data)
        {
            using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                int count = r.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    names.Add(r.ReadString());
                    types.Add((char)r.ReadByte());
                }
                int rowCount = r.ReadInt32();
                for (int j = 0; j < rowCount; j++)
                {
                    rows.Add(types.Select(t => T2Value.Read(r, t)).ToArray());
                }
            }
        }

        public bool IsEmpty => rows.Count == 0;

        public bool IsEOF => cursor >= rows.Count;

        public int ColumnCount => names.Count;

        public void Next() => cursor++;

        public string GetColName(int index) => names[index];

        public int GetColType(int index) => types[index];

        /// <summary>The current row's values by column name, as typed in the packet.</summary>
        public Dictionary<string, object> Fields()
        {
            var fields = new Dictionary<string, object>();
            for (int i = 0; i < names.Count && !IsEOF; i++)
                fields[names[i]] = rows[cursor][i];
            return fields;
        }

        private object Value(string name)
        {
            int i = names.IndexOf(name);
            return i < 0 || IsEOF ? null : rows[cursor][i];
        }

        public string GetStr(string name) => GetStr(name, "");

        public string GetStr(string name, string defaultValue)
        {
            var v = Value(name);
            return v == null ? defaultValue : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public int GetInt(string name) => GetInt(name, 0);

        public int GetInt(string name, int defaultValue)
        {
            var v = Value(name);
            return v == null ? defaultValue : Convert.ToInt32(v, CultureInfo.InvariantCulture);
        }

        public long GetInt64(string name)
        {
            var v = Value(name);
            return v == null ? 0 : Convert.ToInt64(v, CultureInfo.InvariantCulture);
        }

        public double GetDouble(string name) => GetDouble(name, 0);

        public double GetDouble(string name, double defaultValue)
        {
            var v = Value(name);
            return v == null ? defaultValue : Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }

        public char GetChar(string name) => GetChar(name, '\0');

        public char GetChar(string name, char defaultValue)
        {
            var v = Value(name);
            if (v is string s)
                return s.Length > 0 ? s[0] : defaultValue;
            return v == null ? defaultValue : Convert.ToChar(v);
        }

        public byte[] GetRaw(string name) => Value(name) as byte[];
    }
}
