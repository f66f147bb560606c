namespace UnityUtilities.Json
{
    /// <summary>
    /// JSON text to objects, over Newtonsoft.Json.
    /// </summary>
    public static class JsonConverter
    {
        public static T DeserializeObject<T>(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }
    }
}
