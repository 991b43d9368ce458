// The pointer interaction a GenericUI control is showing; GenericInteractiveUI keeps a stack of them with
// Default at the bottom, and each interaction element plays the tween for the top one.
namespace GenericUI
{
    public enum UIInteractions
    {
        Default,
        OnPointerDown,
        OnPointerEnter,
        Click,
        None,
    }
}
