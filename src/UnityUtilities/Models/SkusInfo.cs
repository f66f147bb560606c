using System;

namespace UnityUtilities.Models
{
    /// <summary>
    /// A store item as the shop lists it: the count of coins it gives.
    /// </summary>
    [Serializable]
    public class SkusInfo
    {
        public int Count;
    }
}
