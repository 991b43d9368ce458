/*
 * Runs a back button whose click does different work for each WorldBtnMode. MStart stores the
 * world, level, remove-ad and paywall callbacks and hooks the click; the ad-exit callback is set
 * separately through BackOutAdMethod. ShowButton and HideButton set the mode while showing or
 * hiding the panel. A click plays a sound, runs the callback for the current mode and hides the
 * button, setting the mode the next click will use. inPurchaseScreen records a purchase-screen
 * showing, so that leaving it in World mode turns the ambience high-pass off.
 */
using UnityEngine;

using GenericUI;

public class WorldBackButton : MonoBehaviour
{
    [SerializeField]
    private GenericUIButton _btn;

    [SerializeField]
    private GenericUIPanel _panel;

    System.Action worldBackAction;
    System.Action levelBackAction;
    System.Action method3;
    System.Action BackOutPaywall;

    WorldManager.WorldBtnMode mode;

    public WorldManager.WorldBtnMode Mode
    {
        get { return mode; }
        set { mode = value; }
    }

    System.Action backOutOfAd;
    System.Action removeAd;

    internal void MStart(System.Action worldBack, System.Action levelBack, System.Action removeAdMethod, System.Action backOutPaywallMethod)
    {
        // Starting in World mode means that a click before any ShowButton call runs
        // worldBackAction.
        mode = WorldManager.WorldBtnMode.World;
        worldBackAction = worldBack;
        levelBackAction = levelBack;
        removeAd = removeAdMethod;
        BackOutPaywall = backOutPaywallMethod;
        _btn.Btn.onClick.AddListener(ButtonClicked);
    }
    private void ButtonClicked()
    {
        PlaySoundChild.PlayStaticSFXClip(51, true, false);
        switch (mode)
        {
            case WorldManager.WorldBtnMode.World:
                {
                    if (inPurchaseScreen)
                    {
                        SoundController.SetAmbienceHighPass(false);
                        inPurchaseScreen = false;
                    }
                    worldBackAction();
                    HideButton(WorldManager.WorldBtnMode.World);
                    break;
                }

            case WorldManager.WorldBtnMode.Level:
                levelBackAction();
                HideButton(WorldManager.WorldBtnMode.World);
                break;
            // Leaving an ad hides the button with Level mode, while the other cases hide it with
            // World mode. A click that comes before the next ShowButton call then acts in that
            // mode.
            case WorldManager.WorldBtnMode.InAd:
                backOutOfAd();
                RemoveAd();
                HideButton(WorldManager.WorldBtnMode.Level);
                break;
            case WorldManager.WorldBtnMode.AtPayWall:
                BackOutPaywall();
                HideButton(WorldManager.WorldBtnMode.World);
                break;
            default:
                break;
        }
    }

    internal void BackOutAdMethod(System.Action meth)
    {
        backOutOfAd = meth;
    }

    void RemoveAd()
    { 
        removeAd();
    }

    bool inPurchaseScreen;
    /// <summary>
    /// Does the same exit as a World-mode click, but without the sound.
    /// </summary>
    public void PurchasedFailed()
    {
        if (inPurchaseScreen)
        {
            SoundController.SetAmbienceHighPass(false);
            inPurchaseScreen = false;
        }
        worldBackAction();
        HideButton(WorldManager.WorldBtnMode.World);
    }

    bool showing = false;


    internal void ShowButton(WorldManager.WorldBtnMode m, bool purchaseScreen = false)
    {
        mode = m;

        // Through showing, ShowPanel is set only on a change of visibility, while the mode and the
        // purchase flag are updated on every call.
        if (!showing)
        {
            _panel.ShowPanel = true;
        }
        inPurchaseScreen = purchaseScreen;
        showing = true;
        
        
    }

    internal void HideButton(WorldManager.WorldBtnMode m)
    {
        mode = m;

        if (showing)
        {
            _panel.ShowPanel = false;
        }
        showing = false;
        
    }

    internal void Interactable(bool v)
    {
        _btn.IsInteractable = v;
    }
}
