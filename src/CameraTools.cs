/*
 * Maps positions between a perspective and an orthographic camera through shared screen
 * coordinates. Awake copies the serialized cameras into statics, so the static methods need that
 * Awake to have run first.
 */
using UnityEngine;

public class CameraTools : MonoBehaviour
{

    [SerializeField] private Camera _PerspCam;
    [SerializeField] private Camera _OrthCam;
    private static Camera _PerspCam_;
    private static Camera _OrthCam_;

    private void Awake() {
        _PerspCam_ = _PerspCam;
        _OrthCam_ = _OrthCam;
    }

    internal static Vector3 PerspToOrth(Vector3 position) {
        Vector3 pos = _PerspCam_.WorldToScreenPoint(position);
        return _OrthCam_.ScreenToWorldPoint(pos);
    }

    internal static Vector3 OrthToPersp(Vector3 position) {
        Vector3 pos = _OrthCam_.WorldToScreenPoint(position);
        return _PerspCam_.ScreenToWorldPoint(pos);
    }
}
