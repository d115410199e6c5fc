namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A scenery as a region of the world: the identifier the service gives it and its name.
    /// </summary>
    public partial class Scenery
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
