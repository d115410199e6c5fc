namespace Alvatec.Input
{
    /// <summary>
    /// A keyboard key; the values are the codes of XNA's Keys, so one converts to the other.
    /// </summary>
    public enum Key
    {
        None = 0,
        Escape = 27,
    }
}
