/// <summary>
/// The game's languages. The order is the order of LocalisationManager.allLangauges and of the
/// language toggles.
/// </summary>
public enum Langs
{
    English,
    French
}
