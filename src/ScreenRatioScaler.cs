using UnityEngine;

/// <summary>
/// THIS CLASS IS USED TO SCALE OBJCETS FOR PC.
/// </summary>
public class ScreenRatioScaler : MonoBehaviour
{
    public Vector3 pcTargetScale;
	
	void Start ()
    {
        // An aspect of 0.9 or more, meaning nearly square or wider, counts as PC and gets
        // pcTargetScale.
        if (Camera_Control.MainCamera.GetCamera.aspect >= 0.9f)
        {
            transform.localScale = pcTargetScale;
        }
	}
}
