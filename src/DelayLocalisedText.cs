/*
 * Awake clears ready; only the first UpdateKey appends its value to the key and refreshes the
 * text, so later calls change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DelayLocalisedText : LocalisedText
{
    // Use this for initialization

    private void Awake()
    {
        ready = false;
    }

    public void UpdateKey(string val)
    {
        if (!ready)
        {
            ready = true;
            key += val;
            UpdateText(LocalisationManager.CurrentLang);
        }
    }
}
