namespace Crosstales.Games.LD36
{
    /// <summary>
    /// The states of a run, in their order.
    /// </summary>
    public enum State
    {
        Draw,
        Roll,
        Prepare,
        Play,
        Finished,
        Failed
    }
}
