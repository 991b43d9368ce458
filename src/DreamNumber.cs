/// <summary>
/// Which dream a level shows: the value of the dream animator's "dream" parameter.
/// </summary>
public enum DreamNumber
{
    Dream0,
    Dream1,
    Dream2,
    Dream3,
    Dream4,
    Dream5,
    Dream6,
    Dream7
}
