/// <summary>
/// Move values of the round. BubbleScore is the number of swipes a popped bubble gives back, the
/// same number GridRestructure adds to the swipe counter.
/// </summary>
public enum PopScore
{
    BubbleScore = GridRestructure.bubbleIncrease
}
