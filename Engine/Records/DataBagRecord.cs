using System.Collections.Generic;

namespace BravoNor.Engine.Records
{
    /// <summary>
    /// A record holding loosely typed values by key.
    /// </summary>
    public class DataBagRecord : Record
    {
        public Dictionary<RecordKey, object> Values = new Dictionary<RecordKey, object>();

        public void SetValue<T>(RecordKey key, T value)
        {
            Values[key] = value;
        }
    }
}
