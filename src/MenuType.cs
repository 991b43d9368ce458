/// <summary>
/// Which in-game menu GameGUI builds: the touch and mouse menu, or the gamepad menu. NotSet leaves
/// the choice to whether a gamepad is present.
/// </summary>
public enum MenuType
{
    NotSet,
    Normal,
    Controller
}
