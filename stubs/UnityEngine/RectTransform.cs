// Stand-in for the Unity engine's RectTransform (UnityEngine): a Transform with the layout values
// the UI scripts set; no layout is computed.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax, sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal void CopyLayout(RectTransform other)
        {
            offsetMin = other.offsetMin;
            offsetMax = other.offsetMax;
            sizeDelta = other.sizeDelta;
            pivot = other.pivot;
        }
    }
}
