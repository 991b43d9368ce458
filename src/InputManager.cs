/// <summary>
/// Holds the input contexts the game switches between. Game.GameInputMode stores one of them as an
/// int, and gameplay input is taken only while it is Gameplay (0). RoundManager also stores the raw
/// values 1 (a lost round is ending) and 3 (a level is being passed or won), so Menu takes 2.
/// </summary>
public class InputManager
{
    public enum Context
    {
        Gameplay = 0,
        Menu = 2
    }
}
