using UnityEngine;

namespace UnityUtilities
{
    /// <summary>
    /// Float comparisons that treat values within Mathf.Approximately as equal.
    /// </summary>
    public static class FloatExtensions
    {
        public static bool GreaterThan(this float value, float other)
        {
            return value > other && !Mathf.Approximately(value, other);
        }

        public static bool GreaterThanOrEquals(this float value, float other)
        {
            return value > other || Mathf.Approximately(value, other);
        }
    }
}
