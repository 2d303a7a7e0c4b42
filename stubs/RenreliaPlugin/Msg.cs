// Stand-in for the RENRELIA platform plugin: the answer messages it sends back to the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace RenreliaPlugin
{
    /// <summary>
    /// A "$" list as the SDK's Util.StringBuilder reads it: numbers and bools end in "$", strings
    /// carry their length first, lists and maps their count.
    /// </summary>
    public sealed class Msg
    {
        readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();

        public Msg Int(long v) { sb.Append(v).Append('$'); return this; }
        public Msg Double(double v) { sb.Append(v).Append('$'); return this; }
        public Msg Bool(bool v) { sb.Append(v ? "true$" : "false$"); return this; }

        public Msg Str(string v)
        {
            v = v ?? "";
            sb.Append(v.Length).Append('$').Append(v).Append('$');
            return this;
        }

        public Msg Date(DateTime v) { return Str(v.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)); }
        public Msg Bytes(byte[] v) { return Str(Convert.ToBase64String(v)); }

        /// <summary>A result: domain, code (0 is success), detail code, message.</summary>
        public Msg Result(int code = 0, string message = "", string domain = "HSPSERVICE", int detail = 0)
        {
            return Str(code == 0 ? "" : domain).Int(code).Int(detail).Str(message);
        }

        public Msg List<T>(ICollection<T> items, Action<Msg, T> write)
        {
            Int(items.Count);
            foreach (T item in items) write(this, item);
            return this;
        }

        public Msg Longs(ICollection<long> items) { return List(items, (m, v) => m.Int(v)); }
        public Msg Strs(ICollection<string> items) { return List(items, (m, v) => m.Str(v)); }

        public Msg Map<K, V>(IDictionary<K, V> map, Action<Msg, K> key, Action<Msg, V> value)
        {
            Int(map.Count);
            foreach (KeyValuePair<K, V> kv in map)
            {
                key(this, kv.Key);
                value(this, kv.Value);
            }
            return this;
        }

        /// <summary>A data object: the count of members, then each member's name and value.</summary>
        public Msg Data(params (string name, Action<Msg> value)[] members)
        {
            Int(members.Length);
            foreach ((string name, Action<Msg> value) in members)
            {
                Str(name);
                value(this);
            }
            return this;
        }

        public override string ToString() { return sb.ToString(); }
    }
}
