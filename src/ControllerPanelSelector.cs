/*
 * A GenericUIPanel exposing the CustomAnimation that ControllerPanel plays on select.
 */
using GenericUI;
using UnityEngine;

public class ControllerPanelSelector : GenericUIPanel
{
    public CustomAnimation selectorAnimator;
}
