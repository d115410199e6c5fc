/*
 * Holds one static word array, read and replaced whole through Words.
 */
namespace Alvatec.InfiniteRunway.Persistent_Data.Cloud
{
	public static class UserInputChecker
	{
		private static string list;
		private static string[] words;

		public static string[] Words
		{
			get { return words; }
			set { words = value; }
		}
	}
}
