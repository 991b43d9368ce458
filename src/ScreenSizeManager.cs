/*
 * Reads the camera's aspect ratio once in Awake. For a few ratio bands, it replaces the inspector
 * positions and scales of this object and several scene transforms with alternate values. Nothing
 * here reverts those changes later.
 */
using UnityEngine;

public class ScreenSizeManager : MonoBehaviour
{
    public Vector3 iphoneXCamPosition;
    [Space(30)]
    public Transform worldAssets;
    public Vector3 worldAssetsIphoneXPosition;
    [Space(30)]
    public Transform tortevoInWorld;
    public Vector3 tortevoInWorldiPhoneXPosition;
    [Space(30)]
    public Transform gridMain;
    public Vector3 gridMainPositioniPhoneX, gridMainScaleiPhoneX;

    [Space(30)]
    public Transform statueObj;
    public Vector3 statuePositioniPhoneX;

    [Space(30)]
    public Transform worldTransform;
    public Vector3 worldScale;

    public Camera cam;

    private void Awake()
    {
        bool isLargeScreenForCamera = false;

        // Two narrow wide-aspect bands also scale the world. For example, aspect 2.165 matches
        // this first band, sets worldTransform to worldScale and is then repositioned below.
        if (cam.aspect >= 2.160f && cam.aspect < 2.170f)
        {
            isLargeScreenForCamera = true;
            worldTransform.localScale = worldScale;
        }

        else if (cam.aspect >= 2.05f && cam.aspect < 2.06f)
        {
            isLargeScreenForCamera = true;
            worldTransform.localScale = worldScale;
        }

        // A tall aspect below 0.488, such as 0.46, gets the repositioning but not the world scale.
        // An aspect of 1.78 matches no band and leaves everything as placed.
        if (cam.aspect < 0.488 || isLargeScreenForCamera)
        {
            transform.position = iphoneXCamPosition;
            worldAssets.localPosition = worldAssetsIphoneXPosition;
            tortevoInWorld.localPosition = tortevoInWorldiPhoneXPosition;
            gridMain.localPosition = gridMainPositioniPhoneX;
            gridMain.localScale = gridMainScaleiPhoneX;
            statueObj.localPosition = statuePositioniPhoneX;
        }
    }
}
