// Stand-in for the FullSerializer library that hands on to Newtonsoft.Json.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    /// <summary>A parsed JSON value (a Newtonsoft JToken underneath).</summary>
    public sealed class fsData
    {
        public JToken Token { get; }

        public fsData(JToken token)
        {
            Token = token ?? JValue.CreateNull();
        }

        public bool IsString { get { return Token.Type == JTokenType.String; } }

        public string AsString { get { return (string)Token; } }

        public System.Collections.Generic.Dictionary<string, fsData> AsDictionary
        {
            get
            {
                var result = new System.Collections.Generic.Dictionary<string, fsData>();
                // This builds a fresh dictionary on each read, unlike FullSerializer, which
                // returns the stored one, so edits here never change this value.
                foreach (var property in ((JObject)Token).Properties()) result[property.Name] = new fsData(property.Value);
                return result;
            }
        }

        public override string ToString()
        {
            return fsJsonPrinter.CompressedJson(this);
        }
    }

    public static class fsJsonParser
    {
        /// <summary>Throws on malformed JSON. Strings stay strings (no date guessing) and nesting has no depth limit.</summary>
        public static fsData Parse(string input)
        {
            if (input == null) throw new ArgumentNullException(nameof(input));
            using (var reader = new JsonTextReader(new StringReader(input)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.MaxDepth = null;
                JToken token = JToken.ReadFrom(reader);
                while (reader.Read())
                {
                    if (reader.TokenType != JsonToken.Comment)
                        throw new JsonReaderException("Unexpected content after the JSON value: " + reader.TokenType);
                }
                return new fsData(token);
            }
        }
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            return data.Token.ToString(Formatting.None);
        }
    }
}
