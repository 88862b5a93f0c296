// Stand-in for the System.Net.Json library, which can't be had here: the JSON objects that the
// game's settings are held in, written out as JSON; parsing is handed on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Net.Json
{
    public abstract class JsonObject
    {
        public string Name { get; set; }

        public abstract object GetValue();
    }

    public abstract class JsonCollection : JsonObject
    {
        protected List<JsonObject> m_listItem = new List<JsonObject>();

        public int Count { get { return m_listItem.Count; } }

        public JsonObject this[int index]
        {
            get { return m_listItem[index]; }
            set { m_listItem[index] = value; }
        }

        public void Add(JsonObject item)
        {
            m_listItem.Add(item);
        }

        public override object GetValue()
        {
            return m_listItem;
        }
    }

    public class JsonObjectCollection : JsonCollection
    {
        // The member under name, or null when there is none.
        public JsonObject this[string name]
        {
            get { return m_listItem.Find(item => item.Name == name); }
            set { m_listItem[m_listItem.FindIndex(item => item.Name == name)] = value; }
        }

        public override string ToString()
        {
            return "{" + string.Join(",", m_listItem.ConvertAll(item => JsonConvert.ToString(item.Name) + ":" + item)) + "}";
        }
    }

    public class JsonArrayCollection : JsonCollection
    {
        public override string ToString()
        {
            return "[" + string.Join(",", m_listItem) + "]";
        }
    }

    public class JsonStringValue : JsonObject
    {
        public string Value { get; set; }

        public JsonStringValue(string name, string value) { Name = name; Value = value; }

        public override object GetValue() { return Value; }

        public override string ToString() { return Value == null ? "null" : JsonConvert.ToString(Value); }
    }

    public class JsonNumericValue : JsonObject
    {
        public double Value { get; set; }

        public JsonNumericValue(string name, double value) { Name = name; Value = value; }

        public override object GetValue() { return Value; }

        public override string ToString() { return Value.ToString("R", CultureInfo.InvariantCulture); }
    }

    public class JsonBooleanValue : JsonObject
    {
        public bool Value { get; set; }

        public JsonBooleanValue(string name, bool value) { Name = name; Value = value; }

        public override object GetValue() { return Value; }

        public override string ToString() { return Value ? "true" : "false"; }
    }

    public class JsonTextParser
    {
        public JsonObject Parse(string text)
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            return Convert(null, JToken.ReadFrom(reader));
        }

        static JsonObject Convert(string name, JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    JsonObjectCollection collection = new JsonObjectCollection { Name = name };
                    foreach (JProperty property in ((JObject)token).Properties())
                        collection.Add(Convert(property.Name, property.Value));
                    return collection;
                case JTokenType.Array:
                    JsonArrayCollection array = new JsonArrayCollection { Name = name };
                    foreach (JToken item in (JArray)token)
                        array.Add(Convert(null, item));
                    return array;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return new JsonNumericValue(name, (double)token);
                case JTokenType.Boolean:
                    return new JsonBooleanValue(name, (bool)token);
                case JTokenType.Null:
                    return new JsonStringValue(name, null);
            }
            return new JsonStringValue(name, (string)token);
        }
    }
}
