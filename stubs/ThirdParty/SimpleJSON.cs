// Stand-in for the SimpleJSON library: own replacement of the members this project calls (JSONNode tree, parser, writer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Base of every JSON value. Reading a missing key or index gives a placeholder node that
    /// compares equal to null and, when something is written through it, inserts itself into its
    /// parent, so node["a"]["b"] = x creates "a" on demand.
    /// </summary>
    public abstract class JSONNode
    {
        public abstract JSONNodeType Tag { get; }

        /// <summary>
        /// Scalars have no children: reading gives a placeholder and writing is ignored.
        /// </summary>
        public virtual JSONNode this[int aIndex]
        {
            get
            {
                // Reading a scalar by index or key gives a placeholder here, so scalar["a"]["b"]
                // still compares equal to null; the real SimpleJSON base indexer returns a null
                // reference, and chaining another indexer on it throws NullReferenceException.
                return new JSONLazyCreator(this, aIndex);
            }
            set
            {
            }
        }

        public virtual JSONNode this[string aKey]
        {
            get
            {
                return new JSONLazyCreator(this, aKey);
            }
            set
            {
            }
        }

        /// <summary>
        /// Text of a scalar; a container gives its compact JSON text; null and missing nodes give
        /// "". Setting is ignored by containers and null nodes.
        /// </summary>
        public virtual string Value
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        public virtual int Count
        {
            get
            {
                return 0;
            }
        }

        public virtual bool IsArray
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsObject
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The node itself when it is an array, otherwise null.
        /// </summary>
        public virtual JSONArray AsArray
        {
            get
            {
                return this as JSONArray;
            }
        }

        /// <summary>
        /// The node itself when it is an object, otherwise null.
        /// </summary>
        public virtual JSONObject AsObject
        {
            get
            {
                return this as JSONObject;
            }
        }

        /// <summary>
        /// Numbers are truncated toward zero and clamped to the int range; text is parsed as a
        /// number (invariant culture); true is 1; anything else is 0.
        /// </summary>
        public virtual int AsInt
        {
            get
            {
                // Out-of-range values are clamped here, so 3e9 gives int.MaxValue; the real
                // library converts with a plain (int) cast, whose result for an out-of-range
                // double C# leaves unspecified.
                return ToInt(AsDoubleValue);
            }
        }

        public virtual float AsFloat
        {
            get
            {
                return (float)AsDoubleValue;
            }
        }

        /// <summary>
        /// Text "true"/"false" (any case) is read as such, other text as a number where non-zero
        /// is true; containers and null are false.
        /// </summary>
        public virtual bool AsBool
        {
            get
            {
                return false;
            }
        }

        internal virtual double AsDoubleValue
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Scalars ignore additions. A null key on an object gets a generated unique key.
        /// </summary>
        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual void Add(JSONNode aItem)
        {
            Add(null, aItem);
        }

        /// <summary>
        /// Returns the removed node, or null when there was nothing to remove.
        /// </summary>
        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        /// <summary>
        /// Compact JSON text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal abstract void WriteTo(StringBuilder sb);

        /// <summary>
        /// A placeholder that has been written through stands for the node it created.
        /// </summary>
        internal virtual JSONNode Resolve()
        {
            return this;
        }

        /// <summary>
        /// True for a JSON null and for a placeholder nothing was written through.
        /// </summary>
        internal virtual bool IsNullLike
        {
            get
            {
                return false;
            }
        }

        internal virtual bool IsScalar
        {
            get
            {
                return false;
            }
        }

        /// <summary>Text that does not parse gives null (CustomDataType.Json relies on it).</summary>
        public static JSONNode Parse(string aJSON)
        {
            // Returning null on malformed text is this stub's rule; the real SimpleJSON reader is
            // lenient, turning much malformed text into nodes and throwing an Exception for other
            // cases such as mismatched brackets.
            try
            {
                return JSONParser.Parse(aJSON);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        static bool IsNullNode(JSONNode n)
        {
            return ReferenceEquals(n, null) || n.Resolve().IsNullLike;
        }

        internal static int ToInt(double d)
        {
            if (double.IsNaN(d))
            {
                return 0;
            }
            if (d >= int.MaxValue)
            {
                return int.MaxValue;
            }
            if (d <= int.MinValue)
            {
                return int.MinValue;
            }
            return (int)d;
        }

        internal static double ParseDouble(string s)
        {
            double d;
            if (s != null && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            return 0.0;
        }

        // ---- conversions ----

        /// <summary>
        /// A null string becomes a JSON null node.
        /// </summary>
        public static implicit operator JSONNode(string s)
        {
            if (s == null)
            {
                return new JSONNull();
            }
            return new JSONString(s);
        }

        /// <summary>
        /// Gives Value; a null reference, JSON null or missing node gives null.
        /// </summary>
        public static implicit operator string(JSONNode d)
        {
            if (IsNullNode(d))
            {
                return null;
            }
            return d.Value;
        }

        public static implicit operator JSONNode(int n)
        {
            return new JSONNumber(n);
        }

        /// <summary>
        /// Stores the shortest decimal form of the float, so 0.1f is written as 0.1.
        /// </summary>
        public static implicit operator JSONNode(float n)
        {
            // The real library stores the widened double as it is, so there 0.1f is written with
            // the float's extra binary digits rather than as 0.1.
            double d = double.Parse(n.ToString("R", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
            return new JSONNumber(d);
        }

        public static implicit operator JSONNode(double n)
        {
            return new JSONNumber(n);
        }

        public static implicit operator JSONNode(bool b)
        {
            return new JSONBool(b);
        }

        // The conversions to numbers and bool are explicit: with implicit ones next to the implicit
        // string conversion, calls such as Convert.ToDateTime(node) would be ambiguous.

        public static explicit operator int(JSONNode d)
        {
            return ReferenceEquals(d, null) ? 0 : d.AsInt;
        }

        public static explicit operator float(JSONNode d)
        {
            return ReferenceEquals(d, null) ? 0f : d.AsFloat;
        }

        public static explicit operator double(JSONNode d)
        {
            return ReferenceEquals(d, null) ? 0.0 : d.AsDoubleValue;
        }

        public static explicit operator bool(JSONNode d)
        {
            return ReferenceEquals(d, null) ? false : d.AsBool;
        }

        // ---- equality ----

        /// <summary>
        /// Null, JSON null and missing nodes are all equal. A string (also a string on the left,
        /// which the compiler turns into a new node) equals a scalar node with the same Value.
        /// Containers are equal only to themselves.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            return NodeEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !NodeEquals(a, b);
        }

        static bool NodeEquals(JSONNode a, object b)
        {
            JSONNode bn = b as JSONNode;
            bool aNull = IsNullNode(a);
            bool bNull = ReferenceEquals(b, null) || (!ReferenceEquals(bn, null) && IsNullNode(bn));
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            JSONNode ra = a.Resolve();
            string bs = b as string;
            if (bs != null)
            {
                return ra.IsScalar && ra.Value == bs;
            }
            if (ReferenceEquals(bn, null))
            {
                return false;
            }
            JSONNode rb = bn.Resolve();
            if (ReferenceEquals(ra, rb))
            {
                return true;
            }
            return ra.IsScalar && rb.IsScalar && ra.Value == rb.Value;
        }

        public override bool Equals(object obj)
        {
            return NodeEquals(this, obj);
        }

        /// <summary>
        /// Matches Equals: null-like nodes hash to 0, scalars hash as their Value text (so the hash
        /// changes if the Value is set), containers by identity.
        /// </summary>
        public override int GetHashCode()
        {
            JSONNode r = Resolve();
            if (r.IsNullLike)
            {
                return 0;
            }
            if (r.IsScalar)
            {
                return r.Value.GetHashCode();
            }
            return RuntimeHelpers.GetHashCode(r);
        }

        // ---- writing ----

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"':
                        sb.Append("\\\"");
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    case '\n':
                        sb.Append("\\n");
                        break;
                    case '\r':
                        sb.Append("\\r");
                        break;
                    case '\t':
                        sb.Append("\\t");
                        break;
                    case '\b':
                        sb.Append("\\b");
                        break;
                    case '\f':
                        sb.Append("\\f");
                        break;
                    default:
                        // U+2028 and U+2029 are escaped too, since the text is also embedded in
                        // JavaScript source.
                        if (c < ' ' || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }

    /// <summary>
    /// Keys keep their insertion order; setting an existing key replaces its value in place.
    /// </summary>
    public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

        public override JSONNodeType Tag
        {
            get
            {
                return JSONNodeType.Object;
            }
        }

        public override bool IsObject
        {
            get
            {
                return true;
            }
        }

        public override int Count
        {
            get
            {
                return keys.Count;
            }
        }

        /// <summary>
        /// Gives the compact JSON text here; in the real SimpleJSON an object or array keeps the
        /// base getter and gives an empty string.
        /// </summary>
        public override string Value
        {
            get
            {
                return ToString();
            }
            set
            {
            }
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode n;
                if (aKey != null && dict.TryGetValue(aKey, out n))
                {
                    return n;
                }
                return new JSONLazyCreator(this, aKey);
            }
            set
            {
                Add(aKey, value);
            }
        }

        /// <summary>
        /// Position in key order. Setting out of range adds the value under a generated key.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= keys.Count)
                {
                    return new JSONLazyCreator(this, aIndex);
                }
                return dict[keys[aIndex]];
            }
            set
            {
                if (aIndex < 0 || aIndex >= keys.Count)
                {
                    Add(null, value);
                }
                else
                {
                    dict[keys[aIndex]] = value ?? new JSONNull();
                }
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (ReferenceEquals(aItem, null))
            {
                aItem = new JSONNull();
            }
            if (aKey == null)
            {
                aKey = Guid.NewGuid().ToString();
            }
            if (!dict.ContainsKey(aKey))
            {
                keys.Add(aKey);
            }
            dict[aKey] = aItem;
        }

        public override JSONNode Remove(string aKey)
        {
            JSONNode n;
            if (aKey == null || !dict.TryGetValue(aKey, out n))
            {
                return null;
            }
            dict.Remove(aKey);
            keys.Remove(aKey);
            return n;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= keys.Count)
            {
                return null;
            }
            return Remove(keys[aIndex]);
        }

        /// <summary>
        /// Walks a snapshot, so the object may be changed inside the loop.
        /// </summary>
        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            // The real library enumerates its dictionary directly, so changing the object inside
            // such a loop throws InvalidOperationException there.
            string[] snapshot = keys.ToArray();
            foreach (string k in snapshot)
            {
                JSONNode n;
                if (dict.TryGetValue(k, out n))
                {
                    yield return new KeyValuePair<string, JSONNode>(k, n);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                WriteString(sb, keys[i]);
                sb.Append(':');
                dict[keys[i]].WriteTo(sb);
            }
            sb.Append('}');
        }
    }

    /// <summary>
    /// Setting an index that is negative or past the end appends the value.
    /// </summary>
    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNodeType Tag
        {
            get
            {
                return JSONNodeType.Array;
            }
        }

        public override bool IsArray
        {
            get
            {
                return true;
            }
        }

        public override int Count
        {
            get
            {
                return list.Count;
            }
        }

        public override string Value
        {
            get
            {
                return ToString();
            }
            set
            {
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= list.Count)
                {
                    return new JSONLazyCreator(this, aIndex);
                }
                return list[aIndex];
            }
            set
            {
                if (ReferenceEquals(value, null))
                {
                    value = new JSONNull();
                }
                if (aIndex < 0 || aIndex >= list.Count)
                {
                    list.Add(value);
                }
                else
                {
                    list[aIndex] = value;
                }
            }
        }

        /// <summary>
        /// Arrays have no keys: reading gives a placeholder, writing appends.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get
            {
                return new JSONLazyCreator(this, aKey);
            }
            set
            {
                Add(value);
            }
        }

        /// <summary>
        /// The key is ignored; the item is appended.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            Add(aItem);
        }

        public override void Add(JSONNode aItem)
        {
            list.Add(ReferenceEquals(aItem, null) ? new JSONNull() : aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= list.Count)
            {
                return null;
            }
            JSONNode n = list[aIndex];
            list.RemoveAt(aIndex);
            return n;
        }

        /// <summary>
        /// Walks a snapshot, so the array may be changed inside the loop.
        /// </summary>
        public IEnumerator<JSONNode> GetEnumerator()
        {
            JSONNode[] snapshot = list.ToArray();
            foreach (JSONNode n in snapshot)
            {
                yield return n;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                list[i].WriteTo(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONString : JSONNode
    {
        string data;

        public JSONString(string aData)
        {
            data = aData ?? "";
        }

        public override JSONNodeType Tag
        {
            get
            {
                return JSONNodeType.String;
            }
        }

        public override string Value
        {
            get
            {
                return data;
            }
            set
            {
                data = value ?? "";
            }
        }

        internal override double AsDoubleValue
        {
            get
            {
                return ParseDouble(data);
            }
        }

        public override bool AsBool
        {
            get
            {
                string t = data.Trim();
                if (string.Equals(t, "true", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (string.Equals(t, "false", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                // Text that is neither word nor a number, such as "yes", gives false here; the
                // real SimpleJSON gives true for any non-empty text that bool.TryParse rejects.
                return ParseDouble(t) != 0.0;
            }
        }

        internal override bool IsScalar
        {
            get
            {
                return true;
            }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            WriteString(sb, data);
        }
    }

    public class JSONNumber : JSONNode
    {
        double data;

        public JSONNumber(double aData)
        {
            data = aData;
        }

        public override JSONNodeType Tag
        {
            get
            {
                return JSONNodeType.Number;
            }
        }

        /// <summary>
        /// Invariant-culture text. Setting text that is not a number throws FormatException.
        /// </summary>
        public override string Value
        {
            get
            {
                return data.ToString("R", CultureInfo.InvariantCulture);
            }
            set
            {
                data = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
        }

        internal override double AsDoubleValue
        {
            get
            {
                return data;
            }
        }

        public override bool AsBool
        {
            get
            {
                return data != 0.0;
            }
        }

        internal override bool IsScalar
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// JSON has no NaN or infinities; they are written as strings, which AsFloat reads back.
        /// </summary>
        internal override void WriteTo(StringBuilder sb)
        {
            if (double.IsNaN(data) || double.IsInfinity(data))
            {
                WriteString(sb, Value);
            }
            else
            {
                sb.Append(Value);
            }
        }
    }

    public class JSONBool : JSONNode
    {
        bool data;

        public JSONBool(bool aData)
        {
            data = aData;
        }

        public override JSONNodeType Tag
        {
            get
            {
                return JSONNodeType.Boolean;
            }
        }

        /// <summary>
        /// "true" or "false". Setting accepts those words in any case, or a number.
        /// </summary>
        public override string Value
        {
            get
            {
                return data ? "true" : "false";
            }
            set
            {
                data = new JSONString(value).AsBool;
            }
        }

        internal override double AsDoubleValue
        {
            get
            {
                return data ? 1.0 : 0.0;
            }
        }

        public override bool AsBool
        {
            get
            {
                return data;
            }
        }

        internal override bool IsScalar
        {
            get
            {
                return true;
            }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(data ? "true" : "false");
        }
    }

    /// <summary>
    /// JSON null. It compares equal to null and converts to a null string.
    /// </summary>
    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag
        {
            get
            {
                return JSONNodeType.NullValue;
            }
        }

        internal override bool IsNullLike
        {
            get
            {
                return true;
            }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append("null");
        }
    }

    /// <summary>
    /// Placeholder for a missing key or index. Until something is written through it, it acts as
    /// null. The first write creates an object (string key, Add with key) or an array (int index,
    /// Add without key), or a string (Value), places it under the remembered key or index of the
    /// parent (creating the parent too if it is itself a placeholder), and from then on forwards
    /// everything to that node.
    /// </summary>
    internal sealed class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly bool byKey;
        readonly string key;
        readonly int index;
        JSONNode created;

        public JSONLazyCreator(JSONNode aParent, string aKey)
        {
            parent = aParent;
            byKey = true;
            key = aKey;
        }

        public JSONLazyCreator(JSONNode aParent, int aIndex)
        {
            parent = aParent;
            index = aIndex;
        }

        bool HasCreated
        {
            get
            {
                return !ReferenceEquals(created, null);
            }
        }

        JSONNode Create(JSONNode node)
        {
            created = node;
            if (byKey)
            {
                parent[key] = node;
            }
            else
            {
                parent[index] = node;
            }
            return node;
        }

        public override JSONNodeType Tag
        {
            get
            {
                return HasCreated ? created.Tag : JSONNodeType.None;
            }
        }

        internal override JSONNode Resolve()
        {
            return HasCreated ? created.Resolve() : this;
        }

        internal override bool IsNullLike
        {
            get
            {
                return !HasCreated;
            }
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                if (HasCreated)
                {
                    return created[aKey];
                }
                return new JSONLazyCreator(this, aKey);
            }
            set
            {
                JSONNode target = created ?? Create(new JSONObject());
                target[aKey] = value;
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (HasCreated)
                {
                    return created[aIndex];
                }
                return new JSONLazyCreator(this, aIndex);
            }
            set
            {
                JSONNode target = created ?? Create(new JSONArray());
                target[aIndex] = value;
            }
        }

        public override string Value
        {
            get
            {
                return HasCreated ? created.Value : "";
            }
            set
            {
                if (HasCreated)
                {
                    created.Value = value;
                }
                else
                {
                    Create(new JSONString(value));
                }
            }
        }

        public override int Count
        {
            get
            {
                return HasCreated ? created.Count : 0;
            }
        }

        public override bool IsArray
        {
            get
            {
                return HasCreated && created.IsArray;
            }
        }

        public override bool IsObject
        {
            get
            {
                return HasCreated && created.IsObject;
            }
        }

        public override JSONArray AsArray
        {
            get
            {
                return HasCreated ? created.AsArray : null;
            }
        }

        public override JSONObject AsObject
        {
            get
            {
                return HasCreated ? created.AsObject : null;
            }
        }

        public override int AsInt
        {
            get
            {
                return HasCreated ? created.AsInt : 0;
            }
        }

        public override float AsFloat
        {
            get
            {
                return HasCreated ? created.AsFloat : 0f;
            }
        }

        public override bool AsBool
        {
            get
            {
                return HasCreated && created.AsBool;
            }
        }

        internal override double AsDoubleValue
        {
            get
            {
                return HasCreated ? created.AsDoubleValue : 0.0;
            }
        }

        internal override bool IsScalar
        {
            get
            {
                return HasCreated && created.IsScalar;
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONNode target = created ?? Create(new JSONObject());
            target.Add(aKey, aItem);
        }

        public override void Add(JSONNode aItem)
        {
            JSONNode target = created ?? Create(new JSONArray());
            target.Add(aItem);
        }

        public override JSONNode Remove(string aKey)
        {
            return HasCreated ? created.Remove(aKey) : null;
        }

        public override JSONNode Remove(int aIndex)
        {
            return HasCreated ? created.Remove(aIndex) : null;
        }

        internal override void WriteTo(StringBuilder sb)
        {
            if (HasCreated)
            {
                created.WriteTo(sb);
            }
            else
            {
                sb.Append("null");
            }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    /// <summary>
    /// Recursive-descent reader for standard JSON. Null, empty or blank text gives null; a leading
    /// byte order mark is skipped; anything malformed throws an Exception naming the position.
    /// Unescaped control characters inside strings are accepted.
    /// </summary>
    internal sealed class JSONParser
    {
        /// <summary>
        /// The real SimpleJSON reader has no nesting limit like this one; text nested deeper than
        /// 1000 objects or arrays fails here, and JSONNode.Parse then gives null.
        /// </summary>
        const int MaxDepth = 1000;

        readonly string text;
        int pos;
        int depth;

        JSONParser(string aText)
        {
            text = aText;
        }

        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
            {
                return null;
            }
            JSONParser p = new JSONParser(aJSON);
            if (p.pos < aJSON.Length && aJSON[p.pos] == '\uFEFF')
            {
                p.pos++;
            }
            p.SkipWhitespace();
            if (p.pos >= aJSON.Length)
            {
                return null;
            }
            JSONNode result = p.ReadValue();
            p.SkipWhitespace();
            if (p.pos < aJSON.Length)
            {
                throw p.Error("unexpected text after the end of the JSON value");
            }
            return result;
        }

        Exception Error(string message)
        {
            return new FormatException("JSON parse error at position " + pos + ": " + message);
        }

        string ReadBareKey()
        {
            int start = pos;
            while (pos < text.Length && text[pos] != ':' && !char.IsWhiteSpace(text[pos]))
            {
                pos++;
            }
            if (pos == start)
            {
                throw Error("a key was expected");
            }
            return text.Substring(start, pos - start);
        }

        void SkipWhitespace()
        {
            while (pos < text.Length)
            {
                char c = text[pos];
                if (c == ' ' || c == '\t' || c == '\n' || c == '\r')
                {
                    pos++;
                }
                else
                {
                    break;
                }
            }
        }

        JSONNode ReadValue()
        {
            SkipWhitespace();
            if (pos >= text.Length)
            {
                throw Error("unexpected end of text, a value was expected");
            }
            char c = text[pos];
            switch (c)
            {
                case '{':
                    return ReadObject();
                case '[':
                    return ReadArray();
                case '"':
                    return new JSONString(ReadString());
                case 't':
                    ReadLiteral("true");
                    return new JSONBool(true);
                case 'f':
                    ReadLiteral("false");
                    return new JSONBool(false);
                case 'n':
                    ReadLiteral("null");
                    return new JSONNull();
                default:
                    if (c == '-' || (c >= '0' && c <= '9'))
                    {
                        return ReadNumber();
                    }
                    // Unquoted words other than true, false and null are rejected here; the real
                    // SimpleJSON reader turns such a token into a string node instead.
                    throw Error("unexpected character '" + c + "'");
            }
        }

        void Enter()
        {
            depth++;
            if (depth > MaxDepth)
            {
                throw Error("nesting deeper than " + MaxDepth);
            }
        }

        JSONObject ReadObject()
        {
            Enter();
            JSONObject obj = new JSONObject();
            pos++;
            SkipWhitespace();
            if (pos < text.Length && text[pos] == '}')
            {
                pos++;
                depth--;
                return obj;
            }
            while (true)
            {
                SkipWhitespace();
                if (pos >= text.Length)
                {
                    throw Error("a key was expected");
                }
                // 键可以不带引号 ({str:"..."}, ShowCode 就这样包一段文字)
                string k = text[pos] == '"' ? ReadString() : ReadBareKey();
                SkipWhitespace();
                if (pos >= text.Length || text[pos] != ':')
                {
                    throw Error("':' was expected after an object key");
                }
                pos++;
                JSONNode v = ReadValue();
                obj.Add(k, v);
                SkipWhitespace();
                if (pos >= text.Length)
                {
                    throw Error("unexpected end of text inside an object");
                }
                if (text[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (text[pos] == '}')
                {
                    pos++;
                    depth--;
                    return obj;
                }
                throw Error("',' or '}' was expected in an object");
            }
        }

        JSONArray ReadArray()
        {
            Enter();
            JSONArray arr = new JSONArray();
            pos++;
            SkipWhitespace();
            if (pos < text.Length && text[pos] == ']')
            {
                pos++;
                depth--;
                return arr;
            }
            while (true)
            {
                arr.Add(ReadValue());
                SkipWhitespace();
                if (pos >= text.Length)
                {
                    throw Error("unexpected end of text inside an array");
                }
                if (text[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (text[pos] == ']')
                {
                    pos++;
                    depth--;
                    return arr;
                }
                throw Error("',' or ']' was expected in an array");
            }
        }

        string ReadString()
        {
            int start = pos;
            pos++;
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (pos >= text.Length)
                {
                    pos = start;
                    throw Error("unterminated string");
                }
                char c = text[pos++];
                if (c == '"')
                {
                    return sb.ToString();
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= text.Length)
                {
                    pos = start;
                    throw Error("unterminated string");
                }
                char e = text[pos++];
                switch (e)
                {
                    case '"':
                        sb.Append('"');
                        break;
                    case '\\':
                        sb.Append('\\');
                        break;
                    case '/':
                        sb.Append('/');
                        break;
                    case 'b':
                        sb.Append('\b');
                        break;
                    case 'f':
                        sb.Append('\f');
                        break;
                    case 'n':
                        sb.Append('\n');
                        break;
                    case 'r':
                        sb.Append('\r');
                        break;
                    case 't':
                        sb.Append('\t');
                        break;
                    case 'u':
                        sb.Append(ReadHex4());
                        break;
                    default:
                        pos--;
                        throw Error("unknown escape '\\" + e + "'");
                }
            }
        }

        char ReadHex4()
        {
            if (pos + 4 > text.Length)
            {
                throw Error("\\u needs four hex digits");
            }
            int v = 0;
            for (int i = 0; i < 4; i++)
            {
                char h = text[pos + i];
                int d;
                if (h >= '0' && h <= '9')
                {
                    d = h - '0';
                }
                else if (h >= 'a' && h <= 'f')
                {
                    d = h - 'a' + 10;
                }
                else if (h >= 'A' && h <= 'F')
                {
                    d = h - 'A' + 10;
                }
                else
                {
                    throw Error("\\u needs four hex digits");
                }
                v = v * 16 + d;
            }
            pos += 4;
            return (char)v;
        }

        void ReadLiteral(string word)
        {
            if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
            {
                throw Error("unknown literal, '" + word + "' was expected");
            }
            pos += word.Length;
        }

        JSONNumber ReadNumber()
        {
            int start = pos;
            if (text[pos] == '-')
            {
                pos++;
            }
            if (pos >= text.Length || !IsDigit(text[pos]))
            {
                throw Error("a digit was expected in a number");
            }
            if (text[pos] == '0')
            {
                pos++;
            }
            else
            {
                SkipDigits();
            }
            if (pos < text.Length && text[pos] == '.')
            {
                pos++;
                if (pos >= text.Length || !IsDigit(text[pos]))
                {
                    throw Error("a digit was expected after the decimal point");
                }
                SkipDigits();
            }
            if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
            {
                pos++;
                if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                {
                    pos++;
                }
                if (pos >= text.Length || !IsDigit(text[pos]))
                {
                    throw Error("a digit was expected in the exponent");
                }
                SkipDigits();
            }
            string s = text.Substring(start, pos - start);
            return new JSONNumber(double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        static bool IsDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        void SkipDigits()
        {
            while (pos < text.Length && IsDigit(text[pos]))
            {
                pos++;
            }
        }
    }
}
