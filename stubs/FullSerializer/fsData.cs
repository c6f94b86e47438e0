// Stands in for FullSerializer's fsData: a JSON-like value (null, bool, double, long, string, list or dictionary).
using System.Collections.Generic;

namespace FullSerializer
{
    public sealed class fsData
    {
        private readonly object Value;

        public static readonly fsData Null = new fsData();

        public fsData()
        {
        }

        public fsData(bool value) { Value = value; }
        public fsData(double value) { Value = value; }
        public fsData(long value) { Value = value; }
        public fsData(string value) { Value = value; }
        public fsData(List<fsData> value) { Value = value; }
        public fsData(Dictionary<string, fsData> value) { Value = value; }

        /// <summary>
        /// This stub has only these three tests, while FullSerializer's fsData also has IsBool,
        /// IsDouble, IsString and IsList.
        /// </summary>
        public bool IsNull { get { return Value == null; } }
        public bool IsInt64 { get { return Value is long; } }
        public bool IsDictionary { get { return Value is Dictionary<string, fsData>; } }

        public bool AsBool { get { return (bool) Value; } }
        public double AsDouble { get { return (double) Value; } }
        public long AsInt64 { get { return (long) Value; } }
        public string AsString { get { return (string) Value; } }
        public List<fsData> AsList { get { return (List<fsData>) Value; } }
        public Dictionary<string, fsData> AsDictionary { get { return (Dictionary<string, fsData>) Value; } }
    }
}
