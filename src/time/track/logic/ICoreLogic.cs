namespace time.track.logic
{
    /// <summary>
    /// The contract Core fulfils for its callers; they reach Core's members through Logic.Core.
    /// </summary>
    public interface ICoreLogic
    {
    }
}
