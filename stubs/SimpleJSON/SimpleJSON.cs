// Stand-in for the SimpleJSON library: building a JSON tree and writing it out (no parser, nothing reads JSON text).
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual JSONNode this[string key] { get { return null; } set { } }
        public virtual JSONNode this[int index] { set { } }

        internal abstract void Write(StringBuilder sb, int indent, int level);

        public override string ToString()
        {
            return ToString(0);
        }

        /// <summary>indent 0 writes compact JSON, otherwise a line an entry, indented by that many spaces a level.</summary>
        public string ToString(int indent)
        {
            var sb = new StringBuilder();
            Write(sb, indent, 0);
            return sb.ToString();
        }

        public void SetVar(string name, Color value)
        {
            var node = new JSONObject();
            node["r"] = new JSONNumber(value.r);
            node["g"] = new JSONNumber(value.g);
            node["b"] = new JSONNumber(value.b);
            node["a"] = new JSONNumber(value.a);
            this[name] = node;
        }

        public void SetVar(string name, Vector2 value)
        {
            var node = new JSONObject();
            node["x"] = new JSONNumber(value.x);
            node["y"] = new JSONNumber(value.y);
            this[name] = node;
        }

        public Color GetColor()
        {
            return new Color(Number("r"), Number("g"), Number("b"), Number("a"));
        }

        public Vector2 GetVector2()
        {
            return new Vector2(Number("x"), Number("y"));
        }

        float Number(string key)
        {
            var n = this[key] as JSONNumber;
            return n == null ? 0f : n.value;
        }

        internal static void WriteValue(StringBuilder sb, JSONNode node, int indent, int level)
        {
            if (node == null)
                sb.Append("null");
            else
                node.Write(sb, indent, level);
        }

        internal static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c < ' ')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            sb.Append('"');
        }

        internal static void NewLine(StringBuilder sb, int indent, int level)
        {
            if (indent > 0)
                sb.Append('\n').Append(' ', indent * level);
        }

        /// <summary>Writes an object's or an array's entries between the brackets; an entry with a key as "key": value.</summary>
        protected static void WriteItems(StringBuilder sb, List<KeyValuePair<string, JSONNode>> items, string brackets, int indent, int level)
        {
            sb.Append(brackets[0]);
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                NewLine(sb, indent, level + 1);
                if (items[i].Key != null)
                {
                    Quote(sb, items[i].Key);
                    sb.Append(indent > 0 ? ": " : ":");
                }
                WriteValue(sb, items[i].Value, indent, level + 1);
            }
            if (items.Count > 0)
                NewLine(sb, indent, level);
            sb.Append(brackets[1]);
        }
    }

    public class JSONObject : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            // A missing key gives null in this stub, while SimpleJSON's JSONObject gives a
            // placeholder node that adds the key once something is assigned to it.
            get
            {
                int i = items.FindIndex(p => p.Key == key);
                return i < 0 ? null : items[i].Value;
            }
            set
            {
                int i = items.FindIndex(p => p.Key == key);
                if (i < 0)
                    items.Add(new KeyValuePair<string, JSONNode>(key, value));
                else
                    items[i] = new KeyValuePair<string, JSONNode>(key, value);
            }
        }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            WriteItems(sb, items, "{}", indent, level);
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        /// <summary>Setting an index outside the list (such as the count) appends.</summary>
        public override JSONNode this[int index]
        {
            set
            {
                if (index >= 0 && index < items.Count)
                    items[index] = value;
                else
                    items.Add(value);
            }
        }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            WriteItems(sb, items.ConvertAll(n => new KeyValuePair<string, JSONNode>(null, n)), "[]", indent, level);
        }
    }

    internal class JSONNumber : JSONNode
    {
        /// <summary>
        /// The number is held as a float in this stub, where SimpleJSON's JSONNumber holds a
        /// double, so values written out have float precision.
        /// </summary>
        internal readonly float value;

        public JSONNumber(float value)
        {
            this.value = value;
        }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            sb.Append(value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}
