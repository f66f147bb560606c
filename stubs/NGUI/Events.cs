// Stand-in for NGUI's event helpers (global namespace): UIEventListener, whose onClick runs when its
// object receives the OnClick message, and EventDelegate, a target, a method name and an optional
// argument, called by reflection, and added to a list once.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public class EventDelegate
{
    readonly Object target;
    readonly string methodName;
    readonly object argument;

    public EventDelegate(Object target, string methodName, object argument = null)
    {
        this.target = target;
        this.methodName = methodName;
        this.argument = argument;
    }

    public void Execute()
    {
        if (target != null) Engine.Deliver(target, methodName, argument, argument != null);
    }

    /// <summary>Adds ev to the list unless the list holds a delegate to the same target and method.</summary>
    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (!list.Exists(d => d.target == ev.target && d.methodName == ev.methodName)) list.Add(ev);
    }
}
