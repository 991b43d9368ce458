/*
 * Extends EndScreen so that, before the shared show animation runs, it chooses between a
 * completed-demo panel and a locked-content panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayWallScreen : EndScreen
{
    

    [SerializeField] internal Button openIAPBtn;
    public GameObject completedObj, contentLocked;

	internal override void ShowScreen()
	{
        base.ShowScreen();
	}

    /// <summary>
    /// The two panels are always set opposite to each other, so exactly one is active before the
    /// override above shows the screen.
    /// </summary>
    internal void ShowScreen(bool completedDemoScreen)
    {
        completedObj.SetActive(completedDemoScreen);
        contentLocked.SetActive(!completedDemoScreen);
        ShowScreen();
    }
}
