/*
 * Gives other code static access to one object's Camera component and Transform. Awake stores the
 * instance in a static field, and the private properties fetch each component on first use and
 * then cache it. Only the last instance whose Awake ran can be reached, and the static getters
 * throw a NullReferenceException if none has woken yet.
 */
using UnityEngine;

namespace Camera_Control
{
    [RequireComponent(typeof(Camera))]
    public class MainCamera : MonoBehaviour
    {
        private static MainCamera Instance;

        private Transform cameraTransform;
       
        private Camera camera;

        #region Properties
        private Transform CameraTransform
        {
            get {
                if (cameraTransform != null)
                    return cameraTransform;
                else
                {
                    cameraTransform = transform;
                    return cameraTransform;
                }
            }
        }

        private Camera Camera
        {
            get
            {
                if (camera != null)
                    return camera;
                else
                {
                    // RequireComponent keeps a Camera on this object, so this lookup finds one.
                    camera = gameObject.GetComponent<Camera>();
                    return camera;
                }
            }
        }

        public static Camera GetCamera
        {
            get
            {
                return Instance.Camera;
            }
        }

        public static Transform GetCameraTransform { get { return Instance.CameraTransform; } }
        #endregion

        private void Awake()
        {
            Instance = this;
        }
    }

}
