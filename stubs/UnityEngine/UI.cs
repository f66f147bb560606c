// Stand-in for Unity's uGUI (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): canvases, texts and images that keep their state, buttons whose onClick the
// host invokes, and the event system that remembers the selected object.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasRenderer : Component { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    /// <summary>A button; the host selects its object in the EventSystem, then invokes onClick.</summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public SpriteState spriteState;

        public Image image => GetComponent<Image>();
    }

    /// <summary>Hits the canvas's active graphics whose rect (world position, sizeDelta scaled) holds the point.</summary>
    public class GraphicRaycaster : MonoBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (var g in GetComponentsInChildren<Graphic>())
            {
                if (!(g.transform is RectTransform rect)) continue;
                var size = Vector3.Scale(rect.sizeDelta, rect.lossyScale);
                var min = rect.position - new Vector3(size.x * rect.pivot.x, size.y * rect.pivot.y);
                if (new Rect(min.x, min.y, size.x, size.y).Contains(eventData.position)) resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The enabled event system; current is the last one enabled.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this) current = null;
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
