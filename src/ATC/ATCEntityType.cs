namespace Alvatec.InfiniteRunway.ATC
{
    /// <summary>
    /// The kinds of ATC facility a controller can open.
    /// </summary>
    public enum ATCEntityType
    {
        FNO,
        APP,
        TWR,
        GND,
        CTR,
    }
}
