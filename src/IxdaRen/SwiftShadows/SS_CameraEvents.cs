/*
 * Forwards each pre-cull event of the attached camera to the shadow manager, unless the manager
 * reports that it is destroyed.
 */
using UnityEngine;
namespace IxdaRen.SwiftShadows
{
    public class SS_CameraEvents : MonoBehaviour
    {
        private Camera _camera;
        void Start()
        {
            _camera = gameObject.GetComponent<Camera>();
        }
        void OnPreCull()
        {
            if (!SS_ShadowManager.IsDestroyed)
                SS_ShadowManager.Instance.OnCameraPreCull(_camera);
        }
    }
}
