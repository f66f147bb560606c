/*
 * Groups the XffectComponent children of this object. Awake collects and initializes them, Active
 * and DeActive pass the call on to each of them, and LateUpdate deactivates this object once none
 * of their objects is active.
 */
namespace Xft
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// 复合效果
    /// </summary>
    public class CompositeXffect : MonoBehaviour
    {
        private readonly ArrayList XffectList = new ArrayList();

        private void Awake()
        {
            Initialize();
        }

        public void Initialize()
        {
            // A filled list stops children from being initialized or added twice. If no child has
            // the component, the list stays empty and each call scans again.
            if (XffectList.Count > 0)
                return;
            foreach (Transform child in transform)
            {
                XffectComponent ec = child.GetComponent<XffectComponent>();
                if (ec == null) continue;
                ec.Initialize();
                XffectList.Add(ec);
            }
        }

        public void Active()
        {
            if (gameObject.active == false)
                gameObject.active = true;
            foreach (XffectComponent component in XffectList)
            {
                component.Active();
            }
        }

        public void DeActive()
        {
            foreach (XffectComponent component in XffectList)
            {
                component.DeActive();
            }
        }


        private void LateUpdate()
        {
            for (int i = 0; i < XffectList.Count; i++)
            {
                XffectComponent component = (XffectComponent)XffectList[i];
                // The first active child ends the check for this frame, so the group stays active
                // while any child is active.
                if (component.gameObject.active)
                    return;
            }
            gameObject.active = false;
        }
    }
}
