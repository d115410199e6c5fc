namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// A string name and value pair, passed as an array to Execute.
    /// </summary>
    public class CommandParameter
    {
		string name;
		string value;

		public string Name { set { name = value; } }
		public string Value { set { this.value = value; } }
    }
}
