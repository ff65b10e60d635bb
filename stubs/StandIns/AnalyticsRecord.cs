// Shared helper of the analytics stand-ins (no outside package): keeps each call as a line "name {parameters}" and logs it as [analytics].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace StandIns
{
    internal class AnalyticsRecord
    {
        readonly List<string> lines = new List<string>();

        /// <summary>The calls so far, oldest first (a copy).</summary>
        public List<string> Lines
        {
            get { lock (lines) return new List<string>(lines); }
        }

        /// <summary>Records and logs one call; keysAndValues alternate: key, value, key, value...</summary>
        public void Add(string name, params object[] keysAndValues)
        {
            var pairs = new List<string>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
                pairs.Add(keysAndValues[i] + ": " + Text(keysAndValues[i + 1]));
            Add(name, pairs);
        }

        public void Add(string name, IEnumerable<string> pairs)
        {
            string line = name + " {" + string.Join(", ", pairs) + "}";
            lock (lines) lines.Add(line);
            Debug.Log("[analytics] " + line);
        }

        public static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static IEnumerable<string> Pairs<TValue>(IDictionary<string, TValue> values)
        {
            return values == null ? Enumerable.Empty<string>() : values.Select(p => p.Key + ": " + Text(p.Value));
        }
    }
}
