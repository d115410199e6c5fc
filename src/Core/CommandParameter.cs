/*
 * Holds one name and string value, passed in arrays to a command's Executing handler.
 */
namespace Alvatec.InfiniteRunway.Core
{
    public class CommandParameter
    {
		string name;
		string value;

		public string Name { get { return name; } set { name = value; } }
		public string Value { get { return this.value; } set { this.value = value; } }
    }
}
