namespace Crosstales.Games.LD36
{
    /// <summary>
    /// The tags of the level objects that the wheel reacts to, by name.
    /// </summary>
    public enum Tag
    {
        start,
        target
    }
}
