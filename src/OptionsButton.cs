/*
 * Shows its GenericUIPanel on Start and lets callers pick one icon among IconSwitches by index.
 */
using UnityEngine;

using GenericUI;

public class OptionsButton : MonoBehaviour
{
    public static class IconState { public const int Open = 0, Close = 1; }

    private GenericUIPanel uIPanel;

    /// <summary>
    /// Fetches the GenericUIPanel from this GameObject on first use and caches it; it is looked up
    /// again while the cache is null.
    /// </summary>
    private GenericUIPanel UIPanel
    {
        get
        {
            if(uIPanel == null)
            {
                uIPanel = this.gameObject.GetComponent<GenericUIPanel>();
            }
            return uIPanel;
        }
    }

    [SerializeField]
    internal GenericUIButton GenericUIButton;

    [SerializeField]
    IconSwitch[] IconSwitches;

    private void Start()
    {
        UIPanel.ShowPanel = true;
    }


    /// <summary>
    /// The switch at index iconVal is turned on and every other one off, so an index out of range,
    /// such as -1, turns them all off.
    /// </summary>
    public void ShowIcon(int iconVal)
    {

        for (int i = 0; i < IconSwitches.Length; i++)
        {
            if (i != iconVal)
            {
                IconSwitches[i].ToggleOff();
            }
            else
            {
                IconSwitches[i].ToggleOn();
            }
        }

    }
}
