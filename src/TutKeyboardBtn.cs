/*
 * Keyboard variant that ignores SetInput and keeps its assigned sprite.
 */
using UnityEngine;

public class TutKeyboardBtn : TutControllerBtn
{
    internal override void SetInput(Game_Control.Controller.ControllerIcons.ControlInput cInput)
    {
       
    }
}
