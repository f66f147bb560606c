using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Small helpers that build scene objects the way the editor would: named objects under a
    /// parent, with components, tags and blank placeholder art.
    /// </summary>
    public static class Kit
    {
        public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true, params Type[] components)
        {
            var g = new GameObject(name, components);
            if (parent != null) g.transform.SetParent(parent, false);
            if (tag != null) g.tag = tag;
            if (!active) g.SetActive(false);
            return g;
        }

        public static GameObject Obj(string name, GameObject parent, string tag = null, bool active = true, params Type[] components) =>
            Obj(name, parent != null ? parent.transform : null, tag, active, components);

        public static T Add<T>(this GameObject g) where T : Component => g.AddComponent<T>();

        public static GameObject Under(this GameObject parent, string name, bool active = true) => Obj(name, parent, null, active);

        public static UILabel Label(GameObject parent, string name, string text = "", bool active = true)
        {
            var label = Obj(name, parent, null, active).Add<UILabel>();
            label.text = text;
            return label;
        }

        public static UISprite Sprite(GameObject parent, string name, string spriteName = "", bool active = true)
        {
            var sprite = Obj(name, parent, null, active).Add<UISprite>();
            sprite.spriteName = spriteName;
            return sprite;
        }

        /// <summary>An NGUI button: a sprite with a UIButton showing the given normal sprite.</summary>
        public static GameObject Button(GameObject parent, string name, string normalSprite = null, bool active = true)
        {
            var g = Obj(name, parent, null, active);
            g.Add<UISprite>().spriteName = normalSprite ?? name;
            g.Add<UIButton>().normalSprite = normalSprite ?? name;
            g.Add<BoxCollider>();
            return g;
        }

        /// <summary>An NGUI button whose OnClick runs the named method of the target, as set in the inspector.</summary>
        public static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method)
        {
            var g = Button(parent, name);
            g.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
            return g;
        }

        public static Text Text(GameObject parent, string name, string text = "", bool active = true)
        {
            var t = Obj(name, parent, null, active, typeof(RectTransform)).Add<Text>();
            t.text = text;
            return t;
        }

        /// <summary>A uGUI button whose onClick runs the action, as a persistent listener would.</summary>
        public static Button UButton(GameObject parent, string name, Action onClick, bool active = true)
        {
            var g = Obj(name, parent, null, active, typeof(RectTransform));
            g.Add<Image>();
            var button = g.Add<Button>();
            if (onClick != null) button.onClick.AddListener(() => onClick());
            return button;
        }

        public static Texture2D Texture(string name) => new Texture2D(1, 1) { name = name };

        public static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

        public static Material Material(string name) => new Material((Shader)null) { name = name };
    }
}
