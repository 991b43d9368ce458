/*
 * Overrides LocalisedText's ActualKey so it returns the Inspector-set keyForPC instead.
 */
using UnityEngine;

public class PlatformDependantWording : LocalisedText
{
    public string keyForPC;

    protected override string ActualKey => keyForPC;
}
