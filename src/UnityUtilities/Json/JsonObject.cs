using System.Collections.Generic;

namespace UnityUtilities.Json
{
    /// <summary>
    /// A JSON object's members by name; a missing member reads as null.
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        public new object this[string key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set
            {
                base[key] = value;
            }
        }
    }
}
