/*
 * Keeps a UI Text's string and font in step with LocalisationManager. It refreshes on Start, on
 * enable, on every language-load broadcast and on each menu change. Subscriptions are added in
 * OnEnable and removed in OnDisable, so a disabled object receives no updates. Subclasses may
 * change the looked-up key through ActualKey or block updates with ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalisedText : MonoBehaviour
{

    public int fontNumber;

    public string key;

    protected Text text;

    protected virtual string ActualKey { get => key; }

    void Start()
    {
        text = gameObject.GetComponent<Text>();
        UpdateText(LocalisationManager.CurrentLang);
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so text is still null here and only
    /// Start's later call assigns it.
    /// </summary>
    private void OnEnable()
    {
        LocalisationManager.UpdateTextMeth += UpdateText;
        UpdateText(LocalisationManager.CurrentLang);
        GameGUI.onMenuChanged += OnMenuChanged;
    }

    void OnMenuChanged()
    {
        UpdateText(LocalisationManager.CurrentLang);
    }

    private void OnDisable()
    {
        LocalisationManager.UpdateTextMeth -= UpdateText;
        GameGUI.onMenuChanged -= OnMenuChanged;

    }
    protected bool ready = true;
    protected bool IsReady
    {
        get
        {
            if (!ready || !LocalisationManager.GetIsReady())
            {
                return false;
            }
            return true;
        }

    }
    /// <summary>
    /// Does nothing until both this component's ready flag and the manager report ready. The font
    /// and string are applied only once a Text component has been found.
    /// </summary>
    protected virtual void UpdateText(Langs langs)
    {
        if (!IsReady)
        {
            return;
        }
        Font font;
        string value;

        value = LocalisationManager.instance.GetLocalisedValue(ActualKey, out font, fontNumber);

        if (text != null)
        {
            text.font = font;
            text.text = value;
        }
    }

}
