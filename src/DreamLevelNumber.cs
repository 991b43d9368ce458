/// <summary>
/// The level of a world that a dream belongs to. TheDream casts a level index to it, so each value
/// equals its level index.
/// </summary>
public enum DreamLevelNumber
{
    Level0,
    Level1,
    Level2,
    Level3,
    Level4,
    Level5,
    Level6,
    Level7
}
